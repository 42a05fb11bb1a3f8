using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrinoTra.Types;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Main.Options
{
    /// <summary>
    /// The options dialog: a list of pages on the left, the chosen page on the right. OK saves
    /// every page into the user configuration and writes it; the page shown last is kept in
    /// LastPageName.
    /// </summary>
    public class Options2 : Form
    {
        private readonly ListBox lstPages = new ListBox();
        private readonly Panel panPage = new Panel();
        private readonly List<KeyValuePair<string, BaseOptionsControl>> pages = new List<KeyValuePair<string, BaseOptionsControl>>();
        private readonly List<string> titles = new List<string>();

        public Options2(MultiImageTraceReport report, string firstPage)
        {
            Text = "Options";
            ClientSize = new Size(640, 460);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            AddPage("general", "General", new GeneralOptions());
            AddPage("ideal", "Ideal Orientation", new IdealOptions());
            AddPage("company", "Company", new CompanyOptions(report));
            AddPage("fonts", "Fonts", new FontOptions());
            AddPage("interface", "Interface", new InterfaceOptions());
            AddPage("sunpath", "Sunpath", new SunpathOptions());
            AddPage("columns", "Column Appearance", new ColumnAppearance());
            AddPage("experimental", "Experimental", new ExperimentalOptions());

            lstPages.SetBounds(8, 8, 150, 404);
            lstPages.DataSource = titles;
            lstPages.SelectedIndexChanged += (s, e) => ShowPage(lstPages.SelectedIndex);
            panPage.SetBounds(166, 8, 466, 404);
            panPage.AutoScroll = true;

            var btnOk = new Button { Text = "OK", Bounds = new Rectangle(466, 424, 80, 26) };
            var btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(552, 424, 80, 26), DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lstPages, panPage, btnOk, btnCancel });

            int first = pages.FindIndex(p => string.Equals(p.Key, firstPage, StringComparison.OrdinalIgnoreCase));
            Load += (s, e) => lstPages.SelectedIndex = Math.Max(first, 0);
        }

        /// <summary>
        /// The name of the page shown last ("general", "company", ...).
        /// </summary>
        public string LastPageName { get; private set; }

        private void AddPage(string name, string title, BaseOptionsControl page)
        {
            page.Location = Point.Empty;
            page.Visible = false;
            panPage.Controls.Add(page);
            pages.Add(new KeyValuePair<string, BaseOptionsControl>(name, page));
            titles.Add(title);
        }

        private void ShowPage(int index)
        {
            if (index < 0) return;
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].Value.Visible = (i == index);
            }
            LastPageName = pages[index].Key;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            foreach (var page in pages)
            {
                if (page.Value.Save() != OptionsSaveResult.Ok)
                {
                    lstPages.SelectedIndex = pages.IndexOf(page);
                    return;
                }
            }
            UserConfiguration.GetSingleton().Save();
            DialogResult = DialogResult.OK;
        }
    }
}
