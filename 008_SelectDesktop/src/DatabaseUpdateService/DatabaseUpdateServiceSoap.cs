#pragma warning disable 1591

namespace SelectDesktop.DatabaseUpdateService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DatabaseUpdateService.DatabaseUpdateServiceSoap")]
    public interface DatabaseUpdateServiceSoap
    {
        
        // CODEGEN: Generating message contract since the wrapper name (GetAvailableDownloadId) of message GetAvailableDownloadIdRequest does not match the default value (GetAvailableDownloadId)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAvailableDownloadId", ReplyAction="*")]
        GetAvailableDownloadIdResponse GetAvailableDownloadId(GetAvailableDownloadIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadSize", ReplyAction="*")]
        long GetDownloadSize(System.Guid downloadId);
        
        // CODEGEN: Generating message contract since the wrapper name (GetDownloadInfo) of message GetDownloadInfoRequest does not match the default value (GetDownloadInfo)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadInfo", ReplyAction="*")]
        GetDownloadInfoResponse GetDownloadInfo(GetDownloadInfoRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetDownloadHash) of message GetDownloadHashRequest does not match the default value (GetDownloadHash)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadHash", ReplyAction="*")]
        GetDownloadHashResponse GetDownloadHash(GetDownloadHashRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetDownloadBytes) of message GetDownloadBytesRequest does not match the default value (GetDownloadBytes)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDownloadBytes", ReplyAction="*")]
        GetDownloadBytesResponse GetDownloadBytes(GetDownloadBytesRequest request);
    }
}

#pragma warning restore 1591
