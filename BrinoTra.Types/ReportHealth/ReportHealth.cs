/*
 * Checks a report for problems and records each one as a health entry that knows which editor page
 * to open. The Validate methods only append to the caller's list and never remove entries, and Fix
 * asks the host to show the page where the setting lives. The site checks compare the customer's
 * ideal tilt and azimuth, where -1 means not set, against defaults derived from latitude and
 * template purpose. The notes check flags an empty notes field as an error.
 */
using System.Collections.Generic;
using System.Globalization;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.ReportHealth
{
    ///////////////////////////////////////////////
    /// Site Configuration Health Entries
    ///////////////////////////////////////////////
    public class ReportSiteConfigurationHealthEntry : HealthEntry
    {
        public ReportSiteConfigurationHealthEntry(MultiImageTraceReport report, HealthEntryType entryType, string description)
            : base(report, entryType, description)
        {
        }

        /// <summary>
        /// Every site-configuration entry, whether about the weather station, tilt or azimuth,
        /// opens the analysis page.
        /// </summary>
        public override void Fix(IBrinoTraHost host)
        {
            host.ShowReportEditorAnalysisPage();
        }

        public static void Validate(MultiImageTraceReport report, List<HealthEntry> entries)
        {
            // Check the weather station
            if (report.AnalysisSettings.WeatherStationOverridden)
            {
                entries.Add(
                    new ReportSiteConfigurationHealthEntry(report, HealthEntryType.Warning,
                                                           TextMessages.WeatherStationIsOverridd));
            }

            // Check the entry for ideal tilt angle
            bool tiltError = false;
            // A report without template info is checked as EcologicalStudies, so like any purpose
            // other than SolarIndustry it expects a tilt of 0.
            Purpose purpose;
            if(report.TemplateInfo == null)
            {
                purpose = Purpose.EcologicalStudies;
            }
            else
            {
                purpose = report.TemplateInfo.Purpose;
            }

            double idealTilt = GetIdealTilt(report);
            switch (purpose)
            {
                case Purpose.SolarIndustry:
                    // For SolarIndustry the ideal tilt is compared with the absolute latitude at
                    // tolerance 1.0. For example, latitude -33.5 expects 33.5: an unset tilt of -1
                    // yields 33.5 itself, while a customer tilt of 40 is checked against 33.5.
                    if (!GeneralHelpers.WithinTolerance(idealTilt, System.Math.Abs(report.Location.Latitude), 1.0))
                    {
                        tiltError = true;
                    }
                    break;

                default:
                    if (!GeneralHelpers.WithinTolerance(idealTilt, 0.0, 1.0))
                    {
                        tiltError = true;
                    }
                    break;
            }

            // The message shows the stored customer value, not the derived ideal.
            if (tiltError)
            {
                entries.Add(
                    new ReportSiteConfigurationHealthEntry(report, HealthEntryType.Warning,
                                                           TextMessages.IdealTiltValueHasBeenOve +
                                                           " " +
                                                           report.AnalysisSettings.CustomerIdealTiltAngle.ToString("###.####", CultureInfo.CurrentCulture)));
            }

            bool azimuthError = false;
            double idealAzimuth = GetIdealAzimuth(report);

            // Latitude 0 counts as northern, where the expected azimuth is 180; southern sites
            // expect 0. Unlike tilt, this comparison is exact, so a customer azimuth of 179.5 in
            // the north is flagged.
            if (report.Location.Latitude >= 0)
            {
                if (idealAzimuth != 180)
                {
                    azimuthError = true;
                }
            }
            else
            {
                if (idealAzimuth != 0)
                {
                    azimuthError = true;
                }
            }

            if (azimuthError)
            {
                entries.Add(
                    new ReportSiteConfigurationHealthEntry(report, HealthEntryType.Warning, 
                        TextMessages.IdealAzimuthValueHasBeen + " " +
                                                           report.AnalysisSettings.CustomerIdealAzimuth.ToString("###.####", CultureInfo.CurrentCulture)));
            }
        }

        private static double GetIdealTilt(MultiImageTraceReport report)
        {
            double tilt = report.AnalysisSettings.CustomerIdealTiltAngle;
            // -1 marks an unset tilt and is replaced by the same default that Validate compares
            // against.
            if (tilt == -1)
            {
                if (report.TemplateInfo != null && report.TemplateInfo.Purpose == Purpose.SolarIndustry)
                {
                    return System.Math.Abs(report.Location.Latitude);
                }
                else
                {
                    return 0;
                }
            }

            return tilt;
        }

        private static double GetIdealAzimuth(MultiImageTraceReport report)
        {
            double azimuth = report.AnalysisSettings.CustomerIdealAzimuth;
            // -1 again means unset and yields the hemisphere default, which is exactly what
            // Validate expects, so only a value the customer entered can differ.
            if (azimuth == -1)
            {
                if (report.Location.Latitude >= 0)
                {
                    return 180;
                }
                else
                {
                    return 0;
                }
            }
            return azimuth;
        }

    }

    ///////////////////////////////////////////////
    /// Report Health Entry Definitions
    ///////////////////////////////////////////////
    public class MissingReportNotesHealthEntry : HealthEntry
    {
        public MissingReportNotesHealthEntry(MultiImageTraceReport report)
            : base(report, HealthEntryType.Error, TextMessages.TheReportDoesNotHaveAnyN)
        {
        }

        public override void Fix(IBrinoTraHost host)
        {
            host.ShowReportEditorGeneralPage();
        }

        public static void Validate(MultiImageTraceReport report, List<HealthEntry> entries)
        {
            // A null or empty notes string is an error; notes made only of whitespace pass.
            if (string.IsNullOrEmpty(report.Notes))
            {
                entries.Add(new MissingReportNotesHealthEntry(report));
            }
        }
    }
}
