namespace eltaLix.SongInfoService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReturnData", Namespace="http://songs.example/")]
    public class ReturnData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object DataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Result {
            get {
                return this.ResultField;
            }
            set {
                if ((object.ReferenceEquals(this.ResultField, value) != true)) {
                    this.ResultField = value;
                    this.RaisePropertyChanged("Result");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public object Data {
            get {
                return this.DataField;
            }
            set {
                if ((object.ReferenceEquals(this.DataField, value) != true)) {
                    this.DataField = value;
                    this.RaisePropertyChanged("Data");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetSongListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSongListResponse", Namespace="http://songs.example/", Order=0)]
        public eltaLix.SongInfoService.GetSongListResponseBody Body;
        
        public GetSongListResponse() {
        }
        
        public GetSongListResponse(eltaLix.SongInfoService.GetSongListResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetSongListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetSongList", Namespace="http://songs.example/", Order=0)]
        public eltaLix.SongInfoService.GetSongListRequestBody Body;
        
        public GetSongListRequest() {
        }
        
        public GetSongListRequest(eltaLix.SongInfoService.GetSongListRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33446")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://songs.example/")]
    public class GetSongListRequestBody {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string type;
        
        public GetSongListRequestBody() {
        }
        
        public GetSongListRequestBody(string type) {
            this.type = type;
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://songs.example/")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetSongListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public eltaLix.SongInfoService.ReturnData GetSongListResult;
        
        public GetSongListResponseBody() {
        }
        
        public GetSongListResponseBody(eltaLix.SongInfoService.ReturnData GetSongListResult) {
            this.GetSongListResult = GetSongListResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SetUseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetUse", Namespace="http://songs.example/", Order=0)]
        public eltaLix.SongInfoService.SetUseRequestBody Body;
        
        public SetUseRequest() {
        }
        
        public SetUseRequest(eltaLix.SongInfoService.SetUseRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33446")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://songs.example/")]
    public class SetUseRequestBody {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string code;
        
        public SetUseRequestBody() {
        }
        
        public SetUseRequestBody(string code) {
            this.code = code;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://songs.example/")]
    public class SetUseResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public eltaLix.SongInfoService.ReturnData SetUseResult;
        
        public SetUseResponseBody() {
        }
        
        public SetUseResponseBody(eltaLix.SongInfoService.ReturnData SetUseResult) {
            this.SetUseResult = SetUseResult;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SetUseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SetUseResponse", Namespace="http://songs.example/", Order=0)]
        public eltaLix.SongInfoService.SetUseResponseBody Body;
        
        public SetUseResponse() {
        }
        
        public SetUseResponse(eltaLix.SongInfoService.SetUseResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://songs.example/", ConfigurationName="SongInfoService.AppSoap")]
    public interface AppSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://songs.example/GetSongList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        eltaLix.SongInfoService.GetSongListResponse GetSongList(eltaLix.SongInfoService.GetSongListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://songs.example/SetUse", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        eltaLix.SongInfoService.SetUseResponse SetUse(eltaLix.SongInfoService.SetUseRequest request);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface AppSoapChannel : AppSoap, System.ServiceModel.IClientChannel {
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AppSoapClient : System.ServiceModel.ClientBase<AppSoap>, AppSoap {
        
        public AppSoapClient() {
        }
        
        public AppSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AppSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AppSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AppSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        eltaLix.SongInfoService.GetSongListResponse AppSoap.GetSongList(eltaLix.SongInfoService.GetSongListRequest request) {
            return base.Channel.GetSongList(request);
        }
        
        public eltaLix.SongInfoService.ReturnData GetSongList(string type) {
            eltaLix.SongInfoService.GetSongListRequest inValue = new eltaLix.SongInfoService.GetSongListRequest();
            inValue.Body = new eltaLix.SongInfoService.GetSongListRequestBody();
            inValue.Body.type = type;
            eltaLix.SongInfoService.GetSongListResponse retVal = ((eltaLix.SongInfoService.AppSoap)(this)).GetSongList(inValue);
            return retVal.Body.GetSongListResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        eltaLix.SongInfoService.SetUseResponse AppSoap.SetUse(eltaLix.SongInfoService.SetUseRequest request) {
            return base.Channel.SetUse(request);
        }
        
        public eltaLix.SongInfoService.ReturnData SetUse(string code) {
            eltaLix.SongInfoService.SetUseRequest inValue = new eltaLix.SongInfoService.SetUseRequest();
            inValue.Body = new eltaLix.SongInfoService.SetUseRequestBody();
            inValue.Body.code = code;
            eltaLix.SongInfoService.SetUseResponse retVal = ((eltaLix.SongInfoService.AppSoap)(this)).SetUse(inValue);
            return retVal.Body.SetUseResult;
        }
    }
}
