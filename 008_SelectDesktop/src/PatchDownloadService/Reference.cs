namespace SelectDesktop.PatchDownloadService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetAvailableDownloadIdsForTokenRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid token;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string buildType;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public SelectDesktop.PatchDownloadService.ArrayOfString installedPatches;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int dataVersion;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int dataRevision;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int major;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int minor;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public int build;
        
        public GetAvailableDownloadIdsForTokenRequestBody() {
        }
        
        public GetAvailableDownloadIdsForTokenRequestBody(System.Guid token, string buildType, SelectDesktop.PatchDownloadService.ArrayOfString installedPatches, int dataVersion, int dataRevision, int major, int minor, int build) {
            this.token = token;
            this.buildType = buildType;
            this.installedPatches = installedPatches;
            this.dataVersion = dataVersion;
            this.dataRevision = dataRevision;
            this.major = major;
            this.minor = minor;
            this.build = build;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetAvailableDownloadsForTokenRequestBody {

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public System.Guid token;

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string buildType;

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public SelectDesktop.PatchDownloadService.ArrayOfString installedPatches;

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int dataVersion;

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int dataRevision;

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int major;

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int minor;

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public int build;

        public GetAvailableDownloadsForTokenRequestBody() {
        }

        public GetAvailableDownloadsForTokenRequestBody(System.Guid token, string buildType, SelectDesktop.PatchDownloadService.ArrayOfString installedPatches, int dataVersion, int dataRevision, int major, int minor, int build) {
            this.token = token;
            this.buildType = buildType;
            this.installedPatches = installedPatches;
            this.dataVersion = dataVersion;
            this.dataRevision = dataRevision;
            this.major = major;
            this.minor = minor;
            this.build = build;
        }
    }
}
