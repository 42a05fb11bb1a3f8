using System.Windows.Forms;

namespace BrinoTra.Main {
    public partial class ReportEditor : Form {
    }
}
