using System;

namespace BrinoTra.Types.Resources
{
    using OffsetFactor = OffsetFactorType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AngleEstimatorTemplateReferenceType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateReferenceType))]
    public abstract class BaseTemplateReferenceType
    {
        private OffsetFactor levelOffsetField;
        private int referenceDistanceField;
        private ImageInfoType imageInfoField;

        public OffsetFactor LevelOffset
        {
            get
            {
                return this.levelOffsetField;
            }
            set
            {
                this.levelOffsetField = value;
            }
        }

        public int ReferenceDistance
        {
            get
            {
                return this.referenceDistanceField;
            }
            set
            {
                this.referenceDistanceField = value;
            }
        }

        public ImageInfoType ImageInfo
        {
            get
            {
                return this.imageInfoField;
            }
            set
            {
                this.imageInfoField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    [System.Xml.Serialization.XmlRootAttribute("TemplateReference", Namespace = "http://schemas.brinotra.com/templateReference/1.0", IsNullable = false)]
    public class TemplateReferenceType : BaseTemplateReferenceType
    {
        private TemplateInfoType templateInfoField;
        private DataPointType[] dataPointsField;

        public TemplateInfoType TemplateInfo
        {
            get
            {
                return this.templateInfoField;
            }
            set
            {
                this.templateInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("DataPoint", IsNullable = false)]
        public DataPointType[] DataPoints
        {
            get
            {
                return this.dataPointsField;
            }
            set
            {
                this.dataPointsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    public class TemplateInfoType
    {
        private LatitudeType latitudeField;
        private HemisphereType hemisphereField;
        private PurposeType purposeField;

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

        public HemisphereType Hemisphere
        {
            get
            {
                return this.hemisphereField;
            }
            set
            {
                this.hemisphereField = value;
            }
        }

        public PurposeType Purpose
        {
            get
            {
                return this.purposeField;
            }
            set
            {
                this.purposeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    public class UserDataPointsType
    {
        private OffsetFactor levelOffsetField;
        private OffsetFactor compassOffsetField;
        private OffsetFactor[] dataPointOffsetField;

        public OffsetFactor LevelOffset
        {
            get
            {
                return this.levelOffsetField;
            }
            set
            {
                this.levelOffsetField = value;
            }
        }

        public OffsetFactor CompassOffset
        {
            get
            {
                return this.compassOffsetField;
            }
            set
            {
                this.compassOffsetField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("DataPointOffset")]
        public OffsetFactor[] DataPointOffset
        {
            get
            {
                return this.dataPointOffsetField;
            }
            set
            {
                this.dataPointOffsetField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "OffsetFactor", Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    public class OffsetFactorType
    {
        private OffsetReferenceType offsetReferenceField;
        private double sizingReferenceDistanceField;
        private PolarCoordinatesType coordinatesField;

        public OffsetReferenceType OffsetReference
        {
            get
            {
                return this.offsetReferenceField;
            }
            set
            {
                this.offsetReferenceField = value;
            }
        }

        public double SizingReferenceDistance
        {
            get
            {
                return this.sizingReferenceDistanceField;
            }
            set
            {
                this.sizingReferenceDistanceField = value;
            }
        }

        public PolarCoordinatesType Coordinates
        {
            get
            {
                return this.coordinatesField;
            }
            set
            {
                this.coordinatesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    public class PolarCoordinatesType
    {
        private double distanceField;
        private double angleInRadiansField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Distance
        {
            get
            {
                return this.distanceField;
            }
            set
            {
                this.distanceField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AngleInRadians
        {
            get
            {
                return this.angleInRadiansField;
            }
            set
            {
                this.angleInRadiansField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    public class AzimuthDataType
    {
        private float azimuthAngleField;
        private float altitudeAngleField;

        public float AzimuthAngle
        {
            get
            {
                return this.azimuthAngleField;
            }
            set
            {
                this.azimuthAngleField = value;
            }
        }

        public float AltitudeAngle
        {
            get
            {
                return this.altitudeAngleField;
            }
            set
            {
                this.altitudeAngleField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.brinotra.com/templateReference/1.0")]
    public class HalfHourDataType
    {
        private SampleHourType sampleHourField;
        private int maxValueField;
        private double valueField;

        public SampleHourType SampleHour
        {
            get
            {
                return this.sampleHourField;
            }
            set
            {
                this.sampleHourField = value;
            }
        }

        public int MaxValue
        {
            get
            {
                return this.maxValueField;
            }
            set
            {
                this.maxValueField = value;
            }
        }

        public double Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
