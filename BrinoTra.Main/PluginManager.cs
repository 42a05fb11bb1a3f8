/*
 * A dialog that lists licensed and unlicensed plugins and toggles the EnableCSI setting. Changing
 * the checkbox asks for confirmation and has the main form drop its plugins. It then saves the
 * setting, reloads the plugin provider, re-initializes plugins on the main form and refreshes the
 * lists. A refusal or a failed removal puts the checkbox back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrinoTra.Types;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Main
{
    public partial class PluginManager : Form
    {
        /// <summary>
        /// Static, so every instance shares this flag; it stops the CheckedChanged handler from
        /// reacting when the checkbox is set in code.
        /// </summary>
        private static bool _initializing;
        public readonly MainForm mainForm;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Layout is suspended while fonts are scaled, so the controls are laid out once
            // afterwards.
            this.SuspendLayout();
            BrinoTra.Plugin.Types.WinFormScaleFont.ScaleFont(this, this.Font);
            this.ResumeLayout();
        }

        public PluginManager(MainForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;

            UpdateLicenseWindows();

            _initializing = true;
            // Set under the flag so that loading the stored value does not open the confirmation
            // prompt.
            cbEnableCSIPlugin.Checked = UserConfiguration.GetSingleton().EnableCSI;
            _initializing = false;
        }

        private void UpdateLicenseWindows()
        {
            // Either list may be null, in which case its box stays empty; each name is followed by
            // a newline.
            List<MELRIREXPluginBase> licensedPlugins = MELRIREXPluginProvider.Tools;

            List<MELRIREXPluginBase> unlicensedPlugins = MELRIREXPluginProvider.UnlicensedPlugins;
            txtLicensedPlugins.Clear();
            txtUnlicensedPlugins.Clear();

            if (licensedPlugins != null)
            {
                foreach (MELRIREXPluginBase plugin in licensedPlugins)
                {
                    txtLicensedPlugins.AppendText(plugin.GetPluginName);
                    txtLicensedPlugins.AppendText(Environment.NewLine);
                }
            }

            if (unlicensedPlugins != null)
            {
                foreach (MELRIREXPluginBase plugin in unlicensedPlugins)
                {
                    txtUnlicensedPlugins.AppendText(plugin.GetPluginName);
                    txtUnlicensedPlugins.AppendText(Environment.NewLine);
                }
            }
        }

        private void cbEnableCSIPlugin_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            bool bOld = UserConfiguration.GetSingleton().EnableCSI;
            // Only a real change from the stored setting prompts; a state that matches the setting
            // does nothing.
            if (bOld != cbEnableCSIPlugin.Checked)
            {
                DialogResult res = MessageBox.Show(Resources.TextMessages.ThisWillCloseAllOpenForm,
                                                   Resources.TextMessages.CloseReports, 
                                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                                                   MessageBoxDefaultButton.Button1);
                bool bRes = (res == DialogResult.Yes);
                if (bRes == true)
                {
                    // Close all open reports
                    if (this.mainForm.RemovePlugins() == false)
                        bRes = false;
                }
                // On success the setting is stored and saved first, then plugins are reloaded and
                // re-initialized, and finally the lists are redrawn.
                if (bRes)
                {
                    UserConfiguration.GetSingleton().EnableCSI = cbEnableCSIPlugin.Checked;
                    UserConfiguration.GetSingleton().Save();

                    MELRIREXPluginProvider.Reload();

                    this.mainForm.InitializePlugins();

                    UpdateLicenseWindows();
                }
                else
                {
                    // Reverting raises CheckedChanged again, and the flag makes that call return
                    // at once instead of prompting a second time. The finally block clears the
                    // flag even if the assignment throws.
                    _initializing = true;
                    try
                    {
                        cbEnableCSIPlugin.Checked = bOld;
                    }
                    finally
                    {
                        _initializing = false;
                    }
                }
            }
        }
    }
}
