using System;
using System.IO;
using System.Xml.Serialization;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.Serialization.Obsolete;

namespace BrinoTra.Types.ReportConversions
{
	/// <summary>
	/// Handle the 20061022 version of the report, the oldest format: it is upgraded one step to
	/// the 20070614 layout, which carries it on to the current format.
	/// </summary>
	public class ReportConverter20061022 : ReportConverter
	{
		/// <summary>
		/// Handle a 20061022 version of the report
		/// </summary>
		/// <param name="fileName">Name of the file to open</param>
		/// <returns>Newest version of the report</returns>
		public override MultiImageTraceReport Open(string fileName)
		{
			try
			{
				// Reports this old still hold zip code locations.
				Type[] extraTypes = new Type[] { typeof(ZipCodeLocation) };
				XmlSerializer serializer = new XmlSerializer(typeof(MultiImageTraceReport), extraTypes);
				Stream readStream = ReportConverter400.GetConvertedStream();
				MultiImageTraceReport report = (MultiImageTraceReport)serializer.Deserialize(readStream);
				readStream.Close();

				// Links are set before the conversion, which reads them, and again after it for
				// the objects the conversion creates.
				report.FixUpReferences();
				report = ReportConverter20070614.ConvertTo20070614(report);
				report.FixUpReferences();
				return report;
			}
			catch (Exception ex)
			{
				throw new InvalidReportException(ex);
			}
		}
	}
}
