/*
 * Holds one hourly weather record and reads or writes it as a fixed 13-byte binary layout. The
 * layout is an Int64 packing direct and diffuse radiation, wind speed and albedo, then the
 * temperature as Int16, a packed Int16 date and a byte hour. ReadFromStream mirrors WriteToStream,
 * so field order and bit positions must change together in both.
 */
namespace BrinoTra.Types.WdfFile
{
    using System;
    using System.IO;

    public class WdfDSet
    {
        #region Fields

        public short DirectRadiation;
        public short DiffuseRadiation;
        public short AmbientDryBulbTemp;

        public short WindSpeed;

        public short Albedo;

        public DateTime Date;

        #endregion

        #region DeserializeDValues

        /// <summary>
        /// Direct radiation sits in bits 0-12, diffuse in bits 14-27, wind speed in bits 28-37 and
        /// albedo in bits 38-47; bit 13 is never read.
        /// </summary>
        private void DeserializeDValues(long serializedDValues)
        {
            DirectRadiation = (short)(serializedDValues & 0x1fff);
            DiffuseRadiation = (short)((serializedDValues & 0xfffc000) >> 14);
            WindSpeed = (short)((serializedDValues & 0x3ff0000000) >> 28);
            Albedo = (short)((serializedDValues & 0xffc000000000) >> 38);
        }

        #endregion

        #region SerializeDValues

        /// <summary>
        /// Values are added without masking, so they must be non-negative and fit their fields
        /// (direct 0-8191, diffuse 0-16383, wind and albedo 0-1023), or they spill into the next
        /// field.
        /// </summary>
        private long SerializeDValues()
        {
            return DirectRadiation + ((long)DiffuseRadiation << 14) + ((long)WindSpeed << 28) + ((long)Albedo << 38);
        }

        #endregion

        #region DeserializeDateTime

        /// <summary>
        /// Year is in bits 0-6, day in bits 7-11 and month in bits 12-15. For example 14213 gives
        /// year 5, day 15, month 3, which reads back as 15 March 2005.
        /// </summary>
        private static DateTime DeserializeDateTime(short date, byte hour)
        {
            int year = date & 0x007f;
            int day = (date & 0x0f80) >> 7;
            int month = (date & 0xf000) >> 12;

            // Two-digit years below 50 map to the 2000s and the rest to the 1900s, so only 1950 to
            // 2049 round-trip.
            year += (year < 50) ? 2000 : 1900;

            return new DateTime(year, month, day, hour, 0, 0);
        }

        #endregion

        #region SerializeDateTime

        private static void SerializeDateTime(DateTime dateTime, out short date, out byte hour)
        {
            byte year = (dateTime.Year >= 2000) ? 
                (byte)(dateTime.Year - 2000) : 
                (byte)(dateTime.Year - 1900);

            // Minutes and seconds of the DateTime are not stored and read back as zero.
            date = (short)(year + (dateTime.Day << 7) + (dateTime.Month << 12));
            hour = (byte)dateTime.Hour;
        }

        #endregion

        #region WriteToStream

        public void WriteToStream(Stream stream)
        {
            // The writer is flushed but not disposed, which leaves the caller's stream open for
            // further records.
            var bw = new BinaryWriter(stream);
            long serializedDValues = SerializeDValues();
            bw.Write(serializedDValues);
            bw.Write(AmbientDryBulbTemp);
            short date;
            byte hour;
            SerializeDateTime(Date, out date, out hour);
            bw.Write(date);
            bw.Write(hour);
            bw.Flush();
        }

        #endregion

        #region ReadFromStream

        public static WdfDSet ReadFromStream(Stream stream)
        {
            // Reads exactly 13 bytes; a shorter remainder makes BinaryReader throw
            // EndOfStreamException.
            var br = new BinaryReader(stream);
            var ret = new WdfDSet();
            var serializedDValues = br.ReadInt64();
            ret.DeserializeDValues(serializedDValues);
            ret.AmbientDryBulbTemp = br.ReadInt16();
            var date = br.ReadInt16();
            var hour = br.ReadByte();
            ret.Date = DeserializeDateTime(date, hour);
            return ret;
        }

        #endregion
    }
}
