using System;
using BrinoTra.Main;
using Xunit;

namespace BrinoTra.Tests
{
    public class ReportEditorTests
    {
        [Fact]
        public void DeclinationMatchesThePublishedWorldMagneticModelTestValue()
        {
            // WMM2025 test value: 2027.5, sea level, 13 S 59 W: declination -17.49 degrees.
            double declination = Geomag70.GetDeclination(new DateTime(2027, 7, 2), -13, -59).InDegrees();
            Assert.Equal(-17.49, declination, 1);
        }
    }
}
