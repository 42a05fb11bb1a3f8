using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using BrinoTra.Types.Properties;

namespace BrinoTra.Types.WebLogger
{
    /// <summary>
    /// SOAP client of the logger web service; the URL is the IxteRo_WebLogger_LoggerLogicMain setting.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "LoggerLogicMainSoap", Namespace = "http://tempuri.org/")]
    public class LoggerLogicMain : SoapHttpClientProtocol
    {
        public LoggerLogicMain()
        {
            Url = Settings.Default.IxteRo_WebLogger_LoggerLogicMain;
        }

        /// <summary>
        /// Sends one log line. WebLog calls this on background threads, so a failed send is only
        /// written to the local log.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/WriteLogEntry", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WriteLogEntry(string line)
        {
            try
            {
                Invoke("WriteLogEntry", new object[] { line });
            }
            catch (Exception ex)
            {
                Logger.LogException("[LoggerLogicMain::WriteLogEntry] Failed to send the log entry", ex);
            }
        }
    }
}
