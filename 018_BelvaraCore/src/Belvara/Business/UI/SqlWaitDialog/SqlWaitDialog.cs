using System.Drawing;
using System.Windows.Forms;

namespace Belvara.Business.UI.SqlWaitDialog
{
    /// <summary>Tells the user that the program waits for the database server after a backup or restore.</summary>
    public class SqlWaitDialog : Form
    {
        public SqlWaitDialog()
        {
            Text = "Belvara";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 90);
            var progress = new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(20, 50), Size = new Size(320, 18) };
            Controls.Add(new Label { Text = Properties.Resources.SqlWaitDialog_Text, Location = new Point(20, 15), Size = new Size(320, 30) });
            Controls.Add(progress);
        }
    }
}
