/*
 * Pairs a tilt angle with a WellKnownTiltUse, which the constructor uses to decide whether the
 * given angle is kept.
 */
namespace BrinoTra.Types.Serialization {

    using System;
    using System.Xml.Serialization;
    using BrinoTra.Plugin.Types;

    /// <summary>
    /// Describes "tilt" angles.  These tilt angles are used throughout the processing of the
    /// solar data.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = VersionConstants.BrinoTraNamespace, TypeName = "TiltAngleType")]
    public class TiltAngle {

        public TiltAngle() {
            Angle = 0;
        }

        public TiltAngle(WellKnownTiltUse use, double angle) {
            WellKnownTiltUse = use;

            // Normal and UseLatitude keep the passed angle; UseEcological and NotApplicable force
            // 0, as does any other value, since Angle then keeps its default.
            switch (use) {
                case WellKnownTiltUse.Normal:
                    Angle = angle;
                    break;
                case WellKnownTiltUse.UseEcological:
                    Angle = 0;
                    break;
                case WellKnownTiltUse.UseLatitude:
                    Angle = angle;
                    break;
                case WellKnownTiltUse.NotApplicable:
                    Angle = 0;
                    break;
            }
        }

        public double Angle { get; set; }

        /// <summary>
        /// The use is written as an XML attribute of the element, while Angle is written as a child
        /// element.
        /// </summary>
        [XmlAttribute]
        public WellKnownTiltUse WellKnownTiltUse { get; set; }
    }
}
