/*
 * Writes and reads a weather-station header as one binary record: a leading byte, a version
 * string, the location strings, a time-zone double, latitude and longitude as three Int32s each,
 * an Int32 elevation and, except in version "2.0", a source string. WriteToStream emits the fields
 * in a fixed order, and ReadFromStream must consume them in that same order. Each string is
 * length-prefixed by BinaryWriter, so the record has no fixed size and can only be read
 * sequentially.
 */
using System;
using System.IO;

namespace BrinoTra.Types.WdfFile
{
    public class WdfHeader
    {
        private string wmoField;

        private string cityField;

        private string stateField;

        private string countryField;

        private double timeZoneField;

        private LatitudeType latitudeField;

        private LongitudeType longitudeField;

        private int elevationField;

        /// <summary>
        /// A new header writes version "2.1", which always includes the source string; headers read
        /// from a stream keep the version found there.
        /// </summary>
        private string version = "2.1";

        private string source;

        /// <summary>
        /// The leading byte of every record; readers skip it without checking its value.
        /// </summary>
        private const Byte zero = 0;

        /// <summary>
        /// The string fields and Latitude/Longitude must be set before calling: BinaryWriter throws
        /// on a null string, and a null coordinate object fails when its Degrees is read.
        /// </summary>
        public void WriteToStream(Stream stream)
        {
            // The writer is neither closed nor disposed, so the caller's stream stays open and
            // positioned just after the header.
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(zero);
            writer.Write(version);

            writer.Write(wmoField);
            writer.Write(cityField);
            writer.Write(stateField);
            writer.Write(countryField);
            writer.Write(timeZoneField);
            writer.Write(latitudeField.Degrees);
            writer.Write(latitudeField.Minutes);
            // Direction enums are stored as Int32 so the reader can cast them back; with Degrees
            // and Minutes this gives three Int32s per coordinate, which is what ReadFromStreamV2
            // expects.
            writer.Write((Int32)latitudeField.Direction);
            writer.Write(longitudeField.Degrees);
            writer.Write(longitudeField.Minutes);
            writer.Write((Int32)longitudeField.Direction);
            writer.Write(elevationField);
            writer.Write(source);
            // Flushing pushes buffered bytes into the stream, since the writer is dropped without
            // being disposed.
            writer.Flush();
        }

        /// <summary>
        /// Expects the stream positioned at the start of a record and leaves it just after the
        /// header, ready for whatever data follows.
        /// </summary>
        public static WdfHeader ReadFromStream(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            reader.ReadByte(); // Skips zero
            return ReadFromStreamV2(reader);
        }

        /// <summary>
        /// Field order mirrors WriteToStream exactly; any change to one side must be made to the
        /// other, or every later field is misread.
        /// </summary>
        private static WdfHeader ReadFromStreamV2(BinaryReader reader)
        {
            WdfHeader header = new WdfHeader();
            header.version = reader.ReadString();
            header.wmoField = reader.ReadString();
            header.cityField = reader.ReadString();
            header.stateField = reader.ReadString();
            header.countryField = reader.ReadString();
            header.timeZoneField = reader.ReadDouble();
            header.latitudeField = new LatitudeType();
            header.latitudeField.Degrees = reader.ReadInt32();
            header.latitudeField.Minutes = reader.ReadInt32();
            header.latitudeField.Direction = (LatitudeDirection)reader.ReadInt32();
            header.longitudeField = new LongitudeType();
            header.longitudeField.Degrees = reader.ReadInt32();
            header.longitudeField.Minutes = reader.ReadInt32();
            header.longitudeField.Direction = (LongitudeDirection)reader.ReadInt32();
            header.elevationField = reader.ReadInt32();
            // Version "2.0" records end after elevation, so reading a source there would consume
            // bytes belonging to the following data; for them Source stays null.
            if (!header.version.Equals("2.0"))
            {
                header.source = reader.ReadString();
            }

            return header;
        }

        /// <summary>
        /// Always 0, the value written as the record's first byte.
        /// </summary>
        public Byte Zero
        {
            get
            {
                return zero;
            }
        }

        public string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        public string WMO
        {
            get
            {
                return this.wmoField;
            }
            set
            {
                this.wmoField = value;
            }
        }

        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }

        public string State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        public string Country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }

        public double TimeZone
        {
            get
            {
                return this.timeZoneField;
            }
            set
            {
                this.timeZoneField = value;
            }
        }

        public LatitudeType Latitude
        {
            get
            {
                return this.latitudeField;
            }
            set
            {
                this.latitudeField = value;
            }
        }

        public LongitudeType Longitude
        {
            get
            {
                return this.longitudeField;
            }
            set
            {
                this.longitudeField = value;
            }
        }

        public int Elevation
        {
            get
            {
                return this.elevationField;
            }
            set
            {
                this.elevationField = value;
            }
        }

        public string Source
        {
            get
            {
                return this.source;
            }
            set
            {
                this.source = value;
            }
        }
    }

}
