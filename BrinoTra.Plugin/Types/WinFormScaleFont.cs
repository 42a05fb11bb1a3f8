using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class scales the controls on the form depending on the scaling percentage that Windows uses.
    /// </summary>
    public static class WinFormScaleFont
    {
        /// <summary>
        /// Starts at 1.0, meaning no scaling until a caller sets FontScale.
        /// </summary>
        private static float _fontScale = DefalutFontScale;
        private const float DefalutFontScale = 1.0f;
        /// <summary>
        /// Scales within 0.02 of 1.0 count as unscaled. For example, 1.01 snaps back to exactly
        /// 1.0.
        /// </summary>
        private const double EPSILON = 0.02f;
        /// <summary>
        /// Holds only the last form passed to ScaleFont, so calls from several threads or forms
        /// overwrite each other.
        /// </summary>
        private static Form _form;
        private static Font _defaultFont;

        /// <summary>
        /// Gets or sets the font scale.
        /// </summary>
        /// <value>
        /// The font scale.
        /// </value>
        public static float FontScale
        {
            get { return _fontScale; }
            set { _fontScale = value; }
        }

        /// <summary>
        /// Scales the font.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="defaultFont">The default font.</param>
        public static void ScaleFont(this Form form, Font defaultFont)
        {
            // The form and base font are kept in static fields for the parameterless overload. The
            // newest call replaces any earlier values.
            _form = form;
            _defaultFont = defaultFont;
            ScaleFont();
        }

        private static Font ScaleFont(Font font, float scale)
        {
            // Creates a new Font each call, using the base font's point size times the scale. For
            // example, 8.25 pt at 1.25 becomes about 10.3 pt. Style is not carried over.
            Font newFont = new Font(font.FontFamily, (font.SizeInPoints * scale));
            return newFont;
        }

        /// <summary>
        /// Scales the font of the supplied form.
        /// </summary>
        private static void ScaleFont()
        {
            // Near-unity scales assign the original font object itself rather than a scaled copy.
            if (Math.Abs(_fontScale - DefalutFontScale) < EPSILON)
            {
                _fontScale = DefalutFontScale;
                _form.Font = _defaultFont;
                return;
            }

            // Scaling always starts from the stored default font, never from the form's current
            // font, so repeated calls do not compound.
            _form.Font = ScaleFont(_defaultFont, _fontScale);
        }
    }
}
