/*
 * Runs a licence dialog. On load it generates a challenge and shows it as Base64 text the user can
 * copy, and it enables evaluation only while Challenger does not require registration. A licence
 * file can arrive three ways: by browsing, by dropping a file path, or by dropping raw
 * FileContents. Each way copies it through NonWSValidation and then asks ValidInstall whether the
 * install is now valid. Success shows a thank-you message and closes with OK. Each failure
 * increments a shared counter, and the third failure closes with Cancel.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types;
using BrinoTra.Types.Resources;

#endregion

namespace BrinoTra.Types.ChallengeResponse
{
    public partial class ChallengeForm : Form
    {
        #region Constructors

        public ChallengeForm()
        {
            // Builds the controls and wires every event handler, so it must run before Load fires.
            InitializeComponent();
        }

        #endregion

        private void ChallengeForm_Load(object sender, EventArgs e)
        {
            // Base64 turns each 3 bytes into 4 characters, so a 6-byte challenge shows as 8
            // characters.
            _challenge = Challenger.GenerateChallenge();
            var asBase64 = Convert.ToBase64String(_challenge);
            txtChallenge.Text = asBase64;
            // This is only the initial state; btnEval_Click checks registration again when
            // clicked.
            btnEval.Enabled = !Challenger.MustRegisterProduct();

           // Suspending layout while fonts are rescaled makes the controls lay out once, at
           // ResumeLayout.
           SuspendLayout();
           WinFormScaleFont.ScaleFont(this, Font);
           ResumeLayout();
       }

    #region Fields

        /// <summary>
        /// Set once in Load from Challenger and shown to the user in Base64.
        /// </summary>
        private byte[] _challenge;
        /// <summary>
        /// Shared by the browse and drop paths, so failures from either count toward the same
        /// limit.
        /// </summary>
        private int _tryCount;

        #endregion

        private void ShowThankyou()
        {
            MessageBox.Show(TextMessages.ThankYouForChoosingSolar);
            // On a modal form, setting DialogResult closes it and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        private void llCopyToClipboard_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Clipboard.SetText(txtChallenge.Text);
        }

        private void btnEval_Click(object sender, EventArgs e)
        {
            // Rechecked at click time; if registration became required, the dialog reports expiry
            // and closes with Cancel instead.
            if (!Challenger.MustRegisterProduct())
            {
                MessageBox.Show(TextMessages.ApplicationWillRunWithRe, TextMessages.EvaluationMode, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(TextMessages.EvaluationTimeHasExpired, TextMessages.EvaluationHasExpired, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                DialogResult = DialogResult.Cancel;
            }
        }

        // ReSharper disable UnusedParameter.Local
        private void llBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        // ReSharper restore UnusedParameter.Local
        {
            var res = dlgOpenLicenseFile.ShowDialog();

            // Cancelling the file dialog leaves this form open and counts no failure.
            if (res == DialogResult.OK)
                DoTheFileCopy(dlgOpenLicenseFile.FileName);
        }

        private void DoTheFileCopy(String path)
        {
            Logger.LogMessage("[ChallengeForm::DoTheFileCopy] Copying from path: " + path);
            // The copy must finish first, because validity is judged from the installed state
            // rather than from the chosen file.
            NonWSValidation.CopyLicenseFile(path);
            if (ValidInstall.IsValidInstall())
                ShowThankyou();
            else
            {
                Logger.LogMessage("[ChallengeForm::DoTheFileCopy] License file was invalid");
                MessageBox.Show(TextMessages.TheLicenseFileSuppliedIs, TextMessages.InvalidLicenseFile, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _tryCount++;
                // Example: two bad files leave the dialog open; the third raises the count to 3,
                // which is more than 2, so the form closes with Cancel.
                if (_tryCount > 2)
                    DialogResult = DialogResult.Cancel;
            }
        }

        [Localizable(false)]
        private void CopyFileFromFileContents(DragEventArgs e)
        {
            Logger.LogMessage("[ChallengeForm::CopyFileFromFileContents] Copying file from stream...");
            if (e.Data.GetDataPresent("FileContents"))
            {
                // The cast uses as, so data that is not a MemoryStream yields null and nothing is
                // copied.
                using (var reader = e.Data.GetData("FileContents") as MemoryStream)
                {
                    if (reader != null)
                    {
                        Logger.LogMessage("[ChallengeForm::CopyFileFromFileContents] Stream length: " + reader.Length);
                        NonWSValidation.CopyLicenseFile(reader);
                    }
                }
                // Runs even when nothing was copied, so a non-MemoryStream payload can still count
                // as a failed attempt.
                if (ValidInstall.IsValidInstall())
                    ShowThankyou();
                else
                {
                    Logger.LogMessage("[ChallengeForm::CopyFileFromFileContents] License file was invalid");
                    MessageBox.Show(TextMessages.TheLicenseFileSuppliedIs, TextMessages.InvalidLicenseFile, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    _tryCount++;
                    if (_tryCount > 2)
                        DialogResult = DialogResult.Cancel;
                }
            }
            else
                Logger.LogMessage("[ChallengeForm:CopyFileFromFileContents] FileContents format not present");
        }

        [Localizable(false)]
        private static String GetFileNameFromDragOver(DragEventArgs e)
        {
            String name = null;
            // Checks the Unicode name first, then the ANSI name, then the standard file-drop list.
            // Only the first entry is used, so dropping several files takes the first; if none of
            // these formats is present, the result is null.
            if (e.Data.GetDataPresent("FileNameW"))
                name = ((String[]) e.Data.GetData("FileNameW"))[0];
            else if (e.Data.GetDataPresent("FileName"))
                name = ((String[]) e.Data.GetData("FileName"))[0];
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                name = ((String[]) e.Data.GetData(DataFormats.FileDrop))[0];
            return name;
        }

        [Localizable(false)]
        private void ChallengeForm_DragOver(object sender, DragEventArgs e)
        {
            // FileContents takes priority over any file name, in the same order that DragDrop
            // uses.
            if (e.Data.GetDataPresent("FileContents"))
            {
                Logger.LogMessage("[ChallengeForm::DragOver] FileContents format present");
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                var drag = GetFileNameFromDragOver(e);
                if (drag != null)
                {
                    var file = Path.GetFileName(drag);
                    // Only the bare file name is compared, ordinally and ignoring case, so
                    // SPFL.DAT from any folder is accepted.
                    if (string.Compare(file, "spfl.dat", StringComparison.OrdinalIgnoreCase) == 0)
                        e.Effect = DragDropEffects.Copy;
                    else
                    {
                        Logger.LogMessage("[ChallengeForm::DragOver] Filename didn't match pattern: " + file);
                        e.Effect = DragDropEffects.None;
                    }
                }
                else
                {
                    Logger.LogMessage("[ChallengeForm::DragOver] FileNameW data was not present");
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void ChallengeForm_DragDrop(object sender, DragEventArgs e)
        {
            // Uses the same priority as DragOver, so the drop source matches what the drag-over
            // accepted.
            if (e.Data.GetDataPresent("FileContents"))
            {
                e.Effect = DragDropEffects.Copy;
                CopyFileFromFileContents(e);
            }
            else
            {
                var drag = GetFileNameFromDragOver(e);
                if (drag != null)
                {
                    e.Effect = DragDropEffects.Copy;
                    DoTheFileCopy(drag);
                }
                else
                    e.Effect = DragDropEffects.None;
            }
        }

        // ReSharper disable UnusedParameter.Local
        private void llURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        // ReSharper restore UnusedParameter.Local
        {
            // Copies the registration address to the clipboard rather than opening it.
            Clipboard.SetText("http://registration.example/Default.aspx");
        }
    }
}
