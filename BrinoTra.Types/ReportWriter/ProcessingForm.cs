using System.Drawing;
using System.Windows.Forms;

namespace BrinoTra.Types.ReportWriter
{
    /// <summary>
    /// Small modeless window shown while long work runs on the UI thread: a message above a
    /// running progress bar.
    /// </summary>
    public class ProcessingForm : Form
    {
        private readonly Label _messageLabel;
        private readonly ProgressBar _progressBar;

        public ProcessingForm()
        {
            _messageLabel = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
            };
            _progressBar = new ProgressBar
            {
                Dock = DockStyle.Bottom,
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30,
            };

            SuspendLayout();
            Controls.Add(_messageLabel);
            Controls.Add(_progressBar);
            ClientSize = new Size(320, 90);
            Padding = new Padding(12);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = Application.ProductName;
            ResumeLayout(false);
        }

        public ProcessingForm(string message)
            : this()
        {
            Message = message;
        }

        /// <summary>
        /// The text shown; setting it repaints at once, since the caller keeps the UI thread busy.
        /// </summary>
        public string Message
        {
            get { return _messageLabel.Text; }
            set
            {
                _messageLabel.Text = value;
                _messageLabel.Refresh();
            }
        }
    }
}
