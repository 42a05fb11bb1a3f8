using System.Collections.Generic;

namespace BrinoTra.Types.ReportHealth
{
	/// <summary>
	/// Represents an interface for an object that can come to the foreground and take 
	/// API requests from plugins.
	/// 
	/// When methods are invoked on this interface, the active object should change to 
	/// reflect the request from the plugin.  For example, if the plugin calls 
	/// ShowReportEditorGeneralPage(), the report editor should automatically appear and
	/// the general tab should become the active page.
	/// </summary>
	public interface IBrinoTraHost
	{
		/// <summary>
		/// Shows the report editor and activates the general tab within the report editor.
		/// </summary>
		void ShowReportEditorGeneralPage();

		/// <summary>
		/// Shows the report editor and activates the page with the specified uniquePageId.
		/// </summary>
		/// <param name="uniquePageID"></param>
		void ShowReportEditorPluginPage(string uniquePageID);

		/// <summary>
		/// Shows the report editor and activates the system picture layout page within the report editor.
		/// </summary>
		void ShowReportEditorSystemLayoutPage();

		/// <summary>
		/// Shows the report editor and activates the analysis page within the report editor.
		/// </summary>
		void ShowReportEditorAnalysisPage();

		/// <summary>
		/// Shows the report editor and activates the options company page within the report editor.
		/// </summary>
		void ShowOptionsCompanyPage();

		/// <summary>
		/// Forces the Create Trace tab to be the active tab and creates the 
		/// solar trace if the requirements for trace creation are met.
		/// </summary>
        void CreateTraceAndNotifyPluginIfComplete();

		/// <summary>
		/// Gets the report health entries from the object to all against.
		/// </summary>
		List<HealthEntry> GetUpdatedHealthEntries();

		/// <summary>
		/// Calls into the host to have it update the report.
		/// </summary>
		void UpdateReport();
	}
}
