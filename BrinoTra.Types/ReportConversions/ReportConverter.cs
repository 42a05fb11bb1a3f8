using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportConversions
{
	/// <summary>
	/// Base for converters that open a saved report file and return it as a MultiImageTraceReport.
	/// </summary>
	public abstract class ReportConverter
	{
		/// <summary>
		/// The name used to find the embedded resource that is the xsd for the this
		/// Doesn't begin with a reverse-name
		/// </summary>
		public static readonly string SOAP11ResourceName = @"SOAP1.1.xsd";
		
		public abstract MultiImageTraceReport Open(string fileName);
	}
}
