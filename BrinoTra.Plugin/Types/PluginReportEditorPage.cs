using System;
using System.Windows.Forms;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class aggregates the properties that are needed to render custom pages in an SPF report.
    /// </summary>
    public class PluginReportEditorPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginReportEditorPage"/> class.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="pageTitle">The page title string.</param>
        /// <param name="index">The zero based index of this page.</param>
        /// <param name="onValidate">The on validate.</param>
        /// <param name="onShow">The on show.</param>
        public PluginReportEditorPage(Panel panel, string pageTitle, int index, ReportPageValidate onValidate, ReportPageShow onShow)
        {
            // All values are fixed at construction. Each property setter is private, so a page
            // cannot be re-pointed afterwards.
            Panel = panel;
            PageTitle = pageTitle;
            // Zero-based position of this page among the custom report pages.
            Index = index;
            // Stored as given, and null is accepted here. Whoever invokes the delegates must allow
            // for a missing one.
            GetValidator = onValidate;
            GetOnShow = onShow;
        }

        #region -  Properties  -

        /// <summary>
        /// Gets the panel.  This is the container for all the GUI controls.
        /// </summary>
        /// <value>
        /// The panel.
        /// </value>
        public Panel Panel { get; private set; }

        /// <summary>
        /// Gets the title of the Page.
        /// </summary>
        /// <value>
        /// The page title.
        /// </value>
        public string PageTitle { get; private set; }

        /// <summary>
        /// Gets the zero based index of this page.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the delegate that executes when the client calls PluginReportEditorPage.Validate().
        /// </summary>
        /// <value>
        /// The validator.
        /// </value>
        public ReportPageValidate GetValidator { get; private set; }

        /// <summary>
        /// Gets the delegate that executes when the client calls PluginReportEditorPage.OnShow();
        /// </summary>
        /// <value>
        /// The on show.
        /// </value>
        public ReportPageShow GetOnShow { get; private set; }

        #endregion
    }
}
