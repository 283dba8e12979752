namespace SelectDesktop.SoftwareUpdateService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SoftwareUpdateServiceSoapClient : System.ServiceModel.ClientBase<SoftwareUpdateServiceSoap>, SoftwareUpdateServiceSoap {

        public SoftwareUpdateServiceSoapClient() {
        }

        public SoftwareUpdateServiceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public SoftwareUpdateServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public SoftwareUpdateServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public SoftwareUpdateServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }


        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdResponse SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap.GetAvailableDownloadId(SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdRequest request) {
            return base.Channel.GetAvailableDownloadId(request);
        }

        public System.Guid GetAvailableDownloadId(string buildType, int major, int minor, int build) {
            SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdRequest inValue = new SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdRequest();
            inValue.Body = new SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdRequestBody();
            inValue.Body.buildType = buildType;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdResponse retVal = ((SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap)(this)).GetAvailableDownloadId(inValue);
            return retVal.Body.GetAvailableDownloadIdResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdForPlatformResponse SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap.GetAvailableDownloadIdForPlatform(SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdForPlatformRequest request) {
            return base.Channel.GetAvailableDownloadIdForPlatform(request);
        }

        public System.Guid GetAvailableDownloadIdForPlatform(string buildType, int major, int minor, int build, string platform) {
            SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdForPlatformRequest inValue = new SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdForPlatformRequest();
            inValue.Body = new SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdForPlatformRequestBody();
            inValue.Body.buildType = buildType;
            inValue.Body.major = major;
            inValue.Body.minor = minor;
            inValue.Body.build = build;
            inValue.Body.platform = platform;
            SelectDesktop.SoftwareUpdateService.GetAvailableDownloadIdForPlatformResponse retVal = ((SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap)(this)).GetAvailableDownloadIdForPlatform(inValue);
            return retVal.Body.GetAvailableDownloadIdForPlatformResult;
        }

        public long GetDownloadSize(System.Guid downloadId) {
            return base.Channel.GetDownloadSize(downloadId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.SoftwareUpdateService.GetDownloadInfoResponse SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap.GetDownloadInfo(SelectDesktop.SoftwareUpdateService.GetDownloadInfoRequest request) {
            return base.Channel.GetDownloadInfo(request);
        }

        public string GetDownloadInfo(System.Guid downloadId) {
            SelectDesktop.SoftwareUpdateService.GetDownloadInfoRequest inValue = new SelectDesktop.SoftwareUpdateService.GetDownloadInfoRequest();
            inValue.Body = new SelectDesktop.SoftwareUpdateService.GetDownloadInfoRequestBody();
            inValue.Body.downloadId = downloadId;
            SelectDesktop.SoftwareUpdateService.GetDownloadInfoResponse retVal = ((SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap)(this)).GetDownloadInfo(inValue);
            return retVal.Body.GetDownloadInfoResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.SoftwareUpdateService.GetDownloadHashResponse SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap.GetDownloadHash(SelectDesktop.SoftwareUpdateService.GetDownloadHashRequest request) {
            return base.Channel.GetDownloadHash(request);
        }

        public string GetDownloadHash(System.Guid downloadId) {
            SelectDesktop.SoftwareUpdateService.GetDownloadHashRequest inValue = new SelectDesktop.SoftwareUpdateService.GetDownloadHashRequest();
            inValue.Body = new SelectDesktop.SoftwareUpdateService.GetDownloadHashRequestBody();
            inValue.Body.downloadId = downloadId;
            SelectDesktop.SoftwareUpdateService.GetDownloadHashResponse retVal = ((SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap)(this)).GetDownloadHash(inValue);
            return retVal.Body.GetDownloadHashResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectDesktop.SoftwareUpdateService.GetDownloadBytesResponse SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap.GetDownloadBytes(SelectDesktop.SoftwareUpdateService.GetDownloadBytesRequest request) {
            return base.Channel.GetDownloadBytes(request);
        }

        public byte[] GetDownloadBytes(System.Guid downloadId, long startIndex, int length) {
            SelectDesktop.SoftwareUpdateService.GetDownloadBytesRequest inValue = new SelectDesktop.SoftwareUpdateService.GetDownloadBytesRequest();
            inValue.Body = new SelectDesktop.SoftwareUpdateService.GetDownloadBytesRequestBody();
            inValue.Body.downloadId = downloadId;
            inValue.Body.startIndex = startIndex;
            inValue.Body.length = length;
            SelectDesktop.SoftwareUpdateService.GetDownloadBytesResponse retVal = ((SelectDesktop.SoftwareUpdateService.SoftwareUpdateServiceSoap)(this)).GetDownloadBytes(inValue);
            return retVal.Body.GetDownloadBytesResult;
        }
    }
}
