using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace BrinoTra.Types.ChallengeResponse
{
    /// <summary>
    /// Result of a registration challenge.
    /// </summary>
    public enum ChallengeResult
    {
        OK,
        InvalidUser,
        Fallback,
        ExceededLicense,
        Eval,
        InvalidLicense,
        ValidSolution,
        NoInstallationExists
    }

    [GeneratedCode("wsdl", "2.0.50727.1432")]
    public delegate void RegisterUserCompletedEventHandler(object sender, RegisterUserCompletedEventArgs e);

    [Serializable]
    [XmlType(Namespace = "http://schemas.brinotra.com/SPFAWS.xsd")]
    [GeneratedCode("wsdl", "2.0.50727.1432")]
    public enum RegisterUserResponseCodeType
    {
        Failed,
        Success,
        InvalidUser,
        ExceededLicense,
        InvalidLicense,
    }

    [GeneratedCode("wsdl", "2.0.50727.1432")]
    public delegate void RegisterUserVersionCompletedEventHandler(object sender, RegisterUserVersionCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.1432")]
    public delegate void RegisterUserVersionV4CompletedEventHandler(object sender, RegisterUserVersionV4CompletedEventArgs e);
}
