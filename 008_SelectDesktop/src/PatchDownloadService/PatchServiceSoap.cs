#pragma warning disable 1591

namespace SelectDesktop.PatchDownloadService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PatchDownloadService.PatchServiceSoap")]
    public interface PatchServiceSoap
    {
        
        // CODEGEN: Generating message contract since the wrapper name (VerifyUser) of message VerifyUserRequest does not match the default value (VerifyUser)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerifyUser", ReplyAction="*")]
        VerifyUserResponse VerifyUser(VerifyUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerifyUser", ReplyAction="*")]
        System.Threading.Tasks.Task<VerifyUserResponse> VerifyUserAsync(VerifyUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidatePatchServiceToken", ReplyAction="*")]
        bool ValidatePatchServiceToken(System.Guid token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidatePatchServiceToken", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> ValidatePatchServiceTokenAsync(System.Guid token);
        
        // CODEGEN: Generating message contract since the wrapper name (GetPatchServiceToken) of message GetPatchServiceTokenRequest does not match the default value (GetPatchServiceToken)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPatchServiceToken", ReplyAction="*")]
        GetPatchServiceTokenResponse GetPatchServiceToken(GetPatchServiceTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPatchServiceToken", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPatchServiceTokenResponse> GetPatchServiceTokenAsync(GetPatchServiceTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownloadIsAvailableForToken", ReplyAction="*")]
        bool DownloadIsAvailableForToken(System.Guid token, System.Guid downloadId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownloadIsAvailableForToken", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> DownloadIsAvailableForTokenAsync(System.Guid token, System.Guid downloadId);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAvailableDownloadIdsForToken) of message GetAvailableDownloadIdsForTokenRequest does not match the default value (GetAvailableDownloadIdsForToken)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAvailableDownloadIdsForToken", ReplyAction="*")]
        GetAvailableDownloadIdsForTokenResponse GetAvailableDownloadIdsForToken(GetAvailableDownloadIdsForTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAvailableDownloadIdsForToken", ReplyAction="*")]
        System.Threading.Tasks.Task<GetAvailableDownloadIdsForTokenResponse> GetAvailableDownloadIdsForTokenAsync(GetAvailableDownloadIdsForTokenRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAvailableDownloadsForToken) of message GetAvailableDownloadsForTokenRequest does not match the default value (GetAvailableDownloadsForToken)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAvailableDownloadsForToken", ReplyAction="*")]
        GetAvailableDownloadsForTokenResponse GetAvailableDownloadsForToken(GetAvailableDownloadsForTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAvailableDownloadsForToken", ReplyAction="*")]
        System.Threading.Tasks.Task<GetAvailableDownloadsForTokenResponse> GetAvailableDownloadsForTokenAsync(GetAvailableDownloadsForTokenRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetDownloadInfo) of message GetDownloadInfoRequest does not match the default value (GetDownloadInfo)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadInfo", ReplyAction="*")]
        GetDownloadInfoResponse GetDownloadInfo(GetDownloadInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDownloadInfoResponse> GetDownloadInfoAsync(GetDownloadInfoRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetDownloadHash) of message GetDownloadHashRequest does not match the default value (GetDownloadHash)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadHash", ReplyAction="*")]
        GetDownloadHashResponse GetDownloadHash(GetDownloadHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadHash", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDownloadHashResponse> GetDownloadHashAsync(GetDownloadHashRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadSize", ReplyAction="*")]
        long GetDownloadSize(System.Guid token, System.Guid downloadId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadSize", ReplyAction="*")]
        System.Threading.Tasks.Task<long> GetDownloadSizeAsync(System.Guid token, System.Guid downloadId);
        
        // CODEGEN: Generating message contract since the wrapper name (GetDownloadQueueSize) of message GetDownloadQueueSizeRequest does not match the default value (GetDownloadQueueSize)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadQueueSize", ReplyAction="*")]
        GetDownloadQueueSizeResponse GetDownloadQueueSize(GetDownloadQueueSizeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadQueueSize", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDownloadQueueSizeResponse> GetDownloadQueueSizeAsync(GetDownloadQueueSizeRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetDownloadBytes) of message GetDownloadBytesRequest does not match the default value (GetDownloadBytes)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadBytes", ReplyAction="*")]
        GetDownloadBytesResponse GetDownloadBytes(GetDownloadBytesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadBytes", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDownloadBytesResponse> GetDownloadBytesAsync(GetDownloadBytesRequest request);
    }
}

#pragma warning restore 1591
