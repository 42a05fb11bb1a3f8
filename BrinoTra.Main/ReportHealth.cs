/*
 * Shows the health check entries in a two-column list and runs the fix of one selected entry. The
 * constructor builds the controls, then calls Fill, which copies and sorts the given entries,
 * rebuilds the rows and tags each row with its entry. FixSelected is reached by the Fix button, a
 * double-click or an outside caller. It passes the tagged entry's fix to the host, then refills
 * from the host's updated entries. The Fix button is enabled only while exactly one row is
 * selected, and each refill disables it again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.ReportHealth;

namespace BrinoTra.Main
{
    /// <summary>
    /// Report health form: lists the findings of the health check, worst first, and lets the
    /// user fix the chosen one; after a fix the list is checked again through the host.
    /// </summary>
    public class ReportHealth : Form
    {
        private readonly IBrinoTraHost host;
        private readonly ListView lvEntries = new ListView();
        private readonly Button btnFix = new Button();
        /// <summary>
        /// Fill assigns a fresh list here each time rather than editing this one in place.
        /// </summary>
        private List<HealthEntry> entries;

        public ReportHealth(List<HealthEntry> entries, MainForm host)
        {
            this.host = host;
            Text = "Report Health";
            ClientSize = new Size(560, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            lvEntries.View = View.Details;
            lvEntries.FullRowSelect = true;
            lvEntries.MultiSelect = false;
            lvEntries.HideSelection = false;
            lvEntries.Columns.Add("Type", 90);
            lvEntries.Columns.Add("Description", 440);
            lvEntries.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvEntries.SetBounds(8, 8, 544, 248);
            lvEntries.SelectedIndexChanged += (s, e) => btnFix.Enabled = lvEntries.SelectedIndices.Count == 1;
            lvEntries.DoubleClick += (s, e) => FixSelected();

            btnFix.Text = "Fix";
            btnFix.Enabled = false;
            btnFix.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnFix.SetBounds(386, 264, 80, 26);
            btnFix.Click += (s, e) => FixSelected();
            var btnClose = new Button { Text = "Close", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnClose.SetBounds(472, 264, 80, 26);
            btnClose.Click += (s, e) => Close();
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { lvEntries, btnFix, btnClose });

            Fill(entries);
        }

        /// <summary>
        /// The entries shown, worst first.
        /// </summary>
        public IList<HealthEntry> Entries
        {
            // The wrapper is over the list held now; a later Fill assigns a new list, so an
            // earlier wrapper keeps showing the old entries.
            get { return entries.AsReadOnly(); }
        }

        private void Fill(List<HealthEntry> newEntries)
        {
            entries = new List<HealthEntry>(newEntries);
            // Comparing b to a sorts by descending enum value. List.Sort is not stable, so entries
            // of the same type may not keep their input order.
            entries.Sort((a, b) => b.HealthEntryType.CompareTo(a.HealthEntryType));
            lvEntries.Items.Clear();
            foreach (HealthEntry entry in entries)
            {
                var item = new ListViewItem(new[] { entry.HealthEntryType.ToString(), entry.Description }) { Tag = entry };
                lvEntries.Items.Add(item);
            }
            // The rows are all new and none is selected, so Fix stays disabled until the user
            // picks one.
            btnFix.Enabled = false;
        }

        /// <summary>
        /// Runs the fix of the chosen entry, then checks the report again.
        /// </summary>
        public void FixSelected()
        {
            if (lvEntries.SelectedItems.Count != 1) return;
            var entry = (HealthEntry)lvEntries.SelectedItems[0].Tag;
            // If the fix disposed this form, the refill below is skipped.
            entry.Fix(host);
            if (!IsDisposed)
            {
                Fill(host.GetUpdatedHealthEntries());
            }
        }

        /// <summary>
        /// Chooses the entry at the given list position.
        /// </summary>
        public void Select(int index)
        {
            // An index outside the list throws. Setting Selected raises SelectedIndexChanged, so
            // Fix is enabled when exactly one row ends up selected.
            lvEntries.Items[index].Selected = true;
        }
    }
}
