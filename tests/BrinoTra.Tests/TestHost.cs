/*
 * Implements the plug-in host interface for tests. A plug-in given this host registers report
 * types, report pages and health entries into public lists, which a test can then inspect. Logged
 * errors and exceptions are collected in Errors. Processing, web logging and plain message logging
 * do nothing, and every setting is a plain property with a default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Tests
{
    /// <summary>Test helper: the plug-in host's services, recording what plug-ins register.</summary>
    public class TestHost : IHost
    {
        public readonly List<string> ReportTypes = new List<string>();
        public readonly List<string> ReportPages = new List<string>();
        public readonly List<HealthEntryValidate> HealthEntries = new List<HealthEntryValidate>();
        public readonly List<string> Errors = new List<string>();

        public ToolStripMenuItem ToolMenu { get; set; } = new ToolStripMenuItem("Tools");
        public bool UseMetricUnits { get; set; }
        public bool DisplayDCSystemSize { get; set; }
        public bool DisplayACSystemSize { get; set; }
        public bool UseSystemLosses { get; set; }
        public SystemLosses UserConfigSystemLosses { get; set; }
        public IReport CurrentReport { get; set; }
        /// <summary>
        /// Defaults to a shared folder under the user's temp path, which is only created when
        /// GetApplicationDataDirectory is called.
        /// </summary>
        public string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "brinotra-tests");

        public void StartProcessing(string message) { }
        public void StopProcessing() { }
        public void LogToWebServer(string message) { }
        /// <summary>
        /// The string concatenation appends the exception's ToString after the message, so a
        /// failing assertion on Errors shows its stack trace; the format args are never applied.
        /// </summary>
        public void LogException(string message, Exception exception, params object[] args) { Errors.Add(message + ": " + exception); }
        public void LogError(string message, params object[] args) { Errors.Add(message); }
        public void LogMessage(string message, params object[] args) { }
        public readonly Dictionary<string, GetPageData> PageData = new Dictionary<string, GetPageData>();
        /// <summary>
        /// Pages are keyed by button text. A second page with the same text replaces the earlier
        /// callback in PageData, while ReportPages keeps both names; the title and report types are
        /// not recorded.
        /// </summary>
        public void AddReportPage(string buttonText, string pageTitle, GetPageData getPageData, List<string> reportTypes) { ReportPages.Add(buttonText); PageData[buttonText] = getPageData; }
        public void AddHealthEntry(HealthEntryValidate validate) { HealthEntries.Add(validate); }
        public void AddReportType(string typeName) { ReportTypes.Add(typeName); }
        /// <summary>
        /// Creates the folder before returning it, so a plug-in can write there at once;
        /// CreateDirectory does nothing if the folder already exists.
        /// </summary>
        public string GetApplicationDataDirectory() { Directory.CreateDirectory(DataDirectory); return DataDirectory; }
    }
}
