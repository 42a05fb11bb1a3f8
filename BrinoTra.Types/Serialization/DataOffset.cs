/*
 * Holds one offset preset for a month, sample hour and numeric value on top of a base offset
 * factor, written to XML as DataPointType with SolarValue as element Value.
 */
using System;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// Data Offset preset
    /// </summary>
  [Serializable()]
  [System.Xml.Serialization.XmlType(TypeName = "DataPointType", Namespace = "http://schemas.brinotra.example/templateReference/1.2")]
  public class DataOffset : BaseDataOffset
  {

      public DataOffset()
    {
    }

      /// <summary>
      /// Set a default operation value
      /// </summary>
      public DataOffset(OffsetFactor pointOffset)
          : this(Month.Undefined, SampleHour.Undefined, 0, pointOffset)
      {
        
      }
      /// <summary>
      /// The one-argument constructor chains here with Undefined month and hour and a zero value;
      /// pointOffset goes to the base constructor.
      /// </summary>
      public DataOffset(Month month, SampleHour sampleHour, double value, OffsetFactor pointOffset)
          : base(pointOffset)
      {
          this.Month = month;
          this.Time = sampleHour;
          this.SolarValue = value;
      }

      public Month Month { get; set; }
      public SampleHour Time { get; set; }
      [System.Xml.Serialization.XmlElement("Value")]
      public double SolarValue { get; set; }
  }
}
