#pragma warning disable 1591

namespace BrinoTra.Types.ChallengeResponse
{
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432"), DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Web.Services.WebServiceBindingAttribute(Name = "MELRIREXWebServiceLogicSoap", Namespace = "http://schemas.brinotra.com/SPFAWS.xsd")]
    public partial class MELRIREXWebServiceLogic : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback RegisterUserOperationCompleted;

        private System.Threading.SendOrPostCallback RegisterUserVersionOperationCompleted;

        private System.Threading.SendOrPostCallback RegisterUserVersionV4OperationCompleted;
        private RegisterUserCompletedEventHandler RegisterUserCompletedEvent;
        private RegisterUserVersionCompletedEventHandler RegisterUserVersionCompletedEvent;
        private RegisterUserVersionV4CompletedEventHandler RegisterUserVersionV4CompletedEvent;
        public MELRIREXWebServiceLogic()
        {
            this.Url = global::BrinoTra.Types.Properties.Settings.Default.BrinoTra_Types_ChallengeResponse_MELRIREXWebServiceLogic;
        }
        public event RegisterUserCompletedEventHandler RegisterUserCompleted
        {
            add
            {
                RegisterUserCompletedEventHandler handler = RegisterUserCompletedEvent;
                RegisterUserCompletedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    RegisterUserCompletedEventHandler handler3 = (RegisterUserCompletedEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RegisterUserCompletedEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                RegisterUserCompletedEventHandler handler = RegisterUserCompletedEvent;
                RegisterUserCompletedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    RegisterUserCompletedEventHandler handler3 = (RegisterUserCompletedEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RegisterUserCompletedEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }

        public event RegisterUserVersionCompletedEventHandler RegisterUserVersionCompleted
        {
            add
            {
                RegisterUserVersionCompletedEventHandler handler = RegisterUserVersionCompletedEvent;
                RegisterUserVersionCompletedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    RegisterUserVersionCompletedEventHandler handler3 = (RegisterUserVersionCompletedEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RegisterUserVersionCompletedEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                RegisterUserVersionCompletedEventHandler handler = RegisterUserVersionCompletedEvent;
                RegisterUserVersionCompletedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    RegisterUserVersionCompletedEventHandler handler3 = (RegisterUserVersionCompletedEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RegisterUserVersionCompletedEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }

        public event RegisterUserVersionV4CompletedEventHandler RegisterUserVersionV4Completed
        {
            add
            {
                RegisterUserVersionV4CompletedEventHandler handler = RegisterUserVersionV4CompletedEvent;
                RegisterUserVersionV4CompletedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    RegisterUserVersionV4CompletedEventHandler handler3 = (RegisterUserVersionV4CompletedEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RegisterUserVersionV4CompletedEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                RegisterUserVersionV4CompletedEventHandler handler = RegisterUserVersionV4CompletedEvent;
                RegisterUserVersionV4CompletedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    RegisterUserVersionV4CompletedEventHandler handler3 = (RegisterUserVersionV4CompletedEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref RegisterUserVersionV4CompletedEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.brinotra.com/SPFAWS.xsd/RegisterUser", RequestNamespace = "http://schemas.brinotra.com/SPFAWS.xsd", ResponseNamespace = "http://schemas.brinotra.com/SPFAWS.xsd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RegisterUserResponse")]
        public RegisterUserResponseType RegisterUser([System.Xml.Serialization.XmlElementAttribute("RegisterUser")] RegisterUserType RegisterUser1)
        {
            object[] results = this.Invoke("RegisterUser", new object[] {
                        RegisterUser1});
            return ((RegisterUserResponseType)(results[0]));
        }

        public System.IAsyncResult BeginRegisterUser(RegisterUserType RegisterUser1, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("RegisterUser", new object[] {
                        RegisterUser1}, callback, asyncState);
        }

        public RegisterUserResponseType EndRegisterUser(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisterUserResponseType)(results[0]));
        }

        public void RegisterUserAsync(RegisterUserType RegisterUser1)
        {
            this.RegisterUserAsync(RegisterUser1, null);
        }

        public void RegisterUserAsync(RegisterUserType RegisterUser1, object userState)
        {
            if ((this.RegisterUserOperationCompleted == null))
            {
                this.RegisterUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterUserOperationCompleted);
            }
            this.InvokeAsync("RegisterUser", new object[] {
                        RegisterUser1}, this.RegisterUserOperationCompleted, userState);
        }

        private void OnRegisterUserOperationCompleted(object arg)
        {
            if ((this.RegisterUserCompletedEvent != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterUserCompletedEvent(this, new RegisterUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.brinotra.com/SPFAWS.xsd/RegisterUserVersion", RequestNamespace = "http://schemas.brinotra.com/SPFAWS.xsd", ResponseNamespace = "http://schemas.brinotra.com/SPFAWS.xsd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RegisterUserResponse")]
        public RegisterUserResponseType RegisterUserVersion([System.Xml.Serialization.XmlElementAttribute("RegisterUserVersion")] RegisterUserVersionType RegisterUserVersion1)
        {
            object[] results = this.Invoke("RegisterUserVersion", new object[] {
                        RegisterUserVersion1});
            return ((RegisterUserResponseType)(results[0]));
        }

        public System.IAsyncResult BeginRegisterUserVersion(RegisterUserVersionType RegisterUserVersion1, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("RegisterUserVersion", new object[] {
                        RegisterUserVersion1}, callback, asyncState);
        }

        public RegisterUserResponseType EndRegisterUserVersion(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisterUserResponseType)(results[0]));
        }

        public void RegisterUserVersionAsync(RegisterUserVersionType RegisterUserVersion1)
        {
            this.RegisterUserVersionAsync(RegisterUserVersion1, null);
        }

        public void RegisterUserVersionAsync(RegisterUserVersionType RegisterUserVersion1, object userState)
        {
            if ((this.RegisterUserVersionOperationCompleted == null))
            {
                this.RegisterUserVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterUserVersionOperationCompleted);
            }
            this.InvokeAsync("RegisterUserVersion", new object[] {
                        RegisterUserVersion1}, this.RegisterUserVersionOperationCompleted, userState);
        }

        private void OnRegisterUserVersionOperationCompleted(object arg)
        {
            if ((this.RegisterUserVersionCompletedEvent != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterUserVersionCompletedEvent(this, new RegisterUserVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.brinotra.com/SPFAWS.xsd/RegisterUserVersionV4", RequestNamespace = "http://schemas.brinotra.com/SPFAWS.xsd", ResponseNamespace = "http://schemas.brinotra.com/SPFAWS.xsd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RegisterUserResponse")]
        public RegisterUserResponseType RegisterUserVersionV4([System.Xml.Serialization.XmlElementAttribute("RegisterUserVersion")] RegisterUserVersionType RegisterUserVersion1)
        {
            object[] results = this.Invoke("RegisterUserVersionV4", new object[] {
                        RegisterUserVersion1});
            return ((RegisterUserResponseType)(results[0]));
        }

        public System.IAsyncResult BeginRegisterUserVersionV4(RegisterUserVersionType RegisterUserVersion1, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("RegisterUserVersionV4", new object[] {
                        RegisterUserVersion1}, callback, asyncState);
        }

        public RegisterUserResponseType EndRegisterUserVersionV4(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisterUserResponseType)(results[0]));
        }

        public void RegisterUserVersionV4Async(RegisterUserVersionType RegisterUserVersion1)
        {
            this.RegisterUserVersionV4Async(RegisterUserVersion1, null);
        }

        public void RegisterUserVersionV4Async(RegisterUserVersionType RegisterUserVersion1, object userState)
        {
            if ((this.RegisterUserVersionV4OperationCompleted == null))
            {
                this.RegisterUserVersionV4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterUserVersionV4OperationCompleted);
            }
            this.InvokeAsync("RegisterUserVersionV4", new object[] {
                        RegisterUserVersion1}, this.RegisterUserVersionV4OperationCompleted, userState);
        }

        private void OnRegisterUserVersionV4OperationCompleted(object arg)
        {
            if ((this.RegisterUserVersionV4CompletedEvent != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterUserVersionV4CompletedEvent(this, new RegisterUserVersionV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/SPFAWS.xsd")]
    public partial class RegisterUserType
    {

        private string serialNumberField;

        private string macAddressField;

        public string SerialNumber
        {
            get
            {
                return this.serialNumberField;
            }
            set
            {
                this.serialNumberField = value;
            }
        }

        public string MacAddress
        {
            get
            {
                return this.macAddressField;
            }
            set
            {
                this.macAddressField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/SPFAWS.xsd")]
    public partial class RegisterUserVersionType
    {

        private string serialNumberField;

        private string macAddressField;

        private string versionField;

        public string SerialNumber
        {
            get
            {
                return this.serialNumberField;
            }
            set
            {
                this.serialNumberField = value;
            }
        }

        public string MacAddress
        {
            get
            {
                return this.macAddressField;
            }
            set
            {
                this.macAddressField = value;
            }
        }

        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/SPFAWS.xsd")]
    public partial class RegisterUserResponseType
    {

        private byte[] licenseField;

        private RegisterUserResponseCodeType responseCodeField;

        private string[] productListField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] License
        {
            get
            {
                return this.licenseField;
            }
            set
            {
                this.licenseField = value;
            }
        }

        public RegisterUserResponseCodeType ResponseCode
        {
            get
            {
                return this.responseCodeField;
            }
            set
            {
                this.responseCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ProductList")]
        public string[] ProductList
        {
            get
            {
                return this.productListField;
            }
            set
            {
                this.productListField = value;
            }
        }
    }

}

#pragma warning restore 1591
