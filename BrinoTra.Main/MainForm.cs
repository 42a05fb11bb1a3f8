using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Evaluation;
using BrinoTra.Controls;
using BrinoTra.Main.Options;
using BrinoTra.Main.Properties;
using BrinoTra.Main.Resources;
using BrinoTra.Main.TraceWizard;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.ChallengeResponse;
using BrinoTra.Types.ColumnCalculations;
using BrinoTra.Types.ReportHealth;
using BrinoTra.Types.ReportRendering;
using BrinoTra.Types.ReportWriter;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Main
{
    public partial class MainForm : Form, IBrinoTraHost, IHost, IImageProvider
    {
        #region Private Members

        /// <summary>
        /// Report health form
        /// </summary>
        ReportHealth _reportHealthForm;

        /// <summary>
        /// Quick start form
        /// </summary>
        QuickStartForm _quickStartForm;

        /// <summary>
        /// View of report pages
        /// </summary>
        readonly ReportSurface _reportSurface;

        /// <summary>
        /// List of pages selected for printing
        /// </summary>
        List<int> _pagesToPrint;

        /// <summary>
        /// Current page being printed
        /// </summary>
        int _actualPage;

        /// <summary>
        /// Total number of pages being printed
        /// </summary>
        int _totalPages;

        /// <summary>
        /// Title of the main form.
        /// </summary>
        readonly string _formTitle;

        /// <summary>
        /// 'Processing' popup form
        /// </summary>
        ProcessingForm _processingForm;

        /// <summary>
        /// Flag to indicate validity of the installation. If false, we are in evaluation mode
        /// </summary>
        bool _isValidInstall;

        /// <summary>
        /// List of news items
        /// </summary>
        private List<NewsInfo> _newsList;

        /// <summary>
        /// Set to true while the display is being updated from the report.
        /// </summary>
        bool _displayUpdateActive;

        /// <summary>
        /// Image used for ~Click to Add Trace~ item in report manager list.
        /// </summary>
        readonly Image _imgAddTrace;

        /// <summary>
        /// Set to true when changing the zoom factor
        /// </summary>
        bool _zoomChangeActive;

        /// <summary>
        /// Current menu zoom value
        /// </summary>
        int _menuZoomValue;

        /// <summary>
        /// Array of tool strip menu items representing zooming
        /// </summary>
        readonly ToolStripMenuItem[] _zoomItems;

        /// <summary>
        /// Stack counter for wait cursor
        /// </summary>
        int _waitCursorCount;

        #region IImageProvider values

        // This stuff is for the IImageProvider

        /// <summary>
        /// Image obtained when a request is made for an image by a plugin
        /// </summary>
        Image _chosenImage;

        /// <summary>
        /// Identity of the image chosen. This is usually the filename
        /// </summary>
        string _chosenImageIdentity;

        /// <summary>
        /// ImageSourceType of the chosen image.
        /// </summary>
        ImageSourceType _chosenImageSourceType;

        #endregion IImageProvider

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        public MainForm()
        {
            // InitializeComponent has to run first, because the zoom item array, panel sizes and
            // report surface below all refer to designer controls that are null until it has
            // created them.
            InitializeComponent();

            // The install check is read once here. EvaluationProduct, the window title and the
            // report surface all read this flag, and IssueChallenge refreshes it after a
            // registration attempt.
            _isValidInstall = ValidInstall.IsValidInstall();

            // The order must match _zoomValue index by index: Fit pairs with -1, Width with 0,
            // mni100 with 100, and so on down to mni10 with 10. The constructor and ZoomReportView
            // convert between menu item and stored value only through this shared index.
            _zoomItems = new[]
                             {
                                 mniFit, mniWidth, mni100, mni90,
                                 mni80, mni70, mni60, mni50, mni40,
                                 mni30, mni20, mni10
                             };

            // Linear search for the saved zoom setting in _zoomValue. For example, a stored 70
            // gives index 5, so mni70 becomes the checked item. A stored value that is not in the
            // table, such as 75, leaves the index at -1.
            int zoomIndex = -1;
            _menuZoomValue = Settings.Default.MenuZoomValue;
            for (int i = 0; i < _zoomValue.Length; i++)
            {
                if (_menuZoomValue == _zoomValue[i])
                {
                    zoomIndex = i;
                    break;
                }
            }

            // If the zoom factor cannot be found in the list of zoom factors, then reset to the default zoom factor
            if (zoomIndex < 0)
            {
                // An unknown stored value falls back to index 0, the fit-to-page entry with value
                // -1. The fallback is saved at once so the next start finds a valid setting.
                zoomIndex = 0;
                _menuZoomValue = _zoomValue[zoomIndex];
                Settings.Default.MenuZoomValue = _menuZoomValue;
                Settings.Default.Save();
            }

            // Exactly one zoom item ends up checked. This replaces the designer default, which
            // checks mniFit.
            for (int i = 0; i < _zoomItems.Length; i++)
            {
                if (i == zoomIndex)
                {
                    _zoomItems[i].Checked = true;
                }
                else
                {
                    _zoomItems[i].Checked = false;
                }
            }

            // A height of zero hides the plugin page button panel until UpdatePluginPages adds
            // buttons and grows it.
            panPluginPageButtons.Size = new Size(200, 0);

            // The surface is parented into panReport so it draws inside the report area. It is
            // given the current install state, which IssueChallenge updates later.
            _reportSurface = new ReportSurface
                                 {
                                     Parent = panReport,
                                     IsValidInstall = _isValidInstall
                                 };
            // The title is computed once. UpdateUIFromReport and the language-change prompt both
            // reuse it.
            _formTitle = GetFormTitle();
            // No report is loaded yet, so this sets the bare title, hides the report manager and
            // disables the report-dependent menu items.
            UpdateUIFromReport();

            #region Load the invariant language image

            // The placeholder image for empty layout slots in the report manager list is read from
            // a resource embedded in this assembly.
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            using (Stream file = thisExe.GetManifestResourceStream("BrinoTra.Main.Resources.AddTraceCultureInvariant.png"))
            {
                _imgAddTrace = Image.FromStream(file);
            }

            #endregion

            // One Language menu entry is added per activeLanguages element, in array order,
            // labelled with the culture's display name. SelectLanguage_Click relies on this order
            // to map a clicked entry back to its culture code.
            CultureInfo currentCultureInfo = Thread.CurrentThread.CurrentUICulture;
            foreach (string language in activeLanguages)
            {
                CultureInfo cultureInfo = new CultureInfo(language);
                ToolStripMenuItem mainMenuItem = new ToolStripMenuItem(cultureInfo.DisplayName);
                mainMenuItem.Click += SelectLanguage_Click;
                mniLanguage.DropDownItems.Add(mainMenuItem);
                // Only the entry whose tag equals the running UI culture is checked. For example,
                // running under "fr-FR" checks the third entry.
                if (language.Equals(currentCultureInfo.IetfLanguageTag))
                {
                    mainMenuItem.CheckOnClick = true;
                    mainMenuItem.Checked = true;
                }
            }
            // Starts with the default font size checked. ScaleFont, called from Load, unchecks it
            // when the saved scale is not 1.
            defaultToolStripMenuItem.Checked = true;
        }

        /// <summary>
        /// Finds the clicked entry's position among the Language menu items. That position equals
        /// its index in activeLanguages because the constructor added the items in that order. A
        /// new choice is stored in the user configuration and the process restarts.
        /// </summary>
        private void SelectLanguage_Click(object sender, EventArgs e)
        {
            int indexToLanguage = 0;
            foreach (ToolStripMenuItem clickedLanguage in mniLanguage.DropDownItems)
            {
                if (clickedLanguage == sender)
                    break;
                indexToLanguage++;
            }
            // If the sender is not found, the counter ends equal to the item count. Only positions
            // inside activeLanguages are acted on.
            if (indexToLanguage < activeLanguages.Length)
            {
                // The comparison is against the UI culture string stored in the user
                // configuration, not against the culture the thread is running under.
                var userConfig = UserConfiguration.GetSingleton();
                var currentLanguage = userConfig.CurrentUICulture;
                if (currentLanguage.Equals(activeLanguages[indexToLanguage]))
                {
                    ((ToolStripMenuItem)sender).Checked = true;
                    return;
                }

                // The new language is applied only by a restart, so the user must confirm that the
                // application closes.
                DialogResult res = MessageBox.Show(TextMessages.ThisApplicationMustClose, _formTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                if (res == DialogResult.Yes)
                {
                    // Both the formatting culture and the UI culture are set and saved before
                    // exiting, so the new process reads them at startup.
                    userConfig.CurrentCulture = activeLanguages[indexToLanguage];
                    userConfig.CurrentUICulture = activeLanguages[indexToLanguage];
                    userConfig.Save();
                    // Application.Exit closes the forms, which raises MainForm_FormClosing: window
                    // state is saved and the user is asked about dirty reports.
                    Application.Exit();
                    // The new instance gets "/restart" directly followed by this process id, for
                    // example "/restart4312", with no space between them.
                    Process.Start(Application.ExecutablePath, "/restart" + Process.GetCurrentProcess().Id);
                }
            }
        }

        /// <summary>
        /// Get the title for the MainForm
        /// </summary>
        /// <returns></returns>
        static string GetFormTitle()
        {
            Version thisVersion = Assembly.GetExecutingAssembly().GetName().Version;
            string title = string.Format(CultureInfo.CurrentCulture, "BrinoTra Assistant {0}.{1}.{2}",
                                         thisVersion.Major, thisVersion.Minor, thisVersion.Build);
            return title;
        }

        /// <summary>
        /// Gets or sets the report to open.
        /// </summary>
        /// <value>
        /// The report to open.
        /// </value>
        public string ReportToOpen { private get; set; }

        /// <summary>
        /// Closing still goes through MainForm_FormClosing, so unsaved reports are still offered
        /// for saving.
        /// </summary>
        void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// The home page is opened by starting a URL through the shell, so the system's default
        /// browser handles it.
        /// </summary>
        void brinoTraHomeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("http://www.brinotra.example");
            var urlLauncher = new Process { StartInfo = startInfo };
            urlLauncher.Start();
        }

        void quickStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowQuickStart();
        }

        /// <summary>
        /// Load completes the setup that needs a created window. It restores the saved size,
        /// position and state, starts the splash or InitializeAssistant, and applies the saved font
        /// scale.
        /// </summary>
        void MainForm_Load(object sender, EventArgs e)
        {
            Trace.WriteLine(string.Format("MainForm::MainForm_Load starting Size = {0}", Size));
            // Layout is suspended so the size, font and visibility changes below are applied
            // together at ResumeLayout.
            SuspendLayout();

            // Update the user configuration again after the main window is fully initialized.
            UpdateUIFromUserConfiguration();

            // Display the splash screen centered over the main form
            var userConfig = UserConfiguration.GetSingleton();
            // With the splash enabled, InitializeAssistant is deferred until the splash reports
            // closing through HandleSplashClose. Without the splash, it runs here, inside Load.
            if (userConfig.ShowSplash)
            {
                var splash = new Splash { OnClose = HandleSplashClose };
                splash.Show();
            }
            else
            {
                InitializeAssistant();
            }

            // The unscaled fonts are captured before any scaling. ScaleFont always scales from
            // these baselines, so successive Bigger or Smaller steps multiply the scale factor
            // instead of compounding already-scaled fonts.
            _defaultFont = Font;
            _defaultMenuFont = menuStrip1.Font;
            // The saved scale is pushed into the shared WinFormScaleFont before ScaleFont reads
            // it.
            WinFormScaleFont.FontScale = userConfig.FontScale;
            // Changing Font on a form using AutoScaleMode.Font can resize it. Restoring the size
            // keeps the window the user saved.
            var originalSize = this.Size;
            ScaleFont();
            this.Size = originalSize;
            // The Excel item stays hidden, even though UpdateOptions later sets its Enabled state.
            mniSaveAsExcel.Visible = false; //Do not export to Excel (for now)
            ResumeLayout();
            Trace.WriteLine(string.Format("MainForm::MainForm_Load font scale = {0}, ending Size = {1}",
                                          WinFormScaleFont.FontScale, Size));
        }

        /// <summary>
        /// Callback from splash screen that it is closing
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="events">Ignored</param>
        void HandleSplashClose(object sender, EventArgs events)
        {
            // The splash close path ends in the same initialisation as the no-splash branch of
            // MainForm_Load.
            InitializeAssistant();
        }

        /// <summary>
        /// Update any UI items about the configuration
        /// </summary>
        void InitializeAssistant()
        {
            // Make sure that we have some weather data to load. If not, exit now
            CheckForWeatherData();
            
            // Launch a thread to download news
            var newsThread = ThreadFactory.CreateThread(GetNewsThread);
            // News is fetched on a worker thread that writes _newsList. The loop at the end of
            // this method waits for it before DisplayNews reads the list.
            newsThread.Start();
            
            // Launch a thread to check for an update
            var updateThread = ThreadFactory.CreateThread(GetUpdatesThread);
            // The update thread is never waited on. It can show its own prompt at any later point.
            updateThread.Start();

            // Load plugins after we are sure that weather data is available
            InitializePlugins();

            // A file name set through ReportToOpen before the form loads takes precedence over the
            // quick start window.
            if (ReportToOpen != null)
            {
                OpenReport(ReportToOpen);
            }
            else if (UserConfiguration.GetSingleton().QuickStartOnStartup)
            {
                ShowQuickStart();
            }

            // While thread is loading, allow UI updates.
            while (newsThread.IsAlive)
            {
                // Messages are pumped every 200 ms while the news thread runs, so the window stays
                // responsive. DisplayNews runs only once the thread has finished setting
                // _newsList.
                Application.DoEvents();
                Thread.Sleep(200);
            }

            // show the news
            DisplayNews();
        }

        /// <summary>
        /// The background check passes the version recorded by the previous check, so the user is
        /// prompted only when the server offers something newer than what was last seen.
        /// </summary>
        static void GetUpdatesThread()
        {
            var lastCheckedVersion = UpdateChecker.GetLatestVersionChecked();
            CheckForUpdates(lastCheckedVersion);
        }

        /// <summary>
        /// Check for an update
        /// </summary>
        /// <param name="lastCheckedVersion">pass null to check for any updates, pass version number when in the background</param>
        static bool CheckForUpdates(Version lastCheckedVersion)
        {
            // Returns true only when the update prompt was shown. CheckForUpdateThread uses a
            // false result to report that no update was found.
            bool updateDisplayed = false;
            try
            {
                UpdateInfo update;
                Version versionOnServer = null;
                // UpdateIsAvailable may fill update even when it returns false. The else branch
                // below uses that to record the server version anyway.
                if (UpdateChecker.UpdateIsAvailable(out update))
                {
                    versionOnServer = new Version(update.version);

                    // A null lastCheckedVersion (manual check) prompts for any available update.
                    // Otherwise the server version must be strictly greater. For example, with
                    // last 4.2.7, a server version of 4.2.7 gives no prompt and 4.3.0 gives a
                    // prompt.
                    if ((lastCheckedVersion == null) || (versionOnServer > lastCheckedVersion))
                    {
                        updateDisplayed = true;
                        DialogResult response =
                            MessageBox.Show(
                                string.Format(CultureInfo.CurrentCulture, TextMessages.UpdateMsgFmt,
                                              update.version, update.date, update.comments),
                                TextMessages.UpdateAvailable, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1);
                        if (response == DialogResult.Yes)
                        {
                            UpdateChecker.GetUpdate(update);
                        }
                    }
                }
                else if (update != null)
                {
                    // No update was available, but we have still accessed the server
                    versionOnServer = new Version(update.version);
                }

                // If we got a valid version number from the server, store the most up to date information in
                // a file for future checks in the background.
                if (versionOnServer != null)
                {
                    // LastUpdateCheck.txt in the machine-wide data folder holds the newest server
                    // version. It is rewritten after every contact with the server, whether or not
                    // the user was prompted, so a declined version is not offered again in the
                    // background.
                    var directory = GeneralHelpers.GetMachineWideAppDataDirectory();
                    directory = Path.Combine(directory, "LastUpdateCheck.txt");
                    File.WriteAllText(directory, versionOnServer.ToString());
                }
            }
            catch (Exception e)
            {
                // Any failure, such as network, version parsing or file writing, is logged and
                // swallowed. The caller then sees false.
                Logger.LogException("[MainForm::CheckForUpdates] Exception encountered", e);
            }
            return updateDisplayed;
        }

        /// <summary>
        /// Load the plugins from the Tools directory.
        /// </summary>
        public void InitializePlugins()
        {
            // Each tool gets this form as its host. The IHost methods at the end of this class
            // (AddReportPage, AddHealthEntry, AddReportType) fill the lists that
            // UpdatePluginPages, UpdateHealth and CustomizeReportEditor later read.
            foreach (MELRIREXPluginBase tool in MELRIREXPluginProvider.Tools)
            {
                // Each tool is initialised with this form as host before its columns are read.
                // Only MELRIREXPlugin instances contribute columns.
                tool.InitializePlugin(this);

                // Get column data from the plugin and register with the calculation manager
                var plugin = tool as MELRIREXPlugin;
                if (plugin != null)
                {
                    var pColumData = plugin.PluginColumnData;
                    if (pColumData != null)
                    {
                        foreach (var column in pColumData)
                        {
                            // Each plugin column is wrapped as a PluginCalculation and registered
                            // as enabled. GetCalculationsToCopy later finds these by Guid through
                            // CalculationManager.
                            var calculation = new PluginCalculation(column.ColumnGuid, column.ColumnTitle,
                                column.ColumnDescription, column.ValueFormatStr, column.ColumnSummaryType, column.SummaryLines, column.ReportTypes, column.ColumnHeaderDelegate, column.ColumnDataDelegate);
                            CalculationManager.AddCalculationAndEnable(calculation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove the plugins.
        /// </summary>
        public bool RemovePlugins()
        {
            // Plugins are removed only with no report open. The current report is closed first,
            // with a save prompt. If the user cancels, nothing is removed and false is returned.
            if (CloseCurrentReport() == DialogResult.Cancel)
            {
                return false;
            }

            // Remove the column from the calculation manager.
            MELRIREXPluginProvider.ForEachPlugin(plugin =>
                                                 {
                                                     var pColumnData = plugin.PluginColumnData;
                                                     if (pColumnData != null)
                                                     {
                                                         foreach (var column in pColumnData)
                                                         {
                                                             // A new PluginCalculation is built from the same
                                                             // column data used in InitializePlugins and handed
                                                             // to RemoveCalculation for each column.
                                                             var calculation = new PluginCalculation(column.ColumnGuid, column.ColumnTitle,
                                                                 column.ColumnDescription, column.ValueFormatStr, column.ColumnSummaryType, column.SummaryLines, column.ReportTypes, column.ColumnHeaderDelegate, column.ColumnDataDelegate);
                                                             CalculationManager.RemoveCalculation(calculation);
                                                         }
                                                     }
                                                     return true;
                                                 });

            // All plugin registrations are cleared so a later InitializePlugins starts from empty
            // collections. Without this, re-registering a page with the same button text would
            // make the Dictionary.Add in AddReportPage throw on the duplicate key.
            _pluginReportEditorTypes.Clear();
            panPluginPageButtons.Controls.Clear();
            _pluginPageData.Clear();
            _healthEntryValidateList.Clear();
            return true;
        }

        /// <summary>
        /// Download the news
        /// </summary>
        void GetNewsThread()
        {
            // Runs on the worker thread. The list is read only after the thread has ended
            // (InitializeAssistant and checkForNewsToolStripMenuItem_Click both wait for it).
            _newsList = NewsChecker.GetNewsList();
        }

        /// <summary>
        /// Display the news
        /// </summary>
        void DisplayNews()
        {
            // Nothing is shown for a null or empty list. Item 0 is treated as the newest, and the
            // window opens only when its date is later than the stored read date.
            if (_newsList != null && _newsList.Count > 0)
            {
                var readDate = NewsChecker.GetReadDate();
                if (readDate < _newsList[0].date)
                {
                    var newsDisplayer = new NewsDisplayer(_newsList);
                    newsDisplayer.Show();
                    newsDisplayer.BringToFront();
                    // Update the date to the newest item just viewed.
                    NewsChecker.SetReadDate(_newsList[0].date);
                }
            }
        }

        /// <summary>
        /// Check to see if the weather data is missing. If so, show a message and exit.
        /// </summary>
        static void CheckForWeatherData()
        {
            // Make sure we have a weather data path to load weather information from.
            string statesPath = GeneralHelpers.GetMachineWideWeatherDataDirectory();
            // An existing folder that has weather files returns at once. A missing folder is
            // created, and then the check below fails, because a new folder holds no files.
            if (Directory.Exists(statesPath))
            {
                if (HaveWeatherFiles(statesPath))
                {
                    return;
                }
            }
            else
            {
                Logger.LogMessage("[MainForm::CheckForWeatherData] Creating directory: " + statesPath);
                Directory.CreateDirectory(statesPath);
            }

            // At this point, we must exit the program with a failure.
            if (!HaveWeatherFiles(statesPath))
            {
                // With no weather file found, the user is told to rerun the installer and the
                // application is shut down.
                string text = TextMessages.WeatherInstall;
                string text2 = TextMessages.RerunInstall;
                string noWeatherFiles = TextMessages.NoWeatherFiles;
                MessageBox.Show(text + Environment.NewLine + text2, noWeatherFiles, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Application.ExitThread();
                Application.Exit();
            }
        }

        /// <summary>
        /// Checks for presence of weather files, we require at least one.
        /// </summary>
        /// <param name="weatherDataPath"></param>
        /// <returns></returns>
        static bool HaveWeatherFiles(string weatherDataPath)
        {
            // A file named WdfDataUSA.dll is deleted before the search, so it is not counted when
            // the deletion succeeds. A failed deletion is ignored.
            string badFileName = Path.Combine(weatherDataPath, "WdfDataUSA.dll");
            if (File.Exists(badFileName))
            {
                try { File.Delete(badFileName); }
                catch { /* if we can't, don't worry */ }
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(weatherDataPath);

            // Only the top folder is searched for the WdfData*.dll pattern. One match is enough,
            // and each match found is logged.
            FileInfo[] weatherFileInfo = directoryInfo.GetFiles("WdfData*.dll", SearchOption.TopDirectoryOnly);
            if (weatherFileInfo.Length > 0)
            {
                foreach (FileInfo fileInfo in weatherFileInfo)
                {
                    Logger.LogMessage("[MainForm::HaveWeatherFiles] found " + fileInfo.Name);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// After the report health form has been closed, get resources and clean up 
        /// references so that garbage collection can recover this resource instead 
        /// of leaking it. for more information, see CA2213.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        void HandleReportHealthClose(object sender, FormClosedEventArgs e)
        {
            // Disposing the form and clearing the field lets ShowReportHealth create a fresh form
            // next time instead of holding a closed one.
            _reportHealthForm.Dispose();
            _reportHealthForm = null;
        }

        /// <summary>
        /// Synchronize the UI with user configuration data.
        /// </summary>
        void UpdateUIFromUserConfiguration()
        {
            // An empty saved size keeps the designer size. The saved location is always applied.
            var userConfig = UserConfiguration.GetSingleton();
            var mainFormSize = userConfig.MainFormSize;
            if (mainFormSize != Size.Empty)
            {
                Size = mainFormSize;
            }
            Location = userConfig.MainFormLocation;

            Trace.WriteLine(string.Format("MainForm::UpdateUIFromUserConfiguration MainFormSize = {0}", mainFormSize));

            if (userConfig.MainFormMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                WindowState = FormWindowState.Normal;
            }

            // Both the open and the save dialog start in the last report folder.
            dlgOpenReport.InitialDirectory = userConfig.MainFormOpenReportFolder;
            dlgSaveReport.InitialDirectory = userConfig.MainFormOpenReportFolder;

            // The side-by-side image setting is pushed into the surface, which has its own copy.
            _reportSurface.SideBySideImages = userConfig.SideBySideImages;

            // Menu enablement is refreshed because this method also runs after the configuration
            // is reset.
            UpdateOptions();
        }

        /// <summary>
        /// Window geometry and font scale are saved before the dirty-report check, so they are kept
        /// even when the close is then cancelled.
        /// </summary>
        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var userConfig = UserConfiguration.GetSingleton();
            // ALWAYS save the size and location, don't rely only upon update of the UI in the resize event.
            userConfig.FontScale = WinFormScaleFont.FontScale;
            userConfig.MainFormLocation = Location;
            userConfig.MainFormSize = Size;
            userConfig.MainFormMaximized = WindowState == FormWindowState.Maximized;
            userConfig.Save();

            Trace.WriteLine(string.Format("MainForm::FormClosing MainFormSize = {0}", userConfig.MainFormSize));
            
            // Close any dirty reports.
            if (LoadedReports.AnyDirty)
            {
                // Each loaded report is offered in turn. The first Cancel stops both the close and
                // the loop, so later reports are not asked about.
                for (int reportIndex = 0; reportIndex < LoadedReports.ReportCount; reportIndex++)
                {
                    MultiImageTraceReport report = LoadedReports.GetReport(reportIndex);
                    if (SaveReportIfUserWants(report) == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns Yes when the report is not dirty, OK after a successful save, No when the user
        /// declines to save, and Cancel when the user cancels the prompt or the save dialog.
        /// Callers test only for Cancel.
        /// </summary>
        DialogResult SaveReportIfUserWants(MultiImageTraceReport report)
        {
            if (report.IsDirty)
            {
                string message;
                bool overwrite;
                // An empty save-dialog file name means the report has no file yet, so the generic
                // question is asked and the save opens a dialog. Otherwise the prompt names the
                // file and the save writes to that path (overwrite is passed as
                // useCurrentFileName).
                if (string.IsNullOrEmpty(dlgSaveReport.FileName))
                {
                    message = TextMessages.SaveQuery;
                    overwrite = false;
                }
                else
                {
                    string messagePar = TextMessages.SaveQueryPar;
                    message = string.Format(CultureInfo.CurrentCulture, messagePar, dlgSaveReport.FileName);
                    overwrite = true;
                }

                DialogResult userYesNoResult = MessageBox.Show(message, TextMessages.UnsavedChanges,
                                                               MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                                                               MessageBoxDefaultButton.Button1);
                switch (userYesNoResult)
                {
                    case DialogResult.Yes:
                        // The save's Cancel is passed back so closing stops. Any other save result
                        // becomes OK.
                        userYesNoResult = SaveReport(report, false, overwrite);
                        if (userYesNoResult != DialogResult.Cancel)
                        {
                            return DialogResult.OK;
                        }
                        else
                        {
                            return userYesNoResult;
                        }
                    case DialogResult.No:
                        return userYesNoResult;
                    // Closing the message box, or any answer other than Yes or No, counts as
                    // Cancel.
                    default:
                        return DialogResult.Cancel;
                }
            }
            return DialogResult.Yes;
        }

        /// <summary>
        /// Show the quick start window.
        /// </summary>
        void ShowQuickStart()
        {
            // The form is reused until it is disposed. The Disposed handler clears the field so
            // the next call builds a new one.
            if (_quickStartForm == null)
            {
                _quickStartForm = new QuickStartForm(this);
                _quickStartForm.Disposed += HandleQuickStartDisposed;
            }

            // Shown modally, so the caller waits until the user leaves quick start.
            _quickStartForm.ShowDialog();
        }

        void HandleQuickStartDisposed(object sender, EventArgs e)
        {
            _quickStartForm = null;
        }

        /// <summary>
        /// Check to see if any new or changed layout points exist for the current report.
        /// </summary>
        /// <returns>true if new layout points exist, false if not.</returns>
        static bool AreLayoutDataPointsAvailable()
        {
            // True when at least one layout data point has no report image. For example, 4 points
            // with images on 3 gives true. It needs a current report; UpdateTraceOptions calls it
            // only after checking that a report is open.
            return CurrentReport.SystemPictureLayout.LayoutDataPoints.Any(dataPoint =>
                CurrentReport.GetReportImageByLayoutDataPoint(dataPoint.UniqueId) == null);
        }

        /// <summary>
        /// Creates the trace and notify plugin if complete.
        /// </summary>
        public void CreateTraceAndNotifyPluginIfComplete()
        {
            // After a successful trace, image and layout point counts are compared. For example, 3
            // images on 3 points means the layout is complete, and plugins receive
            // OnReportEditComplete(OK).
            DialogResult result = CreateTrace();

            // If the result is ok - then check and see if we are done.
            // 'done' means to simulate the click of the 'OK' button on the trace wizard itself.
            if (result == DialogResult.OK)
            {
                int numImages = CurrentReport.Images.Count;
                int numLayoutPoints = CurrentReport.SystemPictureLayout.LayoutDataPoints.Count;
                if (numImages == numLayoutPoints)
                {
                    FirePluginReportEditComplete(result);
                }
            }

        }

        /// <summary>
        /// Nesting counter: only the first SetWaitCursor shows the wait cursor, and only the
        /// matching last SetDefaultCursor restores the default. Nested calls, such as
        /// SetCurrentReport inside OpenReport, therefore keep the wait cursor. Every call is paired
        /// with one SetDefaultCursor in a finally block.
        /// </summary>
        void SetWaitCursor()
        { 
            if (_waitCursorCount == 0)
            { Cursor = Cursors.WaitCursor; }
            _waitCursorCount++;
        }

        void SetDefaultCursor()
        {
            // The counter never drops below zero, so an unmatched call only restores the default
            // cursor.
            if (_waitCursorCount > 0)
            { _waitCursorCount--; }
            if (_waitCursorCount == 0)
            { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Create the next trace. This is the outer layer of the function which tries
        /// to be transaction based, and rollback if a problem occurred.
        /// </summary>
        /// <returns></returns>
        DialogResult CreateTrace()
        {
            // Ensure that we have some layout data points to match to an image.
            if (!AreLayoutDataPointsAvailable())
            {
                // With every layout point already traced, the user is told so and Cancel is
                // returned before any image is requested.
                string message = TextMessages.AllLayoutPointsUsed;
                MessageBox.Show(message, TextMessages.AllLayoutPointsUsedTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return DialogResult.Cancel;
            }

            string imageName;
            ImageSourceType imageSourceType;
            // The previous image identity is passed to the image provider. The returned image is
            // disposed when this block ends, whatever the outcome.
            using (Image image = ChooseImage(_chosenImageIdentity, out imageName, out imageSourceType))
            {
                if (image == null)
                {
                    return DialogResult.Cancel;
                }

                try
                {
                    // The trace form is bound to the loaded current report. On OK, its ReportImage
                    // holds the new trace.
                    var newTrace = new CreateTraceForm(LoadedReports.CurrentReport, image, imageSourceType);

                    if (newTrace.ShowDialog() == DialogResult.OK)
                    {
                        // the user may have changed the trace somewhat, in addition
                        // to the obvious changes we update the layout point
                        ReportImage newTraceInfo = newTrace.ReportImage;
                        // The provider's image name is recorded. BuildThumbnailName falls back to
                        // it when the trace has no notes.
                        newTraceInfo.OriginalFileName = imageName;

                        BringToFront();
                        Focus();
                        SetWaitCursor();
                        try
                        {
                            // DoEvents lets the wait cursor paint before the reanalysis starts.
                            Application.DoEvents(); // allow wait cursor to be displayed
                            // The standard refresh after a change: plugin pages are rebuilt for
                            // the report type, every trace is reanalysed, the report is marked
                            // dirty and the UI is rebuilt.
                            UpdatePluginPages(CurrentReport);
                            CurrentReport.ReanalyzeAllTraces();
                            CurrentReport.IsDirty = true;
                            UpdateUIFromReport();
                        }
                        finally
                        {
                            SetDefaultCursor();
                        }
                    }
                    else
                    {
                        return DialogResult.Cancel;
                    }
                }
                catch (InvalidReportException ex)
                {
                    // An InvalidReportException is only logged. Control then reaches the OK return
                    // below.
                    Logger.LogException("MainForm::CreateTrace", ex);
                }
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// When the provider's SelectImage is false, this returns null with a null name and the
        /// default source type. The source type is read only when the provider is this form; any
        /// other provider yields the default value.
        /// </summary>
        Image ChooseImage(string oldImageIdentity, out string imageName, out ImageSourceType imageSourceType)
        {
            var imageProvider = GetImageProvider();

            if (imageProvider.SelectImage(oldImageIdentity))
            {
                imageName = imageProvider.ImageName;
                imageSourceType = (imageProvider as MainForm) == null ? default(ImageSourceType) : (imageProvider as MainForm).ImageSourceType;
                return imageProvider.ChosenImage;
            }
            imageName = null;
            imageSourceType = default(ImageSourceType);
            return null;
        }

        IImageProvider GetImageProvider()
        {
            // A valid install uses this form as provider, which means a file dialog. Otherwise a
            // separate EvalImageProvider is asked for the image.
            if (ValidInstall.IsValidInstall())
                return this;
            else
                return new EvalImageProvider();
        }

        /// <summary>
        /// Update the user interface based upon current conditions.
        /// </summary>
        void UpdateUIFromReport()
        {
            // Re-entrancy guard: a call made while an update is running (for example UpdateReport
            // from a plugin) returns at once. The flag is reset in finally, even when an exception
            // occurs.
            if (!_displayUpdateActive)
            {
                _displayUpdateActive = true;
                try
                {
                    string evaluationText = TextMessages.EvaluationMode;
                    string workingTitle = _formTitle + (_isValidInstall ? string.Empty : " " + evaluationText);
                    if (CurrentReport == null)
                    {
                        Text = workingTitle;
                        ReportManagerIsVisible = false;
						mniReportManager.Enabled = false;
					}
                    else
                    {
                        string noFilename = TextMessages.NoFileNameWB;
                        // A new report with an empty FileName shows the no-file placeholder text.
                        Text = workingTitle + " - " + (LoadedReports.CurrentReport.FileName == string.Empty ? noFilename : LoadedReports.CurrentReport.FileName);

                        if (LoadedReports.CurrentReport.IsDirty)
                        {
                            Text = Text + " (" + TextMessages.ModifiedLC + ")";
                        }

                        // An open report always shows the report manager, which also enables its
                        // menu toggle.
                        ReportManagerIsVisible = true;
						mniReportManager.Enabled = true;
					}

                    // Order of the refresh: zoom, report manager list, surface images, health
                    // status, then menu enablement.
                    SetZoomFactor();

                    UpdateReportManagerListView();
                    _reportSurface.GenerateImages();

                    UpdateHealth();
                    UpdateOptions();
                }
                finally
                {
                    _displayUpdateActive = false;
                }
            }
        }

        /// <summary>
        /// Updates report and the display as necessary.
        /// </summary>
        /// <remarks>
        /// This call is for the plugin to notify us that edits are complete in the case that
        /// a dialog is not shown first.
        /// </remarks>
        public void UpdateReport()
        {
            // Won't allow updates if we are in the midst of a display update.
            if (_displayUpdateActive) { return; }

            // If there is no report, ignore the update.
            if (CurrentReport == null) { return; }

            // The same refresh sequence used after trace creation, under the wait cursor. It is
            // skipped during a display update or when no report is open.
            SetWaitCursor();
            try
            {
                UpdatePluginPages(CurrentReport);
                CurrentReport.ReanalyzeAllTraces();
                CurrentReport.IsDirty = true;
                UpdateUIFromReport();
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        /// <summary>
        /// Opens the report.
        /// </summary>
        public void OpenReport()
        {
            // Closing first may prompt to save. Cancel there stops the open before the file dialog
            // appears.
            if (CloseCurrentReport() == DialogResult.Cancel)
            {
                return;
            }

            var userConfig = UserConfiguration.GetSingleton();
            dlgOpenReport.InitialDirectory = userConfig.MainFormOpenReportFolder;
            dlgOpenReport.FileName = string.Empty;
            // When a text file of the proper type is selected, then open it.
            if (dlgOpenReport.ShowDialog() == DialogResult.OK)
            {
                // The save dialog is primed with the opened file's name and folder, so a later
                // quick save in SaveReport writes back to the same path.
                string fullFileName = dlgOpenReport.FileName;
                string fileName = Path.GetFileName(fullFileName);
                string directory = Path.GetDirectoryName(fullFileName);
                dlgSaveReport.FileName = fileName;
                dlgSaveReport.InitialDirectory = directory;
                // The overload calls CloseCurrentReport again. By then no report is open, so that
                // call returns Yes at once.
                OpenReport(fullFileName);
            }
        }

        /// <summary>
        /// Opens the report.
        /// </summary>
        void OpenReport(string filename)
        {
            // This overload is also the entry for drag-and-drop and ReportToOpen, which do not go
            // through the file dialog.
            if (CloseCurrentReport() == DialogResult.Cancel)
            {
                return;
            }

            var userConfig = UserConfiguration.GetSingleton();

            // Load and set the report.
            Logger.LogMessage("[MainForm] Open report: " + filename);

            // DoEvents paints the processing popup before the slow load. The finally block always
            // closes, disposes and clears it.
            _processingForm = new ProcessingForm { Message = TextMessages.OpenReportDD };
            _processingForm.Show();
            Application.DoEvents();
            SetWaitCursor();
            MultiImageTraceReport report;
            try
            {
                // The save dialog's file name is set before loading, so it changes even when
                // loading fails below.
                dlgSaveReport.FileName = Path.GetFileName(filename);
                report = MultiImageTraceReport.Open(filename);
                // Host is set straight after Open, before any plugin callback can need it.
                report.Host = this;      // some plugins need this

                // If the report needs to load the CSI plugin, do it now.
                if (report.AddCSIPlugin)
                {
                    Application.DoEvents();
                    // EnableCSI is stored in the configuration. The Save call below writes it only
                    // if the load succeeds.
                    userConfig.EnableCSI = true;
                    // After the provider reloads, InitializePlugins registers the newly loaded
                    // set's columns before the file is opened again.
                    MELRIREXPluginProvider.Reload();
                    InitializePlugins();
                    // We must reload the report for plugins to see their data.
                    report = MultiImageTraceReport.Open(filename);
                }

                // The full path becomes the report's file name, used for the title and for the
                // default PDF and CSV names.
                report.FileName = filename;
                // Deciduous column visibility is set in the configuration before the report is
                // displayed.
                UpdateColumnSelections(report);
                Application.DoEvents();
                // The report keeps the dirty flag it was loaded with. callLoadComplete is true, so
                // every plugin gets OnReportLoadComplete.
                SetCurrentReport(report, report.IsDirty, true);
                Application.DoEvents();
                // The last report path and folder are saved only after a successful load.
                userConfig.LastReportPath = filename;

                // Set the last open report and open save dialog folder
                userConfig.MainFormOpenReportFolder = Path.GetDirectoryName(filename);
                userConfig.Save();
            }
            catch (WeatherDataNotAvailableException ex)
            {
                // A missing weather station is logged with the file and station number and shown
                // to the user. The report is not made current. Exceptions of any other type
                // propagate after the finally block.
                Logger.LogException("Failed to load report '{0}' because weather station {1} is not loaded", ex, filename, ex.WmoNumber);
                MessageBox.Show(String.Format(CultureInfo.CurrentCulture, TextMessages.WeatherDataUnavailable, ex.WmoNumber), TextMessages.WeatherDataNotPresent, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            catch (InvalidReportException ex)
            {
                Logger.LogException("[MainForm::OpenReport] Report format is invalid", ex);
                MessageBox.Show(TextMessages.InvalidReportMsg, TextMessages.InvalidReport, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                SetDefaultCursor();
                _processingForm.Close();
                _processingForm.Dispose();
                _processingForm = null;
            }
        }

        /// <summary>
        /// Update the selected column for the report as necessary.
        /// </summary>
        /// <param name="report">Loaded report.</param>
        static void UpdateColumnSelections(MultiImageTraceReport report)
        {
            // Do not display deciduous tree columns. Insert our before and after erratas.
            DeciduousCalculation decid = new DeciduousCalculation();
            // Both lists hold calculation Guids as strings. The deciduous column id moves between
            // them.
            var monthReportCols = UserConfiguration.GetSingleton().DefaultMonthReportColumns;
            var disabledCols = UserConfiguration.GetSingleton().DisabledMonthReportColumns;

            // If we supplied any deciduous data, show it. Otherwise (none provided) remove it.
            bool deciduousMissing;
            // Deciduous data counts as present only if the first image has at least one deciduous
            // area. Other images are not checked.
            if (report.Images.Count > 0 &&
                report.Images[0].DeciduousShadeArea != null &&
                report.Images[0].DeciduousShadeArea.Areas != null &&
                report.Images[0].DeciduousShadeArea.Areas.Count > 0)
            {
                deciduousMissing = false;
            }
            else
            {
                deciduousMissing = true;
            }

            if (deciduousMissing)
            {
                // Missing data moves the deciduous id from the shown list to the disabled list.
                // Present data moves it back. Each move happens only when the id is in the source
                // list, so repeating it changes nothing. Nothing is saved here; OpenReport's later
                // Save persists it.
                if (monthReportCols.Contains(decid.Id.ToString()))
                {
                    monthReportCols.Remove(decid.Id.ToString());
                    disabledCols.Add(decid.Id.ToString());
                    UserConfiguration.GetSingleton().DefaultMonthReportColumns = monthReportCols;
                    UserConfiguration.GetSingleton().DisabledMonthReportColumns = disabledCols;
                }
            }
            else
            {
                if (disabledCols.Contains(decid.Id.ToString()))
                {
                    monthReportCols.Add(decid.Id.ToString());
                    disabledCols.Remove(decid.Id.ToString());
                    UserConfiguration.GetSingleton().DefaultMonthReportColumns = monthReportCols;
                    UserConfiguration.GetSingleton().DisabledMonthReportColumns = disabledCols;
                }
            }
        }

        /// <summary>
        /// Update the plugin pages in the specified report.
        /// </summary>
        /// <param name="report">Report object</param>
        void UpdatePluginPages(MultiImageTraceReport report)
        {
            // The page list is rebuilt from nothing on each call. A page is included if it names
            // no report types or names this report's invariant type. For example, a page for
            // {"PV"} appears in a "PV" report but not in a "CSI" report.
            report.PluginPages.Clear();
            foreach (var kVal in _pluginPageData)
            {
                var pageDesc = kVal.Value;
                var invRptTypeList = pageDesc.ReportTypes;
                if (invRptTypeList == null || invRptTypeList.Count == 0 || 
                    (report.ReportType != null &&                                                           // ReSharper disable once PossibleNullReferenceException
                    !string.IsNullOrEmpty(report.ReportType.InvariantTypeName) && invRptTypeList.Contains(report.ReportType.InvariantTypeName)))
                {
                    report.PluginPages.Add(pageDesc);
                }
            }

            // A report always shows the report manager (UpdateUIFromReport). It is shown before
            // the buttons are placed: under Mono, a button first laid out at the zero width of the
            // hidden manager can stay unmapped, a blank slot that takes no clicks.
            ReportManagerIsVisible = true;
            // Button panel reset: old buttons removed and height back to zero.
            panPluginPageButtons.Controls.Clear();
            panPluginPageButtons.Size = new Size(200, 0);
            // The count of buttons may be less than the original page count.
            int count = report.PluginPages.Count;
            // Setup buttons for plugin report pages.
            for (int pageIndex = count - 1; pageIndex >= 0; pageIndex--)
            {
                // Pages are added from last to first, and each addition resizes the panel to
                // title-button width and button height times button count. For example, 3 pages
                // with 23-pixel buttons give a height of 69.
                PluginPageDescription page = report.PluginPages[pageIndex];
                Button pageButton = page.Button;
                panPluginPageButtons.Controls.Add(pageButton);
                panPluginPageButtons.Size = new Size(btnTitlePage.Size.Width,
                                                     btnTitlePage.Size.Height * panPluginPageButtons.Controls.Count);
            }
        }

        /// <summary>
        /// Sets the current report (and matches to the appropriate project)
        /// </summary>
        /// <param name="report">Report object.</param>
        /// <param name="makeDirty">When true, makes the report dirty</param>
        /// <param name="callLoadComplete">When true, all plugins are notified that a report is loaded.</param>
        void SetCurrentReport(MultiImageTraceReport report, bool makeDirty, bool callLoadComplete)
        {
            // Makes a report current: registers it, sets its dirty flag, runs a pending
            // reanalysis, rebuilds plugin pages, optionally notifies plugins, hands the report to
            // the surface and refreshes the UI.
            SetWaitCursor();
            try
            {
                // The report is added only when not already loaded. The edit and new-report paths
                // have already added theirs.
                if (LoadedReports.IndexOf(report) == -1)
                {
                    LoadedReports.AddReport(report, true);
                }

                report.IsDirty = makeDirty;

                // ReanalyzeImages is a one-shot request, cleared before running. EditCurrentReport
                // sets it after a successful edit.
                if (report.ReanalyzeImages)
                {
                    report.ReanalyzeImages = false;
                    report.ReanalyzeAllTraces();
                }

                // Plugin pages are rebuilt for CurrentReport, the report LoadedReports treats as
                // current at this point.
                UpdatePluginPages(CurrentReport);

                if (callLoadComplete)
                {
                    MELRIREXPluginProvider.ForEachPlugin(plugin =>
                    {
                        plugin.OnReportLoadComplete(report);
                        return true;
                    });
                }

                // The surface receives the report before UpdateUIFromReport, which calls
                // GenerateImages on it.
                _reportSurface.Report = CurrentReport;
                UpdateUIFromReport();
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        /// <summary>
        /// Update the UI.
        /// </summary>
        void UpdateOptions()
        {
            // Top level menus.
            mniFile.Enabled = true;
            // The top-level menus and New are always enabled.
            mniTools.Enabled = true;
            mniHelp.Enabled = true;

            // Second level options under File.
            mniNewReport.Enabled = true;

            // Second level options under Trace.
            mniAddTrace.Enabled = true;

            // Second level options under Tools.
            mniSaveCurrentReport.Enabled = CurrentReport != null && CurrentReport.IsDirty;
            // Report-dependent items follow whether a report is open. Save additionally needs the
            // report to be dirty.
            mniSaveAs.Enabled = CurrentReport != null;
            mniPrintReport.Enabled = CurrentReport != null;
            mniEditReport.Enabled = CurrentReport != null;
            mniEditReport2.Enabled = CurrentReport != null;
            mniSaveAsPDF.Enabled = CurrentReport != null;
            mniSaveAsJpeg.Enabled = CurrentReport != null;
            mniExportImages.Enabled = CurrentReport != null;
            mniCloseReport.Enabled = CurrentReport != null;
            mniSaveAsExcel.Enabled = CurrentReport != null;
            mniCopyReportData.Enabled = CurrentReport != null;
            mniExportCleanPowerReport.Enabled = CurrentReport != null;
            mniExport.Enabled = CurrentReport != null;
            mniReportHealth.Enabled = CurrentReport != null;
            if (CurrentReport == null)
            {
                mniOptimalOrientationTool.Enabled = false;
            }
            else
            {
                // The optimal orientation tool needs at least one image and the invariant type
                // "PV" or "CSI".
                string reportType = CurrentReport.ReportType.InvariantTypeName;
                mniOptimalOrientationTool.Enabled = CurrentReport.Images.Count > 0 &&
                                                    (reportType.Equals("PV") ||
                                                     reportType.Equals("CSI"));
            }
            
            // Tool strip buttons
            copyToolStripButton.Enabled = CurrentReport != null;
            printToolStripButton.Enabled = CurrentReport != null;
            // The toolbar save button mirrors the Save menu item.
            saveToolStripButton.Enabled = mniSaveCurrentReport.Enabled;

            // Options for individual traces
            UpdateTraceOptions();
        }

        /// <summary>
        /// Runs the report health check with the plugin validators. The worst level picks the
        /// status icon and text, and both are cleared when no report is open.
        /// </summary>
        void UpdateHealth()
        {
            // Allow entry of plugin health checking.
            if (CurrentReport != null)
            {
                HealthEntryType worstHealth;
                ReportHealthManager.CheckHealth(CurrentReport, _healthEntryValidateList, out worstHealth);
                // The enum value is used directly as an index into ilReportHealth, keyed in the
                // designer as 0 OK, 1 Warning, 2 Error. This relies on Information, Warning and
                // Error having those numeric values.
                ssReportHealth.Image = ilReportHealth.Images[(int)worstHealth];
                switch (worstHealth)
                {
                    case HealthEntryType.Information:
                        ssReportHealth.Text = TextMessages.ReportOK;
                        break;
                    case HealthEntryType.Warning:
                        ssReportHealth.Text = TextMessages.ReportWarnings;
                        break;
                    case HealthEntryType.Error:
                        ssReportHealth.Text = TextMessages.ReportErrors;
                        break;
                }
            }
            else
            {
                // no current report, so don't display status
                ssReportHealth.Text = string.Empty;
                ssReportHealth.Image = null;
            }
        }

        void UpdateTraceOptions()
        {
            // Options for individual traces
            bool isReportOpen = (CurrentReport != null);
            // Delete needs one or more selected items, edit needs exactly one, and add needs an
            // untraced layout point. Selected placeholder items count toward these numbers. The
            // context menu and the Trace menu mirror the links.
            int selectedImageCount = lvReportManagerImages.SelectedIndices.Count;
            llDeleteTrace.Enabled = isReportOpen && selectedImageCount > 0;
            mniDeleteTrace.Enabled = llDeleteTrace.Enabled;
            llEditTrace.Enabled = isReportOpen && selectedImageCount == 1;
            mniEditTrace.Enabled = llEditTrace.Enabled;
            llAddTrace.Enabled = isReportOpen && AreLayoutDataPointsAvailable();
            mniAddTrace.Enabled = llAddTrace.Enabled;
            addTraceToolStripMenuItem.Enabled = mniAddTrace.Enabled;
        }

        /// <summary>
        /// Gets the current report.
        /// </summary>
        /// <value>The current report.</value>
        static MultiImageTraceReport CurrentReport
        {
            get
            {
                // The current report lives in the static LoadedReports store, not in this form.
                // This property is therefore static, and the IHost property returns the same
                // value.
                return LoadedReports.CurrentReport;
            }
        }

        /// <summary>
        /// Handles the Click event of the mniSaveCurrentReport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void mniSaveCurrentReport_Click(object sender, EventArgs e)
        {
            // Quick save: the current file name is used and no success message is shown.
            SaveCurrentReport(false, true);
        }

        /// <summary>
        /// Save the current report
        /// </summary>
        /// <param name="showSuccessDialog">for UI level operation, display dialog</param>
        /// <param name="useCurrentFileName">if true don't display dialog, else display dialog</param>
        void SaveCurrentReport(bool showSuccessDialog, bool useCurrentFileName)
        {
            // Save As passes useCurrentFileName false, so the dialog is always shown.
            SaveReport(LoadedReports.CurrentReport, showSuccessDialog, useCurrentFileName);
        }

        /// <summary>
        /// Writes the report as XML. Returns Cancel when the user dismisses the dialog, and OK
        /// after writing.
        /// </summary>
        DialogResult SaveReport(MultiImageTraceReport report, bool showSuccessDialog, bool useCurrentFileName)
        {
            // Save the report.
            Logger.LogMessage("[MainForm] Saving report: " + report.Title);
            var userConfig = UserConfiguration.GetSingleton();

            dlgSaveReport.Title = TextMessages.SaveReport + " " + report.Title;
            string fullFileName;
            // Quick save builds the path from the dialog's InitialDirectory and file name. If no
            // such file exists, because the report was never saved or the file was deleted, the
            // code falls through to the dialog.
            if (useCurrentFileName)
            {
                // If the filename exists on the filesystem, don't query the user, but if the file has been deleted
                // then continue - stay in this if for QuickSave and switch to else (below) for RegularSave.
                fullFileName = Path.Combine(dlgSaveReport.InitialDirectory, Path.GetFileName(dlgSaveReport.FileName) ?? "");
                if (!File.Exists(fullFileName))
                { useCurrentFileName = false; dlgSaveReport.FileName = string.Empty; }
            }
            if (!useCurrentFileName || dlgSaveReport.FileName == string.Empty)
            {
                dlgSaveReport.FileName = string.Empty;
                dlgSaveReport.InitialDirectory = userConfig.MainFormOpenReportFolder;
                if (dlgSaveReport.ShowDialog() != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
                // The folder picked in the dialog becomes the default report folder.
                userConfig.MainFormOpenReportFolder = Path.GetDirectoryName(dlgSaveReport.FileName);
                fullFileName = dlgSaveReport.FileName;
            }
            else
            {
                fullFileName = Path.Combine(dlgSaveReport.InitialDirectory, Path.GetFileName(dlgSaveReport.FileName) ?? "");
            }

            // The US culture is set while serialising so numbers and dates are written in one
            // format. The finally block restores the culture only if SetUSCulture reports that it
            // changed it.
            bool restoreCulture = GeneralHelpers.SetUSCulture();

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(MultiImageTraceReport));

            CurrentReport.FileName = fullFileName;
            Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            CurrentReport.AssistantVersion = string.Format(CultureInfo.InvariantCulture, "{0}", ver);

            try
            {
                // File layout: a wrapper root element, then the serialised report, then each
                // plugin's own data written inside the same wrapper.
                using (XmlTextWriter xmlWriter = new XmlTextWriter(fullFileName, System.Text.Encoding.UTF8))
                {
                    xmlWriter.Formatting = Formatting.Indented;
                    xmlWriter.WriteStartDocument();

                    xmlWriter.WriteStartElement("MELRIREX4-Wrapper");
                    xmlSerializer.Serialize(xmlWriter, report);

                    // If there are plugins, serialize their data now.
                    MELRIREXPluginProvider.ForEachPlugin(plugin =>
                    {
                        plugin.SaveReportData(xmlWriter);
                        return true;
                    });
                    // Closing the XmlTextWriter ends the wrapper element that is still open and
                    // completes the document.
                    xmlWriter.Close();
                }
            }
            finally
            {
                if (restoreCulture)
                    GeneralHelpers.SetDefaultCulture();
            }

            if (showSuccessDialog)
            {
                MessageBox.Show(TextMessages.ReportSavedEx, TextMessages.SaveReport, MessageBoxButtons.OK,
                                MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }

            // The dirty flag is cleared only after writing. An exception while writing propagates
            // and leaves the report dirty.
            report.IsDirty = false;

            _reportSurface.Invalidate();

            // The last report path is updated only if the file now exists.
            if (!String.IsNullOrWhiteSpace(fullFileName) && File.Exists(fullFileName))
            {
                userConfig.LastReportPath = fullFileName;
            }

            userConfig.Save();
            UpdateUIFromReport();
            return DialogResult.OK;
        }

        /// <summary>
        /// Handles the Click event of the mniOpenReport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void mniOpenReport_Click(object sender, EventArgs e)
        {
            OpenReport();
        }

        /// <summary>
        /// Handles the Click event of the aboutToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm dlg = new AboutForm();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Handles the Click event of the editCurrentReportToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void editCurrentReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditCurrentReport();
        }

        /// <summary>
        /// The report editor runs with its own Report as the only loaded report. On OK, that report
        /// becomes current and is flagged for reanalysis. On Cancel or an exception, the original
        /// report reference is put back. Plugins receive the dialog result on every path.
        /// </summary>
        void EditCurrentReport()
        {
            DialogResult result = DialogResult.None;
            bool restoreReport = true;
            // Make a backup copy of the current report - for cancel without updates.
            MultiImageTraceReport backupReport = CurrentReport;

            try
            {
                using (ReportEditor reportEdit = new ReportEditor(CurrentReport))
                {
                    // Load the report into a temporary report editor so it isn't saved if the report is canceled.
                    LoadedReports.UnloadAll();
                    // With the loaded store emptied, the editor's report is the only loaded report
                    // while the dialog is open.
                    LoadedReports.AddReport(reportEdit.Report, true);
                    CustomizeReportEditor(reportEdit);
                    result = reportEdit.ShowDialog();

                    // If the results are OK, set as current report.
                    if (result == DialogResult.OK)
                    {
                        restoreReport = false;
                        BringToFront();
                        Focus();
                        // The flag makes SetCurrentReport reanalyse all traces once. makeDirty is
                        // true and callLoadComplete is false, because this is an edit, not a load.
                        LoadedReports.CurrentReport.ReanalyzeImages = true;
                        SetCurrentReport(LoadedReports.CurrentReport, true, false);
                    }
                }
            }
            finally
            {
                // restoreReport is still true on Cancel and on exceptions, so both paths reload
                // the original report.
                if (restoreReport)
                {
                    // Load the original report on top of the report being edited, so that it may be 
                    // permanently saved according to user request.
                    LoadedReports.UnloadAll();
                    LoadedReports.AddReport(backupReport, true);
                }

                FirePluginReportEditComplete(result);
            }
        }

        /// <summary>
        /// Adds each plugin's editor pages (panel, title, index, validator, on-show callback), then
        /// every plugin-registered report type. The new, edit and edit-by-page paths all use it.
        /// </summary>
        void CustomizeReportEditor(ReportEditor reportEditor)
        {
            // Get any plugin pages for report edit, and add them one by one to the report editor form.
            MELRIREXPluginProvider.ForEachPlugin(plugin =>
                {
                    PluginReportEditorPage[] pages = plugin.GetPluginReportEditorPages;
                    if (pages != null)
                    {
                        foreach (var page in pages)
                        {
                            reportEditor.AddCustomPage(page.Panel, page.PageTitle, page.Index, page.GetValidator, page.GetOnShow);
                        }
                    }
                    return true;
                });

            // Add ReportManagerTypes supplied by any of the plugins.
            foreach (ReportType type in _pluginReportEditorTypes)
            {
                reportEditor.RegisterReportType(type);
            }
        }

        /// <summary>
        /// Opens the editor at the named page, for example "General", "Analysis", "Array" or a
        /// plugin page name. It works on the current report directly, without swapping the loaded
        /// reports.
        /// </summary>
        void EditCurrentReport(string name)
        {
            DialogResult result = DialogResult.None;
            try
            {
                using (ReportEditor reportEdit = new ReportEditor(CurrentReport, name))
                {
                    CustomizeReportEditor(reportEdit);
                    result = reportEdit.ShowDialog();
                    // On OK, the standard refresh runs under the wait cursor. Plugins are notified
                    // in the outer finally block whatever the result.
                    if (result == DialogResult.OK)
                    {
                        SetWaitCursor();
                        try
                        {
                            UpdatePluginPages(CurrentReport);
                            BringToFront();
                            Focus();
                            CurrentReport.ReanalyzeAllTraces();
                            CurrentReport.IsDirty = true;
                            UpdateUIFromReport();
                        }
                        finally
                        {
                            SetDefaultCursor();
                        }
                    }
                }
            }
            finally
            {
                FirePluginReportEditComplete(result);
            }
        }

        /// <summary>
        /// Handles the Click event of the mniPrintReport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void mniPrintReport_Click(object sender, EventArgs e)
        {
            // Print the report.
            if (CurrentReport != null && ItemChooser.ChooseReportPages(_reportSurface, ItemChooser.Action.Print, out _pagesToPrint))
            {
                // ItemChooser fills _pagesToPrint with the chosen surface page numbers. Printing
                // starts only after the user confirms the print dialog.
                if (printDialog1.ShowDialog() == DialogResult.OK)
                {
                    _actualPage = 0;
                    _totalPages = _pagesToPrint.Count;
                    // Margins are in hundredths of an inch, so 50 is half an inch on the left and
                    // right.
                    printDialog1.Document.DefaultPageSettings.Margins.Left = 50;
                    printDialog1.Document.DefaultPageSettings.Margins.Right = 50;
                    printDialog1.Document.PrinterSettings.MinimumPage = 1;
                    // The allowed page range is 1 to the number of chosen pages.
                    printDialog1.Document.PrinterSettings.MaximumPage = _pagesToPrint.Count;
                    printDialog1.Document.DocumentName = String.Format(CultureInfo.CurrentCulture, 
                        TextMessages.ReportTitlePar, CurrentReport.Title);
                    // Print raises PrintPage repeatedly until HasMorePages is false. Each call
                    // consumes the head of _pagesToPrint.
                    printDocument1.Print();
                }
            }
        }

        /// <summary>
        /// Handles the PrintPage event of the printDocument1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Drawing.Printing.PrintPageEventArgs"/> instance containing the event data.</param>
        void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The head of the list is the surface page printed on this call.
            _actualPage = _pagesToPrint[0];
            Bitmap pageBitmap = _reportSurface.GetBitmap(_actualPage);

            // Calculate rectangle size to fit the print page

            int maxWidth = e.MarginBounds.Width;
            int maxHeight = e.MarginBounds.Height;

            // Scaling by the larger ratio fits the page while keeping its aspect. For example, a
            // 1700×2200 bitmap in a 750×1000 margin box gives ratios 2.27 and 2.2, so scale 2.27
            // and a printed size of about 750×969.
            float aspectX = pageBitmap.Width / (float)maxWidth;
            float aspectY = pageBitmap.Height / (float)maxHeight;
            float scale = Math.Max(aspectX, aspectY);

            // This rectangle must respect the PrintPageEventArgs bounds and the printer resolution. 
            float printWidth = pageBitmap.Width / scale;
            float printHeight = pageBitmap.Height / scale;

            // Fill background with white in case the report bitmap is transparent.
            // Printing transparent images is al around a bad idea. The printer dithers it to the best 
            // of its capability and it will eat up your toner.
            e.Graphics.FillRectangle(Brushes.White, e.PageBounds);

            // Center the bitmap on the page.
            int x = e.MarginBounds.Left + (int)((e.MarginBounds.Width - printWidth) / 2);
            // The bitmap is centred horizontally and clamped to the left margin. Vertically it
            // always starts at the top margin.
            if (x < e.MarginBounds.Left) { x = e.MarginBounds.Left; }

            // Draw to printer.
            e.Graphics.DrawImage(pageBitmap, x, e.MarginBounds.Top, printWidth, printHeight);

            // The printed page is removed. Printing continues while pages remain, and the list is
            // empty at the end.
            _pagesToPrint.RemoveAt(0);
            e.HasMorePages = _pagesToPrint.Count > 0;
        }

        /// <summary>
        /// Handles the Scroll event of the panMain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ScrollEventArgs"/> instance containing the event data.</param>
        void panMain_Scroll(object sender, ScrollEventArgs e)
        {
            // Passing true also invalidates child controls, so the scrolled content repaints.
            panMain.Invalidate(true);
        }

        /// <summary>
        /// Handles the Scroll event of the panReport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ScrollEventArgs"/> instance containing the event data.</param>
        void panReport_Scroll(object sender, ScrollEventArgs e)
        {
            // The surface is created in the constructor after InitializeComponent, so the null
            // check covers events raised before it exists.
            if (_reportSurface != null)
            {
                _reportSurface.Invalidate();
            }
        }

        /// <summary>
        /// Handles the Resize event of the panReport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void panReport_Resize(object sender, EventArgs e)
        {
            // Same null check as the scroll handler. On a resize the surface only repaints;
            // re-fitting the zoom is handled by MainForm_Resize.
            if (_reportSurface != null)
            {
                _reportSurface.Invalidate();
            }
        }

        /// <summary>
        /// Handles the Click event of the cleanPowerReportToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void cleanPowerReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportCleanPowerReport();
        }

        void ExportCleanPowerReport()
        {
            // In evaluation mode, the export is refused with a message.
            if (EvaluationProduct(true))
            {
                return;
            }
            dlgExportCleanPower.Title = TextMessages.CleanPowerTitle;
            if (dlgExportCleanPower.ShowDialog() == DialogResult.OK)
            {
                // SolarObstructionReport is built from the current report and writes the chosen
                // file.
                SolarObstructionReport report = new SolarObstructionReport(CurrentReport);
                report.Save(dlgExportCleanPower.FileName);
                MessageBox.Show(TextMessages.CleanPowerMsg, TextMessages.Export, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Handles the Click event of the mniOptions control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void mniOptions_Click(object sender, EventArgs e)
        {
            // Options reopen on the page the user viewed last, stored in application settings.
            string firstPage = Settings.Default.OptionsLastPageName;
            ShowOptions2(firstPage);
        }

        /// <summary>
        /// Compares the unit and system-loss settings before and after the dialog. A change in
        /// either triggers reanalysis under a processing popup. The last viewed page is saved even
        /// when the dialog is cancelled.
        /// </summary>
        void ShowOptions2(string firstPage)
        {
            using (Options2 options = new Options2(CurrentReport, firstPage))
            {
                var userConfig = UserConfiguration.GetSingleton();
                bool oldMetricUnits = userConfig.UseMetricUnits;
                bool oldUseSystemLosses = userConfig.UseSystemLosses;
                if (options.ShowDialog() == DialogResult.OK)
                {
                    bool requireReanalyze = false;
                    _reportSurface.SideBySideImages = UserConfiguration.GetSingleton().SideBySideImages;
                    userConfig = UserConfiguration.GetSingleton();
                    // A change of units alone triggers reanalysis. A change of the system-losses
                    // setting also switches the report's loss model.
                    if (oldMetricUnits != userConfig.UseMetricUnits)
                    {
                        requireReanalyze = true;
                    }
                    else if (oldUseSystemLosses != userConfig.UseSystemLosses)
                    {
                        requireReanalyze = true;
                        // Turning system losses on adds default loss categories only when the
                        // report has none, and clears the derate settings. Turning them off
                        // creates derate settings with UseSystem and a fixed derate only when none
                        // exist, and clears the losses. The report ends up holding only one of the
                        // two.
                        if (userConfig.UseSystemLosses)
                        {
                            if (CurrentReport.SystemLosses == null)
                            {
                                CurrentReport.SystemLosses = SystemLosses.DefaultCategoriesClass;
                            }
                            CurrentReport.DerateSettings = null;
                        }
                        else
                        {
                            if (CurrentReport.DerateSettings == null)
                            {
                                CurrentReport.DerateSettings = new DerateSettings();
                                CurrentReport.DerateSettings.UseSystem = true;
                                CurrentReport.DerateSettings.SystemDerate = 0.834;
                            }
                            CurrentReport.SystemLosses = null;
                        }
                    }

                    if (requireReanalyze)
                    {
                        _processingForm = new ProcessingForm { Message = TextMessages.ReanalyzeDataMsg };
                        _processingForm.Show();
                        Application.DoEvents();
                        SetWaitCursor();
                        try
                        {
                            // UpdateReport sets its own wait cursor. The nesting counter keeps the
                            // outer one until the finally block below.
                            UpdateReport();
                        }
                        finally
                        {
                            SetDefaultCursor();
                            _processingForm.Close();
                            _processingForm.Dispose();
                            _processingForm = null;
                        }
                    }
                }
                // The page stored here is the one the user was on when the dialog closed.
                Settings.Default.OptionsLastPageName = options.LastPageName;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Each chosen page is saved as "&lt;name&gt;_&lt;page&gt;.jpg" in the chosen folder, and
        /// the extension the user typed is dropped. For example, "site.jpg" with pages 0 and 3
        /// gives site_0.jpg and site_3.jpg.
        /// </summary>
        void ExportAsJpeg()
        {
            if (ItemChooser.ChooseReportPages(_reportSurface, ItemChooser.Action.ExportJpeg, out _pagesToPrint))
            {
                if (dlgExportJpeg.ShowDialog() == DialogResult.OK)
                {
                    string fileNameOnly = Path.GetFileNameWithoutExtension(dlgExportJpeg.FileName);
                    string filePathOnly = Path.GetDirectoryName(dlgExportJpeg.FileName);

                    _totalPages = _pagesToPrint.Count;
                    _actualPage = 0;
                    for (int pageIndex = 0; pageIndex < _totalPages; pageIndex++)
                    {
                        _actualPage = _pagesToPrint[pageIndex];
                        string filename = String.Format(CultureInfo.InvariantCulture, "{0}_{1}.jpg", fileNameOnly, _actualPage);
                        Bitmap pageBitmap = _reportSurface.GetBitmap(_actualPage);
                        pageBitmap.Save(Path.Combine(filePathOnly, filename), ImageFormat.Jpeg);
                    }

                    MessageBox.Show(TextMessages.JpegImagesExported, TextMessages.ExportComplete, MessageBoxButtons.OK,
                                    MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
            }
        }

        void saveAsJpegToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportAsJpeg();
        }

        /// <summary>
        /// The evaluation gate is kept apart from the writer, which runs only when the gate lets it
        /// through.
        /// </summary>
        void ExportHalfHourShadingDataAsCSV()
        {
            if (EvaluationProduct(true))
            {
                return;
            }
            WriteHalfHourShadingDataAsCSV();
        }

        /// <summary>
        /// The half-hourly shading export once the evaluation check has let it through.
        /// </summary>
        void WriteHalfHourShadingDataAsCSV()
        {

            // With no report open, nothing is asked or written.
            if (CurrentReport == null)
            {
                return;
            }
            // Let the user choose a file
            if (dlgExportCSV.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (FileStream fileStream = new FileStream(dlgExportCSV.FileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        // Output layout: a header block, then for each image a caption line, the
                        // column label row and one row per month, then a daylight table.
                        StreamWriter outputWriter = new StreamWriter(fileStream);
                        int imageCount = CurrentReport.Images.Count;
                        // The loop below runs from 2 while the index is below count + 2, that is
                        // once per image. Index minus 2 is the image, index minus 1 its 1-based
                        // label. For example, 3 images give indices 2, 3, 4, images 0, 1, 2 and
                        // labels 1, 2, 3.
                        int lastImageIndex = imageCount + 3;

                        //Header
                        StringBuilder headerBuilder = new StringBuilder();
                        headerBuilder.AppendLine(TextMessages.SunExposureData);
                        headerBuilder.AppendLine(TextMessages.ReportTitle + "," + CurrentReport.Title);
                        headerBuilder.AppendLine(TextMessages.ReportDate + ","
                            + CurrentReport.ReportDate.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine(TextMessages.Latitude + ","
                            + CurrentReport.Location.Latitude.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine(TextMessages.Longitude + ","
                            + CurrentReport.Location.Longitude.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine(TextMessages.MagneticDeclination + ","
                            + CurrentReport.InvariantDeclination);
                        headerBuilder.AppendLine(TextMessages.NumberOfImages + ","
                            + CurrentReport.Images.Count.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine();
                        headerBuilder.AppendLine(TextMessages.ValuesAreInPercentsAndRa);
                        headerBuilder.AppendLine(TextMessages.HoursAreInLocalSolarTime);
                        outputWriter.WriteLine(headerBuilder);

                        //Write the table itself
                        //Header for a table (mm/dd + a list of hours)
                        ReportImage mainImage = CurrentReport.Images[0];

                        // Column labels come from the first month of the first image only (the
                        // break stops after one month), with two labels per hour: on the hour and
                        // half past. Every image and month is written against these labels. With
                        // no images, Images[0] throws and the catch below shows the error message.
                        StringBuilder columnLabelBuilder = new StringBuilder();
                        columnLabelBuilder.AppendFormat(CultureInfo.CurrentCulture, TextMessages.Month);
                        foreach (MonthData mData in mainImage.MonthDataCollection)
                        {
                            foreach (HourlyData data in mData.HourData)
                            {
                                columnLabelBuilder.AppendFormat(CultureInfo.CurrentCulture, ",{0},{1}",
                                                                data.UnobstructedPercentAtHour.SampleHour,
                                                                data.UnobstructedPercentAtHalfPast.SampleHour);
                            }
                            break;
                        }

                        for (int thisReportImageIndex = 2; thisReportImageIndex < lastImageIndex - 1; thisReportImageIndex++)
                        {
                            int imageAfterIndex = thisReportImageIndex - 2;
                            mainImage = CurrentReport.Images[imageAfterIndex];
                            // Output row by row
                            StringBuilder subheader = new StringBuilder();
                            subheader.Append(TextMessages.ImageLayoutNumber);
                            subheader.AppendFormat("{0}", thisReportImageIndex - 1);
                            outputWriter.WriteLine(subheader);
                            outputWriter.WriteLine(columnLabelBuilder);
                            foreach (MonthData mData in mainImage.MonthDataCollection)
                            {
                                StringBuilder rowBuilder = new StringBuilder();
                                rowBuilder.AppendFormat("{0}", mData.Month);
                                //Create a row
                                foreach (HourlyData hour in mData.HourData)
                                {
                                    // Unobstructed percent is the solar value divided by the
                                    // maximum, times 100, or 0 when the maximum is 0 or less. For
                                    // example, 350 of 500 gives 70.
                                    double percentValueHour = 
                                        (hour.UnobstructedPercentAtHour.MaxSolarValue <= 0.0) ? 0.0 :
                                        ((hour.UnobstructedPercentAtHour.SolarValue/
                                          hour.UnobstructedPercentAtHour.MaxSolarValue) * 100.0);
                                    double percentValueHalfHour =
                                        (hour.UnobstructedPercentAtHalfPast.MaxSolarValue <= 0.0) ? 0.0 :
                                        ((hour.UnobstructedPercentAtHalfPast.SolarValue/
                                          hour.UnobstructedPercentAtHalfPast.MaxSolarValue)*100.0);

                                    rowBuilder.AppendFormat(",{0},{1}", percentValueHour, percentValueHalfHour);
                                    
                                }
                                outputWriter.WriteLine(rowBuilder);
                            }
                        }

                        // The daylight table marks 1 where the maximum solar value is positive and
                        // 0 otherwise, using mainImage, which still refers to the last image from
                        // the loop.
                        outputWriter.WriteLine(TextMessages.DaylightHours);

                        // Note that we only look at one image because
                        // the sunrise does not depend on a horizon.
                        foreach (MonthData mData in mainImage.MonthDataCollection)
                        {
                            StringBuilder rowBuilder = new StringBuilder();
                            rowBuilder.AppendFormat("{0}", mData.Month);
                            foreach (HourlyData hour in mData.HourData)
                            {
                                int hourHasSun =
                                    (hour.UnobstructedPercentAtHour.MaxSolarValue <= 0.0) ? 0 : 1;
                                int halfHourHasSun =
                                    (hour.UnobstructedPercentAtHalfPast.MaxSolarValue <= 0.0) ? 0 : 1;
                                rowBuilder.AppendFormat(",{0},{1}", hourHasSun, halfHourHasSun);
                            }
                            outputWriter.WriteLine(rowBuilder);
                        }
                        outputWriter.Close();
                        fileStream.Close();
                    }
                    // The written file is handed to the shell, so its associated program opens it.
                    TellSystemToOpenFile(dlgExportCSV.FileName);
                }
                catch (Exception)
                {
                    // Any exception while writing, including a file locked by another program,
                    // ends in this message.
                    MessageBox.Show("Could not create the export file. Please use another name or close the open file.",
                                    "File Creation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        void ExportHourlySolarRadiationAndACOutput()
        {
            if (EvaluationProduct(true))
            {
                return;
            }
            WriteHourlySolarRadiationAndACOutput();
        }

        /// <summary>
        /// The hourly sun and PV production export once the evaluation check has let it through.
        /// </summary>
        void WriteHourlySolarRadiationAndACOutput()
        {

            // Same structure as the half-hour export, but with one column per hour and two tables
            // per image: radiation, then AC energy.
            if (CurrentReport == null)
            {
                return;
            }
            // Let the user choose a file
            if (dlgExportCSV.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (FileStream fileStream = new FileStream(dlgExportCSV.FileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        StreamWriter outputWriter = new StreamWriter(fileStream);
                        int imageCount = CurrentReport.Images.Count;
                        int lastImageIndex = imageCount + 3;

                        //Header
                        StringBuilder headerBuilder = new StringBuilder();
                        headerBuilder.AppendLine(TextMessages.SunExposureData);
                        headerBuilder.AppendLine(TextMessages.ReportTitle + "," + CurrentReport.Title);
                        headerBuilder.AppendLine(TextMessages.ReportDate + ","
                            + CurrentReport.ReportDate.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine(TextMessages.Latitude + ","
                            + CurrentReport.Location.Latitude.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine(TextMessages.Longitude + ","
                            + CurrentReport.Location.Longitude.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine(TextMessages.MagneticDeclination + ","
                            + CurrentReport.InvariantDeclination);
                        headerBuilder.AppendLine(TextMessages.NumberOfImages + ","
                            + CurrentReport.Images.Count.ToString(CultureInfo.CurrentCulture));
                        headerBuilder.AppendLine();
                        headerBuilder.AppendLine(TextMessages.HoursAreInLocalSolarTime);
                        outputWriter.WriteLine(headerBuilder);

                        //Write the table itself
                        //Header for a table (mm/dd + a list of hours)
                        ReportImage mainImage = CurrentReport.Images[0];

                        StringBuilder columnLabelBuilder = new StringBuilder();
                        // One label per hour here (the half-past values are not used), again taken
                        // from the first month of the first image.
                        columnLabelBuilder.AppendFormat(CultureInfo.CurrentCulture, TextMessages.Month);
                        foreach (MonthData mData in mainImage.MonthDataCollection)
                        {
                            foreach (HourlyData data in mData.HourData)
                            {
                                columnLabelBuilder.AppendFormat(CultureInfo.CurrentCulture, ",{0}",
                                                                data.UnobstructedPercentAtHour.SampleHour);
                            }
                            break;
                        }

                        for (int thisReportImageIndex = 2; thisReportImageIndex < lastImageIndex - 1; thisReportImageIndex++)
                        {
                            int imageAfterIndex = thisReportImageIndex - 2;
                            mainImage = CurrentReport.Images[imageAfterIndex];
                            // Output row by row
                            StringBuilder subheader = new StringBuilder();
                            // The caption builder is reused for the second table of the same image
                            // after Clear.
                            subheader.AppendFormat("Image {0} - Solar Radiation (kWh/m^2/hour)",
                                                                thisReportImageIndex - 1);
                            outputWriter.WriteLine(subheader);
                            outputWriter.WriteLine(columnLabelBuilder);
                            foreach (MonthData mData in mainImage.MonthDataCollection)
                            {
                                StringBuilder rowBuilder = new StringBuilder();
                                rowBuilder.AppendFormat("{0}", mData.Month);
                                //Create a row
                                foreach (HourlyData hour in mData.HourData)
                                {
                                    double hourRadiation = hour.UnshadedSolarRadiation;
                                    rowBuilder.AppendFormat(",{0}", hourRadiation);
                
                                }
                                outputWriter.WriteLine(rowBuilder);
                            }

                            subheader.Clear();
                            subheader.AppendFormat("Image {0} - AC Energy (kWh)",
                                                                thisReportImageIndex - 1);
                            outputWriter.WriteLine(subheader);
                            outputWriter.WriteLine(columnLabelBuilder);
                            foreach (MonthData mData in mainImage.MonthDataCollection)
                            {
                                StringBuilder rowBuilder = new StringBuilder();
                                rowBuilder.AppendFormat("{0}", mData.Month);
                                // Microinverters take precedence over optimizers; with neither
                                // set, None is used. The chosen type selects which AC energy
                                // UnshadedACEnergy returns.
                                ShadeMitigationType mitigationType = 
                                    CurrentReport.UseMicroinverters ? ShadeMitigationType.Microinverter :
                                    CurrentReport.UsePVOptimizers ? ShadeMitigationType.PVOptimizer : 
                                                                    ShadeMitigationType.None; 
                                //Create a row
                                foreach (HourlyData hour in mData.HourData)
                                {
                                    double acEnergyHour =
                                        hour.UnshadedACEnergy(mitigationType);
                                    rowBuilder.AppendFormat(",{0}", acEnergyHour);
                
                                }
                                outputWriter.WriteLine(rowBuilder);
                            }
                        }
                        outputWriter.Close();
                        fileStream.Close();
                    }
                    TellSystemToOpenFile(dlgExportCSV.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show("Could not create the export file. Please use another name or close the open file.",
                                    "File Creation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Same evaluation gate as the other exports.
        /// </summary>
        void ExportAsHor()
        {
            if (EvaluationProduct(true))
            {
                return;
            }
            WriteHorFile();
        }

        /// <summary>
        /// The horizon export once the evaluation check has let it through.
        /// </summary>
        void WriteHorFile()
        {

            if (CurrentReport == null)
            {
                return;
            }
            // Let the user choose a file
            if (dlgExportHor.ShowDialog() == DialogResult.OK)
            {
                using (FileStream fileStream = new FileStream(dlgExportHor.FileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    StreamWriter outputWriter = new StreamWriter(fileStream);
                    // Every image's azimuth and altitude pairs are written one after another, as
                    // "azimuth altitude" per line with no separator between images. Values are
                    // rounded with Math.Round's default to-even rule, so 12.5 becomes 12 and 123.6
                    // becomes 124.
                    foreach (ReportImage report in CurrentReport.Images)
                    {
                        foreach (AzimuthData az in report.AzimuthDataCollection)
                        {
                            outputWriter.WriteLine((int)(Math.Round(az.AzimuthAngle)) + " " + (int)(Math.Round(az.AltitudeAngle)));
                        }
                    }
                    outputWriter.Close();
                    fileStream.Close();
                }
                MessageBox.Show(TextMessages.Horizon_file_has_been_successfully_exported_, TextMessages.File_Export_Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        void mniExportHourlyShadingData_Click(object sender, EventArgs e)
        {
            ExportHalfHourShadingDataAsCSV();
        }

        void MenuItemExportAsHorClick(object sender, EventArgs e)
        {
            ExportAsHor();
        }

        void HourlySunAndPVProductionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportHourlySolarRadiationAndACOutput();
        }

        /// <summary>
        /// Evaluation mode blocks the copy. With a report open, the columns from
        /// GetCalculationsToCopy go to the clipboard.
        /// </summary>
        void CopyReportDataToClipboard()
        {
            if (EvaluationProduct(true))
            {
                return;
            }

            if (CurrentReport != null)
            {
                Logger.LogMessage("[MainForm::mniCopyReportData] Copying report data");
                CurrentReport.CopyReportDataToClipboard(GetCalculationsToCopy());
            }
        }

        /// <summary>
        /// The month column is always included, then each configured id that parses as a Guid and
        /// is known to CalculationManager. A bad Guid string throws inside the try and is skipped,
        /// and an unknown id returns null and is skipped. OrderColumns then fixes the final order.
        /// </summary>
        static List<BaseCalculation> GetCalculationsToCopy()
        {
            // Always add the month column.
            List<BaseCalculation> calcsToCopy = new List<BaseCalculation>();

            List<string> idList = UserConfiguration.GetSingleton().DefaultMonthReportColumns;
            calcsToCopy.Add(CalculationManager.MonthCalc);
            foreach (string id in idList)
            {
                try
                {
                    Guid guid = new Guid(id);
                    BaseCalculation calc = CalculationManager.GetCalculationById(guid);
                    if (calc != null)
                    {
                        calcsToCopy.Add(calc);
                    }
                }
                catch { /* if any issue arises, never mind this calculation */ }
            }
            // ensure that we have them in the proper order.
            calcsToCopy = CalculationManager.OrderColumns(calcsToCopy);

            return calcsToCopy;
        }

        /// <summary>
        /// Handles the Click event of the mniCopyReportData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void mniCopyReportData_Click(object sender, EventArgs e)
        {
            CopyReportDataToClipboard();
        }

        /// <summary>
        /// True means the feature is blocked. The message is shown only when showDialog is true.
        /// </summary>
        bool EvaluationProduct(bool showDialog)
        {
            if (_isValidInstall)
            { return false; }
            if (showDialog)
            {
                MessageBox.Show(TextMessages.ThisFunctionIsNotAvailab,
                                TextMessages.DisabledFeature, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            return true;
        }

        void mniChallengeResponse_Click(object sender, EventArgs e)
        {
            // IssueChallenge runs only if ConfirmRegistration allows it.
            if (ConfirmRegistration)
            { IssueChallenge(null); }
        }

        /// <summary>
        /// Offline registration uses the alternate validator only for this attempt.
        /// ClearActiveValidator restores the default whatever the user chose.
        /// </summary>
        void alternateRegistrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result =
                MessageBox.Show("Use this registration method method only if the other " +
                                "method doesn't work. Do you want to continue?", "Offline Registration Confirmation",
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.OK)
            {
                if (ConfirmRegistration)
                {
                    ValidInstall.SetAlternateValidator();
                    IssueChallenge(null);
                }
            }
            // In all cases, return to the default validator.
            ValidInstall.ClearActiveValidator();
        }

        /// <summary>
        /// On an unregistered install, returns true without asking. On a registered one, it asks
        /// whether to drop the registration: Yes deletes the license file and returns true, No
        /// returns false. Reading the property therefore has side effects.
        /// </summary>
        static bool ConfirmRegistration
        {
            get
            {
                bool result = true;
                if (ValidInstall.IsValidInstall())
                {
                    if (MessageBox.Show(TextMessages.TheAssistantIsAlreadyReg,
                                    TextMessages.DeleteCurrentRegistration,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        result = false;
                    }
                    else
                    {
                        ValidInstallBase.DeleteLicenseFile();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Keeps issuing challenges while the install is not valid. A Fallback result switches the
        /// validator and retries, and any other result stops the loop. The install flag is then
        /// refreshed, a restart is offered, and the surface and UI are updated.
        /// </summary>
        void IssueChallenge(string serialNumber)
        {
            // Loop around... just in case the preferred registration method and fallback differ.
            while (!ValidInstall.IsValidInstall())
            {
                ChallengeResult result = ValidInstall.IssueChallenge(serialNumber);
                if (result != ChallengeResult.Fallback)
                {
                    break;
                }
                ValidInstall.Fallback();
            }
            // The cached result from the challenge replaces the flag set at construction.
            _isValidInstall = ValidInstallBase.CachedValidInstall;

            if (_isValidInstall)
            {
                DialogResult response = MessageBox.Show(TextMessages.PleaseRestartTheProgram + Environment.NewLine + TextMessages.YesToQuitNow,
                                                        TextMessages.RestartRequest, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                                        MessageBoxDefaultButton.Button1);
                if (response == DialogResult.Yes)
                {
                    Application.Exit();
                }
            }

            if (_reportSurface != null)
            {
                _reportSurface.IsValidInstall = _isValidInstall;
            }

            UpdateUIFromReport();
        }

        /// <summary>
        /// Handles the two automatic modes and returns true: -1 fits the whole page, 0 fits the
        /// width. It returns false for fixed percentages, when there is no surface, or when there
        /// is no page bitmap.
        /// </summary>
        bool FixAutoZoom()
        {
            if (_reportSurface == null)
            { return false; }

            // Get the size of the current viewport.
            var viewport = panReport.ClientRectangle;
            // The visible client area of panReport is the target the page is fitted into.
            float ptWidth = viewport.Width;
            float ptHeight = viewport.Height;

            // Logic to cause the image to automatically fit to pane.
            if (_menuZoomValue == -1)
            {
                Bitmap pageBitmap = _reportSurface.GetBitmap(_reportSurface.CurrentPage);
                if (pageBitmap == null) { return false; }
                float aspectX = pageBitmap.Width / ptWidth;
                float aspectY = pageBitmap.Height / ptHeight;
                // Whole page: 100 divided by the larger of the width and height ratios. For
                // example, a 1700×2200 page in an 850×1000 pane gives ratios 2 and 2.2, so 45.45%.
                float zoomFactor = 100.0f / Math.Max(aspectX, aspectY);
                // The surface's zoom is assigned only when it differs by more than 0.0001.
                if (Math.Abs(_reportSurface.ZoomPercent - zoomFactor) > 0.0001)
                {
                    _reportSurface.ZoomPercent = zoomFactor;
                }
                return true;
            }
            if (_menuZoomValue == 0)
            {
                Bitmap pageBitmap = _reportSurface.GetBitmap(_reportSurface.CurrentPage);
                if (pageBitmap == null) { return false; }
                // Width only
                float aspectX = pageBitmap.Width / ptWidth;
                // Width only: for example, a 1700-pixel page in an 850-pixel pane gives 50%,
                // whatever the height.
                float zoomFactor = 100.0f / (aspectX);
                if (Math.Abs(_reportSurface.ZoomPercent - zoomFactor) > 0.0001)
                {
                    _reportSurface.ZoomPercent = zoomFactor;
                }
                return true;
            }
            return false;
        }

        void SetZoomFactor()
        {
            if (!FixAutoZoom())
            {
                // Outside the automatic modes, the menu value is the percentage itself. For
                // example, mni70 gives 70.
                float zoomFactor = _menuZoomValue;
                _reportSurface.ZoomPercent = zoomFactor;
            }
        }

        /// <summary>
        /// Handle resizing. If auto resize then resize.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MainForm_Resize(object sender, EventArgs e)
        {
            // Resizing re-fits only in the automatic modes; fixed percentages are left alone.
            FixAutoZoom();
        }

        void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The manual check runs on a worker thread so the network call does not block the
            // window.
            Thread thread = ThreadFactory.CreateThread(CheckForUpdateThread);
            thread.Start();
        }

        static void CheckForUpdateThread()
        {
            // The null version means any available update is offered. When no prompt was shown,
            // including when the check failed, the user is told there is no update.
            if (!CheckForUpdates(null))
            {
                MessageBox.Show(TextMessages.NoUpdatesWereFound,
                    TextMessages.NoUpdates, MessageBoxButtons.OK, MessageBoxIcon.Information,
                                MessageBoxDefaultButton.Button1);
            }
        }



        void MainForm_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = CanDragDrop(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Accepts a drop when the "FileNameW" format is present and the first file's extension,
        /// compared in upper case, is .SPR or .XML. For example, "site.Spr" is accepted. Only the
        /// first file is checked.
        /// </summary>
        static bool CanDragDrop(IDataObject dataObject)
        {
            bool result = false;
            if (dataObject.GetDataPresent("FileNameW"))
            {
                // get the file name
                Array fileNames = (Array)dataObject.GetData("FileNameW");
                // ReSharper disable once PossibleNullReferenceException
                string file = ((string[])fileNames)[0];
                // get the file extension, force to upper case and compare
                string test = Path.GetExtension(file);
                if (!String.IsNullOrWhiteSpace(test))
                {
                    // Upper-casing with the invariant culture keeps the comparison independent of
                    // the user's language.
                    test = test.ToUpper(CultureInfo.InvariantCulture);
                    if (test == ".SPR" || test == ".XML")
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (CanDragDrop(e.Data))
            {
                Array fileNames = (Array)e.Data.GetData("FileNameW");
                // ReSharper disable once PossibleNullReferenceException
                string file = ((string[])fileNames)[0];
                // The dropped file goes through OpenReport(string), which first asks to close the
                // current report.
                OpenReport(file);
            }
        }

        /// <summary>
        /// Creates a report in the editor, then runs the trace wizard until the layout is complete
        /// or the user cancels. If the editor is cancelled, the temporary report is unloaded and
        /// plugins are told the report closed.
        /// </summary>
        public void NewReport()
        {
            DialogResult result = DialogResult.None;
            if (CloseCurrentReport() == DialogResult.Cancel)
            {
                return;
            }

            bool reportCreated = false;
            try
            {
                // The editor's new report is loaded on its own so it is not kept unless the user
                // finishes the dialog.
                using (ReportEditor reportEdit = new ReportEditor())
                {
                    // Must make sure we don't save these changes until the report is completed, so
                    // use a LoadedReport
                    LoadedReports.UnloadAll();
                    LoadedReports.AddReport(reportEdit.Report, true);
                    // You cannot set this property in the constructor until after the `LoadedReports.AddReport... call above.
                    reportEdit.Report.Host = this;
                    CustomizeReportEditor(reportEdit);
                    result = reportEdit.ShowDialog();

                    // Only after the report has been created can we proceed to trace it, and add it to 
                    // the loaded reports.
                    if (result == DialogResult.OK)
                    {
                        reportCreated = true;
                        // Clearing the save file name makes the first save of the new report open
                        // the dialog.
                        dlgSaveReport.FileName = string.Empty;
                        // makeDirty is true so the new report counts as unsaved, and plugins get
                        // OnReportLoadComplete.
                        SetCurrentReport(reportEdit.Report, true, true);

                        int numImages;
                        int numLayoutPoints;
                        // One wizard per untraced layout point. For example, 3 points give up to 3
                        // wizards, and the first cancel ends the loop.
                        do
                        {
                            DialogResult traceResult = CreateTrace();
                            // Don't present any more trace wizards if we canceled one out of
                            // the first page.
                            if (traceResult != DialogResult.OK)
                            {
                                break;
                            }

                            numImages = CurrentReport.Images.Count;
                            numLayoutPoints = CurrentReport.SystemPictureLayout.LayoutDataPoints.Count;
                        } while (numImages < numLayoutPoints);

                    }
                }
            }
            finally
            {
                // Don't unload the "current" report if it was created - then we actually want to display it!
                if (!reportCreated)
                {
                    // reportCreated stays false on Cancel and on exceptions before the OK branch,
                    // so only those cases unload the temporary report.
                    LoadedReports.UnloadAll();
                }

                // OK notifies plugins that editing finished. Any other result tells them the
                // report closed.
                if (result == DialogResult.OK)
                {
                    FirePluginReportEditComplete(result);
                }
                else
                {
                    MELRIREXPluginProvider.ForEachPlugin(plugin =>
                    {
                        plugin.OnCloseReport();
                        return true;
                    });
                }
            }
        }

        void mniNewReport_Click(object sender, EventArgs e)
        {
            NewReport();
        }

        void addTraceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateTraceAndNotifyPluginIfComplete();
        }

        void imgCloseReportManager_Click(object sender, EventArgs e)
        {
            ReportManagerIsVisible = false;
        }

        /// <summary>
        /// Visibility is stored as panel width: zero means hidden. Shown width is 202 times the
        /// font scale, rounded to even. For example, scale 1.25 gives 252.5, which becomes 252. The
        /// setter also updates the menu text.
        /// </summary>
        bool ReportManagerIsVisible
        {
            get
            {
                return panTraces.Width != 0;
            }
            set
            {
                panTraces.Width = value ? (int)Math.Round(202*WinFormScaleFont.FontScale) : 0;
                UpdateShowHideReportManager();
            }
        }

        void UpdateShowHideReportManager()
        {
            // The menu item text offers the opposite of the current state.
            if (panTraces.Width == 0)
            {
                string showReportManagerText = TextMessages.ShowReportManager;
                mniReportManager.Text = showReportManagerText;
            }
            else
            {
                string hideReportManagerText = TextMessages.HideReportManager;
                mniReportManager.Text = hideReportManagerText;
            }

        }



        void mniReportManager_Click(object sender, EventArgs e)
        {
            ReportManagerIsVisible = !ReportManagerIsVisible;
        }

        void llAddTrace_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CreateTraceAndNotifyPluginIfComplete();
        }

        /// <summary>
        /// Rebuilds the report manager list from scratch in layout point order. A traced point gets
        /// a thumbnail of its composite image and carries the ReportImage as Tag. An untraced point
        /// gets the placeholder image, the click-to-add text and no Tag.
        /// </summary>
        void UpdateReportManagerListView()
        {
            // BeginUpdate and EndUpdate, the latter in finally, keep the list from repainting
            // during the rebuild.
            lvReportManagerImages.BeginUpdate();
            try
            {
                lvReportManagerImages.Items.Clear();
                foreach (Image image in ilTraceThumbnails.Images)
                {
                    image.Dispose();
                }
                ilTraceThumbnails.Images.Clear();

                // Thumbnails are rendered at the image list's configured size.
                var thumbnailSize = new SizeF(ilTraceThumbnails.ImageSize.Width, ilTraceThumbnails.ImageSize.Height);
                if (CurrentReport != null)
                {
                    foreach (LayoutDataPoint dataPoint in CurrentReport.SystemPictureLayout.LayoutDataPoints)
                    {
                        // If there is a report image at this layout data point, update it.
                        ReportImage reportImage = CurrentReport.GetReportImageByLayoutDataPoint(dataPoint.UniqueId);
                        if (reportImage != null)
                        {
                            // The key is the object's hash code as an invariant string. The same
                            // key links the image list entry to the list item.
                            string thumbName = reportImage.GetHashCode().ToString(CultureInfo.InvariantCulture);
                            Image onlyImage = TraceThumbnail.GetThumbnailImage(reportImage.CompositeImage.GetImage(),
                                                         reportImage.Report.SystemPictureLayout.GetIndexOfDataPointId(
                                                             reportImage.AssociatedLayoutDataPoint), reportImage.Enabled,
                                                         thumbnailSize, Font);
                            ilTraceThumbnails.Images.Add(thumbName, onlyImage);
                            var onlyListItem = new ListViewItem(BuildThumbnailName(reportImage), thumbName) { Tag = reportImage };
                            lvReportManagerImages.Items.Add(onlyListItem);
                        }
                        else // Otherwise show a fake image.
                        {
                            string thumbName = dataPoint.GetHashCode().ToString(CultureInfo.InvariantCulture);
                            Image onlyImage = TraceThumbnail.GetThumbnailImage(_imgAddTrace, CurrentReport.SystemPictureLayout.GetIndexOfDataPointId(dataPoint.UniqueId), true, thumbnailSize, Font);
                            ilTraceThumbnails.Images.Add(thumbName, onlyImage);
                            // The missing Tag is how GetSelectedReportImage recognises a
                            // placeholder.
                            var onlyListItem = new ListViewItem(TextMessages.ClickToAdd, thumbName);
                            lvReportManagerImages.Items.Add(onlyListItem);
                        }
                    }
                }
                // The rebuild leaves nothing selected, so the trace links and menus are
                // recomputed.
                UpdateTraceOptions();
            }
            finally
            {
                lvReportManagerImages.EndUpdate();
            }
        }

        /// <summary>
        /// Uses the trace notes when present, otherwise the original file name without extension.
        /// For example, "C:\img\roof.jpg" gives "roof".
        /// </summary>
        static string BuildThumbnailName(ReportImage image)
        {
            if (String.IsNullOrEmpty(image.Notes))
            {
                return Path.GetFileNameWithoutExtension(image.OriginalFileName);
            }
            return image.Notes;
        }

        void lvReportManager_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTraceOptions();
            SetReportPageFromSelectedTrace();
        }

        /// <summary>
        /// Selecting a traced item moves the surface to that image's page and re-fits the zoom.
        /// Selecting a single placeholder starts trace creation at once.
        /// </summary>
        void SetReportPageFromSelectedTrace()
        {
            ReportImage reportImage = GetSelectedReportImage();
            if (reportImage != null)
            {
                _reportSurface.SetCurrentPage(reportImage);
                FixAutoZoom();
            }
            else // not an actual image, it is a fake entry for adding new trace
            {
                if (lvReportManagerImages.SelectedItems.Count == 1)
                {
                    CreateTraceAndNotifyPluginIfComplete();
                }
            }
        }

        void llEditTrace_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Don't attempt to edit a trace unless one is selected.
            ReportImage reportImage = GetSelectedReportImage();
            if (reportImage != null)
            {
                EditTrace(reportImage);
            }
        }

        /// <summary>
        /// Returns null for no selection, for a multiple selection, or for a placeholder item,
        /// whose Tag is null.
        /// </summary>
        ReportImage GetSelectedReportImage()
        {
            if (lvReportManagerImages.SelectedIndices.Count != 1)
            {
                return null;
            }
            return (ReportImage) lvReportManagerImages.SelectedItems[0].Tag;
        }

        /// <summary>
        /// Opens the trace form on an existing image. OK marks the report dirty, reanalyses,
        /// notifies plugins and refreshes the UI. Cancel only notifies plugins. An
        /// InvalidReportException is logged and plugins receive None. Every path notifies plugins.
        /// </summary>
        void EditTrace(ReportImage reportImage)
        {
            try
            {
                var editTrace = new CreateTraceForm(reportImage);
                var editedResult = editTrace.ShowDialog();
                if (editedResult == DialogResult.OK)
                {
                    CurrentReport.IsDirty = true;
                    BringToFront();
                    Focus();
                    try
                    {
                        SetWaitCursor();
                        Application.DoEvents(); // allow wait cursor to be displayed
                        CurrentReport.ReanalyzeAllTraces();
                        FirePluginReportEditComplete(editedResult);
                        UpdateUIFromReport();
                    }
                    finally
                    {
                        SetDefaultCursor();
                    }
                }
                else
                {
                    FirePluginReportEditComplete(editedResult);
                }
            }
            catch (InvalidReportException ex)
            {
                Logger.LogException("MainForm::EditTrace", ex);
                FirePluginReportEditComplete(DialogResult.None);
            }
        }

        void lvReportManager_DoubleClick(object sender, EventArgs e)
        {
            // Don't attempt to edit a trace unless one is selected.
            ReportImage reportImage = GetSelectedReportImage();
            if (reportImage != null)
            {
                EditTrace(reportImage);
            }
        }

        /// <summary>
        /// The page name passed to the editor selects which page it opens on.
        /// </summary>
        void IBrinoTraHost.ShowReportEditorGeneralPage()
        {
            EditCurrentReport("General");
        }

        void IBrinoTraHost.ShowReportEditorAnalysisPage()
        {
            EditCurrentReport("Analysis");
        }

        void IBrinoTraHost.ShowReportEditorSystemLayoutPage()
        {
            EditCurrentReport("Array");
        }

        void IBrinoTraHost.ShowOptionsCompanyPage()
        {
            ShowOptions2("company");
        }

        /// <summary>
        /// Runs a fresh health check and returns its entries. The worst level is discarded.
        /// </summary>
        List<HealthEntry> IBrinoTraHost.GetUpdatedHealthEntries()
        {
            HealthEntryType result;
            return ReportHealthManager.CheckHealth(CurrentReport, _healthEntryValidateList, out result);
        }

        void IBrinoTraHost.ShowReportEditorPluginPage(string pageName)
        {
            EditCurrentReport(pageName);
        }

        void newToolStripButton_Click(object sender, EventArgs e)
        {
            NewReport();
        }

        void openToolStripButton_Click(object sender, EventArgs e)
        {
            OpenReport();
        }

        void llDeleteTrace_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DeleteTrace(GetSelectedReportImage());
        }

        /// <summary>
        /// A null image, meaning nothing or a placeholder was selected, is ignored. After
        /// confirmation the trace is removed from its report, the report is marked dirty, the image
        /// is disposed and the rest is reanalysed.
        /// </summary>
        void DeleteTrace(ReportImage reportImage)
        {
            // Verify that the item is actually selected.
            if (reportImage == null)
            {
                return;
            }

            // The confirmation names the trace by its notes text.
            var reportConfirm = MessageBox.Show(
                string.Format(CultureInfo.CurrentCulture, TextMessages.AreYouSureYouWantToDelet, reportImage.Notes),
                TextMessages.DeleteTrace, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            if (reportConfirm == DialogResult.Yes)
            {
                SetWaitCursor();
                try
                {
                    reportImage.Report.Images.Remove(reportImage);
                    reportImage.Report.IsDirty = true;
                    // The image is disposed only after it has been removed from the report's list.
                    reportImage.Dispose();
                    CurrentReport.ReanalyzeAllTraces();
                    FirePluginReportEditComplete(DialogResult.OK);
                    UpdateUIFromReport();
                    // If the last image is deleted, fire into the title page.
                    if (GetSelectedReportImage() == null)
                    {
                        // UpdateUIFromReport has just rebuilt the list with nothing selected, so
                        // this branch runs and the surface returns to page 0.
                        _reportSurface.CurrentPage = 0;
                        FixAutoZoom();
                    }
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
        }

        /// <summary>
        /// Every plugin receives the result. Each lambda returns true for every plugin.
        /// </summary>
        static void FirePluginReportEditComplete(DialogResult dialogResult)
        {
            MELRIREXPluginProvider.ForEachPlugin(plugin =>
                                                 {
                                                     plugin.OnReportEditComplete(dialogResult);
                                                     return true;
                                                 });
        }

        void mniAddTrace_Click(object sender, EventArgs e)
        {
            CreateTraceAndNotifyPluginIfComplete();
        }

        void mniEditTrace_Click(object sender, EventArgs e)
        {
            EditTrace(GetSelectedReportImage());
        }

        void mniDeleteTrace_Click(object sender, EventArgs e)
        {
            DeleteTrace(GetSelectedReportImage());
        }

        /// <summary>
        /// Surface page numbering: 0 is the title, 1 is the picture layout, plugin pages start at 2
        /// in report.PluginPages order, and the summary comes after them. Clearing the list
        /// selection first keeps SetReportPageFromSelectedTrace from moving the page back.
        /// </summary>
        void btnTitlePage_Click(object sender, EventArgs e)
        {
            if (lvReportManagerImages.SelectedItems.Count > 0)
            {
                lvReportManagerImages.SelectedItems[0].Selected = false;
            }
            _reportSurface.CurrentPage = 0;
            FixAutoZoom();
        }

        void btnPictureLayoutPage_Click(object sender, EventArgs e)
        {
            if (lvReportManagerImages.SelectedItems.Count > 0)
            {
                lvReportManagerImages.SelectedItems[0].Selected = false;
            }
            _reportSurface.CurrentPage = 1;
            FixAutoZoom();
        }

        void btnPluginPage_Click(object sender, EventArgs e)
        {
            if (CurrentReport != null)
            {
                if (lvReportManagerImages.SelectedItems.Count > 0)
                {
                    lvReportManagerImages.SelectedItems[0].Selected = false;
                }

                // The button's Name ("button_" plus its text) is the key into _pluginPageData. The
                // descriptor's position in the report's list, compared by reference, gives the
                // page. For example, the second plugin page is page 3.
                Button button = (Button) sender;
                PluginPageDescription descriptor;
                // A page whose descriptor is not in this report's list leaves the current page
                // unchanged, though the zoom is still re-fitted.
                if (_pluginPageData.TryGetValue(button.Name, out descriptor))
                {
                    var pages = CurrentReport.PluginPages;
                    for (int reportPluginPageCounter = 0; reportPluginPageCounter < pages.Count; reportPluginPageCounter++)
                    {
                        if (pages[reportPluginPageCounter] == descriptor)
                        {
                            _reportSurface.CurrentPage = 2 + reportPluginPageCounter;
                            break;
                        }
                    }
                    FixAutoZoom();
                }
            }
        }

        void btnSummaryPage_Click(object sender, EventArgs e)
        {
            if (CurrentReport != null)
            {
                if (lvReportManagerImages.SelectedItems.Count > 0)
                {
                    lvReportManagerImages.SelectedItems[0].Selected = false;
                }

                int pluginPages = CurrentReport.PluginPages.Count;
                // For example, 2 plugin pages put the summary on page 4.
                _reportSurface.CurrentPage = pluginPages + 2;
                FixAutoZoom();
            }
        }

        void mniSaveAs_Click(object sender, EventArgs e)
        {
            SaveCurrentReport(false, false);
        }

        void mniReportHealth_Click(object sender, EventArgs e)
        {
            ShowReportHealth();
        }

        /// <summary>
        /// An existing health window is closed first (its FormClosed handler disposes it), then a
        /// new non-modal one is shown with fresh entries.
        /// </summary>
        void ShowReportHealth()
        {
            if (CurrentReport != null)
            {
                HealthEntryType worstHealth;
                var entries = ReportHealthManager.CheckHealth(CurrentReport, _healthEntryValidateList, out worstHealth);
                if (_reportHealthForm != null)
                {
                    _reportHealthForm.Close();
                }
                _reportHealthForm = new ReportHealth(entries, this);
                _reportHealthForm.FormClosed += HandleReportHealthClose;
                _reportHealthForm.Show();
            }
        }

        void ssReportHealth_Click(object sender, EventArgs e)
        {
            ShowReportHealth();
        }

        void mniCloseReport_Click(object sender, EventArgs e)
        {
            CloseCurrentReport();
        }

        /// <summary>
        /// Returns Yes when no report is open, otherwise the save-prompt result. Unless that result
        /// is Cancel, the report is unloaded, the surface is cleared, plugins are told, and the UI
        /// is refreshed.
        /// </summary>
        DialogResult CloseCurrentReport()
        {
            if (CurrentReport != null)
            {
                DialogResult result = SaveReportIfUserWants(CurrentReport);
                if (result != DialogResult.Cancel)
                {
                    LoadedReports.UnloadReport(CurrentReport);
                    _reportSurface.Report = null;
                    // Notify plugins that the report is closing, it will get saved or not based upon the results above.
                    MELRIREXPluginProvider.ForEachPlugin(plugin =>
                    {
                        plugin.OnCloseReport();
                        return true;
                    });
                    UpdateUIFromReport();
                }
                return result;
            }
            return DialogResult.Yes;
        }

        /// <summary>
        /// The default folder is the report folder and the default name is the report's file name
        /// with ".pdf". For example, "C:\r\site.xml" gives "site.pdf".
        /// </summary>
        void mniSavePDF_Click(object sender, EventArgs e)
        {
            if (EvaluationProduct(true))
            {
                return;
            }
            // Look for default export folder first, if none exists, use the default open report folder
            var userConfig = UserConfiguration.GetSingleton();
            string test = userConfig.MainFormOpenReportFolder;
            if (!String.IsNullOrEmpty(test))
            {
                dlgSavePDF.InitialDirectory = test;
            }
            test = Path.GetFileNameWithoutExtension(CurrentReport.FileName);
            if (!String.IsNullOrEmpty(test))
            {
                dlgSavePDF.FileName = test + ".pdf";
            }

            // Let the user select the file
            if (dlgSavePDF.ShowDialog() == DialogResult.OK)
            {
                SaveToPDF(dlgSavePDF.FileName);
            }
        }

		void mniSaveAsCSV_Click(object sender, EventArgs e)
        {
            if(EvaluationProduct(true))
            {
                return;
            }
            // Look for default export folder first, if none exists, use the default open report folder
            var userConfig = UserConfiguration.GetSingleton();
            string test = userConfig.MainFormOpenReportFolder;
            if (!String.IsNullOrEmpty(test))
            {
                dlgExportCSV.InitialDirectory = test;
            }
            // Same default naming as the PDF export, with ".csv".
            test = Path.GetFileNameWithoutExtension(CurrentReport.FileName);
            if (!String.IsNullOrEmpty(test))
            {
                dlgExportCSV.FileName = test + ".csv";
            }

            // Let the user select the file
            if (dlgExportCSV.ShowDialog() == DialogResult.OK)
            {
                SaveToCSV(dlgExportCSV.FileName);
            }
        }

        /// <summary>
        /// The ReportWriter constructor does the writing and reports failure through its out
        /// parameters. TellSystemToOpenFile runs whether or not an error was reported.
        /// </summary>
        void SaveToPDF(string fullFileName)
        {
            SetWaitCursor();
            try
            {
                string errorMessage;
                Exception ex;
                var oName =
                    new ReportWriter(CurrentReport, GenerateReportType.PDF, fullFileName, null, out errorMessage, out ex);
                oName.Dispose();
                if (!String.IsNullOrWhiteSpace(errorMessage))
                {
                    // give the end user some feedback on the error, because there is information in there for
                    // our support group to use.
                    string message = String.Format("Error writing PDF file: {0}, {1}", errorMessage, ex.Message);
                    MessageBox.Show(message, "PDF Write Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button1);
                }
                TellSystemToOpenFile(fullFileName);
            }
            finally
            {
                SetDefaultCursor();
            }

        }

        /// <summary>
        /// The CSV counterpart of SaveToPDF, with the same constructor-driven write and error
        /// reporting.
        /// </summary>
        void SaveToCSV(string fullFileName)
        {
            SetWaitCursor();
            try
            {
                string errorMessage;
                Exception ex;
                var oName =
                    new ReportWriter(CurrentReport, GenerateReportType.CSV, fullFileName, null, out errorMessage, out ex);
                oName.Dispose();
                if (!String.IsNullOrWhiteSpace(errorMessage))
                {
                    // give the end user some feedback on the error, because there is information in there for
                    // our support group to use.
                    string message = String.Format("Error writing CSV file: {0}, {1}", errorMessage, ex.Message);
                    MessageBox.Show(message, "File Write Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button1);
                }
                TellSystemToOpenFile(fullFileName);
            }
            finally
            {
                SetDefaultCursor();
            }

        }

        static void TellSystemToOpenFile(string filename)
        {
            // Tell the system to open the file in some format different than a spr.
            ProcessStartInfo startInfo = new ProcessStartInfo("file://" + filename);
            var proc = new Process { StartInfo = startInfo };
            proc.Start();
        }

        void diagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (DiagnosticsInfo dgDialog = new DiagnosticsInfo())
            {
                dgDialog.ShowDialog();
            }
        }

        void checkForNewsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Thread newsThread = ThreadFactory.CreateThread(GetNewsThread);
            // Resetting the read date to the earliest value makes DisplayNews show any fetched
            // items again.
            NewsChecker.SetReadDate(DateTime.MinValue);
            newsThread.Start();

            // Busy-waits, pumping messages, until the worker thread has filled _newsList.
            while (newsThread.IsAlive)
            {
                Application.DoEvents();
            }
            // Display the news
            DisplayNews();
        }

        /// <summary>
        /// After confirmation, the user configuration file is restored to defaults. The window
        /// settings are reapplied, the font scale returns to 1, and every plugin restores its own
        /// defaults.
        /// </summary>
        private void resetTheUserConfigFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(TextMessages.AreYouSureThatYouWantToE, TextMessages.ConfirmRestore,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                    == DialogResult.OK)
            {
                UserConfiguration.RestoreDefaultFile();
                UpdateUIFromUserConfiguration();
                ScaleFont(ScaleDirection.Default);
                MELRIREXPluginProvider.ForEachPlugin(plugin =>
                {
                    plugin.RestoreDefaultSettings();
                    return true;
                });
            }
        }

        void optimalOrientationToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentReport != null && CurrentReport.Images.Count > 0)
            {
                // The tool is given only the first image of the report.
                OptimalAzimuthTiltTool optimizeTool = new OptimalAzimuthTiltTool(CurrentReport.Images[0]);
                optimizeTool.ShowDialog();
            }
            else
            {
                MessageBox.Show(TextMessages.PleaseLoadAReportBeforeU,
                                TextMessages.ReportMissing, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        void pluginsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (PluginManager dlgPlugins = new PluginManager(this))
            {
                dlgPlugins.ShowDialog();
            }
        }

        /// <summary>
        /// Help.ShowHelp needs a parent control, so a new form that is never shown is created to
        /// act as that parent.
        /// </summary>
        void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Form form = new Form();
            form.CreateControl();
            Help.ShowHelp(form, GeneralHelpers.HelpFile, "The_Main_Form.html");
        }

        void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form form = new Form();
            form.CreateControl();
            Help.ShowHelp(form, GeneralHelpers.HelpFile);
        }

        /// <summary>
        /// The FAQ page is opened the same way as the home page, through the shell.
        /// </summary>
        void onlineFAQToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("http://www.brinotra.example/faq");
            var proc = new Process { StartInfo = startInfo };
            proc.Start();
        }

        /// <summary>
        /// The hand cursor is not applied while the wait cursor is up, so hovering cannot hide a
        /// busy state.
        /// </summary>
        void ssReportHealth_MouseEnter(object sender, EventArgs e)
        {
            if (Cursor != Cursors.WaitCursor)
            {
                Cursor = Cursors.Hand;
            }
        }

        void ssReportHealth_MouseLeave(object sender, EventArgs e)
        {
            if (Cursor != Cursors.WaitCursor)
            {
                Cursor = Cursors.Default;
            }
        }

        void MniExportImagesClick(object sender, EventArgs e)
        {
            if (EvaluationProduct(true))
                return;
            ExportImages();
        }

        /// <summary>
        /// The trace image export once the evaluation check has let it through.
        /// </summary>
        void ExportImages()
        {
            // Three images are collected per traced layout point (original, sun path composite,
            // original with trace), each named "<report file name>_<kind>_<layout index>.jpg". The
            // three lists stay aligned by index for ImageChooser.
            var imageNames = new List<string>();
            var images = new List<Image>();
            var layoutDataIndexes = new List<int>();
            foreach (LayoutDataPoint layoutPoint in CurrentReport.SystemPictureLayout.LayoutDataPoints)
            {
                ReportImage reportImage = CurrentReport.GetReportImageByLayoutDataPoint(layoutPoint.UniqueId);
                if (reportImage != null)
                {
                    int layoutDataIndex = reportImage.Report.SystemPictureLayout.GetIndexOfDataPointId(
                        reportImage.AssociatedLayoutDataPoint);
                    string nameOfFile = @"OriginalImage_{0}.jpg";
                    string baseName = string.Format(CultureInfo.InvariantCulture, nameOfFile, layoutDataIndex);
                    baseName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", Path.GetFileNameWithoutExtension(CurrentReport.FileName), baseName);
                    imageNames.Add(baseName);
                    images.Add(reportImage.OriginalImage.GetImage());
                    layoutDataIndexes.Add(layoutDataIndex);
                    nameOfFile = @"SunpathImage_{0}.jpg";
                    baseName = string.Format(CultureInfo.InvariantCulture, nameOfFile, layoutDataIndex);
                    baseName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", Path.GetFileNameWithoutExtension(CurrentReport.FileName), baseName);
                    imageNames.Add(baseName);
                    images.Add(reportImage.CompositeImage.GetImage());
                    layoutDataIndexes.Add(layoutDataIndex);
                    nameOfFile = @"OriginalWithTraceImage_{0}.jpg";
                    baseName = string.Format(CultureInfo.InvariantCulture, nameOfFile, layoutDataIndex);
                    baseName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", Path.GetFileNameWithoutExtension(CurrentReport.FileName), baseName);
                    imageNames.Add(baseName);
                    images.Add(reportImage.TracedImage.GetImage());
                    layoutDataIndexes.Add(layoutDataIndex);
                }
            }
            List<int> indexesToSave;
            // ImageChooser returns the chosen positions in these lists. Nothing is saved unless at
            // least one was chosen and a folder is confirmed.
            if (ImageChooser.Choose(imageNames, images, layoutDataIndexes, out indexesToSave))
            {
                var savePath = UserConfiguration.GetSingleton().MainFormOpenReportFolder;
                dlgFolderBrowser.SelectedPath = savePath;
                dlgFolderBrowser.Description = string.Format(CultureInfo.CurrentCulture,
                    "Select the folder where the images will be saved (current default folder is '{0}')", 
                    savePath);
                if (indexesToSave != null && indexesToSave.Count > 0 &&
                    dlgFolderBrowser.ShowDialog() == DialogResult.OK)
                {
                    savePath = dlgFolderBrowser.SelectedPath;
                    //Save each picture to the selected folder
                    foreach (int index in indexesToSave)
                    {
                        Image image = images[index];
                        string imageFile = imageNames[index];
                        image.Save(Path.Combine(savePath, imageFile), ImageFormat.Jpeg);
                    }
                    MessageBox.Show(TextMessages.JpegImagesExported, TextMessages.ExportComplete, MessageBoxButtons.OK,
                                    MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
            }
        }

        #endregion

        #region IHost implementation

        // Some of these properties are settable, some are read only. It depends upon what they do with them...

        /// <summary>
        /// Get the ToolMenu object for the main application.
        /// </summary>
        ToolStripMenuItem IHost.ToolMenu
        {
            // Handing out the Tools menu makes its trailing separator visible, so items a plugin
            // appends appear below it.
            get { toolMenuSeparator.Visible = true; return mniTools; }
        }

        /// <summary>
        /// Use metric units.
        /// </summary>
        bool IHost.UseMetricUnits
        {
            get { return UserConfiguration.GetSingleton().UseMetricUnits; }
        }

        bool IHost.DisplayDCSystemSize
        {
            get { return UserConfiguration.GetSingleton().DisplayDCSystemSize; }
        }

        bool IHost.DisplayACSystemSize
        {
            get { return UserConfiguration.GetSingleton().DisplayACSystemSize; }
        }

        /// <summary>
        /// Gets a value indicating whether [use system losses].
        /// </summary>
        bool IHost.UseSystemLosses
        {
            get { return UserConfiguration.GetSingleton().UseSystemLosses; }
        }

        /// <summary>
        /// Gets or sets the system losses stored in the user configuration.
        /// </summary>
        SystemLosses IHost.UserConfigSystemLosses
        {
            // The setter saves the configuration at once, so a plugin's change persists without a
            // separate save.
            get { return UserConfiguration.GetSingleton().SystemLosses; }
            set
            {
                var userConfig = UserConfiguration.GetSingleton();
                userConfig.SystemLosses = value;
                userConfig.Save();
            }
        }

        /// <summary>
        /// Pairs with StopProcessing. It replaces any popup reference already held and raises the
        /// wait cursor count by one.
        /// </summary>
        void IHost.StartProcessing(string message)
        {
            _processingForm = new ProcessingForm { Message = message };
            SetWaitCursor();
            _processingForm.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Always lowers the wait cursor count. The popup is closed only when one is held.
        /// </summary>
        void IHost.StopProcessing()
        {
            SetDefaultCursor();
            if (_processingForm != null)
            {
                _processingForm.Close();
                _processingForm.Dispose();
                _processingForm = null;
            }
        }

        IReport IHost.CurrentReport
        {
            get { return CurrentReport; }
        }

        void IHost.LogToWebServer(string message)
        {
            WebLog.Write(message);
        }

        void IHost.LogException(string message, Exception exception, params object[] args)
        {
            Logger.LogException(message, exception, args);
        }

        void IHost.LogError(string message, params object[] args)
        {
            Logger.LogError(message, args);
        }

        void IHost.LogMessage(string message, params object[] args)
        {
            Logger.LogMessage(message, args);
        }

        /// <summary>
        /// Creates a page button styled like the title button and keyed "button_" plus its text.
        /// Dictionary.Add throws if the same text is registered twice before RemovePlugins clears
        /// the list. UpdatePluginPages decides, per report, whether the page is shown.
        /// </summary>
        void IHost.AddReportPage(string buttonText, string pageTitle, GetPageData getPageData, List<string> invariantReportTypes)
        {
            string keyName = "button_" + buttonText;
            Button newButton = new Button
            {
                BackgroundImage = btnTitlePage.BackgroundImage,
                BackgroundImageLayout = btnTitlePage.BackgroundImageLayout,
                Dock = btnTitlePage.Dock,
                FlatStyle = btnTitlePage.FlatStyle,
                Name = keyName,
                Size = btnTitlePage.Size,
                Text = buttonText,
                UseVisualStyleBackColor = btnTitlePage.UseVisualStyleBackColor
            };
            newButton.Click += btnPluginPage_Click;
            PluginPageDescription description = new PluginPageDescription(pageTitle, getPageData,
                                                                           newButton, invariantReportTypes);
            _pluginPageData.Add(keyName, description);
        }

        void IHost.AddHealthEntry(HealthEntryValidate validate)
        {
            // Validators are appended and used by every later health check until RemovePlugins
            // clears them.
            _healthEntryValidateList.Add(validate);
        }

        void IHost.AddReportType(string invariantTypeName)
        {
            // Registered report types are offered in every report editor through
            // CustomizeReportEditor.
            ReportType reportType = new ReportType(invariantTypeName);
            _pluginReportEditorTypes.Add(reportType);
        }

        string IHost.GetApplicationDataDirectory()
        {
            return GeneralHelpers.GetApplicationDataDirectory();
        }

        #endregion

        #region IImageProvider implementation and properties

        Image IImageProvider.ChosenImage
        {
            get { return _chosenImage; }
        }

        /// <summary>
        /// Not part of the interface. ChooseImage reads it by casting the provider to this form.
        /// </summary>
        ImageSourceType ImageSourceType
        {
            get { return _chosenImageSourceType; }
        }

        string IImageProvider.ImageName
        {
            get { return _chosenImageIdentity; }
        }

        /// <summary>
        /// Prompt the user for an image
        /// </summary>
        /// <returns>false if no image was chosen, true otherwise.</returns>
        bool IImageProvider.SelectImage(string currentlySelectedImage)
        {
            // With alternate image sources enabled, the user first picks a source type. Otherwise
            // the dome unit type is used.
            var userConfigMain = UserConfiguration.GetSingleton();
            if (userConfigMain.EnableAlternateImageSources)
            {
                ImageSourceSelector sourceSelectorForm = new ImageSourceSelector();
                sourceSelectorForm.ShowDialog();
                _chosenImageSourceType = sourceSelectorForm.ImageSourceType;
            }
            else
            {
                _chosenImageSourceType = ImageSourceType.BrinoTraDomeUnit;
            }

            var userConfig = UserConfiguration.GetSingleton();
            dlgLoadTrace.InitialDirectory = userConfig.CreateTraceImageFolder;
            dlgLoadTrace.Title = TextMessages.LoadTraceImage;
            dlgLoadTrace.FileName = string.Empty;

            // Cancel clears both the image and its identity and returns false.
            if (dlgLoadTrace.ShowDialog() != DialogResult.OK)
            {
                Logger.LogMessage("[MainForm::SelectImage] User canceled open dialog");
                _chosenImageIdentity = null;
                _chosenImage = null;
                return false;
            }

            // A file that cannot be read as an image leaves _chosenImage null, and false is
            // returned after a message.
            _chosenImage = GeneralHelpers.ImageFromFile(dlgLoadTrace.FileName);
            if (_chosenImage == null)
            {
                MessageBox.Show(TextMessages.ImageNotSupported, TextMessages.InvalidImage,
                                MessageBoxButtons.OK, MessageBoxIcon.Error, 
                                MessageBoxDefaultButton.Button1);
                _chosenImageIdentity = null;
                return false;
            }

            // On success the folder is remembered for the next trace, and the full path becomes
            // the image identity.
            userConfig.CreateTraceImageFolder = Path.GetDirectoryName(dlgLoadTrace.FileName);
            userConfig.Save();
            _chosenImageIdentity = dlgLoadTrace.FileName;
            return true;

        }

        #endregion

        private void printableManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GeneralHelpers.OpenManual();
        }

        /// <summary>
        /// Change the zoom algorithm for viewing a report
        /// </summary>
        /// <param name="sender">which menu item.</param>
        /// <param name="e">Unused</param>
        private void ZoomReportView(object sender, EventArgs e)
        {
            // A guard flag ignores nested calls while a zoom change is in progress.
            if (_zoomChangeActive)
            { return; }
            _zoomChangeActive = true;
            try
            {
                var selectedZoom = (ToolStripMenuItem)sender;
                // Clicking the already-checked item does nothing, so one item always stays
                // checked.
                if (selectedZoom.Checked)
                { return; }

                // Only the first checked item found is cleared; the constructor and this method
                // keep exactly one checked.
                foreach (var itemToCheck in _zoomItems)
                {
                    if (itemToCheck.Checked)
                    {
                        itemToCheck.Checked = false;
                        break;
                    }
                }
                selectedZoom.Checked = true;
                // The clicked item's index selects the value. For example, mni50 is index 7, which
                // gives 50. The value is saved, then applied.
                for (int itemCounter = 0; itemCounter < _zoomItems.Length; itemCounter++)
                {
                    if (selectedZoom.Equals(_zoomItems[itemCounter]))
                    {
                        _menuZoomValue = _zoomValue[itemCounter];
                        Settings.Default.MenuZoomValue = _menuZoomValue;
                        Settings.Default.Save();
                        SetZoomFactor();
                        break;
                    }
                }
            }
            finally
            {
                _zoomChangeActive = false;
            }
        }

        // Methods for scaling the font

        static Font ScaleFont(Font font, float scale)
        {
            // A new font is built from the family and the point size times the scale. For example,
            // 8.25 pt at 1.25 gives 10.3125 pt.
            Font resultFont = new Font(font.FontFamily, font.SizeInPoints * scale);
            return resultFont;
        }

        enum ScaleDirection
        {
            Default,
            Smaller,
            Bigger
        }

        void ScaleFont(ScaleDirection scaleDirection)
        {
            // Smaller multiplies the current scale by 0.8, Bigger by 1.25, and Default resets it
            // to 1.
            var scaleFactor = WinFormScaleFont.FontScale;
            switch (scaleDirection)
            {
                case ScaleDirection.Smaller:
                    scaleFactor *= 0.8f;
                    break;
                case ScaleDirection.Bigger:
                    scaleFactor *= 1.25f;
                    break;
                // default covers ScaleDirection.Default and unknown (causing a Default case)
                default:
                    scaleFactor = 1.0f;
                    break;
            }

            // Anything below 0.99 is reset to 1 with a message, so 1 is the smallest scale. For
            // example, 1.25 made smaller gives exactly 1.0, while 1.0 made smaller gives 0.8,
            // which is rejected.
            if (scaleFactor < 0.99)  // represent as float, so compare to nearest hundredth
            {
                scaleFactor = 1.0f;
                MessageBox.Show("Cannot make the font any smaller.", "Smallest Font Size", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
           
            // The scale goes into the configuration here but is written to disk by the save in
            // MainForm_FormClosing.
            var userConfig = UserConfiguration.GetSingleton();
            userConfig.FontScale = scaleFactor;
            WinFormScaleFont.FontScale = scaleFactor;
            ScaleFont();
            FixAutoZoom();
        }

        void ScaleFont()
        {
            // Toolbar images are 16 pixels times the scale, rounded. For example, 1.25 gives 20.
            float scale = WinFormScaleFont.FontScale;
            mainToolStrip.ImageScalingSize = new Size((int)Math.Round(16 * scale), (int)Math.Round(16 * scale));
            // A scale within 0.01 of 1 uses the stored original fonts instead of rebuilding them.
            if (Math.Abs(scale - 1.0f) < 0.01)
            {
                defaultToolStripMenuItem.Checked = true;
                Font = _defaultFont;
                menuStrip1.Font = _defaultMenuFont;
            }
            else
            {
                defaultToolStripMenuItem.Checked = false;
                Font = ScaleFont(_defaultFont, scale);
                menuStrip1.Font = ScaleFont(_defaultMenuFont, scale);
            }
            // attempt to ensure correct size because the font sizing messes up column width
            if (ReportManagerIsVisible)
            {  // re-apply the scaled report manager width
                ReportManagerIsVisible = true;
            }
        }

        /// <summary>
        /// Baseline fonts captured in MainForm_Load. Every scaling step starts from them.
        /// </summary>
        Font _defaultFont;
        Font _defaultMenuFont;

        /// <summary>
        /// The default check is cleared before scaling. ScaleFont then sets it again only if the
        /// resulting scale is 1.
        /// </summary>
        private void biggerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            defaultToolStripMenuItem.Checked = false;
            ScaleFont(ScaleDirection.Bigger);
        }

        private void smallerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            defaultToolStripMenuItem.Checked = false;
            ScaleFont(ScaleDirection.Smaller);
        }

        /// <summary>
        /// ScaleFont(ScaleDirection.Default) forces the scale to 1 and re-checks this item as well.
        /// </summary>
        private void defaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            defaultToolStripMenuItem.Checked = true;
            ScaleFont(ScaleDirection.Default);
        }
    }
}
