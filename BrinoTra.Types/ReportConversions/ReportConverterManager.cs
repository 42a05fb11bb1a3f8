using System;
using System.Collections.Generic;
using System.Globalization;
using BrinoTra.Types.Serialization;
using System.Windows.Forms;

namespace BrinoTra.Types.ReportConversions
{
    public static class ReportConverterManager
    {
        static readonly List<ReportConverter> converters;

        #region Constructor(s)
        static ReportConverterManager()
        {
            converters = new List<ReportConverter>();
            
            // The converters are tried in this order, starting with the current format, and the
            // first non-null result wins.
            converters.Add(new ReportConverter400());
            converters.Add(new ReportConverter20071020());
            converters.Add(new ReportConverter20070927());
            converters.Add(new ReportConverter20070614());
            converters.Add(new ReportConverter20061022());
        }
        #endregion

        /// <summary>
        /// shouldRecalculate is always returned false here.
        /// </summary>
        public static MultiImageTraceReport Open(string fileName, out bool shouldRecalculate)
        {
            // initialize the report-recalc flag
            shouldRecalculate = false;
            
            // set the cultural info to US, to force the correct decimal separator/thousands separator
            bool didSetCulture = GeneralHelpers.SetUSCulture();
            try
            {
                foreach (ReportConverter converter in converters)
                {
                    // let the system process messages for each iteration, since output types are unknown
                    Application.DoEvents();

                    try
                    {
                        MultiImageTraceReport report = converter.Open(fileName);

                        if (report != null)
                        {
                            return report;
                        }
                    }
                    catch (WeatherDataNotAvailableException)
                    {
                        // this is a non-recoverable error
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Report could not be opened - continue to next converter
                        Logger.LogException(
                            string.Format(CultureInfo.InvariantCulture, "[ReportConverterManager::Open] Report was unacceptable to converter '{0}'", converter.GetType().FullName),
                            ex);
                    }
                }
            }
            finally
            {
                // unset culture, to leave the app in the same UI state
                if (didSetCulture == true)
                {
                    GeneralHelpers.SetDefaultCulture();
                }
            }

            Logger.LogError("[ReportConverterManager::Open] Could not match file to any known reports.  Open failed.");
            // This is reached when every converter returned null or threw.
            throw new InvalidReportException();
        }
    }
}
