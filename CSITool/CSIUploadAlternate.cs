/*
 * Checks the report's CSI prerequisites, then fetches incentive results from a web page. The query
 * string is built from the report's coded location, the user's selections, panel and inverter make
 * and model and counts, twelve monthly shading percentages, tilt and azimuth. The page loads in a
 * hidden WebBrowser, messages are pumped until DocumentCompleted fires, and ExtractResults reads
 * result cells by element id into WebResults. Those values are copied into
 * StaticGlobalData.ToolData with WebStatus set to Current. Failures set Unavailable or Stale and
 * show a message box. The static browser and docCompleted flag link Upload to the completion event
 * handler.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace CSITool
{
    [Localizable(false)]
    public static class CSIUploadAlternate
    {
        /// <summary>
        /// Base address; Upload appends the formatted query string directly to it.
        /// </summary>
        private const string csiUrl = "http://www.csi-epbb.com/default.aspx";

        /// <summary>
        /// The 23 placeholders, {0} to {22}, are filled positionally by the String.Format call in
        /// Upload. Reordering a parameter here means reordering the arguments there as well.
        /// </summary>
        private const string queryString = "?zipCode={0}&utility={1}&customerType={2}&pvModule={3}&numModules={4}&inverter={5}&numInverters={6}&january={7}&february={8}&march={9}&april={10}&may={11}&june={12}&july={13}&august={14}&september={15}&october={16}&november={17}&december={18}&tilt={19}&sazm={20}&incentiveType={21}&mountingMethod={22}";

        /// <summary>
        /// Replaced with a new WebBrowser on each Upload call; ExtractResults reads its Document
        /// after loading finishes.
        /// </summary>
        private static WebBrowser browser;
        /// <summary>
        /// Reset to false before navigation and set to true by browser_DocumentCompleted; the wait
        /// loop in Upload polls it.
        /// </summary>
        private static bool docCompleted;

        /// <summary>
        /// Uploads only when the location, customer type, survey points and utility type flags all
        /// hold. Otherwise it marks the status Unavailable. If the panel or inverter is missing or
        /// unspecified, it shows an error and leaves the status unchanged. On a successful fetch it
        /// copies the results into ToolData.
        /// </summary>
        public static void UploadCSIDataIfNecessary()
        {
            //If Report is not complete
            bool displayError = false;
            // Any one false flag sets displayError; the checks stop at the first failure, but
            // every failure leads to the same outcome.
            if(!StaticGlobalData.IsCSILocation)
            {
                displayError = true;
            }
            else if(!StaticGlobalData.IsCSICustomerType)
            {
                displayError = true;
            }
            else if(!StaticGlobalData.IsCSISurveyPoints)
            {
                displayError = true;
            }
            else if (!StaticGlobalData.IsCSIUtilityType)
            {
                displayError = true;
            }

            if (displayError)
            {
                IReport currentReport = CSITool.Host.CurrentReport;
                int traceCount = currentReport.TraceCount;
                int layoutDataPointCount = currentReport.LayoutDataPointCount;
                // The message box appears only when the trace count equals the layout point count
                // on a CSI location. For example, 4 traces and 4 points show it, while 3 traces
                // and 4 points set Unavailable silently.
                if (traceCount == layoutDataPointCount && StaticGlobalData.IsCSILocation)
                {
                    MessageBox.Show("This report has CSI errors.  See health entry for information.", "CSI Errors",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Unavailable differs from Stale: it records that the prerequisites were not met,
                // not that a fetch failed.
                StaticGlobalData.WebStatus = WebStatus.Unavailable;
            }
            else
            {
                try
                {
                    IReport currentReport = CSITool.Host.CurrentReport;
                    PanelCharacteristics panel = currentReport.PanelCharacteristics;
                    InverterCharacteristics inverter = currentReport.InverterCharacteristics;
                    // The null checks come first, so the Contains calls short-circuit before
                    // touching a missing panel or inverter. The text "not specified" in either
                    // name or model blocks the upload.
                    if ((panel == null || inverter == null) ||
                        panel.Manufacturer.Contains("not specified") || panel.Model.Contains("not specified") ||
                        inverter.Manufacturer.Contains("not specified") || inverter.Model.Contains("not specified"))
                    {
                        MessageBox.Show("Cannot upload with an invalid Inverter or Panel.  Please re-edit and correct your report.", "Invalid Inverter or Panel",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Paired with StopProcessing in the finally block. The failure branch
                        // below also stops processing before showing its message box.
                        CSITool.Host.StartProcessing("Retrieving updated CSI EPBB information...");
                        WebResults results = Upload(inverter, panel);
                        if (results == null)
                        {
                            // Only the status changes here. The ToolData values from any earlier
                            // fetch are left in place but are no longer shown as current.
                            StaticGlobalData.WebStatus = WebStatus.Stale;
                            CSITool.Host.StopProcessing();
                            Application.DoEvents();
                            MessageBox.Show("Error reading CSI data.  Please try again later.", 
                                "Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            Application.DoEvents();
                            StaticGlobalData.WebStatus = WebStatus.Current;

                            //Update Tool Data
                            CSIToolData toolData = StaticGlobalData.ToolData;
                            // Copies the seven values into the ToolData object that
                            // OnReportEditComplete just stored, then stores it back.
                            toolData.CECRating = results.CECRating;
                            toolData.DesignFactor = results.DesignFactor;
                            toolData.CSIRating = results.CSIRating;
                            toolData.IncentiveRate = results.IncentiveRate;
                            toolData.Incentive = results.Incentive;
                            toolData.OptimalTilt = results.OptimalTilt;
                            toolData.OptimalAzimuth = results.OptimalAzimuth;
                            StaticGlobalData.ToolData = toolData;
                        }
                    }
                }
                catch (CSIException ex)
                {
                    StaticGlobalData.WebStatus = WebStatus.Stale;
                    MessageBox.Show("Unable to retrieve CSI EPBB information.  An internet connection is required to retrieve CSI EPBB data.  Reason: " + ex.Code, "CSI EPBB data retrieval", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    CSITool.Host.StopProcessing();
                }
            }
        }

        /// <summary>
        /// Builds the request URL from the current report and ToolData, logs it, and waits for the
        /// page to load in a WebBrowser. It returns the scraped WebResults, or null when a SOAP or
        /// web exception occurs or the extraction fails.
        /// </summary>
        private static WebResults Upload(InverterCharacteristics inverter, PanelCharacteristics panel)
        {
            CSIToolData toolData = StaticGlobalData.ToolData;
            IReport currentReport = CSITool.Host.CurrentReport;
            CodedLocation location = currentReport.CodedLocation;
            CSIUtilityType utility = toolData.UtilityType;
            CSICustomerType customer = toolData.CustomerType;
            CSIIncentiveType incentiveType = toolData.IncentiveType;
            CSIMountingMethod mountingMethod = toolData.MountingMethod;
            double azimuth = currentReport.AzimuthAngle;
            double tilt = currentReport.TiltAngle;

            string queryreg = queryString;
            // The arguments follow the placeholder order in queryString. The monthly shading
            // values run January to December as {7} to {18}, tilt is {19} and azimuth is {20}.
            string query = String.Format(queryreg, 
                location.Code,
                GetEncodedUtility(utility),
                GetEncodedCustomer(customer), 
                GetEncodedPanelMakeModel(panel), 
                panel.Count, 
                GetEncodedInverterMakeModel(inverter),
                inverter.Count, 
                GetAggregateShadingPercent(currentReport, Month.January), 
                GetAggregateShadingPercent(currentReport, Month.February), 
                GetAggregateShadingPercent(currentReport, Month.March),
                GetAggregateShadingPercent(currentReport, Month.April), 
                GetAggregateShadingPercent(currentReport, Month.May), 
                GetAggregateShadingPercent(currentReport, Month.June), 
                GetAggregateShadingPercent(currentReport, Month.July),
                GetAggregateShadingPercent(currentReport, Month.August), 
                GetAggregateShadingPercent(currentReport, Month.September), 
                GetAggregateShadingPercent(currentReport, Month.October), 
                GetAggregateShadingPercent(currentReport, Month.November),
                GetAggregateShadingPercent(currentReport, Month.December), 
                tilt,
                azimuth,
                GetEncodedIncentiveType(incentiveType),
                GetEncodedMountingMethod(mountingMethod));

            string url = csiUrl + query;
            // Logs the full URL, including every query value.
            CSITool.Host.LogMessage("[CSIUploadAlternate::GetCSIData] CSI Url: {0}", url);

            WebResults results;
            try
            {
                // The handler is attached before Navigate, so the completion event cannot fire
                // before anyone is listening for it.
                browser = new WebBrowser();
                docCompleted = false;
                browser.DocumentCompleted += browser_DocumentCompleted;

                // Start the navigation
                browser.Navigate(url);

                //Wait for it to complete
                while (!docCompleted)
                {
                    // DoEvents lets the browser process messages on this UI thread and raise
                    // DocumentCompleted. Without it the flag would stay false. The flag is checked
                    // once per second.
                    Application.DoEvents();
                    Thread.Sleep(1000);
                }

                results = new WebResults();
                HtmlDocument doc = browser.Document;
                // Any failure inside ExtractResults makes this null, which the caller reports as
                // "Error reading CSI data".
                results = ExtractResults(doc, results);
            }
            catch (SoapException ex)
            {
                CSITool.Host.LogException("[CSIUploadAlternate::Upload] Encountered SOAP Exception", ex);
                results = null;
            }
            catch (WebException ex)
            {
                CSITool.Host.LogException("[CSIUploadAlternate::Upload] Failed to upload due to web exception", ex);
                results = null;
            }

            return results;
        }

        /// <summary>
        /// Converts the report's aggregate shaded and unshaded sun hours for one month into a whole
        /// percent, returning 0 when unshaded is 0 to avoid dividing by zero. Math.Round rounds
        /// halves to even: 72.5 shaded over 100 unshaded gives 72.5, which becomes 72.
        /// </summary>
        private static int GetAggregateShadingPercent(IReport report, Month month)
        {
            double unShaded = report.GetAggregateActualUnshadedSunHours(month);
            double shaded = report.GetAggregateActualShadedSunHours(month);
            if (unShaded == 0.0)
                return 0;
            return (int) Math.Round(shaded/unShaded*100);
        }

        /// <summary>
        /// Scrapes six values, each by the same steps: find the row by element id, then scan its TD
        /// cells for the first cell whose markup has class results. The regex accepts
        /// class="results" or class=results followed by a space, quote or '&gt;'. A value with an
        /// extra suffix, such as "resultsX", does not match. Any exception, from a missing row or
        /// unparsable text, is logged and returns null. A row with no matching cell leaves that
        /// field at 0.
        /// </summary>
        private static WebResults ExtractResults(HtmlDocument doc, WebResults results)
        {
            try
            {
                //Get Optimal Tilt... 
                HtmlElement tiltElem = doc.GetElementById("ctl00_MainBody_tilt1Row");
                HtmlElementCollection columns = tiltElem.GetElementsByTagName("TD");
                foreach (HtmlElement column in columns)
                {
                    bool isResults = System.Text.RegularExpressions.Regex.IsMatch(column.OuterHtml, @"class[ ]*=[ ]*[""]{0,1}results(?: |""|>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (isResults)
                    {
                        // The whole cell text must parse as a number, such as "25".
                        results.OptimalTilt = Double.Parse(column.InnerText);
                        break;
                    }
                }

                //Optimal Azimuth is always 180
                results.OptimalAzimuth = 180;

                //Get CEC
                HtmlElement cecElem = doc.GetElementById("ctl00_MainBody_cecRow");
                columns = cecElem.GetElementsByTagName("TD");
                foreach (HtmlElement column in columns)
                {
                    bool isResults = System.Text.RegularExpressions.Regex.IsMatch(column.OuterHtml, @"class[ ]*=[ ]*[""]{0,1}results(?: |""|>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (isResults)
                    {
                        // Only the first space-separated word is the number. For example, "5.25
                        // kW" gives 5.25 × 1000 = 5250.
                        String[] words = column.InnerText.Split(' ');
                        results.CECRating = Double.Parse(words[0]) * 1000;
                        break;
                    }
                }

                //Get Design Factor
                HtmlElement dfElem = doc.GetElementById("ctl00_MainBody_dfRow");
                columns = dfElem.GetElementsByTagName("TD");
                foreach (HtmlElement column in columns)
                {
                    bool isResults = System.Text.RegularExpressions.Regex.IsMatch(column.OuterHtml, @"class[ ]*=[ ]*[""]{0,1}results(?: |""|>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (isResults)
                    {
                        String[] words = column.InnerText.Split(' ');
                        // The percent sign is stripped and the value scaled to a fraction, so
                        // "95.2% ..." gives 95.2 / 100 = 0.952.
                        String trimmed = words[0].Replace("%", "");
                        results.DesignFactor = (Double.Parse(trimmed) / 100.0);
                        break;
                    }
                }

                //Get CSI Rating
                HtmlElement csiElem = doc.GetElementById("ctl00_MainBody_csiRow");
                columns = csiElem.GetElementsByTagName("TD");
                foreach (HtmlElement column in columns)
                {
                    bool isResults = System.Text.RegularExpressions.Regex.IsMatch(column.OuterHtml, @"class[ ]*=[ ]*[""]{0,1}results(?: |""|>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (isResults)
                    {
                        String[] words = column.InnerText.Split(' ');
                        results.CSIRating = Double.Parse(words[0]) * 1000;
                        break;
                    }
                }

                //Get Incentive Rate
                HtmlElement incentiveRateElem = doc.GetElementById("ctl00_MainBody_incentiveRateRow");
                columns = incentiveRateElem.GetElementsByTagName("TD");
                foreach (HtmlElement column in columns)
                {
                    bool isResults = System.Text.RegularExpressions.Regex.IsMatch(column.OuterHtml, @"class[ ]*=[ ]*[""]{0,1}results(?: |""|>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (isResults)
                    {
                        // Splitting "$2.50/Watt" on '$' and '/' gives "", "2.50" and "Watt", so
                        // index 1 holds the rate.
                        char[] split = new[] { '$', '/' };
                        String[] words = column.InnerText.Split(split);
                        results.IncentiveRate = Double.Parse(words[1]);
                        break;
                    }
                }
                //Get Incentive
                HtmlElement incentiveElem = doc.GetElementById("ctl00_MainBody_incentiveRow");
                columns = incentiveElem.GetElementsByTagName("TD");
                foreach (HtmlElement column in columns)
                {
                    bool isResults = System.Text.RegularExpressions.Regex.IsMatch(column.OuterHtml, @"class[ ]*=[ ]*[""]{0,1}results(?: |""|>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (isResults)
                    {
                        char[] split = new[] { '$' };
                        String[] words = column.InnerText.Split(split);
                        // Splitting "$12,345" on '$' gives "" and "12,345", and AllowThousands
                        // parses that as 12345. Cents or surrounding spaces make this parse throw,
                        // which returns null for the whole extraction.
                        results.Incentive = Int32.Parse(words[1], System.Globalization.NumberStyles.AllowThousands);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                CSITool.Host.LogException("[CSIUploadAlternate::ExtractResults]", ex);
                return null;
            }

            return results;
        }

        /// <summary>
        /// Only sets the flag that the wait loop in Upload polls.
        /// </summary>
        static void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            docCompleted = true;
        }

        private static string GetEncodedUtility(CSIUtilityType utility)
        {
            string[] option = CSIUtilityTypeStrings.Options;
            // The enum's int value indexes the same Options array the report page shows, and the
            // text is then URL-encoded.
            return HttpUtility.UrlEncode(option[(int)utility], Encoding.ASCII);
        }

        private static string GetEncodedCustomer(CSICustomerType customer)
        {
            string[] option = CSICustomerTypeStrings.Options;
            return HttpUtility.UrlEncode(option[(int)customer], Encoding.ASCII);
        }

        /// <summary>
        /// Gets the encoded PV module data value.  The returned string has the Manufacturer name and model passed in.
        /// </summary>
        /// <param name="panel">The pv module characteristics.</param>
        /// <returns>Encoded PV module name</returns>
        private static string GetEncodedPanelMakeModel(PanelCharacteristics panel)
        {
            // Joins make and model with a colon before encoding. For example, "Maker" and "M 200"
            // become "Maker%3aM+200".
            return HttpUtility.UrlEncode(String.Format("{0}:{1}", panel.Manufacturer, panel.Model));
        }

        /// <summary>
        /// Gets the encoded PV inverter data value.  The returned string has the Manufacturer name and model passed in.
        /// </summary>
        /// <param name="inverter">The pv inverter characteristics.</param>
        /// <returns>Encoded PV inverter name</returns>
        private static string GetEncodedInverterMakeModel(InverterCharacteristics inverter)
        {
            return HttpUtility.UrlEncode(String.Format("{0}:{1}", inverter.Manufacturer, inverter.Model));
        }
        
        /// <summary>
        /// Returns object because the value is only passed into String.Format.
        /// </summary>
        private static object GetEncodedMountingMethod(CSIMountingMethod mountingMethod)
        {
            string[] option = CSIMountingMethodStrings.Options;
            return HttpUtility.UrlEncode(option[(int)mountingMethod], Encoding.ASCII);
        }

        private static object GetEncodedIncentiveType(CSIIncentiveType incentiveType)
        {
            return HttpUtility.UrlEncode(CSIIncentiveTypeStrings.Options[(int)incentiveType], Encoding.ASCII);
        }
    }
}
