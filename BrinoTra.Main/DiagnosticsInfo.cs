/*
 * Gathers the support facts into one plain-text block and shows it in a read-only, unwrapped
 * monospace box that grows with the dialog. GetDiagnostics is static and builds the text from
 * scratch on each call. The constructor calls it once, and the Copy button copies whatever the box
 * holds rather than calling it again.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BrinoTra.Types;

namespace BrinoTra.Main
{
    /// <summary>
    /// Shows the facts a support request needs (versions, system, folders, plug-ins, log file)
    /// and copies them to the clipboard.
    /// </summary>
    public class DiagnosticsInfo : Form
    {
        private readonly TextBox txtInfo = new TextBox();

        public DiagnosticsInfo()
        {
            Text = "Diagnostics";
            ClientSize = new Size(560, 380);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;

            txtInfo.Multiline = true;
            txtInfo.ReadOnly = true;
            txtInfo.ScrollBars = ScrollBars.Both;
            txtInfo.WordWrap = false;
            txtInfo.Font = new Font(FontFamily.GenericMonospace, 9f);
            txtInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtInfo.SetBounds(8, 8, 544, 328);
            // Filled once at construction; values that change while the dialog is open are not
            // refreshed.
            txtInfo.Text = GetDiagnostics();

            var btnCopy = new Button { Text = "Copy", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCopy.SetBounds(386, 344, 80, 26);
            btnCopy.Click += (s, e) => Clipboard.SetText(txtInfo.Text);
            var btnClose = new Button { Text = "Close", Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.OK };
            btnClose.SetBounds(472, 344, 80, 26);
            // Close is both the accept and the cancel button, so Enter and Escape both end the
            // dialog with DialogResult.OK, the result set on that button.
            AcceptButton = btnClose;
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { txtInfo, btnCopy, btnClose });
        }

        /// <summary>
        /// The diagnostic text, one "name: value" line each.
        /// </summary>
        public static string GetDiagnostics()
        {
            var sb = new StringBuilder();
            // The version of the assembly that holds this class.
            sb.AppendLine("Program version: " + Assembly.GetExecutingAssembly().GetName().Version);
            sb.AppendLine("Registered: " + ValidInstall.IsValidInstall());
            sb.AppendLine("Operating system: " + Environment.OSVersion);
            // Type.GetType returns null when no Mono.Runtime type is loaded, so any other runtime
            // is labelled .NET; either way the number shown is Environment.Version.
            sb.AppendLine("Runtime: " + (Type.GetType("Mono.Runtime") != null ? "Mono " : ".NET ") + Environment.Version);
            sb.AppendLine("64-bit process: " + Environment.Is64BitProcess);
            // The formatting culture comes first, then the UI culture, e.g. "Culture: en-US /
            // de-DE" when the two differ.
            sb.AppendLine("Culture: " + System.Threading.Thread.CurrentThread.CurrentCulture.Name
                          + " / " + System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            sb.AppendLine("Program folder: " + AppDomain.CurrentDomain.BaseDirectory);
            sb.AppendLine("User data folder: " + GeneralHelpers.GetApplicationDataDirectory());
            sb.AppendLine("Machine data folder: " + GeneralHelpers.GetMachineWideAppDataDirectory());
            sb.AppendLine("Weather data folder: " + GeneralHelpers.GetMachineWideWeatherDataDirectory());
            sb.AppendLine("Plug-in folder: " + GeneralHelpers.GetPluginDirectory());
            sb.AppendLine("Log file: " + Logger.LogFileFullPath);
            // One line per registered tool, in the provider's order, with name and version joined
            // by a space; with no tools no Plug-in lines appear.
            foreach (MELRIREXPluginBase tool in MELRIREXPluginProvider.Tools)
            {
                sb.AppendLine("Plug-in: " + tool.GetPluginName + " " + tool.GetPluginVersion);
            }
            return sb.ToString();
        }
    }
}
