using System;
using System.Configuration;
using System.Linq;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.WdfFile;
using Xunit;

namespace BrinoTra.Tests
{
    /// <summary>Weather data: the WdfData-US package in the WeatherData folder, and the NASA SSE stand-in.</summary>
    public class WeatherTests
    {
        [Fact]
        public void ClosestStationToSanJoseIsSanFrancisco()
        {
            var sanJose = new CityStateLocation("San Jose", "CA", "USA", 37.34, -121.89);
            Assert.Equal("724940", WbanManager.DetermineClosestStation(sanJose).WmoNumber);
        }

        [Fact]
        public void PackagedStationLoadsAFullHourlyYear()
        {
            var wdf = WdfFile.Load("724940");
            Assert.Equal(8760, wdf.Data.Count);
            Assert.Equal("724940", wdf.Header.WMO);
            Assert.Equal(37.62, wdf.Header.Latitude.ToDouble(), 2);
            Assert.Equal(-122.38, wdf.Header.Longitude.ToDouble(), 2);
            Assert.Equal(new DateTime(2005, 12, 31, 23, 0, 0), wdf.Data.Last().Date);
            // Sun only by day: none at 02:00, some at noon on January 1.
            Assert.Equal(0, wdf.Data[2].DirectRadiation + wdf.Data[2].DiffuseRadiation);
            Assert.True(wdf.Data[12].DirectRadiation > 0);
        }

        [Fact]
        public void OldWbanNumberLoadsItsStation()
        {
            Assert.Equal("722950", WdfFile.Load("23174").Header.WMO);
        }

        [Fact]
        public void UnknownWmoNumberThrows()
        {
            var ex = Assert.Throws<WeatherDataNotAvailableException>(() => WdfFile.Load("999999"));
            Assert.Equal("999999", ex.WmoNumber);
        }

        [Fact]
        public void NasaDataForALocationBecomesAWdfFile()
        {
            // The NASA SSE stand-in on a free port; the NasaSseUrl setting is pointed at it for this test.
            var settings = (SettingsBase)typeof(WdfFile).Assembly.GetType("BrinoTra.Types.Properties.Settings").GetProperty("Default").GetValue(null);
            var url = settings["NasaSseUrl"];
            using (var stub = new StandIn("NasaSse/nasa_sse_stub.py"))
            {
                settings["NasaSseUrl"] = stub.Url("sse");
                try
                {
                    var wdf = WdfFile.CreateFromNASAData(37.34, -121.89);
                    Assert.Equal(8760, wdf.Data.Count);
                    Assert.Equal("NASA SSE", wdf.Header.Source);
                    Assert.Equal(37, wdf.Header.Latitude.ToDouble());
                    Assert.Equal(-121, wdf.Header.Longitude.ToDouble());
                    // More beam radiation in July than in December in the northern hemisphere.
                    Func<int, int> beam = month => wdf.Data.Where(d => d.Date.Month == month).Sum(d => d.DirectRadiation);
                    Assert.True(beam(7) > beam(12));
                }
                finally
                {
                    settings["NasaSseUrl"] = url;
                }
            }
        }
    }
}
