using System;
using System.IO;
using System.Xml.Serialization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.Serialization.Obsolete;

namespace BrinoTra.Types.ReportConversions
{
    /// <summary>
    /// Convert the first XML version of the SPReport - should be very rare to ever hit this (version 0.0.0.0)
    /// </summary>
    public class ReportConverter20070927 : ReportConverter
    {
        /// <summary>
        /// Holds the path between Open and ConvertTo20070927, because the path is not passed along
        /// the conversion chain; being static, it is shared by every caller at once.
        /// </summary>
        private static string fileName;

        public override MultiImageTraceReport Open(string fileName)
        {
            // File name sneaks in via the intermediate call to ConvertTo20070927
            ReportConverter20070927.fileName = fileName;

            try
            {
                Type[] extraTypes = new[] { typeof(ZipCodeLocation) };
                var ser = new XmlSerializer(typeof(MultiImageTraceReport), extraTypes);

                // The stream comes from ReportConverter400 rather than from fileName; this method
                // only reads it and closes it.
                Stream xmlStreamOriginalVersion = ReportConverter400.GetConvertedStream();
                var report = (MultiImageTraceReport)ser.Deserialize(xmlStreamOriginalVersion);
                xmlStreamOriginalVersion.Close();

                // A report without DerateSettings fails here, and the catch below rewraps that
                // failure as another InvalidReportException.
                if (report.DerateSettings == null)
                {
                    throw new InvalidReportException();
                }

                report.FixUpReferences();

                // Each converter hands the report to the next version's converter, so one Open
                // walks it all the way up the chain.
                report = ReportConverter20071020.ConvertTo20071020(report);

                return report;
            }
            catch (Exception ex)
            {
                throw new InvalidReportException(ex);
            }
        }

        private static MultiImageTraceReport VersionChanges(MultiImageTraceReport report)
        {
            // Creates DerateSettings from InverterCharacteristics.DeRate, with UseInverter set to
            // true.
            report.DerateSettings = new DerateSettings { SystemDerate = report.InverterCharacteristics.DeRate, UseInverter = true };

            // Set this here because the link to the protected filename property is not available in the next version
            report.FileName = fileName;

            return report;
        }

        /// <summary>
        /// Public step of the chain: applies this version's changes, then passes the report on to
        /// ConvertTo20071020.
        /// </summary>
        public static MultiImageTraceReport ConvertTo20070927(MultiImageTraceReport report)
        {
            report = VersionChanges(report);

            report = ReportConverter20071020.ConvertTo20071020(report);
            return report;
        }
    }
}
