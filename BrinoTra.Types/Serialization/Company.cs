/*
 * Holds the company details printed on reports: a name, two footer lines and an optional image.
 * Both constructors set Footer2 to the generated default rather than taking it from anywhere else,
 * and UpdateCreationFooter refreshes it the same way. The ImageInfo property drops any image whose
 * data yields no image, checking both when the property is set and when it is read.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using BrinoTra.Types.Resources;

namespace BrinoTra.Types.Serialization
{
    [Serializable]
    [XmlType(TypeName = "CompanyType", Namespace = @"http://schemas.brinotra.example/templateReference/1.2")]
    public class Company
    {
        private ImageInfo _imageInfo;

        public Company()
        {
            Footer2 = DefaultSPFFooter;
        }

        public Company(Company copyFrom)
        {
            Name = copyFrom.Name;
            Footer1 = copyFrom.Footer1;
            Footer2 = DefaultSPFFooter;
            // The copy builds a new ImageInfo from the source's image data rather than sharing the
            // same instance.
            ImageInfo = copyFrom.ImageInfo == null ? null : new ImageInfo(copyFrom.ImageInfo.ImageData);
        }

        public string Name { get; set; }

        public string Footer1 { get; set; }
        public string Footer2 { get; set; }

        public ImageInfo ImageInfo
        {
            get
            {
                TestImageInfo();
                return _imageInfo;
            }

            set
            {
                _imageInfo = value;
                TestImageInfo();
            }
        }

        private void TestImageInfo()
        {
            if (_imageInfo != null)
            {
                Image image = _imageInfo.GetImage();
                if (image == null)
                {
                    // invalid data
                    _imageInfo = null;
                }
            }
        }

        public static string DefaultSPFFooter
        {
            get
            {
                string waString = TextMessages.ReportGeneratedBySolarPa;
                var unknownWAB = TextMessages.UnknownWAB;

                // The entry assembly's version fills the format placeholder; when there is no
                // entry assembly, the unknown-version text is used instead.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    AssemblyName assemblyName = entryAssembly.GetName();
                    unknownWAB = assemblyName.Version.ToString();
                }

                return string.Format(CultureInfo.CurrentUICulture, waString, unknownWAB);
            }
        }

        public void UpdateCreationFooter()
        {
            Footer2 = DefaultSPFFooter;
        }
    }
}
