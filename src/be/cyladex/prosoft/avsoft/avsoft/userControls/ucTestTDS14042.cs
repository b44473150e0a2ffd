using System.Windows.Forms;
using be.cyladex.prosoft.avsoft.avsoft.communication;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    /// <summary>
    /// Tester for codes learned and sent by the TDS14042 IR learner on the IR-soft serial port;
    /// tests go out on the flasher of the output being edited.
    /// </summary>
    public class ucTestTDS14042 : ucTest {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private Label lblFlasher = new Label();

        public ucTestTDS14042() {
            Communicator = new TDS14042Communicator();
            AddButton(lblFlasher, "", null);
            SetFlasherIndex(1);
        }

        public void SetFlasherIndex(int index) {
            ((TDS14042Communicator)Communicator).FlasherNumber = (byte)index;
            lblFlasher.Text = string.Format(RsmText.GetString("FlasherNr"), index);
        }
    }
}
