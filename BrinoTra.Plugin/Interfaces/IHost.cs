using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Plugin.Interfaces
{
    [Localizable(false)]
    public interface IHost
    {
        /// <summary>
        /// Tools menu where a plugin can add its own items.
        /// </summary>
        ToolStripMenuItem ToolMenu { get; }

        bool UseMetricUnits { get; }

        bool DisplayDCSystemSize { get; }

        bool DisplayACSystemSize { get; }

        bool UseSystemLosses { get; }

        /// <summary>
        /// System-loss settings from the user configuration. Plugins may replace them.
        /// </summary>
        SystemLosses UserConfigSystemLosses { get; set; }

        /// <summary>
        /// Marks the start of a long operation with a status message. Pair it with StopProcessing.
        /// </summary>
        void StartProcessing(string message);

        void StopProcessing();

        IReport CurrentReport { get; }

        void LogToWebServer(string message);

        /// <summary>
        /// The args are format arguments for message.
        /// </summary>
        void LogException(string message, Exception exception, params object[] args);

        void LogError(string message, params object[] args);

        void LogMessage(string message, params object[] args);

        /// <summary>
        /// Used by plugins to add a user menu entry that displays a page in the report.
        /// </summary>
        /// <param name="buttonText">Text to use in the user button to navigate to this page.</param>
        /// <param name="pageTitle">Title of the data page (displays at the top of the page).</param>
        /// <param name="getPageData">Method to call to obtain text used to display the page in the report.</param>
        /// <param name="reportTypes">List of the symbols defined for each report type.</param>
        void AddReportPage(string buttonText, string pageTitle, GetPageData getPageData, List<string> reportTypes);

        /// <summary>
        /// This method is used by the plugin to validate the plugin specific data and return a flag indicating the existance of issues.
        /// </summary>
        /// <param name="validate">The method used to validate the plugin.</param>
        void AddHealthEntry(HealthEntryValidate validate);

        /// <summary>
        /// This method is used by the plugin to add a report type to the configuration file.  
        /// A check is made for duplicate definitions.  If duplicated, no action is taken.
        /// </summary>
        /// <param name="typeName">A constant provided by the plugin to define the type.</param>
        void AddReportType(string typeName);

        /// <summary>
        /// Folder where a plugin can keep its own files.
        /// </summary>
        string GetApplicationDataDirectory();
    }

    /// <summary>
    /// Used by the plugin to obtain data lines for display by the main program.
    /// </summary>
    /// <param name="headerIndexes">Integer array pairs that indicate the location of controls in a two column display.  A value less than zero indicates a header.</param>
    /// <param name="dataLines">A string array where each entry represents a line to be displayed.</param>
    public delegate void GetPageData(out int[] headerIndexes, out string[] dataLines);

    /// <summary>
    /// Returns true when the plugin has an issue to show. The out values describe the health entry.
    /// </summary>
    public delegate bool HealthEntryValidate(out string pageTitle, out string description, out HealthEntryType type);
}
