namespace SelectDesktop.DatabaseUpdateService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadId", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdRequestBody Body;
        
        public GetAvailableDownloadIdRequest() {
        }
        
        public GetAvailableDownloadIdRequest(SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadIdResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdResponseBody Body;
        
        public GetAvailableDownloadIdResponse() {
        }
        
        public GetAvailableDownloadIdResponse(SelectDesktop.DatabaseUpdateService.GetAvailableDownloadIdResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetAvailableDownloadIdResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid GetAvailableDownloadIdResult;
        
        public GetAvailableDownloadIdResponseBody() {
        }
        
        public GetAvailableDownloadIdResponseBody(System.Guid GetAvailableDownloadIdResult) {
            this.GetAvailableDownloadIdResult = GetAvailableDownloadIdResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfo", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadInfoRequestBody Body;
        
        public GetDownloadInfoRequest() {
        }
        
        public GetDownloadInfoRequest(SelectDesktop.DatabaseUpdateService.GetDownloadInfoRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadInfoRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
        
        public GetDownloadInfoRequestBody() {
        }
        
        public GetDownloadInfoRequestBody(System.Guid downloadId) {
            this.downloadId = downloadId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfoResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadInfoResponseBody Body;
        
        public GetDownloadInfoResponse() {
        }
        
        public GetDownloadInfoResponse(SelectDesktop.DatabaseUpdateService.GetDownloadInfoResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadInfoResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetDownloadInfoResult;
        
        public GetDownloadInfoResponseBody() {
        }
        
        public GetDownloadInfoResponseBody(string GetDownloadInfoResult) {
            this.GetDownloadInfoResult = GetDownloadInfoResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadHashRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadHash", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadHashRequestBody Body;
        
        public GetDownloadHashRequest() {
        }
        
        public GetDownloadHashRequest(SelectDesktop.DatabaseUpdateService.GetDownloadHashRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadHashRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
        
        public GetDownloadHashRequestBody() {
        }
        
        public GetDownloadHashRequestBody(System.Guid downloadId) {
            this.downloadId = downloadId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadHashResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadHashResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadHashResponseBody Body;
        
        public GetDownloadHashResponse() {
        }
        
        public GetDownloadHashResponse(SelectDesktop.DatabaseUpdateService.GetDownloadHashResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadHashResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetDownloadHashResult;
        
        public GetDownloadHashResponseBody() {
        }
        
        public GetDownloadHashResponseBody(string GetDownloadHashResult) {
            this.GetDownloadHashResult = GetDownloadHashResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadBytesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadBytes", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequestBody Body;
        
        public GetDownloadBytesRequest() {
        }
        
        public GetDownloadBytesRequest(SelectDesktop.DatabaseUpdateService.GetDownloadBytesRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadBytesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid downloadId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long startIndex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int length;
        
        public GetDownloadBytesRequestBody() {
        }
        
        public GetDownloadBytesRequestBody(System.Guid downloadId, long startIndex, int length) {
            this.downloadId = downloadId;
            this.startIndex = startIndex;
            this.length = length;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadBytesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadBytesResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.DatabaseUpdateService.GetDownloadBytesResponseBody Body;
        
        public GetDownloadBytesResponse() {
        }
        
        public GetDownloadBytesResponse(SelectDesktop.DatabaseUpdateService.GetDownloadBytesResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadBytesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetDownloadBytesResult;
        
        public GetDownloadBytesResponseBody() {
        }
        
        public GetDownloadBytesResponseBody(byte[] GetDownloadBytesResult) {
            this.GetDownloadBytesResult = GetDownloadBytesResult;
        }
    }
}
