/*
 * Loads solar collector records (manufacturer, model, area, intercept, slope) from an app-data
 * text file and from a second stream supplied by GeneralHelpers.GetUserCollectorStream, and groups
 * them by manufacturer. The constructor seeds the app-data file from an embedded resource when it
 * is missing, then feeds both streams through AddToMap. AddToMap pulls one record at a time from
 * GetNextCollectorStreamLine and files each one with AddCollector. The file path lives in static
 * fields shared by every instance and by the static update check. CheckSPFWebsiteForUpdate
 * compares an MD5 of the local file with a published hash and replaces the file only with a
 * download whose hash matches.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ThermalTool.Resources;
using System.Globalization;
using ThermalTool.Properties;

namespace ThermalTool
{
	public class CollectorList
	{
		/// <summary>
		/// The same name is used for the local file and for the file fetched from the configured
		/// list URL.
		/// </summary>
		private const string CollectorFilename = @"Collectors.txt";
		/// <summary>
		/// Kept sorted after every insertion and holds exactly the keys of
		/// _collectorsByManufacturer.
		/// </summary>
		private List<string> _collectorManufacturers;
		private Dictionary<string, List<CollectorData>> _collectorsByManufacturer;
		/// <summary>
		/// Counts every parsed record from both streams, so it equals the total length of all
		/// manufacturer lists.
		/// </summary>
		private int _collectorCount;
		/// <summary>
		/// Static so that later instances and the static update check reuse the path built on first
		/// use.
		/// </summary>
		private static string _folderPath;
		private static string _fullCollectorFilePath;

		#region Constructor and Methods

		public CollectorList()
		{
			// These are process-wide ServicePointManager settings, so every later web request in
			// the process uses TLS 1.2.
			ServicePointManager.Expect100Continue = true;
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

			// The collections must exist before AddToMap runs.
			InitializeLists();
			BuildFullCollectorFilePath();
			// Any failure with the app-data file is swallowed, so the second stream is still read.
			try
			{
				WriteDefaultCollectorFileIfMissing();
				using (FileStream strm = File.OpenRead(_fullCollectorFilePath))
				{
					AddToMap(strm);
				}
			}
			catch (Exception)
			{
				// ignore any error with reading the original collector file.
			}

			// This read is outside the try block, so an exception here propagates out of the
			// constructor.
			using (FileStream strm = GeneralHelpers.GetUserCollectorStream(FileMode.OpenOrCreate, FileAccess.Read))
			{
				AddToMap(strm);
			}
		}


		private static void BuildFullCollectorFilePath()
		{
			// The path is built only once per process; later calls keep the first result.
			if (_folderPath == null)
			{
				_folderPath = ThermalTool.Host.GetApplicationDataDirectory();
				_fullCollectorFilePath = Path.Combine(_folderPath, CollectorFilename);
			}
		}

		/// <summary>
		/// On first use the app data folder has no list yet, so the list shipped in this assembly is
		/// written there; a later download replaces it.
		/// </summary>
		private static void WriteDefaultCollectorFileIfMissing()
		{
			if (!File.Exists(_fullCollectorFilePath))
			{
				using (Stream shipped = typeof(CollectorList).Assembly.GetManifestResourceStream("ThermalTool.Collectors.txt"))
				using (FileStream file = File.Create(_fullCollectorFilePath))
				{
					shipped.CopyTo(file);
				}
			}
		}

		private void InitializeLists()
		{
			_collectorCount = 0;
			_collectorManufacturers = new List<string>();
			_collectorsByManufacturer = new Dictionary<string, List<CollectorData>>();
		}



		public List<string> CollectorManufacturers
		{
			get
			{
				return _collectorManufacturers;
			}
		}


		/// <summary>
		/// Returns null for a null or empty name, and also for an unknown name after logging it. A
		/// found list is the map's own list, so changes to it alter this object.
		/// </summary>
		public List<CollectorData> GetCollectors(string manufacturer)
		{
			if (string.IsNullOrEmpty(manufacturer))
			{
				return null;
			}
			List<CollectorData> collectors;
			if (_collectorsByManufacturer.TryGetValue(manufacturer, out collectors) == false)
			{
				ThermalTool.Host.LogError("[ThermalTool::CollectorList::GetCollectors] " +
                    "manufacturer '{0}' was not found in manufacturers list", manufacturer);
			}
			return collectors;
		}

		/// <summary>
		/// Linear, case-sensitive search for the model; the first match wins. Null when either
		/// argument is empty or the manufacturer is unknown.
		/// </summary>
		public CollectorData GetCollectorModel(string manufacturer, string model)
		{
			if (string.IsNullOrEmpty(manufacturer)
				|| string.IsNullOrEmpty(model))
			{
				return null;
			}
			List<CollectorData> collectors = GetCollectors(manufacturer);
			if (collectors == null)
			{
				return null;
			}
			foreach (CollectorData data in collectors)
			{
				if (data.Model == model)
				{
					return data;
				}
			}
			return null;
		}


		/// <summary>
		/// Number of distinct manufacturers, not of records.
		/// </summary>
		public int GetCollectorMakeCount
		{
			get
			{
				return _collectorManufacturers.Count;
			}
		}

		public int GetCollectorModelCount
		{
			get { return _collectorCount; }
		}



		/// <summary>
		/// Disposing the StreamReader also closes the passed stream. Reading stops at the first
		/// null, which only happens at end of stream.
		/// </summary>
		private void AddToMap(Stream stream)
		{
			using (StreamReader sr = new StreamReader(stream))
			{
				for (; ; )
				{
					CollectorData collectorData = GetNextCollectorStreamLine(sr);
					if (collectorData == null)
					{
						break;
					}
					_collectorCount++;
					AddCollector(collectorData);
				}
			}
		}

		/// <summary>
		/// Returns the next parsable record, skipping a version header and unparsable lines; null
		/// means the stream is exhausted. For example, "Acme\tX1\t2.5\t0.7\t-3.5" gives area 2.5,
		/// intercept 0.7 and slope -3.5.
		/// </summary>
		private static CollectorData GetNextCollectorStreamLine(StreamReader sr)
		{
			CollectorData data = null;
			string line = sr.ReadLine();
			while (line != null && data == null)
			{
				// skip the version header line.
				if (line.StartsWith("Version Date:", StringComparison.OrdinalIgnoreCase))
				{
					line = sr.ReadLine();
					if (line == null)
					{
						break;
					}
				}

				// handle legacy file format
				int index = line.IndexOf("A_module", StringComparison.OrdinalIgnoreCase);
				// A line containing "A_module" is parsed by the old format; a line that fails to
				// parse is skipped and reading continues.
				if (index >= 0)
				{
					// old "," format
					try
					{
						data = OldParseCollector(line);
					}
					catch
					{
						data = null;
					}
					if (data == null)
					{
						line = sr.ReadLine();
					}
					continue;
				}

				// handle new file format
				char[] delimiter = { '\t' };
				string[] split = line.Split(delimiter);
				// Only lines with exactly five tab-separated fields are parsed; any other line is
				// skipped.
				if (split.Length == 5)
				{
					try
					{
						CollectorData collectorData = new CollectorData();
						collectorData.Manufacturer = split[0];
						collectorData.Model = split[1];
						// Invariant culture means "2.5" always parses as two and a half, whatever
						// the user's locale.
						collectorData.SquareMeters = double.Parse(split[2], CultureInfo.InvariantCulture);
						collectorData.Intercept = double.Parse(split[3], CultureInfo.InvariantCulture);
						collectorData.SlopeMetric = double.Parse(split[4], CultureInfo.InvariantCulture);
						data = collectorData;
					}
					catch
					{
						data = null;
					}
				}
				if (data == null)
				{
					line = sr.ReadLine();
				}
			}
			return data;
		}

		/// <summary>
		/// Splits on '/', ',' and ';' and drops empty pieces, so exactly five pieces are required.
		/// A '/' inside a model name therefore gives six pieces and no record. Fields 2 to 4 are
		/// matched by case-insensitive prefix in any order.
		/// "Acme,X1,A_module=2.5,Frta_n=0.7,FRUL=3.5" gives area 2.5, intercept 0.7 and slope -3.5.
		/// A missing prefix leaves that property at its default.
		/// </summary>
		private static CollectorData OldParseCollector(string line)
		{
			CollectorData data = null;
			string[] values = line.Split(new char[] { '/', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			if (values.Length == 5)
			{
				data = new CollectorData();
				data.Manufacturer = values[0];
				data.Model = values[1];

				for (int column = 2;
					column <= 4;
					++column)
				{
					string[] colData = { "A_module=", "Frta_n=", "FRUL=" };
					if (values[column].StartsWith(colData[0], true, null))
					{
						// Old files are parsed with the invariant culture, like the new format, since
						// a comma is a field separator and cannot be a decimal separator.
						data.SquareMeters = double.Parse(values[column].Substring(colData[0].Length), CultureInfo.InvariantCulture);
					}
					else if (values[column].StartsWith(colData[1], true, null))
					{
						data.Intercept = double.Parse(values[column].Substring(colData[1].Length), CultureInfo.InvariantCulture);
					}
					else if (values[column].StartsWith(colData[2], true, null))
					{
						// The old format stores FRUL as a positive number, so it is negated to
						// match the signed slope of the tab format.
						data.SlopeMetric = -double.Parse(values[column].Substring(colData[2].Length), CultureInfo.InvariantCulture);
					}
				}
			}
			return data;
		}

		/// <summary>
		/// Applies the same parsing rules to a caller's reader without touching any instance's map.
		/// </summary>
		public static List<CollectorData> GetAllCollectors(StreamReader sr)
		{
			List<CollectorData> dataList = new List<CollectorData>();
			for (; ; )
			{
				CollectorData collectorData = GetNextCollectorStreamLine(sr);
				if (collectorData == null)
				{
					break;
				}
				dataList.Add(collectorData);
			}
			return dataList;
		}


		/// <summary>
		/// Writes the tab format with the invariant culture, so GetNextCollectorStreamLine reads
		/// the output back unchanged.
		/// </summary>
		public static void WriteAllCollectors(StreamWriter sw, List<CollectorData> dataList)
		{
			foreach (CollectorData data in dataList)
			{
				string value = string.Format(CultureInfo.InvariantCulture,
						  "{0}\t{1}\t{2}\t{3}\t{4}",
						  data.Manufacturer,
						  data.Model,
						  data.SquareMeters,
						  data.Intercept,
						  data.SlopeMetric);
				sw.WriteLine(value);
			}
		}


		/// <summary>
		/// Adds the manufacturer name and its list together so the two collections stay in step.
		/// Each list is re-sorted with CollectorData's own ordering after every add.
		/// </summary>
		private void AddCollector(CollectorData collector)
		{
			string manufacturer = collector.Manufacturer;
			
			if (_collectorManufacturers.Contains(manufacturer))
			{
				List<CollectorData> collectors;
				if (_collectorsByManufacturer.TryGetValue(manufacturer, out collectors))
				{
					collectors.Add(collector);
					collectors.Sort();
				}
			}
			else
			{
				_collectorManufacturers.Add(manufacturer);
				_collectorManufacturers.Sort();

				List<CollectorData> collectors = new List<CollectorData>() { collector };
				collectors.Sort();
				_collectorsByManufacturer.Add(manufacturer, collectors);
			}
		}


		/// <summary>
		/// Errors are logged, not thrown, so a failed check leaves the current file in place.
		/// </summary>
		public static void CheckSPFWebsiteForUpdate()
		{
			BuildFullCollectorFilePath();
			
			try
			{
				// Resolved relative to the configured URL; unless that URL ends in '/', its last
				// path segment is replaced.
				Uri uri = new Uri(new Uri(Settings.Default.CollectorListUrl), "CollectorsMD5.txt");
				WebRequest request = WebRequest.Create(uri);
				WebResponse response = request.GetResponse();
				Stream stream = response.GetResponseStream();
				if (stream != null)
				{
					using (StreamReader reader = new StreamReader(stream))
					{
						string newHashStr = reader.ReadToEnd();
						reader.Close();
						response.Close();
						// With no local file there is nothing to compare, so the list is
						// downloaded unconditionally.
						if (File.Exists(_fullCollectorFilePath))
						{
							byte[] fileBytes = File.ReadAllBytes(_fullCollectorFilePath);
							string localHashStr = MD5Hash(fileBytes);
							int result = string.Compare(localHashStr, newHashStr, StringComparison.Ordinal);
							if (result != 0)
							{
								GetCollectorListFromSPFWebsite(newHashStr);
							}
						}
						else
						{
							GetCollectorListFromSPFWebsite(newHashStr);
						}
					}
				}
				else
				{
					ThermalTool.Host.LogError("[CollectorList::CheckSPFWebsiteForUpdate] Unable to download {0}","CollectorsMD5.txt");
				}
			}
			catch (Exception e)
			{
				ThermalTool.Host.LogException("[CollectorList::CheckSPFWebsiteForUpdate]", e);
			}
		}

		/// <summary>
		/// The hash is taken over the UTF-8 bytes of the decoded text, not over the raw response.
		/// File.WriteAllText also writes UTF-8 without a byte order mark, so the next local hash is
		/// computed over the same bytes.
		/// </summary>
		private static void GetCollectorListFromSPFWebsite(string newHashStr)
		{
			try
			{
				Uri uri = new Uri(new Uri(Settings.Default.CollectorListUrl), CollectorFilename);
				WebRequest request = WebRequest.Create(uri);
				WebResponse response = request.GetResponse();
				Stream stream = response.GetResponseStream();
				if (stream != null)
				{
					using (StreamReader reader = new StreamReader(stream))
					{
						string contents = reader.ReadToEnd();
						reader.Close();
						response.Close();
						UTF8Encoding encoding = new UTF8Encoding();
						byte[] buffer = encoding.GetBytes(contents);

						string fileHashStr = MD5Hash(buffer);

						// On a mismatch the existing file is kept and nothing is logged.
						if (fileHashStr.Equals(newHashStr))
						{
							File.WriteAllText(_fullCollectorFilePath, contents);
						}
					}
				}
				else
				{
					ThermalTool.Host.LogError("[CollectorList::GetCollectorListFromSPFWebsite] Unable to download {0}", CollectorFilename);
				}
			}
			catch (Exception e)
			{
				ThermalTool.Host.LogException("[CollectorList::GetCollectorListFromSPFWebsite]", e);
			}
		}


		/// <summary>
		/// Produces 32 lowercase hex characters, two per byte; for example, byte 0x0A becomes "0a".
		/// </summary>
		private static string MD5Hash(byte[] bytes)
		{
			string hash;
			using (MD5 md5 = new MD5CryptoServiceProvider())
			{
				byte[] hashBytes = md5.ComputeHash(bytes);

				hash = "";

				for (int i = 0; i < hashBytes.Length; i++)
				{
					hash += hashBytes[i].ToString("x2");
				}
			}
			return hash;
		}

		#endregion
	}
}
