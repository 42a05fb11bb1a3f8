using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;

namespace BrinoTra.Types
{
	/// <summary>
	/// This class downloads an xml file with global notices, such as
	/// Software Updates.
	/// </summary>
	public static class NewsChecker
	{
		private const string defaultUrl = "http://www.news.example/dl/A5_News.xml";

		/// <summary>
		/// Runs once before any member is used. Both settings are process-wide and apply to every
		/// later web request in the application, not only the news download.
		/// </summary>
		static NewsChecker()
		{
			ServicePointManager.Expect100Continue = true;

			// .net 4.0 doesn't default to TLS1.2, so we force it
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		}
		
		/// <summary>
		/// Returns null, not an empty list, when the download fails or holds no News elements. A
		/// node whose attributes lack DateTime, or whose DateTime does not parse, is skipped. A
		/// node with no attributes at all is kept and its date left at the default.
		/// </summary>
		public static List<NewsInfo> GetNewsList()
		{
			List<NewsInfo> list = null;
			// TryParse below reads dates in the current culture, so the en-US culture is set here.
			// It is restored in the finally block only if this call changed it.
			bool wasTempCultureSet = GeneralHelpers.SetUSCulture(); // we must use en-US to read properly

			try {

				// get the xml from the website
				string xml = GetNewsXml();

				// make sure we have what we need
				if (!string.IsNullOrEmpty(xml)) {

					// create an xmldocument from the file
					var doc = new XmlDocument();
					doc.LoadXml(xml);

					// get the news nodes
					XmlNodeList nodes = doc.GetElementsByTagName("News");

					// go through each node
					foreach (XmlNode node in nodes) {
						var info = new NewsInfo();

						// get the news string
						string inner = node.InnerXml;

						// get the date
						XmlAttributeCollection attributes = node.Attributes;
						if (attributes != null && (attributes.Count >= 1)) {
							XmlNode n = attributes.GetNamedItem("DateTime");
							if (n == null) {
								continue;
							}

							string nodeText = n.InnerText;

							DateTime date;
							if (!DateTime.TryParse(nodeText, out date)) {
								continue;
							}
							info.date = date;
						}
						info.news = inner;

						// add to the list
						if (list == null) {
							list = new List<NewsInfo>();
						}
						list.Add(info);
					}
				}
			}
			finally {
				if (wasTempCultureSet) {
					GeneralHelpers.SetDefaultCulture();
				}
			}

			// return the list of news
			return list;
		}
		
		/// <summary>
		/// Returns DateTime.MinValue when no file exists yet. A file that cannot be read or parsed
		/// is deleted and the current time returned, so the next call falls back to MinValue.
		/// </summary>
		public static DateTime GetReadDate()
		{
			// get and make sure the directory we need
			String dirString = GeneralHelpers.GetMachineWideAppDataDirectory();
			dirString = Path.Combine(dirString, "LastNews.txt");

			// save off the current culture and set it to en-US
			bool wasTempCultureSet = GeneralHelpers.SetUSCulture();
			try {
				string text;
				if (File.Exists(dirString)) {
					text = File.ReadAllText(dirString);
				}
				else {
					return DateTime.MinValue;
				}

				// This parses with the en-US culture, the same one SetReadDate writes with, so the
				// two stay in step.
				DateTime date = DateTime.Parse(text, CultureInfo.CurrentCulture);

				return date;
			}
			catch (Exception ex) {
				Logger.LogException("[NewsChecker::GetReadDate] Exception checking for updates", ex);
				try {
					File.Delete(dirString);
				}
				catch {}
				return DateTime.Now;
			}
			finally {
				if (wasTempCultureSet) {
					GeneralHelpers.SetDefaultCulture();
				}
			}
		}

		// writes the date to the text file
		public static void SetReadDate(DateTime date)
		{
			// get and make sure the directory we need
			String dirString = GeneralHelpers.GetMachineWideAppDataDirectory();
			dirString = Path.Combine(dirString, "LastNews.txt");

			// save off the current culture and set it to en-US
			bool wasTempCultureSet = GeneralHelpers.SetUSCulture();

			try {
				// The default general format keeps whole seconds only, so a value read back loses
				// any fraction of a second.
				File.WriteAllText(dirString, date.ToString(CultureInfo.CurrentCulture));
			}
			catch (Exception ex) {
				Logger.LogException("[NewsChecker::SetReadDate] Exception checking for updates", ex);
			}
			finally {
				if (wasTempCultureSet) {
					GeneralHelpers.SetDefaultCulture();
				}
			}
		}

		#region private functions

		// Gets the xml from the webserver
		// returns the xml, or null if we can't find it
		private static string GetNewsXml()
		{
			// get the website we need to get the news from
			// we use this in case we need to change URLs or something
			string fileUrl = GetResourceUrl();

			string xml = null;

			try {
				var uri = new Uri(fileUrl);
				WebRequest request = WebRequest.Create(uri);
				WebResponse response = request.GetResponse();
				if (response != null) {
					Stream objStream = response.GetResponseStream();
					if (objStream != null) {
						using (var objReader = new StreamReader(objStream)) {
							xml = objReader.ReadToEnd();
							objReader.Close();
							response.Close();
						}
					}
				}

			}
			catch (Exception ex) {
				Logger.LogException("[UpdateChecked::GetNewsXml] Exception trying to read the XML file with a web request.", ex);
			}

			return xml;
		}

		/// <summary>
		/// When MELRIREXNewsUrl.txt exists, its whole content is used as the URL in place of
		/// defaultUrl. Any error reading it falls back to defaultUrl.
		/// </summary>
		private static string GetResourceUrl()
		{
			try {
				// get the directory and filename we want
				String dirString = GeneralHelpers.GetMachineWideAppDataDirectory();
				string fileNameString = Path.Combine(dirString, "MELRIREXNewsUrl.txt");

				if (!File.Exists(fileNameString)) {
					return defaultUrl;
				}

				using (var file = File.OpenText(fileNameString)) {
					return file.ReadToEnd();
				}
			}
			catch (Exception ex) {
				Logger.LogException("[NewsChecker::GetResourceURL] Attempted to get resource url from file, but encountered exception", ex);
				return defaultUrl;
			}	
		}
		#endregion private functions
	}
}
