using System;
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Types;

namespace BrinoTra.Main
{
    /// <summary>
    /// The Quick Start window: create a new report or open one; the check box decides whether it
    /// shows at start-up (UserConfiguration.QuickStartOnStartup). The chosen command runs on the
    /// main window once this dialog has closed.
    /// </summary>
    public class QuickStartForm : Form
    {
        private readonly MainForm host;
        private readonly CheckBox chkShowAtStartup = new CheckBox();

        public QuickStartForm(MainForm host)
        {
            this.host = host;
            Text = "Quick Start";
            ClientSize = new Size(360, 170);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var lblIntro = new Label { Text = "What would you like to do?", AutoSize = true, Location = new Point(16, 14) };
            var btnNew = new Button { Text = "Create a new report", Bounds = new Rectangle(16, 40, 328, 30) };
            var btnOpen = new Button { Text = "Open an existing report", Bounds = new Rectangle(16, 76, 328, 30) };
            chkShowAtStartup.Text = "Show Quick Start when the program starts";
            chkShowAtStartup.AutoSize = true;
            chkShowAtStartup.Location = new Point(16, 118);
            chkShowAtStartup.Checked = UserConfiguration.GetSingleton().QuickStartOnStartup;
            var btnClose = new Button { Text = "Close", Bounds = new Rectangle(264, 134, 80, 26), DialogResult = DialogResult.Cancel };
            CancelButton = btnClose;

            btnNew.Click += (s, e) => Choose(host.NewReport);
            btnOpen.Click += (s, e) => Choose(host.OpenReport);
            FormClosed += (s, e) => SaveShowAtStartup();
            Controls.AddRange(new Control[] { lblIntro, btnNew, btnOpen, chkShowAtStartup, btnClose });
        }

        private void Choose(Action command)
        {
            host.BeginInvoke(command);
            DialogResult = DialogResult.OK;
        }

        private void SaveShowAtStartup()
        {
            var userConfig = UserConfiguration.GetSingleton();
            if (userConfig.QuickStartOnStartup != chkShowAtStartup.Checked)
            {
                userConfig.QuickStartOnStartup = chkShowAtStartup.Checked;
                userConfig.Save();
            }
        }
    }
}
