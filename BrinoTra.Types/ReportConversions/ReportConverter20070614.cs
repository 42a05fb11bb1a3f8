using System;
using System.IO;
using System.Xml.Serialization;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportConversions
{
	/// <summary>
	/// Handle the 20070614 version of the report
	/// </summary>
	public class ReportConverter20070614 : ReportConverter
	{
		#region Public Members

		/// <summary>
		/// Handle a 20070614 version of the report
		/// </summary>
		/// <param name="fileName">Name of the file to open</param>
		/// <returns>Newest version of the report</returns>
		public override MultiImageTraceReport Open(string fileName)
		{
			// Any failure is rethrown as an InvalidReportException.
			try
			{
				// proceed normally
				Type[] extraTypes = new Type[] { typeof(BrinoTra.Types.Serialization.Obsolete.ZipCodeLocation) };
				// The obsolete ZipCodeLocation type is registered so that reports still holding it
				// deserialize instead of failing on an unknown element.
				XmlSerializer serializer = new XmlSerializer(typeof(MultiImageTraceReport), extraTypes);
				Stream readStream = ReportConverter400.GetConvertedStream();
				MultiImageTraceReport report = (MultiImageTraceReport)serializer.Deserialize(readStream);
				readStream.Close();
				
				// This file is first upgraded one step to the 20070927 layout, which then carries
				// the report on to the current format.
				report = ReportConverter20070927.ConvertTo20070927(report);
				// References are fixed up only after conversion, so they point at the converted
				// objects.
				report.FixUpReferences();
				return report;
			}
			catch (Exception ex)
			{
				// just pass to next
				throw new InvalidReportException(ex);
			}
		}

		/// <summary>
		/// Convert a 20070614 report into a 20070927 version
		/// </summary>
		/// <param name="report">Report to work on</param>
		/// <returns>Newly converted report</returns>
		public static MultiImageTraceReport ConvertTo20070614(MultiImageTraceReport report)
		{
			report = ReportConverter20070927.ConvertTo20070927(report);
			return report;
		}

		#endregion
	}
}
