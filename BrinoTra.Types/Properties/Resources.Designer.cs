namespace BrinoTra.Types.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up pictures.
    ///   The pictures are embedded as plain files (Resources\*.png), so they are read from the
    ///   assembly manifest rather than through a ResourceManager.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap (the default company logo).
        ///   Each call returns a new Bitmap, which the caller may dispose.
        /// </summary>
        internal static global::System.Drawing.Bitmap Sun {
            get {
                return GetBitmap("BrinoTra.Types.Properties.Sun.png");
            }
        }
        
        private static global::System.Drawing.Bitmap GetBitmap(string name) {
            using (global::System.IO.Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(name))
            using (global::System.Drawing.Bitmap bitmap = new global::System.Drawing.Bitmap(stream)) {
                return new global::System.Drawing.Bitmap(bitmap);
            }
        }
    }
}
