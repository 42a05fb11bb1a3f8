/*
 * Loads weather station data from WdfData*.dll assemblies in the machine-wide weather data
 * directory. The first GetAllWeatherStations call keeps each assembly that has an embedded
 * wmoInfo.txt in wdfData and parses those resources into a cached station list.
 * DetermineClosestStation scans that list. GetWdfStream reads wdfData, which is null until
 * GetAllWeatherStations has run.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Globalization;
using BrinoTra.Types.Serialization;
using System;
using BrinoTra.Types;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types
{
  public static class WbanManager
  {
    /// <summary>
    /// Pairs a loaded data assembly with the resource-name prefix taken from its module name and
    /// the open stream of its embedded station list.
    /// </summary>
    public class dataAssembly
    {
      public Assembly asm;
      public string name;
      public Stream infoStream;
    }

    const char WbanFileSeparator = ',';
    const int WbanIndex = 0;
    const int CityIndex = 1;
    const int StateIndex = 2;
    const int CountryIndex = 3;
    const int LatitudeIndex = 4;
    const int LongitudeIndex = 5;
    const int ElevationIndex = 6;
    const int SourceIndex = 7;

    private static List<WeatherStation> wbanList;
    public static List<dataAssembly> wdfData;
    private static bool assemblyLoaded = false;

    // -----------------

    public static List<WeatherStation> GetAllWeatherStations()
    {
      // The list is assigned before loading starts, so an empty or failed load is not retried on
      // later calls.
      if (wbanList == null)
      {
        assemblyLoaded = false;
        wbanList = new List<WeatherStation>();

        wdfData = new List<dataAssembly>();
        string path = GeneralHelpers.GetMachineWideWeatherDataDirectory();
        if (Directory.Exists(path))
        {
          DirectoryInfo pluginDirInfo = new DirectoryInfo(path);
          FileInfo[] wdfFiles = pluginDirInfo.GetFiles("WdfData*.dll", SearchOption.TopDirectoryOnly);
          foreach (FileInfo wdfInfo in wdfFiles)
          {
            try
            {
              Assembly assembly = Assembly.LoadFile(wdfInfo.FullName);
              dataAssembly d = new dataAssembly();

              string assemblyName = assembly.ManifestModule.Name;
              // Drops the four-character extension, e.g. WdfData-US.dll becomes WdfData-US and
              // then WdfData_US, the prefix used for the resource names looked up below.
              assemblyName = assemblyName.Substring(0, assemblyName.Length - 4);
              if (assemblyName.Contains("-"))
              {
                assemblyName = assemblyName.Replace('-', '_');
              }
              d.asm = assembly;
              d.name = assemblyName;

              string s = assemblyName + ".wmoInfo.txt";
              Stream r = d.asm.GetManifestResourceStream(s);
              if (r == null)
              {
                Logger.LogError("[WbanManager::GetAllWeatherStations] wmoInfo.txt is missing from " + assembly.ManifestModule.Name);
              }
              else
              {
                d.infoStream = r;
                wdfData.Add(d);
                assemblyLoaded = true;
              }
            }
            catch (BadImageFormatException e)
            {
              Logger.LogException("[WbanManager::GetAllWeatherStations] ", e);
              // A file that is not a valid assembly is deleted from the directory; other load
              // failures are only logged and the file is skipped.
              File.Delete(wdfInfo.FullName);
            }
            catch (FileLoadException e)
            {
              Logger.LogException("[WbanManager::GetAllWeatherStations] ", e);
            }
            catch (Exception e)
            {
              Logger.LogException("[WbanManager::GetAllWeatherStations] ", e);
            }
          }
        }
        foreach (var item in wdfData)
        {
          // The stream is rewound before parsing, and the reader disposes it afterwards, so each
          // info stream can be parsed only once.
          item.infoStream.Position = 0;
          FillWeatherStationList(item.infoStream);
        }
      }
      return wbanList;
    }

    // -----------------

    private static void FillWeatherStationList(Stream wbanStream)
    {
      CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
      CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
      // Parsing runs under en-US so coordinates and elevation use a period decimal separator; the
      // caller's cultures are restored in finally.
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
      try
      {
        using (StreamReader filereader = new StreamReader(wbanStream))
        {

          string line = filereader.ReadLine();
          while (line != null)
          {
            line = line.Replace("\"", "");
            string[] fields = line.Split(WbanFileSeparator);
            // A line with fewer than eight fields or a non-numeric number throws out of
            // GetAllWeatherStations and leaves the cache partly filled.
            WeatherStation s = new WeatherStation(fields[CityIndex], fields[StateIndex], fields[CountryIndex],
                double.Parse(fields[LatitudeIndex], CultureInfo.CurrentCulture),
                double.Parse(fields[LongitudeIndex], CultureInfo.CurrentCulture), fields[WbanIndex],
                double.Parse(fields[ElevationIndex], CultureInfo.CurrentCulture), fields[SourceIndex]);
            wbanList.Add(s);
            line = filereader.ReadLine();
          }
        }
      }
      finally //restore culture
      {
        Thread.CurrentThread.CurrentCulture = currentCulture;
        Thread.CurrentThread.CurrentUICulture = currentUICulture;
      }
    }

    // -----------------

    public static WeatherStation DetermineClosestStation(ExactLocation location)
    {
      // On a tie the first station found is kept; an empty list returns null.
      double bestDistance = double.MaxValue;
      WeatherStation closest = null;
      foreach (var station in GetAllWeatherStations())
      {
        double d = station.MilesFrom(location);
        if (d < bestDistance)
        {
          bestDistance = d;
          closest = station;
        }
      }
      return closest;
    }

    // -----------------

    public static bool AssemblyLoaded
    {
      get { return assemblyLoaded; }
    }

    public static Stream GetWdfStream (string wmo)
    {
      foreach (var asm in wdfData)
      {
        // With prefix WdfData_US and wmo 724940 this gives WdfData_US.724940.wdz; the first
        // assembly holding that resource wins.
        string name = asm.name + "." + wmo + ".wdz";
        Stream resourceStream = asm.asm.GetManifestResourceStream(name);

        MemoryStream memoryStream = new MemoryStream();
        byte[] buffer = new byte[65536 + 100];
        int length;

        if (resourceStream != null)
        {
          // The gzip resource is inflated in chunks into a memory stream rewound for the caller;
          // null is returned if no assembly has it.
          using (var compressStream = new System.IO.Compression.GZipStream(resourceStream, System.IO.Compression.CompressionMode.Decompress))
          {
            while ((length = compressStream.Read(buffer, 0, buffer.Length)) > 0)
            {
              memoryStream.Write(buffer, 0, length);
            }
          }
          resourceStream.Close();
          memoryStream.Position = 0;

          return memoryStream;
        }


      }
      return null;
    }
  }
}
