using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Represents the form in which the information about a TTAudioSource is shown.
    /// </summary>
    public partial class FormAudioSource : Form
    {
        #region Fields

        /// <summary>
        /// The audio source of which the Information was shown in the form, Null if no source was chosen.
        /// </summary>
        private TTAudioSource mSource;

        /// <summary>
        /// Resourcemanager bound to the IRSoft strings.
        /// </summary>
        ResourceManager RmTxt;

        /// <summary>
        /// Array of all the textboxes for preset values.
        /// </summary>
        TextBox[] presetValues;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor, sets the textboxes and the title of this form.
        /// </summary>
        /// <param name="s"></param>
        public FormAudioSource(TTAudioSource s)
        {
            InitializeComponent();//Designer

            // mSource is dereferenced by every SetPresetTextBox call, so a null source throws
            // during construction.
            mSource = s;

            //Resource manager
            RmTxt = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);

            //Fill in the values of the textboxes.
            SetPresetTextBox(txbPreset1, 1);
            SetPresetTextBox(txbPreset2, 2);
            SetPresetTextBox(txbPreset3, 3);
            SetPresetTextBox(txbPreset4, 4);
            SetPresetTextBox(txbPreset5, 5);
            SetPresetTextBox(txbPreset6, 6);
            SetPresetTextBox(txbPreset7, 7);
            SetPresetTextBox(txbPreset8, 8);
            SetPresetTextBox(txbPreset9, 9);
            // Preset 0 comes last, matching the order of the presetValues array below.
            SetPresetTextBox(txbPreset0, 0);

            //geef de presetwaarden in de array.
            presetValues = new TextBox[] {txbPreset1,txbPreset2,txbPreset3,txbPreset4,txbPreset5,
                                          txbPreset6,txbPreset7,txbPreset8,txbPreset9,txbPreset0};

            //aanvankelijk waren geen gegevens veranderd.
            DataChanged = false;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns or sets the information if the data in the form is changed.
        /// </summary>
        public bool DataChanged { get; private set; }

        #endregion Properties

        #region Private methods

        /// <summary>
        /// Sets the correct name in the preset textboxes.
        /// </summary>
        /// <param name="txbPreset"></param>
        /// <param name="nr"></param>
        private void SetPresetTextBox(TextBox txbPreset, int nr)
        {
            // Presets without a recorded code are locked so only recorded ones can be renamed.
            if (mSource.HasPresetCodeFor(nr))
                txbPreset.Text = mSource.GetPresetDisplayName(nr);
            else
            {
                // RmTxt must be created before these calls, so it stays above them in the
                // constructor.
                txbPreset.Text = RmTxt.GetString("NOT_RECORDED");
                txbPreset.Enabled = false;
            }
        }

        /// <summary>Change the custom preset names of AV-Infrared.</summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //kijk in de textboxen of er waarden veranderd zijn, 
            //    indien ja zet al de naam van de audiosource hierop.
            foreach (TextBox p in presetValues)
            {
                // The preset number comes from the designer Tag ("0" to "9"); a textbox without a
                // numeric Tag throws here.
                int nr = int.Parse(p.Tag.ToString());

                // Disabled, unrecorded presets are passed too and still carry the NOT_RECORDED
                // text; whether that name is accepted is left to TrySetPresetName.
                bool succes = mSource.TrySetPresetName(nr, p.Text);
                // One accepted name is enough to report a change; later failures never reset the
                // flag.
                if (succes)
                    DataChanged = true;//Data changed when at least one PresetName was changed.
            }

            // Close does not set a DialogResult here; callers read DataChanged to learn whether
            // anything was stored.
            this.Close();
        }

        #endregion Private methods
    }
}
