using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
namespace BrinoTra.Types.Resources {
    using OffsetFactor = OffsetFactorType;
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class SampleHourType {
        
        private int hourField;
        
        private bool halfHourField;
        
        [XmlAttributeAttribute()]
        public int Hour {
            get {
                return this.hourField;
            }
            set {
                this.hourField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public bool HalfHour {
            get {
                return this.halfHourField;
            }
            set {
                this.halfHourField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class HourlyDataType {
        
        private double azimuthTiltFactorField;
        
        private HalfHourDataType unobstructedPercentAtHourField;
        
        private HalfHourDataType unobstructedPercentAtHalfPastField;
        
        private double solarRadiationField;
        
        private double aCEnergyField;
        
        private double energyValueField;
        
        private double idealSolarRadiationField;
        
        private double idealACEnergyField;
        
        private double idealEnergyValueField;
        
        public double AzimuthTiltFactor {
            get {
                return this.azimuthTiltFactorField;
            }
            set {
                this.azimuthTiltFactorField = value;
            }
        }
        
        public HalfHourDataType UnobstructedPercentAtHour {
            get {
                return this.unobstructedPercentAtHourField;
            }
            set {
                this.unobstructedPercentAtHourField = value;
            }
        }
        
        public HalfHourDataType UnobstructedPercentAtHalfPast {
            get {
                return this.unobstructedPercentAtHalfPastField;
            }
            set {
                this.unobstructedPercentAtHalfPastField = value;
            }
        }
        
        public double SolarRadiation {
            get {
                return this.solarRadiationField;
            }
            set {
                this.solarRadiationField = value;
            }
        }
        
        public double ACEnergy {
            get {
                return this.aCEnergyField;
            }
            set {
                this.aCEnergyField = value;
            }
        }
        
        public double EnergyValue {
            get {
                return this.energyValueField;
            }
            set {
                this.energyValueField = value;
            }
        }
        
        public double IdealSolarRadiation {
            get {
                return this.idealSolarRadiationField;
            }
            set {
                this.idealSolarRadiationField = value;
            }
        }
        
        public double IdealACEnergy {
            get {
                return this.idealACEnergyField;
            }
            set {
                this.idealACEnergyField = value;
            }
        }
        
        public double IdealEnergyValue {
            get {
                return this.idealEnergyValueField;
            }
            set {
                this.idealEnergyValueField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class MonthDataType {
        
        private MonthType monthField;
        
        private HourlyDataType[] hourDataField;
        
        public MonthType Month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        [XmlElementAttribute("HourData")]
        public HourlyDataType[] HourData {
            get {
                return this.hourDataField;
            }
            set {
                this.hourDataField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [XmlIncludeAttribute(typeof(WeatherStationType))]
    [XmlIncludeAttribute(typeof(SiteDataType))]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class PhysicalLocationType {
        
        private string cityField;
        
        private string stateField;
        
        private double latitudeField;
        
        private bool latitudeFieldSpecified;
        
        private double longitudeField;
        
        private bool longitudeFieldSpecified;
        
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public string State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        public double Latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool LatitudeSpecified {
            get {
                return this.latitudeFieldSpecified;
            }
            set {
                this.latitudeFieldSpecified = value;
            }
        }
        
        public double Longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool LongitudeSpecified {
            get {
                return this.longitudeFieldSpecified;
            }
            set {
                this.longitudeFieldSpecified = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class WeatherStationType : PhysicalLocationType {
        
        private string wbanNumberField;
        
        private double elevationField;
        
        public string WbanNumber {
            get {
                return this.wbanNumberField;
            }
            set {
                this.wbanNumberField = value;
            }
        }
        
        public double Elevation {
            get {
                return this.elevationField;
            }
            set {
                this.elevationField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class SiteDataType : PhysicalLocationType {
        
        private string zipCodeField;
        
        public string ZipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class AnalysisSettingsType {
        
        private WeatherStationType weatherStationField;
        
        private bool weatherStationOverriddenField;
        
        private double distanceFromSiteField;
        
        private double dCRateField;
        
        private double derateFactorField;
        
        private double costField;
        
        private TiltModeType tiltModeField;
        
        private double tiltAngleField;
        
        private double azimuthField;
        
        public WeatherStationType WeatherStation {
            get {
                return this.weatherStationField;
            }
            set {
                this.weatherStationField = value;
            }
        }
        
        public bool WeatherStationOverridden {
            get {
                return this.weatherStationOverriddenField;
            }
            set {
                this.weatherStationOverriddenField = value;
            }
        }
        
        public double DistanceFromSite {
            get {
                return this.distanceFromSiteField;
            }
            set {
                this.distanceFromSiteField = value;
            }
        }
        
        public double DCRate {
            get {
                return this.dCRateField;
            }
            set {
                this.dCRateField = value;
            }
        }
        
        public double DerateFactor {
            get {
                return this.derateFactorField;
            }
            set {
                this.derateFactorField = value;
            }
        }
        
        public double Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
            }
        }
        
        public TiltModeType TiltMode {
            get {
                return this.tiltModeField;
            }
            set {
                this.tiltModeField = value;
            }
        }
        
        public double TiltAngle {
            get {
                return this.tiltAngleField;
            }
            set {
                this.tiltAngleField = value;
            }
        }
        
        public double Azimuth {
            get {
                return this.azimuthField;
            }
            set {
                this.azimuthField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class SizeType {
        
        private double widthField;
        
        private double heightField;
        
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class LocationType {
        
        private double xField;
        
        private double yField;
        
        public double X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        public double Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class RectangleType {
        
        private LocationType locationField;
        
        private SizeType sizeField;
        
        private double xField;
        
        private bool xFieldSpecified;
        
        private double yField;
        
        private bool yFieldSpecified;
        
        private double widthField;
        
        private bool widthFieldSpecified;
        
        private double heightField;
        
        private bool heightFieldSpecified;
        
        public LocationType Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        public SizeType Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        public double X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool XSpecified {
            get {
                return this.xFieldSpecified;
            }
            set {
                this.xFieldSpecified = value;
            }
        }
        
        public double Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool YSpecified {
            get {
                return this.yFieldSpecified;
            }
            set {
                this.yFieldSpecified = value;
            }
        }
        
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool WidthSpecified {
            get {
                return this.widthFieldSpecified;
            }
            set {
                this.widthFieldSpecified = value;
            }
        }
        
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool HeightSpecified {
            get {
                return this.heightFieldSpecified;
            }
            set {
                this.heightFieldSpecified = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class AngleEstimatorDataPointType {
        
        private int azimuthAngleField;
        
        private int altitudeAngleField;
        
        private OffsetFactor offsetField;
        
        public int AzimuthAngle {
            get {
                return this.azimuthAngleField;
            }
            set {
                this.azimuthAngleField = value;
            }
        }
        
        public int AltitudeAngle {
            get {
                return this.altitudeAngleField;
            }
            set {
                this.altitudeAngleField = value;
            }
        }
        
        public OffsetFactor Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class DataPointType {
        
        private MonthType monthField;
        
        private SampleHourType timeField;
        
        private int valueField;
        
        private OffsetFactor offsetField;
        
        public MonthType Month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        public SampleHourType Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
        
        public int Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public OffsetFactor Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class ImageInfoType {
        
        private string imageDataField;
        
        public string ImageData {
            get {
                return this.imageDataField;
            }
            set {
                this.imageDataField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class AngleEstimatorTemplateReferenceType : BaseTemplateReferenceType {
        
        private AngleEstimatorDataPointType[] angleEstimatorDataPointsField;
        
        [XmlArrayItemAttribute("AngleEstimatorDataPoint", IsNullable=false)]
        public AngleEstimatorDataPointType[] AngleEstimatorDataPoints {
            get {
                return this.angleEstimatorDataPointsField;
            }
            set {
                this.angleEstimatorDataPointsField = value;
            }
        }
    }
    
    [XmlTypeAttribute(Namespace="http://schemas.brinotra.com/templateReference/1.0")]
    [XmlRootAttribute("TraceReport", Namespace="http://schemas.brinotra.com/templateReference/1.0", IsNullable=false)]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    public class TraceReportType {
        
        private string versionField;
        
        private double imageRotationAngleRadiansField;
        
        private RectangleType clippingRectangleField;
        
        private string originalFileNameField;
        
        private AnalysisSettingsType analysisSettingsField;
        
        private LocationInputType locationInputField;
        
        private bool locationInputFieldSpecified;
        
        private string titleField;
        
        private TemplateInfoType templateInfoField;
        
        private SiteDataType siteDataField;
        
        private string declinationField;
        
        private DateTime reportDateField;
        
        private string notesField;
        
        private MonthDataType[] monthDataCollectionField;
        
        private AzimuthDataType[] azimuthDataCollectionField;
        
        private AngleEstimationSchemeType angleEstimationSchemeField;
        
        private ImageInfoType originalImageField;
        
        private ImageInfoType compositeImageField;
        
        private ImageInfoType angleAnalysisImageField;
        
        private ImageInfoType tracedImageField;
        
        private UserDataPointsType userDataPointsField;
        
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public double ImageRotationAngleRadians {
            get {
                return this.imageRotationAngleRadiansField;
            }
            set {
                this.imageRotationAngleRadiansField = value;
            }
        }
        
        public RectangleType ClippingRectangle {
            get {
                return this.clippingRectangleField;
            }
            set {
                this.clippingRectangleField = value;
            }
        }
        
        public string OriginalFileName {
            get {
                return this.originalFileNameField;
            }
            set {
                this.originalFileNameField = value;
            }
        }
        
        public AnalysisSettingsType AnalysisSettings {
            get {
                return this.analysisSettingsField;
            }
            set {
                this.analysisSettingsField = value;
            }
        }
        
        public LocationInputType LocationInput {
            get {
                return this.locationInputField;
            }
            set {
                this.locationInputField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool LocationInputSpecified {
            get {
                return this.locationInputFieldSpecified;
            }
            set {
                this.locationInputFieldSpecified = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public TemplateInfoType TemplateInfo {
            get {
                return this.templateInfoField;
            }
            set {
                this.templateInfoField = value;
            }
        }
        
        public SiteDataType SiteData {
            get {
                return this.siteDataField;
            }
            set {
                this.siteDataField = value;
            }
        }
        
        public string Declination {
            get {
                return this.declinationField;
            }
            set {
                this.declinationField = value;
            }
        }
        
        public DateTime ReportDate {
            get {
                return this.reportDateField;
            }
            set {
                this.reportDateField = value;
            }
        }
        
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
            }
        }
        
        [XmlArrayItemAttribute("MonthData", IsNullable=false)]
        public MonthDataType[] MonthDataCollection {
            get {
                return this.monthDataCollectionField;
            }
            set {
                this.monthDataCollectionField = value;
            }
        }
        
        [XmlArrayItemAttribute("AzimuthData", IsNullable=false)]
        public AzimuthDataType[] AzimuthDataCollection {
            get {
                return this.azimuthDataCollectionField;
            }
            set {
                this.azimuthDataCollectionField = value;
            }
        }
        
        public AngleEstimationSchemeType AngleEstimationScheme {
            get {
                return this.angleEstimationSchemeField;
            }
            set {
                this.angleEstimationSchemeField = value;
            }
        }
        
        public ImageInfoType OriginalImage {
            get {
                return this.originalImageField;
            }
            set {
                this.originalImageField = value;
            }
        }
        
        public ImageInfoType CompositeImage {
            get {
                return this.compositeImageField;
            }
            set {
                this.compositeImageField = value;
            }
        }
        
        public ImageInfoType AngleAnalysisImage {
            get {
                return this.angleAnalysisImageField;
            }
            set {
                this.angleAnalysisImageField = value;
            }
        }
        
        public ImageInfoType TracedImage {
            get {
                return this.tracedImageField;
            }
            set {
                this.tracedImageField = value;
            }
        }
        
        public UserDataPointsType UserDataPoints {
            get {
                return this.userDataPointsField;
            }
            set {
                this.userDataPointsField = value;
            }
        }
    }
}
