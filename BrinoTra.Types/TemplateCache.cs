using System;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types
{
    /// <summary>
    ///     Encapsulate template reference creation and their cache.  These templates are expensive to create.
    ///     This information is specific to the static setup of the analysis and is not an attribute of the trace itself.
    /// </summary>
    public class ReferenceTemplates
    {
        /// <summary>
        ///     Sunpath template
        /// </summary>
        public TemplateReference SunpathTemplate { get; set; }

        /// <summary>
        ///     Composite template
        /// </summary>
        public TemplateReference CompositeTemplate { get; set; }
    }

    /// <summary>
    ///     Cache of reference templates.  These templates are very expensive to create and the user is typically clicking
    ///     through many images, creating new image data classes for each one.
    ///     By caching the references for a single generation, we avoid recreating these expensive references.
    /// </summary>
    public static class TemplateCache
    {
        /// <summary>
        /// The cache holds a single generation: one template set plus the setup it was built for.
        /// Saving a new set replaces the old one outright.
        /// </summary>
        private static ImageType _imageType;
        private static ReferenceTemplates _templateCache;
        private static double _latitude;
        private static double _longitude;
        private static TiltMode _tiltMode;
        private static WellKnownTiltUse _wellKnownTiltUse;
        private static double _tiltAngle;
        private static double _azimuth;

        /// <summary>
        ///     Save the template as the currently active template.
        /// </summary>
        /// <param name="imageType">Image type associated with this template generation.</param>
        /// <param name="referenceTemplates">Reference Templates to save to cache.</param>
        /// <param name="location">Location of this device.</param>
        /// <param name="tiltMode">Tilt mode.</param>
        /// <param name="wellKnownTiltUse">WellKnown tilt usage.</param>
        /// <param name="tiltAngle">Tilt angle.</param>
        /// <param name="surfaceAzimuth">Azimuth of the surface.</param>
        public static void SaveTemplate(ImageType imageType, ReferenceTemplates referenceTemplates, ExactLocation location,
                                        TiltMode tiltMode, WellKnownTiltUse wellKnownTiltUse, double tiltAngle, double surfaceAzimuth)
        {
            // Every field here is compared in GetTemplate, so a value added to the key must be
            // stored here and checked there.
            _imageType = imageType;
            // The previous set is overwritten without being disposed; only Clear disposes the
            // templates.
            _templateCache = referenceTemplates;
            _latitude = location.Latitude;
            _longitude = location.Longitude;
            _tiltMode = tiltMode;
            _wellKnownTiltUse = wellKnownTiltUse;
            _tiltAngle = tiltAngle;
            _azimuth = surfaceAzimuth;
        }

        /// <summary>
        ///     Get the cached template.
        /// </summary>
        /// <param name="imageType">Image type associated with this template generation.</param>
        /// <param name="location">Location of the Site.</param>
        /// <param name="tiltMode">Tilt mode.</param>
        /// <param name="wellKnownTiltUse">Well Known Tilt Mode.</param>
        /// <param name="tiltAngle">Tilt Angle/</param>
        /// <param name="surfaceAzimuth">Azimuth of the surface.</param>
        internal static ReferenceTemplates GetTemplate(ImageType imageType, ExactLocation location, TiltMode tiltMode, WellKnownTiltUse wellKnownTiltUse, double tiltAngle, double surfaceAzimuth)
        {
            // Nothing saved yet, or the cache was cleared, so it is always a miss.
            if (_templateCache == null)
            {
                return null;
            }

            if (_imageType != imageType)
            {
                return null;
            }

            // Doubles are compared within 1e-8 rather than exactly, so a latitude of 45.000000001
            // still hits a cache saved at 45.0.
            if (Math.Abs(location.Latitude - _latitude) > 0.00000001) // ignore only minor changes in latitude doubles due to rounding
            {
                return null;
            }

            if (Math.Abs(location.Longitude - _longitude) > 0.00000001) // ignore only minor changes in longitude doubles due to rounding
            {
                return null;
            }

            // Tilt mode and well-known tilt use are enums and must match exactly.
            if (tiltMode != _tiltMode)
            {
                return null;
            }

            if (wellKnownTiltUse != _wellKnownTiltUse)
            {
                return null;
            }

            if (Math.Abs(tiltAngle - _tiltAngle)> 0.00000001) // ignore only minor changes in tilt angle doubles due to rounding
            {
                return null;
            }

            if (Math.Abs(surfaceAzimuth - _azimuth) > 0.00000001) // ignore only minor changes in azimuth doubles due to rounding
            {
                return null;
            }

            // The cached instance itself is handed out, so a caller that disposes it would break
            // later hits.
            return _templateCache;
        }

        /// <summary>
        ///     Clear out cache immediately.  THis should mostly be used for testing purposes so that tests won't 
        /// change behavior based on prior test executions.
        /// </summary>
        public static void Clear()
        {
            // Each template is disposed before the reference is dropped; a null template is
            // skipped.
            if (_templateCache != null)
            {
                if (_templateCache.SunpathTemplate != null)
                {
                    _templateCache.SunpathTemplate.Dispose();
                }
                if (_templateCache.CompositeTemplate != null)
                {
                    _templateCache.CompositeTemplate.Dispose();
                }
                
                // Setting the reference to null makes every later GetTemplate a miss until
                // SaveTemplate runs again.
                _templateCache = null;
            }
        }
    }
}
