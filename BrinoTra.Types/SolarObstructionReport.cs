/*
 * Turns a report's aggregate azimuth data into a list of azimuth and elevation pairs and writes
 * them out as an XML file. The constructor first corrects the data with an angle scheme chosen
 * from the site latitude and stores the resulting pairs. Save then serializes those stored pairs.
 */
using System.Collections.Generic;

using BrinoTra.Types.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using BrinoTra.Types.Resources;

namespace BrinoTra.Types
{
    public class SolarObstructionReport
    {
        readonly List<SolarObstructionType> solarObstruction;

        public SolarObstructionReport(BrinoTra.Types.Serialization.MultiImageTraceReport report)
        {
            AngleScheme angleScheme;
            // A negative (southern) latitude uses DefaultAngleScheme; zero or a northern latitude
            // uses ReverseAngleScheme.
            if (report.Location.Latitude < 0)
            {
                angleScheme = new BrinoTra.Types.DefaultAngleScheme();
            }
            else
            {
                angleScheme = new BrinoTra.Types.ReverseAngleScheme();
            }
            List<AzimuthData> mapData = angleScheme.CorrectAzimuthDataCollection(report.AggregateAzimuthData, report.TemplateInfo.Hemisphere);

            solarObstruction = new List<SolarObstructionType>();
            for (int i = 0; i < mapData.Count; i++ )
            {
                // Each corrected AltitudeAngle becomes the pair's ElevationAngle, and the azimuth
                // is copied as is.
                SolarObstructionType obstruction = new SolarObstructionType()
                {
                    AzimuthAngle = mapData[i].AzimuthAngle,
                    ElevationAngle = mapData[i].AltitudeAngle
                };
                this.solarObstruction.Add(obstruction);
            }
        }

        public void Save(string fileName)
        {
            SolarObstructionsType obstruction = new SolarObstructionsType()
            {
                SolarObstruction = solarObstruction.ToArray()
            };

            XmlSerializer serializer = new XmlSerializer(typeof(SolarObstructionsType));

            // serialize this object to a memory stream for XML Document creation
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, obstruction);

                // create the XML Document that will be written to disk
                XmlDocument document = new XmlDocument();
                // Rewinds after serializing so Load reads the XML from its start rather than from
                // the end of the stream.
                stream.Position = 0;
                document.Load(stream);
                document.Save(fileName);
            }
        }
    }
}
