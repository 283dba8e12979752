namespace SelectDesktop.SoftwareUpdateService {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class GetAvailableDownloadIdForPlatformRequestBody : object {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string buildType;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int major;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int minor;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int build;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string platform;
        
        public GetAvailableDownloadIdForPlatformRequestBody() {
        }
        
        public GetAvailableDownloadIdForPlatformRequestBody(string buildType, int major, int minor, int build, string platform) {
            this.buildType = buildType;
            this.major = major;
            this.minor = minor;
            this.build = build;
            this.platform = platform;
        }
    }
}
