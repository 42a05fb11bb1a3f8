/*
 * Flags layout data points that have no enabled report image associated with them, and offers the
 * user a remedy for each. Validate walks every layout data point, splits the report images tied to
 * its UniqueId into enabled and disabled lists, and adds a warning entry when the enabled list is
 * empty. That entry carries the disabled list and the point's display number. Fix later reads the
 * list to choose which dialog to show.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.Resources;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ReportHealth
{
    public class LayoutDataPointMissingImageHealthEntry : LayoutDataPointHealthEntry
    {
        /// <summary>
        /// Images linked to this point but disabled; Validate always passes a list, possibly empty,
        /// which sends Fix to its last branch.
        /// </summary>
        private readonly List<ReportImage> disabledAssociatedImages;

        public LayoutDataPointMissingImageHealthEntry(MultiImageTraceReport report, LayoutDataPoint dataPoint, List<ReportImage> disabledAssociatedImages, int dataPointIndex)
            : base(report, HealthEntryType.Warning, string.Format(CultureInfo.CurrentCulture, TextMessages.LayoutDataPointNumHasNo, dataPointIndex.ToString(CultureInfo.CurrentCulture)), dataPoint, dataPointIndex)
        {
            this.disabledAssociatedImages = disabledAssociatedImages;
        }
        public override void Fix(IBrinoTraHost host)
        {
            // With no images in the report at all, the only remedy offered is creating a trace.
            if (Report.Images.Count == 0)
            {
                if (DialogResult.Yes == MessageBox.Show(TextMessages.YouMustFirstAddSomeTrace, TextMessages.ReportNeedsTraces, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                    host.CreateTraceAndNotifyPluginIfComplete();
            }
            else if (disabledAssociatedImages != null && disabledAssociatedImages.Count > 0)
            {
                // A single disabled image is re-enabled when the user answers Yes; with several,
                // only an OK message with their count is shown and nothing changes.
                if (disabledAssociatedImages.Count == 1)
                {
                    if (DialogResult.Yes == MessageBox.Show(string.Format(CultureInfo.CurrentCulture, TextMessages.LayoutDataPointNumHasAD, PointIndex, PointIndex), TextMessages.DisabledReportImageAvail, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                    {
                        disabledAssociatedImages[0].Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(CultureInfo.CurrentCulture, TextMessages.ThereAreNumDisabledReport, disabledAssociatedImages.Count, PointIndex), TextMessages.DisabledReportImagesAvai, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);      
                }
            }
            else
            {
                //images already exist, but not associated with the given point
                if (DialogResult.Yes == MessageBox.Show(string.Format(CultureInfo.CurrentCulture, TextMessages.EitherAddANewTraceAndAss, PointIndex, PointIndex), TextMessages.UnassociatedLayoutDataPo, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                    host.CreateTraceAndNotifyPluginIfComplete();
            }

        }
        //static method to validate report data
        public static void Validate(MultiImageTraceReport report, List<HealthEntry> healthEntries)
        {
            foreach (LayoutDataPoint layoutDataPoint in report.SystemPictureLayout.LayoutDataPoints)
            {
                List<ReportImage> enabledAssociatedImages = new List<ReportImage>();
                List<ReportImage> disabledAssociatedImages = new List<ReportImage>();

                foreach (ReportImage enUsImage in report.Images)
                {
                    // The else pairs with the Enabled test, so images tied to other points land in
                    // neither list.
                    if (enUsImage.AssociatedLayoutDataPoint == layoutDataPoint.UniqueId)
                        if (enUsImage.Enabled)
                            enabledAssociatedImages.Add(enUsImage);
                        else
                            disabledAssociatedImages.Add(enUsImage);
                }
                // The number passed is GetIndexOfDataPointId plus one, so a point found at index 0
                // is shown as number 1.
                if (enabledAssociatedImages.Count == 0)
                    healthEntries.Add(new LayoutDataPointMissingImageHealthEntry(report, layoutDataPoint, disabledAssociatedImages, report.SystemPictureLayout.GetIndexOfDataPointId(layoutDataPoint.UniqueId) + 1));

            }
        }
    }
}
