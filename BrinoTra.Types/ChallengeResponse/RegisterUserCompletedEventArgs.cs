using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace BrinoTra.Types.ChallengeResponse
{
    [GeneratedCode("wsdl", "2.0.50727.1432")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class RegisterUserCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal RegisterUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RegisterUserResponseType Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (RegisterUserResponseType)results[0];
            }
        }
    }

    [GeneratedCode("wsdl", "2.0.50727.1432")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class RegisterUserVersionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal RegisterUserVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RegisterUserResponseType Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (RegisterUserResponseType)results[0];
            }
        }
    }

    [GeneratedCode("wsdl", "2.0.50727.1432")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class RegisterUserVersionV4CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal RegisterUserVersionV4CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RegisterUserResponseType Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (RegisterUserResponseType)results[0];
            }
        }
    }
}
