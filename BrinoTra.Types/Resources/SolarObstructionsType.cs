namespace BrinoTra.Types.Resources
{
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.clean-power.com/schemas/SolarObstructions.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("SolarObstructions", Namespace="http://www.clean-power.com/schemas/SolarObstructions.xsd", IsNullable=false)]
    public class SolarObstructionsType
    {
        
        private SolarObstructionType[] solarObstructionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SolarObstruction")]
        public SolarObstructionType[] SolarObstruction
        {
            get
            {
                return this.solarObstructionField;
            }
            set
            {
                this.solarObstructionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.clean-power.com/schemas/SolarObstructions.xsd")]
    public class SolarObstructionType
    {
        
        private double azimuthAngleField;
        
        private double elevationAngleField;
        
        /// <remarks/>
        public double AzimuthAngle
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
        
        /// <remarks/>
        public double ElevationAngle
        {
            get
            {
                return this.elevationAngleField;
            }
            set
            {
                this.elevationAngleField = value;
            }
        }
    }
}
