/*
 * Shows a list of news entries in a form with an embedded browser. The constructor builds one HTML
 * page from the entries and loads it into the browser. Navigation inside that browser is turned
 * off, so a click handler is attached to the document once it finishes loading, and it opens each
 * clicked link in a separate new window.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using BrinoTra.Plugin.Types;
using System.Drawing;

namespace BrinoTra.Types
{
    public class NewsDisplayer : Form
    {
        public NewsDisplayer(List<NewsInfo> niList)
        {
            this.InitializeComponent();
            StringBuilder HTML = new StringBuilder();

            HTML.Append("<html><body>");
            // The flag keeps the rule off the first entry, so three entries get two rules between
            // them. An empty list gives a page with an empty body.
            bool first = true;
            foreach(NewsInfo ni in niList)
            {
                if (!first)
                {
                    HTML.Append("<hr>");
                }
                HTML.Append("<p>");
                HTML.Append(ni.date.ToLongDateString() + " " + ni.date.ToLongTimeString() + " (Eastern Timezone)");
                HTML.Append("</p>");
                HTML.Append("<p>");
                // The news text is added as raw markup, so any anchors in it become clickable
                // links that hd_Click handles.
                HTML.Append(ni.news);
                first = false;
            }
            HTML.Append("</body></html>");
            // The page's Document can only be used once loading completes, so the click handler is
            // attached there rather than straight after setting DocumentText.
            this.newsWebBrowser.DocumentCompleted += delegate(object s, WebBrowserDocumentCompletedEventArgs ev)
            {
                HtmlDocument doc = this.newsWebBrowser.Document;
                if(doc != null)
                    doc.Click += new HtmlElementEventHandler(hd_Click);
            };
            this.newsWebBrowser.DocumentText = HTML.ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Layout is suspended while fonts scale, so controls are laid out once at the end.
            this.SuspendLayout();
            WinFormScaleFont.ScaleFont(this, this.Font);
            this.ResumeLayout();
        }

        void hd_Click(object sender, HtmlElementEventArgs e)
        {
            HtmlDocument doc = this.newsWebBrowser.Document;
            if (doc != null)
            {
                // The focused element is read from the document rather than from the event
                // arguments.
                HtmlElement MyElement = doc.ActiveElement;

                if (MyElement != null)
                {
                    string Name = MyElement.TagName;
                    switch (Name)
                    {
                        case "A":
                        case "a":
                            {
                                string Link = MyElement.GetAttribute("HREF");
                                WebBrowser wb = new WebBrowser();
                                wb.AllowNavigation = true;
                                wb.Visible = true;
                                wb.BringToFront();
                                Form f = new Form();
                                f.Size = new Size(780, 790);
                                f.BringToFront();
                                wb.Parent = f;
                                wb.Dock = DockStyle.Fill;

                                // The Uri constructor throws if the href is not a well-formed
                                // absolute URL.
                                wb.Url = new Uri(Link);
                                f.Show();
                            }
                            break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The browser is in Controls, so the base class disposes it.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewsDisplayer));
            this.newsWebBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            this.newsWebBrowser.AllowNavigation = false;
            this.newsWebBrowser.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.newsWebBrowser, "newsWebBrowser");
            this.newsWebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.newsWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.newsWebBrowser.Name = "newsWebBrowser";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.newsWebBrowser);
            this.Name = "NewsDisplayer";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser newsWebBrowser;

    }
}
