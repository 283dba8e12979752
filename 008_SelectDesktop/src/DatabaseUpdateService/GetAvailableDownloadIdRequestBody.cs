namespace SelectDesktop.DatabaseUpdateService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetAvailableDownloadIdRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string buildType;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int dataVersion;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int dataRevision;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int major;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int minor;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int build;
        
        public GetAvailableDownloadIdRequestBody() {
        }
        
        public GetAvailableDownloadIdRequestBody(string buildType, int dataVersion, int dataRevision, int major, int minor, int build) {
            this.buildType = buildType;
            this.dataVersion = dataVersion;
            this.dataRevision = dataRevision;
            this.major = major;
            this.minor = minor;
            this.build = build;
        }
    }
}
