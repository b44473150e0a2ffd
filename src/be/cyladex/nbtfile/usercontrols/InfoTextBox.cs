/*
 * Wraps an InternalInfoTextBox in a UserControl. Text, info text, password mode and foreground
 * colour all pass straight through to that inner box, so the outer control keeps no state of its
 * own besides the key-press callback. Key presses on the inner box are relayed to
 * KeyPressedAction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace be.cyladex.nbtfile.usercontrols
{
    [Designer(typeof(InfoTextBoxDesigner))]
    public partial class InfoTextBox : UserControl
    {

        /// <summary>
        /// Invoked on every key press of the inner box, with the inner box as sender rather than
        /// this control. If it is left null, key presses are ignored.
        /// </summary>
        public Action<Object, KeyPressEventArgs> KeyPressedAction { get; set; }

        public InfoTextBox()
        {
            InitializeComponent();
        }



        public bool UsePasswordChar
        {
            get { return internalInfoTextBox1.UsePasswordChar; }
            set { internalInfoTextBox1.UsePasswordChar = value; }
        }

        public string InfoText
        {
            get
            {
                return internalInfoTextBox1.InfoText;
            }
            set
            {
                internalInfoTextBox1.InfoText = value;
            }
        }


        /// <summary>
        /// Reads and writes the inner box's TextValue, not its Text property.
        /// </summary>
        public override string Text
        {
            get
            {
                return internalInfoTextBox1.TextValue;
            }
            set
            {
                internalInfoTextBox1.TextValue = value;
            }
        }

        public new int Height
        {
            get { return base.Height; }
            // Any assigned value is discarded and the height is set to 20.
            set { base.Height = 20; }
        }

        internal IComponent textBoxValue
        {
            get
            {
                return this.internalInfoTextBox1;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return internalInfoTextBox1.ForeColor;
            }
            set
            {
                internalInfoTextBox1.ForeColor = value;
            }
        }

        public void SetForeGroundColor(Color color)
        {
            internalInfoTextBox1.ForeColor = color;
        }

        private void internalInfoTextBox1_KeyPress(Object sender, KeyPressEventArgs e)
        {
            if (KeyPressedAction != null)
                KeyPressedAction.Invoke(sender, e);
        }
    }
}
