/*
 * Holds a system picture, its generated composite image and the list of layout data points that
 * mark places of interest on it, serialized to XML under the type name SystemPictureLayout.
 * Callers find a point by its UniqueId, either as the object itself or as its position in the
 * list. CreateKnownLayout builds predefined layouts on the generic panel picture, which
 * GetGenericPanelImage loads from the assembly by name, labels once and caches for the process.
 * Clone copies both images and each data point through their own Clone methods, so the copy gets
 * its own list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Drawing;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.Serialization
{
    // ReSharper disable RedundantDefaultFieldInitializer

    /// <summary>
    /// Presents itself to the serializer as 'SystemPictureLayout', so the types are the same
    /// regardless of whether someone is using a WAB of not.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "SystemPictureLayout", Namespace = SolpathTemplateWriter.MELRIREXTemplateStandard)]
    public class SystemPictureLayout : ICloneable
    {
        /// <summary>
        /// This "internal" image, which is not serialized, is used for certain predefined
        /// image layouts as an alternative to the XElement 'DefaultLayoutImage'.  If 'DefaultLayoutImage'
        /// is used, this member is ignored.
        /// </summary>
        private static Image _genericPanelImage = null;

        /// <summary>
        /// Image of the system picture (map) used for layout.  
        /// </summary>
        public ImageInfo LayoutImage { get; set; }

        /// <summary>
        /// Linear search that returns the first point whose UniqueId matches, so duplicate ids hide
        /// later points; on a miss, point is null and the result is false.
        /// </summary>
        public bool TryGetLayoutDataPoint(Guid identifier, out LayoutDataPoint point)
        {
            foreach (LayoutDataPoint layoutDataPoint in LayoutDataPoints)
            {
                if (layoutDataPoint.UniqueId == identifier)
                {
                    point = layoutDataPoint;
                    return true;
                }
            }
            point = null;
            return false;

        }

        /// <summary>
        /// Returns the position of the first matching point, or -1 when none matches; the position
        /// depends on insertion order, as in CreateKnownLayout.
        /// </summary>
        public int GetIndexOfDataPointId(Guid identifier)
        {
            for (int i = 0; i < LayoutDataPoints.Count; i++)
            {
                if (LayoutDataPoints[i].UniqueId == identifier)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Stays null until LayoutDataPoints is first read, and may be set to null again through
        /// the setter.
        /// </summary>
        private List<LayoutDataPoint> _layoutDataPoints = null;

        /// <summary>
        /// Generated image, mix of LayourImage + composite brinotra images.  This is saved for future
        /// template submissions so the client doesn't have to do this generation over and over.
        /// </summary>
        public ImageInfo CompositeLayoutImage { get; set; }

        /// <summary>
        /// Points of interest in the <see cref="LayoutImage"/> used for recruiting
        /// data, generating composite images, etc.
        /// </summary>
        [XmlElement("LayoutDataPoint")]
        public List<LayoutDataPoint> LayoutDataPoints
        {
            get 
            { 
                // Creating the list on first read means a reader never gets null, so callers and
                // XmlSerializer can add points without assigning a list first.
                if (_layoutDataPoints == null)
                {
                    _layoutDataPoints = new List<LayoutDataPoint>();
                }
                return _layoutDataPoints; 
            }
            set { _layoutDataPoints = value; }
        }


        /// <summary>
        /// known layout, perhaps very often 'Custom'
        /// </summary>
        [XmlAttribute]
        public KnownPictureLayout KnownPictureLayout { get; set; }

        /// <summary>
        /// The cached image is labelled only on the first call; later calls return that same
        /// labelled instance.
        /// </summary>
        public static Image GetGenericPanelImage()
        {
            if (SystemPictureLayout._genericPanelImage == null)
            {
                System.Reflection.Assembly asm = typeof(SystemPictureLayout).Assembly;
                Image img = GeneralHelpers.GetImage(asm, "GenericPanel1.jpg");
                // The font is disposed after drawing, but the image outlives both using blocks
                // because it is kept in the static cache.
                using (Font font = new Font("Ariel", 24))
                {
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        string s = TextMessages.PanelArray;
                        SizeF stringSize = g.MeasureString(s, font);
                        // Centres the label horizontally; an 800-pixel image and 200-pixel text
                        // give x = 300.
                        float x = (img.Width - stringSize.Width)/2;
                        // Places the label so its bottom edge sits 7 pixels above row 311; a
                        // 37-pixel-high label gives y = 267.
                        float y = 311 - stringSize.Height - 7;
                        g.DrawString(s, font, Brushes.Black, x, y);
                    }
                    SystemPictureLayout._genericPanelImage = img;
                }
            }
            return SystemPictureLayout._genericPanelImage;
        }


        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Original code")]
        public static SystemPictureLayout CreateKnownLayout(KnownPictureLayout known)
        {

            SystemPictureLayout layout = new SystemPictureLayout();

            // The rasterized result, not the cached panel, becomes the layout image, and its width
            // and height set the point coordinates below.
            Image img = ImageHelpers.GetRasterizedReasonableImage(
                GetGenericPanelImage(), 1.0f, false);
            
            // this should be an okay ratio of width/height considering that the 'GenericPanelImage' is larger
            
            layout.LayoutImage = new ImageInfo(img);

            // Any value not handled here leaves KnownPictureLayout at its default and adds no
            // points.
            switch (known)
            {
                case KnownPictureLayout.SinglePicture:
                    {
                        layout.KnownPictureLayout = KnownPictureLayout.SinglePicture;
                        layout.LayoutDataPoints = new List<LayoutDataPoint>();
                        // One point at the image centre; an 800 by 600 image gives (400, 300).
                        LayoutDataPoint point = 
                            new LayoutDataPoint(GeneralHelpers.OriginF,new PointF(img.Width/2f, img.Height/2f), img.Height);
                        layout.LayoutDataPoints.Add(point);
                    }
                    break;
                case KnownPictureLayout.FourCorner:
                    {
                        layout.KnownPictureLayout = KnownPictureLayout.FourCorner;
                        layout.LayoutDataPoints = new List<LayoutDataPoint>();
                        // Points sit at 1/8 and 7/8 of the width and 1/6 and 5/6 of the height; at
                        // 800 by 600 they are (100, 100), (700, 100), (100, 500) and (700, 500).
                        LayoutDataPoint point1 =
                            new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(img.Width/8f, img.Height/6f), img.Height);
                        LayoutDataPoint point2 =
                            new LayoutDataPoint(GeneralHelpers.OriginF, new PointF((7 * img.Width) / 8f, img.Height / 6f), img.Height);
                        LayoutDataPoint point3 =
                            new LayoutDataPoint(GeneralHelpers.OriginF, new PointF(img.Width / 8f, (5 * img.Height) / 6f), img.Height);
                        LayoutDataPoint point4 =
                            new LayoutDataPoint(GeneralHelpers.OriginF, new PointF((7 * img.Width) / 8f, (5 * img.Height) / 6f), img.Height);
                        // Added as top-left, top-right, bottom-right, bottom-left, so indexes 0 to
                        // 3 go clockwise and GetIndexOfDataPointId returns those positions.
                        layout.LayoutDataPoints.Add(point1);
                        layout.LayoutDataPoints.Add(point2);
                        layout.LayoutDataPoints.Add(point4);
                        layout.LayoutDataPoints.Add(point3);
                    }
                    break;
                case KnownPictureLayout.Custom:
                    {
                        layout.KnownPictureLayout = KnownPictureLayout.Custom;
                        // Custom starts with no points; the user adds them later.
                        layout.LayoutDataPoints = new List<LayoutDataPoint>();
                    }
                    break;
            }

            return layout;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "WAB generated code")]
        public object Clone()
        {
            // Images are copied only when present, so a null image stays null in the clone.
            SystemPictureLayout clone = new SystemPictureLayout();
            if (LayoutImage != null)
            {
                clone.LayoutImage = (ImageInfo)LayoutImage.Clone();
            }
            if (CompositeLayoutImage != null)
            {
                clone.CompositeLayoutImage = (ImageInfo)CompositeLayoutImage.Clone();
            }
            
            clone.KnownPictureLayout = KnownPictureLayout;
            // Reading LayoutDataPoints here creates an empty list on the original if its list was
            // still null.
            clone.LayoutDataPoints = CloneLayoutDataPoints();
            return clone;

        }

        private List<LayoutDataPoint> CloneLayoutDataPoints()
        {
            if (LayoutDataPoints == null)
            {
                return null;
            }

            List<LayoutDataPoint> list = new List<LayoutDataPoint>();
            // Each point is added as the result of its own Clone, so the clone's list does not
            // share the original list.
            foreach (LayoutDataPoint p in LayoutDataPoints)
            {
                list.Add((LayoutDataPoint) p.Clone());
            }
            return list;
        }


    }
}
