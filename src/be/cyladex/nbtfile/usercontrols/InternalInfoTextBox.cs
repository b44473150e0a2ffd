/*
 * A WinForms text box that shows a gray italic hint while its real value is empty, and shows the
 * real value in the normal font and color, optionally masked, once it has text. The real value is
 * kept in mText, apart from the displayed base.Text. Each property setter calls UpdateText, which
 * picks ShowInfoText or ShowRealText. Those two raise mSetEvent while they write base.Text, so the
 * TextChanged handler ignores its own echo. A designer class gives the outer InfoTextBox the inner
 * text box's baseline snap line in the forms designer.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel;
#region UsingDirectives
using System.Windows.Forms;
using System.Drawing;
#endregion
namespace be.cyladex.nbtfile.usercontrols
{
	internal class InfoTextBoxDesigner : ControlDesigner
	{
		public override System.Collections.IList SnapLines
		{
			get
			{
				System.Collections.IList lines = base.SnapLines;
				InfoTextBox ctl = this.Control as InfoTextBox;
				if(ctl == null) return lines;
				// A temporary designer is built for the inner text box only to read its snap
				// lines, and the using block disposes it.
				IDesigner designer = TypeDescriptor.CreateDesigner(ctl.textBoxValue, typeof(IDesigner));
				if(designer == null) return lines;
				designer.Initialize(ctl.textBoxValue);

				ControlDesigner cd;
				using(designer)
				{
					cd = designer as ControlDesigner;
					if(cd == null) return lines;

					foreach(SnapLine line in cd.SnapLines)
					{
						if(line.SnapLineType == SnapLineType.Baseline)
						{
							lines.Add(new SnapLine(SnapLineType.Baseline, line.Offset, line.Filter, line.Priority));
							// Only the first baseline is copied, so the outer control aligns on
							// the inner text's baseline.
							break;
						}
					}
				}

				return lines;
			}
		}
	}

	internal class InternalInfoTextBox : TextBox
	{
		private char mPassWordCharacter;

		private bool mSetEvent = false;
		private bool mUsePasswordChar = false;
		internal bool UsePasswordChar
		{
			get
			{
				return(mUsePasswordChar);
			}
			set
			{
				if(this.mUsePasswordChar != value)
				{
					this.mUsePasswordChar = value;
					UpdateText();
				}
			}
		}

		private string mText = "";
		public override string Text
		{
			get
			{
				// Returns the displayed text, which may be the hint; TextValue returns the real
				// value.
				return (base.Text);
			}
			set
			{
				if(value == null)
					value = "";
				// An empty trim array removes leading whitespace, so "  ab" is stored as "ab".
				value = value.TrimStart(new char[] {});
				if(!this.mText.Equals(value))
				{
					this.mText = value;
					UpdateText();
				}
			}
		}

		private string mInfoText = "";
		internal string InfoText
		{
			get
			{
				return(this.mInfoText);
			}
			set
			{
				if(value == null)
					value = "";
				value = value.TrimStart(new char[] {});
				if(!this.mInfoText.Equals(value))
				{
					this.mInfoText = value;
					UpdateText();
				}
			}
		}

		private Font mInfoFont;
		private Font mNormalFont;

		private Color mNormalForeColor;
		public override Color ForeColor
		{
			get
			{
				return (base.ForeColor);
			}
			set
			{
				// Only the normal color is stored here; ShowRealText applies it, so the hint keeps
				// its gray while it is shown.
				if(!mNormalForeColor.Equals(value))
				{
					mNormalForeColor = value;
					UpdateText();
				}
			}
		}

		internal string TextValue
		{
			get
			{
				return(this.mText);
			}
			set
			{
				Text = value;
			}
		}

		private Color mInfoColor;

		public InternalInfoTextBox()
		{
			DetermineSystemPasswordCharacter();
			mNormalFont = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Regular);
			mInfoFont = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Italic);
			mInfoColor = Color.Gray;
			this.ForeColor = base.ForeColor;
			Text = "";
			this.GotFocus += new System.EventHandler(InfoTextBox_GotFocus);
			this.LostFocus += new System.EventHandler(InfoTextBox_LostFocus);
			this.TextChanged += new System.EventHandler(InfoTextBox_TextChanged);
			this.PreviewKeyDown += new PreviewKeyDownEventHandler(InternalInfoTextBox_PreviewKeyDown);
		}

		private void DetermineSystemPasswordCharacter()
		{
			// While UseSystemPasswordChar is on, PasswordChar reports the system mask character;
			// it is captured and the mode is switched back off.
			this.UseSystemPasswordChar = true;
			mPassWordCharacter = this.PasswordChar;
			this.UseSystemPasswordChar = false;
		}

		private void InternalInfoTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			bool isBackSpaceKey = e.KeyCode == Keys.Back;
			// With an empty value the box displays the hint, so it is cleared before a key is
			// typed, which keeps the hint out of the new text.
			if(mText.Equals("") && !isBackSpaceKey)
				base.Text = "";
		}

		private void InfoTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if(mSetEvent)
				return;
			// this.Text reads the typed base.Text and passes it through the setter into mText;
			// whitespace-only input counts as empty and brings back the hint.
			if(this.Text.Trim().Equals(""))
			{
				Text = "";
			}
			else
			{
				Text = this.Text;
			}
		}

		private void InfoTextBox_LostFocus(object sender, System.EventArgs e)
		{
			if(this.mText.Equals(""))
			{
				ShowInfoText();
			}
		}

		private void InfoTextBox_GotFocus(object sender, System.EventArgs e)
		{
			// The real text is shown on focus even when empty, so the hint disappears while the
			// user edits.
			ShowRealText();
		}

		private void UpdateText()
		{
			if(mText.Equals(""))
			{
				ShowInfoText();
			}
			else
			{
				ShowRealText();
			}
		}

		private void ShowRealText()
		{
			this.PasswordChar = UsePasswordChar ? this.mPassWordCharacter : '\0';
			base.ForeColor = mNormalForeColor;
			base.Font = mNormalFont;
			mSetEvent = true;
			base.Text = mText;
			mSetEvent = false;
		}

		private void ShowInfoText()
		{
			this.PasswordChar = '\0';
			base.Font = mInfoFont;
			base.ForeColor = mInfoColor;
			mSetEvent = true;
			base.Text = mInfoText;
			mSetEvent = false;
		}
	}
}
