/*
 * Builds the two buttons in code inside a right-to-left flow panel, takes their texts from the
 * MainForm resource table, and exposes both buttons so the hosting form can handle or adjust them.
 */
using System.Windows.Forms;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// The OK and Cancel buttons at the bottom of a dialog, right-aligned. The form handles
    /// OKButton.Click; CancelButton closes the dialog with DialogResult.Cancel.
    /// </summary>
    public class OKCancelPanel : UserControl
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly Button _okButton = new Button();
        private readonly Button _cancelButton = new Button();

        public OKCancelPanel()
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            _okButton.Name = "OKButton";
            _okButton.Text = RsmText.GetString("OK");
            _cancelButton.Name = "CancelButton";
            _cancelButton.Text = RsmText.GetString("Cancel");
            // A button with a DialogResult closes a modal form with that result when clicked,
            // without any handler.
            _cancelButton.DialogResult = DialogResult.Cancel;
            flow.Controls.Add(_cancelButton);
            // In a right-to-left flow the first control added sits rightmost, so Cancel ends up to
            // the right of OK.
            flow.Controls.Add(_okButton);
            Controls.Add(flow);
            // The height fits one button row plus 12 pixels.
            Height = _okButton.Height + 12;
        }

        public Button OKButton { get { return _okButton; } }

        public Button CancelButton { get { return _cancelButton; } }

        public string OKButtonText
        {
            get { return _okButton.Text; }
            set { _okButton.Text = value; }
        }

        public bool CancelVisible
        {
            get { return _cancelButton.Visible; }
            set { _cancelButton.Visible = value; }
        }
    }
}
