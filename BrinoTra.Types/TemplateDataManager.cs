/*
 * Supplies the angle estimator template for a hemisphere by deserializing an XML resource embedded
 * in this assembly. Each hemisphere maps to one resource name. The template is loaded on the first
 * request and kept in a static field, so later calls return the same instance.
 */
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types
{
    public static class TemplateDataManager
    {
        private const string AngleEstimatorSouthFacingResourceName = "BrinoTra.Types.Resources.AngleEstimator.xml";
        private const string AngleEstimatorNorthFacingResourceName = "BrinoTra.Types.Resources.AngleEstimatorNorthFacing.xml";

        private static AngleEstimatorTemplateReference northernReference;
        private static AngleEstimatorTemplateReference southernReference;

        /// <summary>
        /// Returns the angle estimator template for the given hemisphere.  The northern hemisphere
        /// uses the south facing template and the southern hemisphere the north facing one.
        /// </summary>
        /// <param name="hemisphere"></param>
        /// <returns></returns>
        public static AngleEstimatorTemplateReference GetAngleEstimatorTemplateReference(Hemisphere hemisphere)
        {
            switch (hemisphere)
            {
                case Hemisphere.Northern:
                    // Null means not yet loaded; if loading throws, the field stays null and the
                    // next call tries again.
                    if (northernReference == null)
                    {
                        northernReference = GetReference(AngleEstimatorSouthFacingResourceName);
                    }
                    return northernReference;
                case Hemisphere.Southern:
                    if (southernReference == null)
                    {
                        southernReference = GetReference(AngleEstimatorNorthFacingResourceName);
                    }
                    return southernReference;
                // Any hemisphere value other than Northern or Southern gets null, and nothing is
                // cached.
                default:
                    return null;
            }
        }

        private static AngleEstimatorTemplateReference GetReference(string resourceName)
        {
            // The name must match the full manifest resource name, namespace prefix included, as
            // in the constants above; the using block closes the stream after deserialization.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                XmlSerializer serializer = new XmlSerializer(typeof (AngleEstimatorTemplateReference));
                return (AngleEstimatorTemplateReference) serializer.Deserialize(stream);
            }
        }
    }
}
