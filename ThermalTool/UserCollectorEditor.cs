using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ThermalTool.Resources;

namespace ThermalTool
{
    /// <summary>
    /// A dialog to allow the user to add, edit, and delete custom collector definitions
    /// </summary>
    public partial class UserCollectorEditor : Form
    {
        /// <summary>
        /// This is the working copy. Add, edit and delete change only this list until OK writes it
        /// to the file, and Cancel leaves the file unchanged.
        /// </summary>
        private List<CollectorData> userCollectorDataList;

        public UserCollectorEditor()
        {
            InitializeComponent();
            // Edit and Delete stay disabled until the list box has a selection.
            btnEdit.Enabled = false;
            btnDelete.Enabled = false;
            ReadAndFillList();
        }

        /// <summary>
        /// Reads the CSV file and fills the dialog collector list box.
        /// </summary>
        private void ReadAndFillList()
        {
            // OpenOrCreate lets the dialog open with an empty list on first use.
            using ( FileStream fileStream = GeneralHelpers.GetUserCollectorStream(
                FileMode.OpenOrCreate, FileAccess.Read ) )
            {
                using( StreamReader fileReader = new StreamReader( fileStream ) )
                {
                    userCollectorDataList = CollectorList.GetAllCollectors( fileReader );
                }
                // Positions in the list box equal positions in userCollectorDataList, which Edit
                // and Delete rely on. Each item shows its ToString text.
                RefillList();
            }
        }

        /// <summary>
        /// Re-fills the collector list box display.
        /// </summary>
        private void RefillList()
        {
            listBox.Items.Clear();
            listBox.BeginUpdate();
            foreach( var collector in userCollectorDataList )
            {
                listBox.Items.Add( collector );
            }
            listBox.EndUpdate();
        }


        /// <summary>
        /// Handles the Click event of the btnEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnEdit_Click( object sender, EventArgs e )
        {
            int index = listBox.SelectedIndex;
            if ( index >= 0 )
            {
                CollectorData collector = userCollectorDataList[index];
                EditCollector dialog = new EditCollector( collector );
                // The entry is replaced only when the edit dialog returns OK.
                if ( dialog.ShowDialog() == DialogResult.OK )
                {
                    userCollectorDataList[index] = dialog.CollectorData;
                    RefillList();
                }
            }
        }


        /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDelete_Click( object sender, EventArgs e )
        {
            int index = listBox.SelectedIndex;
            if ( index >= 0 )
            {
                var dr = MessageBox.Show(
                    TextMessages.DoYouWantToDeleteThisCol,
                    TextMessages.DeleteConfirm,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2 );
                if ( dr == DialogResult.OK )
                {
                    userCollectorDataList.RemoveAt( index );
                    btnDelete.Enabled = false;
                    btnEdit.Enabled = false;
                    RefillList();
                }
            }
        }


        /// <summary>
        /// Handles the Click event of the btnAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnAdd_Click( object sender, EventArgs e )
        {
            // Null asks the edit dialog for a new collector.
            EditCollector dialog = new EditCollector( null );
            if ( dialog.ShowDialog() == DialogResult.OK )
            {
                var cdata = dialog.CollectorData;
                userCollectorDataList.Add( cdata );
                RefillList();
            }
        }


        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOK_Click( object sender, EventArgs e )
        {
            // Truncate needs the file to exist, which the OpenOrCreate read at load provides. The
            // whole file is rewritten from the list.
            using ( var fileStream = GeneralHelpers.GetUserCollectorStream(
                FileMode.Truncate, FileAccess.Write ) )
            {
                using ( var fileWriter = new StreamWriter( fileStream ) )
                {
                    CollectorList.WriteAllCollectors( fileWriter, userCollectorDataList );
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }


        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click( object sender, EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }


        /// <summary>
        /// Handles the SelectedIndexChanged event of the listBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void listBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            var index = listBox.SelectedIndex;
            if ( index == -1 )
            {
                btnEdit.Enabled = false;
                btnDelete.Enabled = false;
                return;
            }
            btnEdit.Enabled = true;
            btnDelete.Enabled = true;
        }

    }
}
