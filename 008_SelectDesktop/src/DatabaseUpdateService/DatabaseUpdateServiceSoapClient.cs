namespace SelectDesktop.DatabaseUpdateService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DatabaseUpdateServiceSoapClient : System.ServiceModel.ClientBase<DatabaseUpdateServiceSoap>, DatabaseUpdateServiceSoap {

        public DatabaseUpdateServiceSoapClient() {
        }

        public DatabaseUpdateServiceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public DatabaseUpdateServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public DatabaseUpdateServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public DatabaseUpdateServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdResponse SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap.GetAvailableDownloadId(SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdRequest request) {
            return base.Channel.GetAvailableDownloadId(request);
        }

        public System.Guid GetAvailableDownloadId(string buildType, int dataVersion, int dataRevision, int major, int minor, int build) {
            SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdRequest inValue = new SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdRequest();
            inValue.Body = new SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdRequestBody();
            inValue.Body.buildType = buildType;
            inValue.Body.dataVersion = dataVersion;
            inValue.Body.dataRevision = dataRevision;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdResponse retVal = ((SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap)(this)).GetAvailableDownloadId(inValue);
            return retVal.Body.GetAvailableDownloadIdResult;
        }

        public long GetDownloadSize(System.Guid downloadId) {
            return base.Channel.GetDownloadSize(downloadId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.DatabaseUpdateService.GetDownloadInfoResponse SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap.GetDownloadInfo(SelectDesktop.DatabaseUpdateService.GetDownloadInfoRequest request) {
            return base.Channel.GetDownloadInfo(request);
        }

        public string GetDownloadInfo(System.Guid downloadId) {
            SelectDesktop.DatabaseUpdateService.GetDownloadInfoRequest inValue = new SelectDesktop.DatabaseUpdateService.GetDownloadInfoRequest();
            inValue.Body = new SelectDesktop.DatabaseUpdateService.GetDownloadInfoRequestBody();
            inValue.Body.downloadId = downloadId;
            SelectDesktop.DatabaseUpdateService.GetDownloadInfoResponse retVal = ((SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap)(this)).GetDownloadInfo(inValue);
            return retVal.Body.GetDownloadInfoResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.DatabaseUpdateService.GetDownloadHashResponse SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap.GetDownloadHash(SelectDesktop.DatabaseUpdateService.GetDownloadHashRequest request) {
            return base.Channel.GetDownloadHash(request);
        }

        public string GetDownloadHash(System.Guid downloadId) {
            SelectDesktop.DatabaseUpdateService.GetDownloadHashRequest inValue = new SelectDesktop.DatabaseUpdateService.GetDownloadHashRequest();
            inValue.Body = new SelectDesktop.DatabaseUpdateService.GetDownloadHashRequestBody();
            inValue.Body.downloadId = downloadId;
            SelectDesktop.DatabaseUpdateService.GetDownloadHashResponse retVal = ((SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap)(this)).GetDownloadHash(inValue);
            return retVal.Body.GetDownloadHashResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.DatabaseUpdateService.GetDownloadBytesResponse SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap.GetDownloadBytes(SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequest request) {
            return base.Channel.GetDownloadBytes(request);
        }

        public byte[] GetDownloadBytes(System.Guid downloadId, long startIndex, int length) {
            SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequest inValue = new SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequest();
            inValue.Body = new SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequestBody();
            inValue.Body.downloadId = downloadId;
            inValue.Body.startIndex = startIndex;
            inValue.Body.length = length;
            SelectDesktop.DatabaseUpdateService.GetDownloadBytesResponse retVal = ((SelectDesktop.DatabaseUpdateService.DatabaseUpdateServiceSoap)(this)).GetDownloadBytes(inValue);
            return retVal.Body.GetDownloadBytesResult;
        }
    }
}
