namespace SelectDesktop.PatchDownloadService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfString", Namespace="http://tempuri.org/", ItemName="string")]
    public class ArrayOfString : System.Collections.Generic.List<string> {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfGuid", Namespace="http://tempuri.org/", ItemName="guid")]
    public class ArrayOfGuid : System.Collections.Generic.List<System.Guid> {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class VerifyUserRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="VerifyUser", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.VerifyUserRequestBody Body;
        
        public VerifyUserRequest() {
        }
        
        public VerifyUserRequest(SelectDesktop.PatchDownloadService.VerifyUserRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class VerifyUserRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string userName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string password;
        
        public VerifyUserRequestBody() {
        }
        
        public VerifyUserRequestBody(string userName, string password) {
            this.userName = userName;
            this.password = password;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class VerifyUserResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="VerifyUserResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.VerifyUserResponseBody Body;
        
        public VerifyUserResponse() {
        }
        
        public VerifyUserResponse(SelectDesktop.PatchDownloadService.VerifyUserResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class VerifyUserResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool VerifyUserResult;
        
        public VerifyUserResponseBody() {
        }
        
        public VerifyUserResponseBody(bool VerifyUserResult) {
            this.VerifyUserResult = VerifyUserResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetPatchServiceTokenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPatchServiceToken", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequestBody Body;
        
        public GetPatchServiceTokenRequest() {
        }
        
        public GetPatchServiceTokenRequest(SelectDesktop.PatchDownloadService.GetPatchServiceTokenRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetPatchServiceTokenRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string userName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string password;
        
        public GetPatchServiceTokenRequestBody() {
        }
        
        public GetPatchServiceTokenRequestBody(string userName, string password) {
            this.userName = userName;
            this.password = password;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetPatchServiceTokenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPatchServiceTokenResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetPatchServiceTokenResponseBody Body;
        
        public GetPatchServiceTokenResponse() {
        }
        
        public GetPatchServiceTokenResponse(SelectDesktop.PatchDownloadService.GetPatchServiceTokenResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetPatchServiceTokenResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid GetPatchServiceTokenResult;
        
        public GetPatchServiceTokenResponseBody() {
        }
        
        public GetPatchServiceTokenResponseBody(System.Guid GetPatchServiceTokenResult) {
            this.GetPatchServiceTokenResult = GetPatchServiceTokenResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdsForTokenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadIdsForToken", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequestBody Body;
        
        public GetAvailableDownloadIdsForTokenRequest() {
        }
        
        public GetAvailableDownloadIdsForTokenRequest(SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadIdsForTokenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadIdsForTokenResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenResponseBody Body;
        
        public GetAvailableDownloadIdsForTokenResponse() {
        }
        
        public GetAvailableDownloadIdsForTokenResponse(SelectDesktop.PatchDownloadService.GetAvailableDownloadIdsForTokenResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetAvailableDownloadIdsForTokenResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public SelectDesktop.PatchDownloadService.ArrayOfGuid GetAvailableDownloadIdsForTokenResult;
        
        public GetAvailableDownloadIdsForTokenResponseBody() {
        }
        
        public GetAvailableDownloadIdsForTokenResponseBody(SelectDesktop.PatchDownloadService.ArrayOfGuid GetAvailableDownloadIdsForTokenResult) {
            this.GetAvailableDownloadIdsForTokenResult = GetAvailableDownloadIdsForTokenResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadsForTokenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadsForToken", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequestBody Body;
        
        public GetAvailableDownloadsForTokenRequest() {
        }
        
        public GetAvailableDownloadsForTokenRequest(SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetAvailableDownloadsForTokenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAvailableDownloadsForTokenResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenResponseBody Body;
        
        public GetAvailableDownloadsForTokenResponse() {
        }
        
        public GetAvailableDownloadsForTokenResponse(SelectDesktop.PatchDownloadService.GetAvailableDownloadsForTokenResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetAvailableDownloadsForTokenResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetAvailableDownloadsForTokenResult;
        
        public GetAvailableDownloadsForTokenResponseBody() {
        }
        
        public GetAvailableDownloadsForTokenResponseBody(string GetAvailableDownloadsForTokenResult) {
            this.GetAvailableDownloadsForTokenResult = GetAvailableDownloadsForTokenResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfo", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetDownloadInfoRequestBody Body;
        
        public GetDownloadInfoRequest() {
        }
        
        public GetDownloadInfoRequest(SelectDesktop.PatchDownloadService.GetDownloadInfoRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadInfoRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid token;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public System.Guid downloadId;
        
        public GetDownloadInfoRequestBody() {
        }
        
        public GetDownloadInfoRequestBody(System.Guid token, System.Guid downloadId) {
            this.token = token;
            this.downloadId = downloadId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadInfoResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetDownloadInfoResponseBody Body;
        
        public GetDownloadInfoResponse() {
        }
        
        public GetDownloadInfoResponse(SelectDesktop.PatchDownloadService.GetDownloadInfoResponseBody Body) {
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
        public SelectDesktop.PatchDownloadService.GetDownloadHashRequestBody Body;
        
        public GetDownloadHashRequest() {
        }
        
        public GetDownloadHashRequest(SelectDesktop.PatchDownloadService.GetDownloadHashRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadHashRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid token;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public System.Guid downloadId;
        
        public GetDownloadHashRequestBody() {
        }
        
        public GetDownloadHashRequestBody(System.Guid token, System.Guid downloadId) {
            this.token = token;
            this.downloadId = downloadId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadHashResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadHashResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetDownloadHashResponseBody Body;
        
        public GetDownloadHashResponse() {
        }
        
        public GetDownloadHashResponse(SelectDesktop.PatchDownloadService.GetDownloadHashResponseBody Body) {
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
    public partial class GetDownloadQueueSizeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadQueueSize", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequestBody Body;
        
        public GetDownloadQueueSizeRequest() {
        }
        
        public GetDownloadQueueSizeRequest(SelectDesktop.PatchDownloadService.GetDownloadQueueSizeRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadQueueSizeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid token;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public SelectDesktop.PatchDownloadService.ArrayOfGuid downloadIds;
        
        public GetDownloadQueueSizeRequestBody() {
        }
        
        public GetDownloadQueueSizeRequestBody(System.Guid token, SelectDesktop.PatchDownloadService.ArrayOfGuid downloadIds) {
            this.token = token;
            this.downloadIds = downloadIds;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadQueueSizeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadQueueSizeResponse", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetDownloadQueueSizeResponseBody Body;
        
        public GetDownloadQueueSizeResponse() {
        }
        
        public GetDownloadQueueSizeResponse(SelectDesktop.PatchDownloadService.GetDownloadQueueSizeResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadQueueSizeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public long GetDownloadQueueSizeResult;
        
        public GetDownloadQueueSizeResponseBody() {
        }
        
        public GetDownloadQueueSizeResponseBody(long GetDownloadQueueSizeResult) {
            this.GetDownloadQueueSizeResult = GetDownloadQueueSizeResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetDownloadBytesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDownloadBytes", Namespace="http://tempuri.org/", Order=0)]
        public SelectDesktop.PatchDownloadService.GetDownloadBytesRequestBody Body;
        
        public GetDownloadBytesRequest() {
        }
        
        public GetDownloadBytesRequest(SelectDesktop.PatchDownloadService.GetDownloadBytesRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDownloadBytesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid token;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public System.Guid downloadId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public long startIndex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int length;
        
        public GetDownloadBytesRequestBody() {
        }
        
        public GetDownloadBytesRequestBody(System.Guid token, System.Guid downloadId, long startIndex, int length) {
            this.token = token;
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
        public SelectDesktop.PatchDownloadService.GetDownloadBytesResponseBody Body;
        
        public GetDownloadBytesResponse() {
        }
        
        public GetDownloadBytesResponse(SelectDesktop.PatchDownloadService.GetDownloadBytesResponseBody Body) {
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
