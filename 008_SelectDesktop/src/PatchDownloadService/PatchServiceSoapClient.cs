namespace SelectDesktop.PatchDownloadService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PatchServiceSoapClient : System.ServiceModel.ClientBase<PatchServiceSoap>, PatchServiceSoap {
        
        public PatchServiceSoapClient() {
        }
        
        public PatchServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PatchServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PatchServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PatchServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.VerifyUserResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.VerifyUser(SelectDesktop.PatchDownloadService.VerifyUserRequest request) {
            return base.Channel.VerifyUser(request);
        }
        
        public bool VerifyUser(string userName, string password) {
            SelectDesktop.PatchDownloadService.VerifyUserRequest inValue = new SelectDesktop.PatchDownloadService.VerifyUserRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.VerifyUserRequestBody();
            inValue.Body.userName = userName;
            inValue.Body.password = password;
            SelectDesktop.PatchDownloadService.VerifyUserResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).VerifyUser(inValue);
            return retVal.Body.VerifyUserResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.VerifyUserResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.VerifyUserAsync(SelectDesktop.PatchDownloadService.VerifyUserRequest request) {
            return base.Channel.VerifyUserAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.VerifyUserResponse> VerifyUserAsync(string userName, string password) {
            SelectDesktop.PatchDownloadService.VerifyUserRequest inValue = new SelectDesktop.PatchDownloadService.VerifyUserRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.VerifyUserRequestBody();
            inValue.Body.userName = userName;
            inValue.Body.password = password;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).VerifyUserAsync(inValue);
        }
        
        public bool ValidatePatchServiceToken(System.Guid token) {
            return base.Channel.ValidatePatchServiceToken(token);
        }
        
        public System.Threading.Tasks.Task<bool> ValidatePatchServiceTokenAsync(System.Guid token) {
            return base.Channel.ValidatePatchServiceTokenAsync(token);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.GetPatchServiceTokenResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.GetPatchServiceToken(SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequest request) {
            return base.Channel.GetPatchServiceToken(request);
        }
        
        public System.Guid GetPatchServiceToken(string userName, string password) {
            SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequest inValue = new SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequestBody();
            inValue.Body.userName = userName;
            inValue.Body.password = password;
            SelectDesktop.PatchDownloadService.GetPatchServiceTokenResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetPatchServiceToken(inValue);
            return retVal.Body.GetPatchServiceTokenResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetPatchServiceTokenResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.GetPatchServiceTokenAsync(SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequest request) {
            return base.Channel.GetPatchServiceTokenAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetPatchServiceTokenResponse> GetPatchServiceTokenAsync(string userName, string password) {
            SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequest inValue = new SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequestBody();
            inValue.Body.userName = userName;
            inValue.Body.password = password;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetPatchServiceTokenAsync(inValue);
        }
        
        public bool DownloadIsAvailableForToken(System.Guid token, System.Guid downloadId) {
            return base.Channel.DownloadIsAvailableForToken(token, downloadId);
        }
        
        public System.Threading.Tasks.Task<bool> DownloadIsAvailableForTokenAsync(System.Guid token, System.Guid downloadId) {
            return base.Channel.DownloadIsAvailableForTokenAsync(token, downloadId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.GetAvailableDownloadIdsForToken(SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequest request) {
            return base.Channel.GetAvailableDownloadIdsForToken(request);
        }
        
        public SelectDesktop.PatchDownloadService.ArrayOfGuid GetAvailableDownloadIdsForToken(System.Guid token, string buildType, SelectDesktop.PatchDownloadService.ArrayOfString installedPatches, int dataVersion, int dataRevision, int major, int minor, int build) {
            SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequest inValue = new SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequestBody();
            inValue.Body.token = token;
            inValue.Body.buildType = buildType;
            inValue.Body.installedPatches = installedPatches;
            inValue.Body.dataVersion = dataVersion;
            inValue.Body.dataRevision = dataRevision;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetAvailableDownloadIdsForToken(inValue);
            return retVal.Body.GetAvailableDownloadIdsForTokenResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.GetAvailableDownloadIdsForTokenAsync(SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequest request) {
            return base.Channel.GetAvailableDownloadIdsForTokenAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenResponse> GetAvailableDownloadIdsForTokenAsync(System.Guid token, string buildType, SelectDesktop.PatchDownloadService.ArrayOfString installedPatches, int dataVersion, int dataRevision, int major, int minor, int build) {
            SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequest inValue = new SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequestBody();
            inValue.Body.token = token;
            inValue.Body.buildType = buildType;
            inValue.Body.installedPatches = installedPatches;
            inValue.Body.dataVersion = dataVersion;
            inValue.Body.dataRevision = dataRevision;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetAvailableDownloadIdsForTokenAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.GetAvailableDownloadsForToken(SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequest request) {
            return base.Channel.GetAvailableDownloadsForToken(request);
        }
        
        public string GetAvailableDownloadsForToken(System.Guid token, string buildType, SelectDesktop.PatchDownloadService.ArrayOfString installedPatches, int dataVersion, int dataRevision, int major, int minor, int build) {
            SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequest inValue = new SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequestBody();
            inValue.Body.token = token;
            inValue.Body.buildType = buildType;
            inValue.Body.installedPatches = installedPatches;
            inValue.Body.dataVersion = dataVersion;
            inValue.Body.dataRevision = dataRevision;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetAvailableDownloadsForToken(inValue);
            return retVal.Body.GetAvailableDownloadsForTokenResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.GetAvailableDownloadsForTokenAsync(SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequest request) {
            return base.Channel.GetAvailableDownloadsForTokenAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenResponse> GetAvailableDownloadsForTokenAsync(System.Guid token, string buildType, SelectDesktop.PatchDownloadService.ArrayOfString installedPatches, int dataVersion, int dataRevision, int major, int minor, int build) {
            SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequest inValue = new SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequestBody();
            inValue.Body.token = token;
            inValue.Body.buildType = buildType;
            inValue.Body.installedPatches = installedPatches;
            inValue.Body.dataVersion = dataVersion;
            inValue.Body.dataRevision = dataRevision;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetAvailableDownloadsForTokenAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.GetDownloadInfoResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadInfo(SelectDesktop.PatchDownloadService.GetDownloadInfoRequest request) {
            return base.Channel.GetDownloadInfo(request);
        }
        
        public string GetDownloadInfo(System.Guid token, System.Guid downloadId) {
            SelectDesktop.PatchDownloadService.GetDownloadInfoRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadInfoRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadInfoRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadId = downloadId;
            SelectDesktop.PatchDownloadService.GetDownloadInfoResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadInfo(inValue);
            return retVal.Body.GetDownloadInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadInfoResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadInfoAsync(SelectDesktop.PatchDownloadService.GetDownloadInfoRequest request) {
            return base.Channel.GetDownloadInfoAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadInfoResponse> GetDownloadInfoAsync(System.Guid token, System.Guid downloadId) {
            SelectDesktop.PatchDownloadService.GetDownloadInfoRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadInfoRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadInfoRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadId = downloadId;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadInfoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.GetDownloadHashResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadHash(SelectDesktop.PatchDownloadService.GetDownloadHashRequest request) {
            return base.Channel.GetDownloadHash(request);
        }
        
        public string GetDownloadHash(System.Guid token, System.Guid downloadId) {
            SelectDesktop.PatchDownloadService.GetDownloadHashRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadHashRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadHashRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadId = downloadId;
            SelectDesktop.PatchDownloadService.GetDownloadHashResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadHash(inValue);
            return retVal.Body.GetDownloadHashResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadHashResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadHashAsync(SelectDesktop.PatchDownloadService.GetDownloadHashRequest request) {
            return base.Channel.GetDownloadHashAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadHashResponse> GetDownloadHashAsync(System.Guid token, System.Guid downloadId) {
            SelectDesktop.PatchDownloadService.GetDownloadHashRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadHashRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadHashRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadId = downloadId;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadHashAsync(inValue);
        }
        
        public long GetDownloadSize(System.Guid token, System.Guid downloadId) {
            return base.Channel.GetDownloadSize(token, downloadId);
        }
        
        public System.Threading.Tasks.Task<long> GetDownloadSizeAsync(System.Guid token, System.Guid downloadId) {
            return base.Channel.GetDownloadSizeAsync(token, downloadId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.GetDownloadQueueSizeResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadQueueSize(SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequest request) {
            return base.Channel.GetDownloadQueueSize(request);
        }
        
        public long GetDownloadQueueSize(System.Guid token, SelectDesktop.PatchDownloadService.ArrayOfGuid downloadIds) {
            SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadIds = downloadIds;
            SelectDesktop.PatchDownloadService.GetDownloadQueueSizeResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadQueueSize(inValue);
            return retVal.Body.GetDownloadQueueSizeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadQueueSizeResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadQueueSizeAsync(SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequest request) {
            return base.Channel.GetDownloadQueueSizeAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadQueueSizeResponse> GetDownloadQueueSizeAsync(System.Guid token, SelectDesktop.PatchDownloadService.ArrayOfGuid downloadIds) {
            SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadIds = downloadIds;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadQueueSizeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.PatchDownloadService.GetDownloadBytesResponse SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadBytes(SelectDesktop.PatchDownloadService.GetDownloadBytesRequest request) {
            return base.Channel.GetDownloadBytes(request);
        }
        
        public byte[] GetDownloadBytes(System.Guid token, System.Guid downloadId, long startIndex, int length) {
            SelectDesktop.PatchDownloadService.GetDownloadBytesRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadBytesRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadBytesRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadId = downloadId;
            inValue.Body.startIndex = startIndex;
            inValue.Body.length = length;
            SelectDesktop.PatchDownloadService.GetDownloadBytesResponse retVal = ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadBytes(inValue);
            return retVal.Body.GetDownloadBytesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadBytesResponse> SelectDesktop.PatchDownloadService.PatchServiceSoap.GetDownloadBytesAsync(SelectDesktop.PatchDownloadService.GetDownloadBytesRequest request) {
            return base.Channel.GetDownloadBytesAsync(request);
        }
        
        public System.Threading.Tasks.Task<SelectDesktop.PatchDownloadService.GetDownloadBytesResponse> GetDownloadBytesAsync(System.Guid token, System.Guid downloadId, long startIndex, int length) {
            SelectDesktop.PatchDownloadService.GetDownloadBytesRequest inValue = new SelectDesktop.PatchDownloadService.GetDownloadBytesRequest();
            inValue.Body = new SelectDesktop.PatchDownloadService.GetDownloadBytesRequestBody();
            inValue.Body.token = token;
            inValue.Body.downloadId = downloadId;
            inValue.Body.startIndex = startIndex;
            inValue.Body.length = length;
            return ((SelectDesktop.PatchDownloadService.PatchServiceSoap)(this)).GetDownloadBytesAsync(inValue);
        }
    }
}
