using BrinoTra.Plugin.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.PVWatts
{
    /// <summary>
    /// The plane-of-array radiation and AC energy of one sample hour of a month, in total and for
    /// the diffuse (no beam) part.
    /// </summary>
    public class PVWattsResultHourly
    {
        public PVWattsResultHourly(Month month, SampleHour sampleHour, double solarRadiation, double acEnergy, double diffuseSolarRadiation, double diffuseAcEnergy)
        {
            Month = month;
            SampleHour = sampleHour;
            SolarRadiation = solarRadiation;
            ACEnergy = acEnergy;
            DiffuseSolarRadiation = diffuseSolarRadiation;
            DiffuseACEnergy = diffuseAcEnergy;
        }

        public Month Month { get; set; }

        public SampleHour SampleHour { get; set; }

        public double SolarRadiation { get; set; }

        public double ACEnergy { get; set; }

        public double DiffuseSolarRadiation { get; set; }

        public double DiffuseACEnergy { get; set; }
    }
}
