using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CSITool
{
    /// <summary>
    /// The CSI items on the host's Tools menu. They act on the current report and are enabled
    /// only while it is CSI capable.
    /// </summary>
    [Localizable(false)]
    public class CSIMenuItems
    {
        private ToolStripSeparator separator;
        private ToolStripMenuItem uploadMenuItem;

        public void AddMenuItems(ToolStripMenuItem toolMenu)
        {
            this.separator = new ToolStripSeparator();
            this.uploadMenuItem = new ToolStripMenuItem("Upload to the CSI EPBB site", null, UploadMenuItemClick);
            toolMenu.DropDownItems.Add(this.separator);
            toolMenu.DropDownItems.Add(this.uploadMenuItem);
            DisableMenuItems();
        }

        public void EnableMenuItems()
        {
            this.uploadMenuItem.Enabled = true;
        }

        public void DisableMenuItems()
        {
            this.uploadMenuItem.Enabled = false;
        }

        private static void UploadMenuItemClick(object sender, EventArgs e)
        {
            // The same upload that follows an edit of a CSI report, for results that are stale
            // or not yet fetched.
            CSIUploadAlternate.UploadCSIDataIfNecessary();
            CSITool.Host.CurrentReport.Update();
        }
    }
}
