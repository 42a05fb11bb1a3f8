/*
 * Holds one month and its hourly records as an XML-serializable type. Clone makes a deep copy by
 * cloning each hourly record into a new array, so the copy shares no HourlyData instances with the
 * source.
 */
namespace BrinoTra.Types.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Plugin.Types;

    [Serializable]
    [XmlType(TypeName = "MonthDataType", Namespace = "http://schemas.sunsurvey.example/templateReference/1.2")]
    public class MonthData : ICloneable
    {
        public Month Month { get; set; }

        [XmlElement("HourData")]
        public HourlyData[] HourData { get; set; }

        #region ICloneable Members

        public object Clone()
        {
            var ret = new MonthData();
            ret.Month = Month;
            List<HourlyData> hourData = new List<HourlyData>();
            // HourData must not be null here, or the loop throws a NullReferenceException; an
            // empty array yields an empty copy.
            foreach (HourlyData hd in HourData)
            {
                hourData.Add((HourlyData)hd.Clone());
            }
            ret.HourData = hourData.ToArray();
            return ret;
        }

        #endregion
    }
}
