using System;
using System.Xml.Serialization;
using System.ComponentModel;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace CSITool
{
    /// <summary>
    /// Global variables that are required for the entire CSITool.
    /// if a more complex lifespan is required for any global variable,
    /// then the variable should instead become a member of the CSIToolData class.
    /// </summary>
    [Localizable(false)]
    public static class StaticGlobalData
    {
        private static CSIToolData toolData = new CSIToolData();

        public static CSIToolData ToolData
        {
            get { return toolData; }
            // Assigning null installs a fresh CSIToolData, so ToolData is never null after a set.
            set { toolData = value ?? new CSIToolData(); }
        }

        public static WebStatus WebStatus
        {
            get { return toolData.WebStatus; }
            set { toolData.WebStatus = value; }
        }

        /// <summary>
        /// Returns true if the CSITool is being run at a location that has CSI utility zip codes.
        /// (Note that if the CSITool is run more than once in a session, the LocationInformation
        /// supplied to our plugin could change, since the Host can re-use the same plugin instance
        /// when work on another report.  So this property cannot cache the value).
        /// </summary>
        public static bool IsCSILocation
        {
            get
            {
                // Read on every call because the host may reuse this plugin instance for another
                // report with a different location.
                CodedLocation location = CSITool.Host.CurrentReport.CodedLocation;
                bool result = false;

                if (location != null)
                {
                    // Only a location coded as a zip code can qualify; any other code type gives
                    // false.
                    if (location.CodeType.Equals("ZipCode"))
                    {
                        string zip = location.Code;

                        if (CSIUtilityZipManager.IsSupportedZipCode(zip))
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Returns true if the users UtilityType field has been selected..
        /// </summary>
        public static bool IsCSIUtilityType
        {
            get
            {
                // This check is defensive: the ToolData setter never leaves toolData null.
                if (toolData == null)
                    return false;

                if (toolData.UtilityType == CSIUtilityType.Undefined)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Returns true if the users CustomerType field has been selected.
        /// </summary>
        public static bool IsCSICustomerType
        {
            get
            {
                if (toolData == null)
                    return false;

                if (toolData.CustomerType == CSICustomerType.Undefined)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Returns true if all survey points have been collected and saved.
        /// </summary>
        /// <value>
        /// The is CSI survey points.
        /// </value>
        public static bool IsCSISurveyPoints
        {
            get
            {
                // This reads CSITool.host, while IsCSILocation reads CSITool.Host.
                IReport report = CSITool.host.CurrentReport;
                int traceCount = report.TraceCount;
                int layoutCount = report.LayoutDataPointCount;

                // Qualifies only when there is at least one trace and each trace has a layout data
                // point. For example, 3 traces with 3 layout points gives true, 3 with 2 gives
                // false, and 0 with 0 gives false.
                if ((traceCount >= 1) && (traceCount == layoutCount))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true if the CSITool is able to generate a report in this location.
        /// </summary>
        public static bool IsCSICapable
        {
            get
            {
                bool result = true;

                // Checks run in order: location, utility type, customer type, survey points. The
                // first failure stops the rest, so later checks, including the report queries, are
                // skipped.
                if (IsCSILocation == false)
                {
                    result = false;
                }
                else if (IsCSIUtilityType == false)
                {
                    result = false;
                }
                else if (IsCSICustomerType == false)
                {
                    result = false;
                }
                else if (IsCSISurveyPoints == false)
                {
                    result = false;
                }

                return result;
            }
        }
    }
}
