/*
 * Tests the zip code plug-in after initialising it with a TestHost. A known code maps to a city,
 * state, code type and coordinates. A four-digit code and an unknown code both give null.
 */
using BrinoTra.Plugin.Interfaces;
using Xunit;

namespace BrinoTra.Tests
{
    public class ZipCodeToolTests
    {
        /// <summary>
        /// Each test builds a fresh plug-in, so no lookup state carries over from another test.
        /// </summary>
        private static ILocationPlugin CreatePlugin()
        {
            var plugin = new ZipCodeTool.ZipCodeTool();
            plugin.InitializePlugin(new TestHost());
            return plugin;
        }

        [Fact]
        public void KnownCodeGivesCityStateAndCoordinates()
        {
            var location = CreatePlugin().GetCodedLocation("92101");
            Assert.Equal("SAN DIEGO", location.City);
            Assert.Equal("CA", location.State);
            Assert.Equal("ZipCode", location.CodeType);
            // Latitude and longitude are compared to 4 decimal places.
            Assert.Equal(32.7157, location.Latitude, 4);
            Assert.Equal(-117.1611, location.Longitude, 4);
        }

        [Fact]
        public void FourDigitCodeInTheTableIsPaddedToFive()
        {
            var plugin = CreatePlugin();
            Assert.Equal("BOSTON", plugin.GetCodedLocation("02108").City);
            Assert.Null(plugin.GetCodedLocation("2108"));
        }

        [Fact]
        public void UnknownCodeGivesNull()
        {
            Assert.Null(CreatePlugin().GetCodedLocation("00000"));
        }
    }
}
