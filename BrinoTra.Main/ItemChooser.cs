/*
 * A general checked-list dialog: every item starts ticked, the two links tick or clear all of
 * them, and OK will not close while nothing is ticked. CheckedIndexes reports the ticked
 * positions, and SetChecked can untick items after construction and before the dialog is shown.
 * ChooseReportPages turns each report page into a numbered line and picks the title and
 * instructions from the Action. It returns the ticked positions as page numbers, which works
 * because the lines are added in page order starting at page 0.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BrinoTra.Controls;
using BrinoTra.Main.Resources;

namespace BrinoTra.Main
{
    /// <summary>
    /// Lets the user tick the items (report pages) an action works on.
    /// </summary>
    public class ItemChooser : Form
    {
        /// <summary>
        /// What the chosen pages are for; it sets the dialog's title.
        /// </summary>
        public enum Action
        {
            Print,
            ExportJpeg
        }

        private readonly CheckedListBox clbItems = new CheckedListBox();

        public ItemChooser(string title, string instructions, IList<string> items)
        {
            Text = title;
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // One click toggles the tick instead of first only selecting the line.
            clbItems.CheckOnClick = true;
            clbItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            clbItems.SetBounds(8, 56, 344, 184);
            foreach (string item in items)
            {
                // Each item is added already ticked; equal strings stay separate items, told apart
                // only by position.
                clbItems.Items.Add(item, true);
            }
            var llAll = new LinkLabel { Text = "Select all", AutoSize = true, Location = new Point(8, 248), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            llAll.LinkClicked += (s, e) => SetAll(true);
            var llNone = new LinkLabel { Text = "Select none", AutoSize = true, Location = new Point(90, 248), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            llNone.LinkClicked += (s, e) => SetAll(false);
            var btnOk = new Button { Text = "OK", Bounds = new Rectangle(186, 284, 80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOk.Click += (s, e) =>
            {
                // With nothing ticked the message is shown and DialogResult stays unset, so the
                // dialog remains open.
                if (clbItems.CheckedIndices.Count == 0)
                {
                    MessageBox.Show(TextMessages.NoPagesSelected, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            var btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(272, 284, 80, 26), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            var lblInstructions = new Label { Text = instructions, Bounds = new Rectangle(8, 8, 344, 44) };
            Controls.AddRange(new Control[] { lblInstructions, clbItems, llAll, llNone, btnOk, btnCancel });
        }

        /// <summary>
        /// The positions of the ticked items, in list order.
        /// </summary>
        public List<int> CheckedIndexes
        {
            get
            {
                var result = new List<int>();
                // The indexes go into a new list, so the result outlives the dialog that
                // ChooseReportPages disposes.
                foreach (int index in clbItems.CheckedIndices)
                {
                    result.Add(index);
                }
                return result;
            }
        }

        /// <summary>
        /// Ticks or clears the item at a position.
        /// </summary>
        public void SetChecked(int index, bool value)
        {
            // The index must lie in 0 to item count minus 1, or CheckedListBox throws
            // ArgumentOutOfRangeException.
            clbItems.SetItemChecked(index, value);
        }

        private void SetAll(bool value)
        {
            for (int i = 0; i < clbItems.Items.Count; i++)
            {
                clbItems.SetItemChecked(i, value);
            }
        }

        /// <summary>
        /// Shows the pages of the report on the surface (numbered from 0, every page ticked) and
        /// returns the page numbers the user keeps; false when cancelled or the report has no pages.
        /// </summary>
        public static bool ChooseReportPages(ReportSurface surface, Action action, out List<int> pages)
        {
            pages = null;
            // No dialog is shown for a zero or negative page count, and pages stays null.
            if (surface.TotalPages <= 0) return false;
            var names = new List<string>();
            for (int page = 0; page < surface.TotalPages; page++)
            {
                string title = surface.GetPageTitle(page);
                // Page 0 titled Summary becomes "1. Summary"; a null title leaves just "1. ".
                names.Add(string.Format(CultureInfo.CurrentCulture, "{0}. {1}", page + 1, title ?? string.Empty));
            }
            // Any action other than Print, that is ExportJpeg, gets the export title and
            // instructions.
            using (var chooser = action == Action.Print
                ? new ItemChooser(TextMessages.Print, TextMessages.ChooseReportPagesToPrint, names)
                : new ItemChooser(TextMessages.Export, TextMessages.ChooseReportPagesToExport, names))
            {
                if (chooser.ShowDialog() != DialogResult.OK) return false;
                // Positions equal page numbers, so unticking the second of three pages gives [0,
                // 2].
                pages = chooser.CheckedIndexes;
                return true;
            }
        }
    }
}
