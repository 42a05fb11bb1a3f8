/*
 * Bundles what one trace wizard page needs: the CreateTracePage it belongs to, its Panel and
 * TabPage, and a callback that takes a PageDirection, exposed as OnPageShow. The constructor fixes
 * every value except CreateTracePage.
 */
using System.Windows.Forms;

namespace BrinoTra.Main.TraceWizard
{
    public class PageData
    {
        public delegate void PageShowDelegate(PageDirection pageDirection);
        private CreateTracePage createTracePage;
        private Panel panel;
        private PageShowDelegate pageShowDelegate;
        private TabPage tabPage;
        private string title;

        public PageData(CreateTracePage tracePage, Panel panel, TabPage tabPage, PageShowDelegate pageShowDelegate)
        {
            this.createTracePage = tracePage;
            // Title has no setter, so it stays this empty string for the object's whole life.
            this.title = string.Empty;
            this.panel = panel;
            this.tabPage = tabPage;
            this.pageShowDelegate = pageShowDelegate;
        }

        public string Title
        {
            get { return this.title; }
        }

        public Panel Panel
        {
            get { return this.panel; }
        }

        public TabPage TabPage
        {
            get { return this.tabPage; }
        }

        public PageShowDelegate OnPageShow
        {
            get { return pageShowDelegate; }
        }

        public CreateTracePage CreateTracePage
        {
            get { return this.createTracePage; }
            // This is the only setter, so CreateTracePage is the only value that can be replaced
            // after construction.
            set { this.createTracePage = value; }
        }
    }
}
