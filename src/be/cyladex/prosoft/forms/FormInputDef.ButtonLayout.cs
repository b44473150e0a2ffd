/*
 * Builds the clickable buttons that overlay an interface picture, choosing a layout from the Index
 * of the CmbObject selected in cmbInterfaces. Each branch asks MakeSwitchButtons,
 * MakeSensorButtons or MakeAudioButtons to fill mSwitchButtons, mSensorButtons or mAudioButtons,
 * then sets Text, Image, Location and size on elements by index. Some layouts are relative to
 * picInterface, some depend on InputInterface.Orientation, and models 48 and 62 also read page
 * names from an AURUS_OLED_Interface into the tab pages of tbcAurusOLED. Because elements are
 * indexed straight after creation, each Make call must come before any index into the same list.
 * btnCustomize, btnVertical, btnHorizontal and tbcAurusOLED are form controls that several
 * branches share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.interfaces;

namespace be.cyladex.prosoft.forms
{
    public partial class FormInputDef : Form
    {
        /// <summary>
        /// Picks one branch by reading the selected Index, and reads it again inside some branches
        /// to tell grouped models apart. Every Location and explicit Size set here passes through
        /// GetWidth and GetHeigth, except in the default branch. The Set…ButtonSize helpers are
        /// instead given raw numbers, so the two kinds of call take values in different forms.
        /// </summary>
        private void SetButtons()
    {
      // Holds back layout for the form while many child controls are created, moved and resized.
      // The ResumeLayout at the end applies it once, and every case ends in break and so reaches
      // that call.
      SuspendLayout();
      // Every call starts with the customize button and the OLED page tabs hidden and the earlier
      // buttons cleared. Each case only turns on what its model uses.
      this.btnCustomize.Visible = false;
      this.tbcAurusOLED.Visible = false;
      this.ClearButtons();
      // The selected item must be a CmbObject. If nothing is selected, the cast of a null item
      // yields null and reading Index throws.
      switch (((CmbObject) this.cmbInterfaces.SelectedItem).Index)
      {
        // Models 17 and 18 share one pair of columns at x 77 and 178, and models 19 and 20 a
        // narrower pair at 99 and 191. Within each pair of models only the vertical offset and the
        // numbering differ.
        case 17:
          // Every index used below must be lower than the count passed to MakeSwitchButtons. The
          // same applies to sensor and audio buttons.
          this.MakeSwitchButtons(8);
          // There are two columns 101 apart, with rows stepping 34 for buttons 25 high. The left
          // column starts 30 lower than the right one: button 0 is at y 89 and button 1 at y 59.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(178), this.GetHeigth(161));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(77), this.GetHeigth(191));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(178), this.GetHeigth(127));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(77), this.GetHeigth(157));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(178), this.GetHeigth(93));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(77), this.GetHeigth(123));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(178), this.GetHeigth(59));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(77), this.GetHeigth(89));
          // With 47-wide buttons, columns 101 apart leave 54 pixels between them, and the 34 row
          // step leaves 9 pixels for a height of 25.
          this.SetSwitchButtonSize(47, 25);
          break;
        case 18:
          this.MakeSwitchButtons(8);
          // The arguments 0 and 7 cover all eight buttons. The last argument is the only thing
          // that changes in these calls: 9 here, 17 in case 19 and 25 in case 20, stepping by
          // eight.
          this.SetButtonNumber(this.mSwitchButtons, 0, 7, 9);
          // This is the layout of case 17 shifted down by 132, with different numbering.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(178), this.GetHeigth(293));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(77), this.GetHeigth(323));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(178), this.GetHeigth(259));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(77), this.GetHeigth(289));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(178), this.GetHeigth(225));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(77), this.GetHeigth(255));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(178), this.GetHeigth(191));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(77), this.GetHeigth(221));
          this.SetSwitchButtonSize(47, 25);
          break;
        case 19:
          this.MakeSwitchButtons(8);
          this.SetButtonNumber(this.mSwitchButtons, 0, 7, 17);
          // This layout uses columns at 99 and 191 with a 30 step. Case 20 repeats it 120 lower.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(191), this.GetHeigth(166));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(99), this.GetHeigth(194));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(191), this.GetHeigth(136));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(99), this.GetHeigth(164));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(191), this.GetHeigth(106));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(99), this.GetHeigth(134));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(191), this.GetHeigth(76));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(99), this.GetHeigth(104));
          // The two columns are 92 apart, leaving 45 pixels for 47-wide buttons, and the 30 row
          // step leaves 5. The left column sits 28 lower than the right one: button 0 is at y 104
          // and button 1 at y 76.
          this.SetSwitchButtonSize(47, 25);
          break;
        case 20:
          this.MakeSwitchButtons(8);
          this.SetButtonNumber(this.mSwitchButtons, 0, 7, 25);
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(191), this.GetHeigth(286));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(99), this.GetHeigth(314));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(191), this.GetHeigth(256));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(99), this.GetHeigth(284));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(191), this.GetHeigth(226));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(99), this.GetHeigth(254));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(191), this.GetHeigth(196));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(99), this.GetHeigth(224));
          this.SetSwitchButtonSize(47, 25);
          break;
        case 55:
          this.MakeSwitchButtons(8);
          // This is one row stepping 26 for 25-wide buttons. Index 0 is rightmost at 251 and index
          // 7 leftmost at 69.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(69), this.GetHeigth(190));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(95), this.GetHeigth(190));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(121), this.GetHeigth(190));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(147), this.GetHeigth(190));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(173), this.GetHeigth(190));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(199), this.GetHeigth(190));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(225), this.GetHeigth(190));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(251), this.GetHeigth(190));
          // With 25 by 25 buttons the 26 step leaves a 1-pixel gap, so the row spans x 69 to 251 +
          // 25 = 276.
          this.SetSwitchButtonSize(25, 25);
          break;
        case 56:
          this.MakeSwitchButtons(8);
          this.SetButtonNumber(this.mSwitchButtons, 0, 7, 9);
          // Buttons 2 to 7 step 26 from x 4 to 134. Buttons 1 and 0 sit apart at 230 and 256,
          // leaving a gap between 160 and 230.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(4), this.GetHeigth(185));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(30), this.GetHeigth(185));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(56), this.GetHeigth(185));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(82), this.GetHeigth(185));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(108), this.GetHeigth(185));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(134), this.GetHeigth(185));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(230), this.GetHeigth(185));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(256), this.GetHeigth(185));
          // The buttons are 25 wide by 52 high, the same as in case 57. Inside each group the 26
          // step leaves a 1-pixel gap.
          this.SetSwitchButtonSize(25, 52);
          break;
        case 57:
          // Only four buttons are made, so 3 is the highest valid index and the upper bound given
          // to SetButtonNumber. Button 3 is leftmost at x 35 and button 0 rightmost at 113,
          // stepping 26 along a row at y 175, which is 10 higher than case 56.
          this.MakeSwitchButtons(4);
          this.SetButtonNumber(this.mSwitchButtons, 0, 3, 17);
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(35), this.GetHeigth(175));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(61), this.GetHeigth(175));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(87), this.GetHeigth(175));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(113), this.GetHeigth(175));
          this.SetSwitchButtonSize(25, 52);
          break;
        case 61:
          // SetButtonsForAURUS_1 does the whole layout for model 61, and nothing else in this case
          // touches the button lists.
          this.SetButtonsForAURUS_1();
          break;
        // Model 50 gets eight 32 by 32 switch buttons, one temperature sensor button and the
        // vertical and horizontal buttons. Orientation then chooses between two placements that
        // differ only for switch buttons 0 and 1.
        case 50:
          this.MakeSwitchButtons(8);
          this.MakeSensorButtons(1);
          this.SetSwitchButtonSize(32, 32);
          // In this method, btnVertical and btnHorizontal are turned on only by models 47, 48, 50
          // and 62.
          this.btnVertical.Visible = true;
          this.btnHorizontal.Visible = true;
          this.mSensorButtons[0].Size = new Size(this.GetWidth(32), this.GetHeigth(32));
          this.mSensorButtons[0].Text = "";
          // The explicit cast accepts an Image or null. Any other type of object returned here
          // throws InvalidCastException.
          this.mSensorButtons[0].Image = (Image) this.RsmPic.GetObject("TDS12021_temperature");
          // Only an Orientation of 0 takes this branch. The break inside it skips the layout that
          // follows, and any other value falls through to that layout.
          if (this.InputInterface.Orientation == (byte) 0)
          {
            // This column of six is spaced 34 apart for 32-high buttons, leaving a 2-pixel gap.
            // Worked out: Top+229, Top+195, Top+161, Top+127, Top+93, Top+59. Only buttons 0 and 1
            // differ between the two orientations.
            this.mSwitchButtons[7].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 64 + 4 + 1));
            this.mSwitchButtons[6].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 32 + 2 + 1));
            this.mSwitchButtons[5].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 1));
            this.mSwitchButtons[4].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 32 - 1));
            this.mSwitchButtons[3].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 64 - 2 - 1));
            this.mSwitchButtons[2].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 96 - 4 - 1));
            // Buttons 1 and 0 sit side by side, 62 apart at y 184, and their midpoint is x 150.
            // That is the x at which the other orientation stacks the same two buttons.
            this.mSwitchButtons[1].Location = new Point(this.GetWidth(181), this.GetHeigth(184));
            this.mSwitchButtons[0].Location = new Point(this.GetWidth(119), this.GetHeigth(184));
            // The sensor sits at Left + 160 − 83 − 32 − 24 = Left + 21 and Top + 160 + 83 − 32 =
            // Top + 211. Case 52 and case 59 use the same offsets.
            this.mSensorButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + 160 - 83 - 32 - 24), this.GetHeigth(this.picInterface.Top + 160 + 83 - 32));
            break;
          }
          // This layout matches the orientation-0 column. Buttons 0 and 1 are stacked at x 150, at
          // y 152 and 215, instead of sitting side by side at y 184.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 64 + 4 + 1));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 32 + 2 + 1));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 1));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 32 - 1));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 64 - 2 - 1));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 96 - 4 - 1));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(150), this.GetHeigth(215));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(150), this.GetHeigth(152));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + 160 - 83 - 32 - 24), this.GetHeigth(this.picInterface.Top + 160 + 83 - 32));
          break;
        // Model 52 takes the model-50 set, adds a light sensor and a sense button from
        // MakeAurusSenseBtn, and has no Orientation branch and no vertical or horizontal buttons.
        case 52:
          this.MakeSwitchButtons(8);
          this.MakeSensorButtons(2);
          this.SetSwitchButtonSize(32, 32);
          // MakeAurusSenseBtn is given values that have already passed through GetWidth and
          // GetHeigth, whereas SetSwitchButtonSize on the line above is given raw numbers.
          this.MakeAurusSenseBtn(this.GetWidth(147), this.GetHeigth(181), this.GetWidth(38), this.GetHeigth(38));
          this.mSensorButtons[0].Size = new Size(this.GetWidth(32), this.GetHeigth(32));
          this.mSensorButtons[0].Text = "";
          this.mSensorButtons[0].Image = (Image) this.RsmPic.GetObject("TDS12021_temperature");
          this.mSensorButtons[1].Size = new Size(this.GetWidth(32), this.GetHeigth(32));
          this.mSensorButtons[1].Text = "";
          this.mSensorButtons[1].Image = (Image) this.RsmPic.GetObject("TDS12025_light");
          // These offsets give Top+229, 195 and 161, then Top+128, 94 and 60. The upper three
          // carry no −1, so the 34 step shrinks to 33 between buttons 5 and 4.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 64 + 4 + 1));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 32 + 2 + 1));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 + 1));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 32));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 64 - 2));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 160 - 96 - 4));
          // Buttons 1 and 0 are 72 apart here instead of 62 as in case 50, but their midpoint is
          // again x 150.
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(186), this.GetHeigth(184));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(114), this.GetHeigth(184));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + 160 - 83 - 32 - 24), this.GetHeigth(this.picInterface.Top + 160 + 83 - 32));
          // The light sensor sits one button height plus 5 above the temperature sensor: Top + 211
          // − 37 = Top + 174.
          this.mSensorButtons[1].Location = new Point(this.GetWidth(this.picInterface.Left + 160 - 83 - 32 - 24), this.GetHeigth(this.picInterface.Top + 160 + 83 - 32 - 32 - 5));
          break;
        // Model 64 creates no switch buttons. It places only the light sensor and an 80 by 80
        // sense button.
        case 64:
          this.MakeSensorButtons(1);
          this.mSensorButtons[0].Size = new Size(this.GetWidth(32), this.GetHeigth(32));
          this.mSensorButtons[0].Text = "";
          this.mSensorButtons[0].Image = (Image) this.RsmPic.GetObject("TDS12025_light");
          this.SetSwitchButtonSize(32, 32);
          this.MakeAurusSenseBtn(this.GetWidth(125), this.GetHeigth(155), this.GetWidth(80), this.GetHeigth(80));
          // Integer arithmetic places the sensor at nine tenths of the picture width and three
          // sevenths of its height. A 320 by 350 picture, for example, gives Left + 288 and Top +
          // 150.
          this.mSensorButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + this.picInterface.Width * 18 / 20), this.GetHeigth(this.picInterface.Top + this.picInterface.Height * 3 / 7));
          break;
        case 53:
          // SetButtonsForAURUS_4_S is shared with model 54, which only adds the customize button
          // after it, so a change inside that helper affects both models.
          this.SetButtonsForAURUS_4_S();
          break;
        case 81:
          // SetButtonsForAURUS_6 is shared with model 82 in the same way, so changing it moves the
          // buttons of both models.
          this.SetButtonsForAURUS_6();
          break;
        case 54:
          this.SetButtonsForAURUS_4_S();
          // Model 54 uses the layout of 53 and adds the customize button at y 292.
          this.btnCustomize.Visible = true;
          // At 154 by 32, this customize button has the same size as in cases 82 and 51 and in the
          // orientation-0 layout of 48 and 62.
          this.btnCustomize.Size = new Size(this.GetWidth(154), this.GetHeigth(32));
          this.btnCustomize.Location = new Point(this.GetWidth(89), this.GetHeigth(292));
          break;
        case 82:
          this.SetButtonsForAURUS_6();
          // Model 82 uses the layout of 81 and adds the customize button at y 322.
          this.btnCustomize.Visible = true;
          this.btnCustomize.Size = new Size(this.GetWidth(154), this.GetHeigth(32));
          this.btnCustomize.Location = new Point(this.GetWidth(89), this.GetHeigth(322));
          break;
        // Model 47 has the same set-up as model 50, but here only buttons 4 to 7 and the sensor
        // move with Orientation. Buttons 0 to 3 keep the same 2 by 2 grid in both layouts.
        case 47:
          this.MakeSwitchButtons(8);
          this.MakeSensorButtons(1);
          this.SetSwitchButtonSize(32, 32);
          this.btnVertical.Visible = true;
          this.btnHorizontal.Visible = true;
          this.mSensorButtons[0].Size = new Size(this.GetWidth(32), this.GetHeigth(32));
          this.mSensorButtons[0].Text = "";
          this.mSensorButtons[0].Image = (Image) this.RsmPic.GetObject("TDS12021_temperature");
          // As in case 50, only an Orientation of 0 takes this branch, and its break skips the
          // horizontal layout that follows.
          if (this.InputInterface.Orientation == (byte) 0)
          {
            // The four upper buttons form a column at x Left+267, 34 apart: Top+142, 108, 74, 40.
            // The sensor goes to Left + 21 and Top + 248.
            this.mSwitchButtons[7].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 142));
            this.mSwitchButtons[6].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 108));
            this.mSwitchButtons[5].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 74));
            this.mSwitchButtons[4].Location = new Point(this.GetWidth(this.picInterface.Left + 267), this.GetHeigth(this.picInterface.Top + 40));
            // Buttons 0 to 3 form a 2 by 2 grid: x 112 and 189 are 77 apart, and y 144 and 222 are
            // 78 apart. The horizontal branch repeats these four lines unchanged.
            this.mSwitchButtons[3].Location = new Point(this.GetWidth(189), this.GetHeigth(222));
            this.mSwitchButtons[2].Location = new Point(this.GetWidth(112), this.GetHeigth(222));
            this.mSwitchButtons[1].Location = new Point(this.GetWidth(189), this.GetHeigth(144));
            this.mSwitchButtons[0].Location = new Point(this.GetWidth(112), this.GetHeigth(144));
            this.mSensorButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + 160 - 83 - 32 - 24), this.GetHeigth(this.picInterface.Top + 280 - 32));
            break;
          }
          // In this orientation the same four buttons form a row at Top + 21. Their x values are
          // Left+248, 214, 180 and 146, again 34 apart. The sensor moves to the right edge at Left
          // + 248 and Top + 267.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(this.picInterface.Left + 280 - 32), this.GetHeigth(this.picInterface.Top + 160 - 83 - 32 - 24));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(this.picInterface.Left + 280 - 64 - 2), this.GetHeigth(this.picInterface.Top + 160 - 83 - 32 - 24));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(this.picInterface.Left + 280 - 96 - 4), this.GetHeigth(this.picInterface.Top + 160 - 83 - 32 - 24));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(this.picInterface.Left + 280 - 128 - 6), this.GetHeigth(this.picInterface.Top + 160 - 83 - 32 - 24));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(189), this.GetHeigth(222));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(112), this.GetHeigth(222));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(189), this.GetHeigth(144));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(112), this.GetHeigth(144));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + 280 - 32), this.GetHeigth(this.picInterface.Top + 267));
          break;
        // Models 48 and 62 share one layout. Both need InputInterface to be an
        // AURUS_OLED_Interface when the tab titles are read further down.
        case 48:
        case 62:
          this.tbcAurusOLED.Visible = true;
          // Four groups of eight buttons are created, and every group gets the same eight
          // positions. Button 8·i + k always lands where button k does, for any i from 0 to 3.
          this.MakeSwitchButtons(32);
          this.MakeSensorButtons(1);
          this.SetSwitchButtonSize(32, 32);
          // Labels repeat 1 to 8 in every group. For example, index 13 gives 13 % 8 + 1 = 6.
          for (int i = 0; i < 32; ++i)
            this.mSwitchButtons[i].Text = (i % 8 + 1).ToString();
          this.mSensorButtons[0].Size = new Size(this.GetWidth(32), this.GetHeigth(32));
          this.btnVertical.Visible = true;
          this.btnHorizontal.Visible = true;
          this.mSensorButtons[0].Text = "";
          this.mSensorButtons[0].Image = (Image) this.RsmPic.GetObject("TDS12021_temperature");
          // btnCustomize is turned on for both orientations. Only its size and location depend on
          // Orientation below.
          this.btnCustomize.Visible = true;
          // Orientation 0 uses two columns at x 103 and 197 with rows 43 apart (119, 162, 205,
          // 248). Any other value uses four columns 44 apart (85, 129, 173, 217) on two rows at y
          // 136 and 231. The customize button and the sensor button move along with the grid.
          if (this.InputInterface.Orientation == (byte) 0)
          {
            // As i runs from 0 to 3, the indices 8·i + 0 to 8·i + 7 cover 0 to 31, so exactly the
            // 32 buttons made above are needed. With 32-wide buttons, columns 94 apart leave 62
            // pixels, and rows 43 apart leave 11.
            for (int i = 0; i < 4; ++i)
            {
              this.mSwitchButtons[8 * i + 7].Location = new Point(this.GetWidth(197), this.GetHeigth(248));
              this.mSwitchButtons[8 * i + 6].Location = new Point(this.GetWidth(103), this.GetHeigth(248));
              this.mSwitchButtons[8 * i + 5].Location = new Point(this.GetWidth(197), this.GetHeigth(205));
              this.mSwitchButtons[8 * i + 4].Location = new Point(this.GetWidth(103), this.GetHeigth(205));
              this.mSwitchButtons[8 * i + 3].Location = new Point(this.GetWidth(197), this.GetHeigth(162));
              this.mSwitchButtons[8 * i + 2].Location = new Point(this.GetWidth(103), this.GetHeigth(162));
              this.mSwitchButtons[8 * i + 1].Location = new Point(this.GetWidth(197), this.GetHeigth(119));
              this.mSwitchButtons[8 * i + 0].Location = new Point(this.GetWidth(103), this.GetHeigth(119));
            }
            // The sensor and the customize button share y 322. The sensor's right edge at 20 + 32
            // = 52 stays left of the button's start at x 89.
            this.mSensorButtons[0].Location = new Point(this.GetWidth(20), this.GetHeigth(322));
            this.btnCustomize.Size = new Size(this.GetWidth(154), this.GetHeigth(32));
            this.btnCustomize.Location = new Point(this.GetWidth(89), this.GetHeigth(322));
          }
          else
          {
            for (int i = 0; i < 4; ++i)
            {
              this.mSwitchButtons[8 * i + 7].Location = new Point(this.GetWidth(217), this.GetHeigth(231));
              this.mSwitchButtons[8 * i + 6].Location = new Point(this.GetWidth(173), this.GetHeigth(231));
              this.mSwitchButtons[8 * i + 5].Location = new Point(this.GetWidth(129), this.GetHeigth(231));
              this.mSwitchButtons[8 * i + 4].Location = new Point(this.GetWidth(85), this.GetHeigth(231));
              this.mSwitchButtons[8 * i + 3].Location = new Point(this.GetWidth(217), this.GetHeigth(136));
              this.mSwitchButtons[8 * i + 2].Location = new Point(this.GetWidth(173), this.GetHeigth(136));
              this.mSwitchButtons[8 * i + 1].Location = new Point(this.GetWidth(129), this.GetHeigth(136));
              this.mSwitchButtons[8 * i + 0].Location = new Point(this.GetWidth(85), this.GetHeigth(136));
            }
            // The sensor at x 258 sits right of the last column, which ends at 217 + 32 = 249. The
            // customize button spans y 179 to 219, between the upper row that ends at 136 + 32 =
            // 168 and the lower row that starts at 231.
            this.mSensorButtons[0].Location = new Point(this.GetWidth(258), this.GetHeigth(300));
            this.btnCustomize.Size = new Size(this.GetWidth(146), this.GetHeigth(40));
            this.btnCustomize.Location = new Point(this.GetWidth(95), this.GetHeigth(179));
          }
          // This runs for both 48 and 62 and casts InputInterface to AURUS_OLED_Interface.
          // mOledTable.mPages must hold at least as many entries as there are tab pages, otherwise
          // the index throws.
          for (int i = 0; i < this.tbcAurusOLED.TabPages.Count; ++i)
            this.tbcAurusOLED.TabPages[i].Text = ((AURUS_OLED_Interface) this.InputInterface).mOledTable.mPages[i].mName;
          // The handler is called directly with a null sender and null event arguments, so it must
          // not dereference either.
          this.tbcAurusOLED_SelectedIndexChanged(null, null);
          break;
        case 8:
          this.MakeSwitchButtons(8);
          // Model 8 passes 0 and 7 to SetButtonImage. Cases 5 and 26 pass 3 and 7, case 16 passes
          // 0 and 4, and case 6 passes 0 and 5.
          this.SetButtonImage(this.mSwitchButtons, 0, 7, (Image) this.RsmPic.GetObject("toetsled"));
          // With 30 by 42 buttons, the grid below leaves 6 pixels between columns and 5 between
          // rows.
          this.SetSwitchButtonSize(30, 42);
          // The grid has three columns at x 114, 150 and 186, 36 apart, and rows at 142, 189 and
          // 236, 47 apart. The bottom row holds only buttons 6 and 7, in the outer columns, and
          // leaves the middle slot empty.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(186), this.GetHeigth(236));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(114), this.GetHeigth(236));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(186), this.GetHeigth(189));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(150), this.GetHeigth(189));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(114), this.GetHeigth(189));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(186), this.GetHeigth(142));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(150), this.GetHeigth(142));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(114), this.GetHeigth(142));
          break;
        case 5:
          this.MakeSwitchButtons(8);
          this.SetButtonImage(this.mSwitchButtons, 3, 7, (Image) this.RsmPic.GetObject("toetsled"));
          this.SetSwitchButtonSize(30, 42);
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(186), this.GetHeigth(235));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(114), this.GetHeigth(235));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(186), this.GetHeigth(188));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(150), this.GetHeigth(188));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(114), this.GetHeigth(188));
          // Buttons 0 to 2 form a separate column at x 40, 47 apart. Buttons 3 to 7 keep the grid
          // of case 8, moved up by one.
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(40), this.GetHeigth(235));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(40), this.GetHeigth(188));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(40), this.GetHeigth(141));
          // The customize button takes the top row that buttons 0 to 2 left free. It spans y 137
          // to 172, above the grid row at 188, and x 98 to 238, clear of the column at 40 to 70.
          this.btnCustomize.Visible = true;
          this.btnCustomize.Size = new Size(this.GetWidth(140), this.GetHeigth(35));
          this.btnCustomize.Location = new Point(this.GetWidth(98), this.GetHeigth(137));
          break;
        case 51:
          this.MakeSwitchButtons(8);
          // The rows at 157, 179, 201 and 223 step 22. The second and fourth rows start 14 further
          // right, at 119 and 176 against 105 and 162. For 51 by 21 buttons, columns 57 apart
          // leave 6 pixels and rows leave 1.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(176), this.GetHeigth(223));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(119), this.GetHeigth(223));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(162), this.GetHeigth(201));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(105), this.GetHeigth(201));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(176), this.GetHeigth(179));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(119), this.GetHeigth(179));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(162), this.GetHeigth(157));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(105), this.GetHeigth(157));
          this.SetSwitchButtonSize(51, 21);
          // The customize button sits at y 300, below the last row of switches, which ends at 223
          // + 21 = 244.
          this.btnCustomize.Visible = true;
          this.btnCustomize.Size = new Size(this.GetWidth(154), this.GetHeigth(32));
          this.btnCustomize.Location = new Point(this.GetWidth(89), this.GetHeigth(300));
          break;
        // No switch buttons are made for this model, and the customize button stays hidden.
        case 260:
          this.MakeSwitchButtons(0);
          this.btnCustomize.Visible = false;
          break;
        case 43:
          this.MakeSwitchButtons(8);
          // Model 43 has four columns 33 apart, from x 74 to 173, on two rows 58 apart. With
          // 32-wide buttons, neighbours are 1 pixel apart.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(173), this.GetHeigth(219));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(140), this.GetHeigth(219));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(107), this.GetHeigth(219));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(74), this.GetHeigth(219));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(173), this.GetHeigth(161));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(140), this.GetHeigth(161));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(107), this.GetHeigth(161));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(74), this.GetHeigth(161));
          this.SetSwitchButtonSize(32, 19);
          // The customize button fits between the two rows. The upper row ends at 161 + 19 = 180,
          // and the button spans 182 to 217, 2 pixels short of the lower row at 219.
          this.btnCustomize.Visible = true;
          this.btnCustomize.Size = new Size(this.GetWidth(130), this.GetHeigth(35));
          this.btnCustomize.Location = new Point(this.GetWidth(75), this.GetHeigth(182));
          break;
        case 16:
          this.MakeSwitchButtons(8);
          this.SetButtonImage(this.mSwitchButtons, 0, 4, (Image) this.RsmPic.GetObject("toetsled"));
          // Buttons 42 high at y 156 end at 198, leaving 2 pixels before the row at 200.
          this.SetSwitchButtonSize(32, 42);
          // Buttons 5 to 7 form their own row at y 300, 43 apart, and get no image because
          // SetButtonImage covers only 0 to 4. Above them, 0 to 2 sit at y 156, 46 apart, and 3
          // and 4 at y 200 take only the outer columns.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(268), this.GetHeigth(300));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(225), this.GetHeigth(300));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(182), this.GetHeigth(300));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(198), this.GetHeigth(200));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(106), this.GetHeigth(200));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(198), this.GetHeigth(156));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(152), this.GetHeigth(156));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(106), this.GetHeigth(156));
          break;
        case 26:
          this.MakeSwitchButtons(8);
          this.SetButtonImage(this.mSwitchButtons, 3, 7, (Image) this.RsmPic.GetObject("toetsled"));
          this.SetSwitchButtonSize(32, 44);
          // Buttons 3 to 7, which carry the image, form a grid at x 188, 240 and 290 with rows at
          // 152 and 203. Buttons 0 to 2 stand apart in a row at the top, y 50, 43 apart.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(290), this.GetHeigth(203));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(188), this.GetHeigth(203));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(290), this.GetHeigth(152));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(240), this.GetHeigth(152));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(188), this.GetHeigth(152));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(116), this.GetHeigth(50));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(73), this.GetHeigth(50));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(30), this.GetHeigth(50));
          // The customize button spans x 6 to 146 and y 178 to 219, left of the grid, which starts
          // at x 188.
          this.btnCustomize.Visible = true;
          this.btnCustomize.Size = new Size(this.GetWidth(140), this.GetHeigth(41));
          this.btnCustomize.Location = new Point(this.GetWidth(6), this.GetHeigth(178));
          break;
        case 1:
          this.MakeSwitchButtons(8);
          this.SetSwitchButtonSize(35, 35);
          // There are two columns 48 apart and four rows 50 apart, which leaves 13 and 15 pixels
          // around 35 by 35 buttons. Even indices sit in the left column at 125, odd ones in the
          // right column at 173.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(173), this.GetHeigth(227));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(125), this.GetHeigth(227));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(173), this.GetHeigth(177));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(125), this.GetHeigth(177));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(173), this.GetHeigth(127));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(125), this.GetHeigth(127));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(173), this.GetHeigth(77));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(125), this.GetHeigth(77));
          break;
        case 38:
          this.MakeSwitchButtons(8);
          this.SetSwitchButtonSize(42, 23);
          // The columns at 75, 119 and 163 step 44, and the rows at 161, 188 and 215 step 27. As
          // in case 8, the bottom row holds only buttons 6 and 7, in the outer columns.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(163), this.GetHeigth(215));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(75), this.GetHeigth(215));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(163), this.GetHeigth(188));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(119), this.GetHeigth(188));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(75), this.GetHeigth(188));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(163), this.GetHeigth(161));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(119), this.GetHeigth(161));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(75), this.GetHeigth(161));
          break;
        case 39:
          this.MakeSwitchButtons(8);
          // Cases 39 and 44 differ only in the left column: x 211 here and 206 in case 44. With
          // 35-wide buttons, the right column at 248 leaves 2 pixels here and 7 there. Rows 20
          // apart leave 1 pixel for a height of 19.
          this.SetButtonNumber(this.mSwitchButtons, 0, 7, 9);
          this.SetSwitchButtonSize(35, 19);
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(248), this.GetHeigth(220));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(211), this.GetHeigth(220));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(248), this.GetHeigth(200));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(211), this.GetHeigth(200));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(248), this.GetHeigth(180));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(211), this.GetHeigth(180));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(248), this.GetHeigth(160));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(211), this.GetHeigth(160));
          break;
        case 44:
          this.MakeSwitchButtons(8);
          this.SetButtonNumber(this.mSwitchButtons, 0, 7, 9);
          this.SetSwitchButtonSize(35, 19);
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(248), this.GetHeigth(220));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(206), this.GetHeigth(220));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(248), this.GetHeigth(200));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(206), this.GetHeigth(200));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(248), this.GetHeigth(180));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(206), this.GetHeigth(180));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(248), this.GetHeigth(160));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(206), this.GetHeigth(160));
          break;
        case 6:
          this.MakeSwitchButtons(8);
          this.SetButtonImage(this.mSwitchButtons, 0, 5, (Image) this.RsmPic.GetObject("toetsled"));
          // Buttons 0 to 2 and 3 to 5 form two groups of three at y 178, 28 apart within each
          // group, which leaves 2 pixels for 26-wide buttons. Only these six get the image.
          // Buttons 6 and 7 sit lower, at y 302, 32 apart.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(274), this.GetHeigth(302));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(242), this.GetHeigth(302));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(240), this.GetHeigth(178));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(212), this.GetHeigth(178));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(184), this.GetHeigth(178));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(114), this.GetHeigth(178));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(86), this.GetHeigth(178));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(58), this.GetHeigth(178));
          this.SetSwitchButtonSize(26, 38);
          break;
        case 29:
        case 32:
        case 33:
          // All three models share the customize button and the grid for buttons 1 to 7. The
          // selected Index is read again below to tell them apart.
          this.MakeSwitchButtons(8);
          this.btnCustomize.Visible = true;
          this.btnCustomize.Size = new Size(this.GetWidth(159), this.GetHeigth(41));
          this.btnCustomize.Location = new Point(this.GetWidth(146), this.GetHeigth(258));
          // This call comes before button 0's own size is set, so for models 29 and 32 that later
          // assignment is the last one for button 0.
          this.SetSwitchButtonSize(18, 18);
          // For 29 and 32, button 0 is 26 wide instead of 18. For 33 no separate size is given for
          // it.
          if (((CmbObject) this.cmbInterfaces.SelectedItem).Index != 33)
            this.mSwitchButtons[0].Size = new Size(this.GetWidth(26), this.GetHeigth(18));
          // Only button 0 moves between these three models. Buttons 1 to 7 share one grid with
          // columns at 42, 67 and 92 and rows at 280, 303 and 326.
          if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 32)
            this.mSwitchButtons[0].Location = new Point(this.GetWidth(124), this.GetHeigth(146));
          else if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 29)
            this.mSwitchButtons[0].Location = new Point(this.GetWidth(84), this.GetHeigth(120));
          else
            this.mSwitchButtons[0].Location = new Point(this.GetWidth(42), this.GetHeigth(280));
          // For model 33, button 0 at (42, 280) completes the top row of the grid, next to button
          // 1 at 67 and button 2 at 92.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(92), this.GetHeigth(326));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(42), this.GetHeigth(326));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(92), this.GetHeigth(303));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(67), this.GetHeigth(303));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(42), this.GetHeigth(303));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(92), this.GetHeigth(280));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(67), this.GetHeigth(280));
          break;
        case 25:
        case 35:
          this.MakeSwitchButtons(1);
          // This label comes from the RsmInt resources. The labels in case 264 are literals.
          this.mSwitchButtons[0].Text = this.RsmInt.GetString("DoorFunction");
          // The x is relative to picInterface.Left while the y is fixed at 186, so moving the
          // picture shifts this button only sideways.
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + 70), this.GetHeigth(186));
          // At 180 wide, the bar starting at Left + 70 reaches Left + 250.
          this.SetSwitchButtonSize(180, 25);
          break;
        case 13:
          this.MakeSwitchButtons(8);
          // The columns at 172, 202 and 232 step 30, and the rows at 204, 244 and 284 step 40,
          // giving gaps of 4 and 2 around 26 by 38 buttons. Unlike case 8, the two bottom buttons
          // take the left and middle columns.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(202), this.GetHeigth(284));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(172), this.GetHeigth(284));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(232), this.GetHeigth(244));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(202), this.GetHeigth(244));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(172), this.GetHeigth(244));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(232), this.GetHeigth(204));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(202), this.GetHeigth(204));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(172), this.GetHeigth(204));
          this.SetSwitchButtonSize(26, 38);
          break;
        case 24:
          this.MakeSwitchButtons(8);
          // This is one row at y 65, stepping 36 from x 22 to 274, with index 0 leftmost. Case 42
          // uses the same x values for its sensor row at y 325.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(274), this.GetHeigth(65));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(238), this.GetHeigth(65));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(202), this.GetHeigth(65));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(166), this.GetHeigth(65));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(130), this.GetHeigth(65));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(94), this.GetHeigth(65));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(58), this.GetHeigth(65));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(22), this.GetHeigth(65));
          this.SetSwitchButtonSize(34, 24);
          break;
        // These models get no buttons at all. Listing them here keeps them away from the default
        // case, which would create eight switch buttons.
        case 45:
        case 49:
        case 241:
        case 256:
          break;
        case 58:
          this.MakeSensorButtons(2);
          // Sensor 0 sits to the right of sensor 1.
          this.mSensorButtons[0].Location = new Point(this.GetWidth(227), this.GetHeigth(95));
          this.mSensorButtons[1].Location = new Point(this.GetWidth(201), this.GetHeigth(95));
          // As with SetSwitchButtonSize, SetSenorButtonSize is given raw numbers. With 18-wide
          // buttons, the 26 step leaves 8 pixels between the two.
          this.SetSenorButtonSize(18, 24);
          break;
        case 21:
          this.MakeSensorButtons(2);
          // The two sensors are 66 apart at y 86, which leaves 28 pixels for a width of 38. Index
          // 0 is on the left, the reverse of case 58.
          this.mSensorButtons[1].Location = new Point(this.GetWidth(224), this.GetHeigth(86));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(158), this.GetHeigth(86));
          this.SetSenorButtonSize(38, 20);
          break;
        case 11:
        case 12:
          // Model 12 gets four sensor buttons and 11 gets eight. The guard below has to match
          // these counts, because indices 4 to 7 exist only for 11.
          if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 12)
            this.MakeSensorButtons(4);
          else
            this.MakeSensorButtons(8);
          if (((CmbObject) this.cmbInterfaces.SelectedItem).Index != 12)
          {
            this.mSensorButtons[4].Location = new Point(this.GetWidth(244), this.GetHeigth(310));
            this.mSensorButtons[5].Location = new Point(this.GetWidth(244), this.GetHeigth(272));
            this.mSensorButtons[6].Location = new Point(this.GetWidth(244), this.GetHeigth(234));
            this.mSensorButtons[7].Location = new Point(this.GetWidth(244), this.GetHeigth(196));
          }
          // Buttons 0 to 3 form the left column at x 62 and 4 to 7 the right column at x 244. Both
          // columns are 38 apart but run in opposite directions: 0 is at the top on the left,
          // while 4 is at the bottom on the right.
          this.mSensorButtons[3].Location = new Point(this.GetWidth(62), this.GetHeigth(310));
          this.mSensorButtons[2].Location = new Point(this.GetWidth(62), this.GetHeigth(272));
          this.mSensorButtons[1].Location = new Point(this.GetWidth(62), this.GetHeigth(234));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(62), this.GetHeigth(196));
          // With 22 by 34 buttons, the 38 step leaves 4 pixels between rows in both columns.
          this.SetSenorButtonSize(22, 34);
          break;
        case 59:
          this.MakeSensorButtons(1);
          // Only size and location are set here, with no image or text, unlike the temperature
          // sensor of cases 50 and 52.
          this.mSensorButtons[0].Size = new Size(this.GetWidth(32), this.GetHeigth(32));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(this.picInterface.Left + 160 - 83 - 32 - 24), this.GetHeigth(this.picInterface.Top + 160 + 83 - 32));
          break;
        case 246:
        case 247:
          this.MakeSensorButtons(8);
          // Buttons 4 to 7 run left to right along the top at y 75, and 0 to 3 along the bottom at
          // y 302. Both rows step 15 for a width of 15.
          this.mSensorButtons[4].Location = new Point(this.GetWidth(173), this.GetHeigth(75));
          this.mSensorButtons[5].Location = new Point(this.GetWidth(188), this.GetHeigth(75));
          this.mSensorButtons[6].Location = new Point(this.GetWidth(203), this.GetHeigth(75));
          this.mSensorButtons[7].Location = new Point(this.GetWidth(218), this.GetHeigth(75));
          // The bottom row starts 3 pixels further left than the top one, at x 170 against 173,
          // and is listed from index 3 down.
          this.mSensorButtons[3].Location = new Point(this.GetWidth(215), this.GetHeigth(302));
          this.mSensorButtons[2].Location = new Point(this.GetWidth(200), this.GetHeigth(302));
          this.mSensorButtons[1].Location = new Point(this.GetWidth(185), this.GetHeigth(302));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(170), this.GetHeigth(302));
          this.SetSenorButtonSize(15, 25);
          break;
        case 258:
          this.MakeSensorButtons(8);
          // This is one row at y 275 from x 100 to 205. The 15 step equals the width, so the
          // buttons touch, and index 0 is leftmost.
          this.mSensorButtons[7].Location = new Point(this.GetWidth(205), this.GetHeigth(275));
          this.mSensorButtons[6].Location = new Point(this.GetWidth(190), this.GetHeigth(275));
          this.mSensorButtons[5].Location = new Point(this.GetWidth(175), this.GetHeigth(275));
          this.mSensorButtons[4].Location = new Point(this.GetWidth(160), this.GetHeigth(275));
          this.mSensorButtons[3].Location = new Point(this.GetWidth(145), this.GetHeigth(275));
          this.mSensorButtons[2].Location = new Point(this.GetWidth(130), this.GetHeigth(275));
          this.mSensorButtons[1].Location = new Point(this.GetWidth(115), this.GetHeigth(275));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(100), this.GetHeigth(275));
          this.SetSenorButtonSize(15, 25);
          break;
        case 42:
          this.MakeSensorButtons(8);
          // These are the x values of case 24's switch row, here at y 325 with 34 by 22 buttons.
          this.mSensorButtons[7].Location = new Point(this.GetWidth(274), this.GetHeigth(325));
          this.mSensorButtons[6].Location = new Point(this.GetWidth(238), this.GetHeigth(325));
          this.mSensorButtons[5].Location = new Point(this.GetWidth(202), this.GetHeigth(325));
          this.mSensorButtons[4].Location = new Point(this.GetWidth(166), this.GetHeigth(325));
          this.mSensorButtons[3].Location = new Point(this.GetWidth(130), this.GetHeigth(325));
          this.mSensorButtons[2].Location = new Point(this.GetWidth(94), this.GetHeigth(325));
          this.mSensorButtons[1].Location = new Point(this.GetWidth(58), this.GetHeigth(325));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(22), this.GetHeigth(325));
          this.SetSenorButtonSize(34, 22);
          break;
        case 30:
        case 31:
          // Variables declared inside a case are scoped to the whole switch block, not to the
          // case. So switchRowY here and y in the audio case cannot be declared again under another case
          // label.
          int switchRowY = 320;
          // For 30 and 31 each switch button is also appended to mSensorButtons, so these controls
          // can be reached through both lists. That appending is why mSensorButtons is only added
          // to here and never passed to MakeSensorButtons.
          this.MakeSwitchButtons(8);
          for (int index = 0; index < this.mSwitchButtons.Count; ++index)
            this.mSensorButtons.Add(this.mSwitchButtons[index]);
          // Model 31 sits at y 52 while 30 keeps y 320. Only 31 gets SetButtonNumber; the x
          // positions are shared by both models.
          if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 31)
          {
            this.SetButtonNumber(this.mSwitchButtons, 0, 7, 9);
            switchRowY = 52;
          }
          // The x positions step by 16, which matches the button width of 16. Four buttons run
          // from 220 to 268 and four from 148 to 196, leaving an 8-pixel break between buttons 3
          // and 4 (196 + 16 = 212, against 220).
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(268), this.GetHeigth(switchRowY));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(252), this.GetHeigth(switchRowY));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(236), this.GetHeigth(switchRowY));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(220), this.GetHeigth(switchRowY));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(196), this.GetHeigth(switchRowY));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(180), this.GetHeigth(switchRowY));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(164), this.GetHeigth(switchRowY));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(148), this.GetHeigth(switchRowY));
          // This is the same 16 by 34 size that case 63 uses with the same 16 step.
          this.SetSwitchButtonSize(16, 34);
          break;
        case 63:
          this.MakeSwitchButtons(16);
          // These are the same button objects as in mSwitchButtons, so anything changed through
          // either list shows in both.
          for (int index = 0; index < this.mSwitchButtons.Count; ++index)
            this.mSensorButtons.Add(this.mSwitchButtons[index]);
          // Even indices sit on the upper row (y 260) and odd indices on the lower row (y 294).
          // Within each row the buttons step 16 to the right, so the two rows are staggered by 8:
          // button 0 at x 114, button 1 at x 122.
          this.mSwitchButtons[15].Location = new Point(this.GetWidth(234), this.GetHeigth(294));
          this.mSwitchButtons[14].Location = new Point(this.GetWidth(226), this.GetHeigth(260));
          this.mSwitchButtons[13].Location = new Point(this.GetWidth(218), this.GetHeigth(294));
          this.mSwitchButtons[12].Location = new Point(this.GetWidth(210), this.GetHeigth(260));
          this.mSwitchButtons[11].Location = new Point(this.GetWidth(202), this.GetHeigth(294));
          this.mSwitchButtons[10].Location = new Point(this.GetWidth(194), this.GetHeigth(260));
          this.mSwitchButtons[9].Location = new Point(this.GetWidth(186), this.GetHeigth(294));
          this.mSwitchButtons[8].Location = new Point(this.GetWidth(178), this.GetHeigth(260));
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(170), this.GetHeigth(294));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(162), this.GetHeigth(260));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(154), this.GetHeigth(294));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(146), this.GetHeigth(260));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(138), this.GetHeigth(294));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(130), this.GetHeigth(260));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(122), this.GetHeigth(294));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(114), this.GetHeigth(260));
          // With 16-wide buttons, the 16 step within each row makes them touch. The rows at 260
          // and 294 are 34 apart, which equals the height, so the two rows touch as well.
          this.SetSwitchButtonSize(16, 34);
          break;
        case 9:
          this.MakeSwitchButtons(8);
          // This is one column at x 60, with index 0 at the top (y 156) and 7 at the bottom (y
          // 324), stepping 24. That leaves 6 pixels between 18-high buttons.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(60), this.GetHeigth(324));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(60), this.GetHeigth(300));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(60), this.GetHeigth(276));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(60), this.GetHeigth(252));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(60), this.GetHeigth(228));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(60), this.GetHeigth(204));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(60), this.GetHeigth(180));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(60), this.GetHeigth(156));
          this.SetSwitchButtonSize(30, 18);
          break;
        case 244:
          this.MakeSwitchButtons(4);
          // The four buttons at y 305 run from x 138 to 201, stepping 21 for a width of 17. Case
          // 245 puts its buttons 0 to 3 at the same x values on y 310.
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(201), this.GetHeigth(305));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(180), this.GetHeigth(305));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(159), this.GetHeigth(305));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(138), this.GetHeigth(305));
          this.SetSwitchButtonSize(17, 25);
          break;
        case 220:
          this.MakeSwitchButtons(4);
          // This row is at the same y as case 244 but starts at x 80 and steps 20, which leaves 3
          // pixels for 17-wide buttons.
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(140), this.GetHeigth(305));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(120), this.GetHeigth(305));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(100), this.GetHeigth(305));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(80), this.GetHeigth(305));
          this.SetSwitchButtonSize(17, 25);
          break;
        case 221:
          this.MakeSwitchButtons(4);
          this.MakeSensorButtons(1);
          this.SetSwitchButtonSize(17, 25);
          this.SetSenorButtonSize(17, 25);
          // This is the same row as case 220 but 5 lower, listed from index 0 upward. The extra
          // sensor button labelled "S" sits at x 245.
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(80), this.GetHeigth(310));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(100), this.GetHeigth(310));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(120), this.GetHeigth(310));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(140), this.GetHeigth(310));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(245), this.GetHeigth(310));
          this.mSensorButtons[0].Text = "S";
          break;
        case 245:
          this.MakeSwitchButtons(8);
          // Buttons 4 to 7 form a 2 by 2 block at x 247 and 270 and y 229 and 260, above and to
          // the right of the row of buttons 0 to 3.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(270), this.GetHeigth(260));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(247), this.GetHeigth(260));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(270), this.GetHeigth(229));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(247), this.GetHeigth(229));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(199), this.GetHeigth(310));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(178), this.GetHeigth(310));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(157), this.GetHeigth(310));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(136), this.GetHeigth(310));
          this.SetSwitchButtonSize(17, 25);
          break;
        case 207:
          this.MakeSwitchButtons(1);
          this.MakeSensorButtons(1);
          this.SetSwitchButtonSize(17, 25);
          this.SetSenorButtonSize(17, 25);
          // The sensor button sits immediately right of the single switch button, 25 further along
          // for a width of 17.
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(136), this.GetHeigth(310));
          this.mSensorButtons[0].Location = new Point(this.GetWidth(161), this.GetHeigth(310));
          this.mSensorButtons[0].Text = "S";
          break;
        case 10:
        case 34:
          this.MakeSwitchButtons(8);
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(78), this.GetHeigth(314));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(78), this.GetHeigth(292));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(78), this.GetHeigth(270));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(78), this.GetHeigth(248));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(78), this.GetHeigth(226));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(78), this.GetHeigth(204));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(78), this.GetHeigth(182));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(78), this.GetHeigth(160));
          this.SetSwitchButtonSize(30, 18);
          break;
        case 264:
          this.MakeSwitchButtons(2);
          this.MakeSensorButtons(5);
          // The sizes are set before the positions. Location is the top-left corner, so the order
          // does not change where the buttons land.
          this.SetSwitchButtonSize(100, 25);
          this.SetSenorButtonSize(100, 25);
          // The two switch buttons form the left column and the five sensor buttons the right
          // column. All of them are 100 by 25, with rows 30 apart.
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(20), this.GetHeigth(280));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(20), this.GetHeigth(310));
          // The sensor column runs from y 280 to 400 + 25 = 425, which reaches lower than any
          // other layout in this method.
          this.mSensorButtons[0].Location = new Point(this.GetWidth(170), this.GetHeigth(280));
          this.mSensorButtons[1].Location = new Point(this.GetWidth(170), this.GetHeigth(310));
          this.mSensorButtons[2].Location = new Point(this.GetWidth(170), this.GetHeigth(340));
          this.mSensorButtons[3].Location = new Point(this.GetWidth(170), this.GetHeigth(370));
          this.mSensorButtons[4].Location = new Point(this.GetWidth(170), this.GetHeigth(400));
          this.mSensorButtons[0].Text = "Consumption";
          this.mSensorButtons[1].Text = "Injection";
          this.mSensorButtons[2].Text = "Gas";
          this.mSensorButtons[3].Text = "Water";
          this.mSensorButtons[4].Text = "Quarterly power";
          this.mSwitchButtons[0].Text = "Tarief 1";
          this.mSwitchButtons[1].Text = "Tarief 2";
          break;
        // Like the empty case above, this keeps these models from falling into the default layout.
        case 46:
        case 60:
        case 240:
          break;
        case 14:
        case 15:
        case 27:
        case 36:
        case 37:
        case 40:
        case 41:
          // The audio button height is 22 by default and 26 for the lettered models 40 and 41.
          // Models 36 and 37 reach the final else and get eight unlabeled buttons.
          int y = 22;
          // Each branch both creates the buttons and labels them, so the label indices stay below
          // the count made just above: 4 for model 27, 8 for 40 and 7 for 41.
          if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 15)
          {
            // Models 15 and 14 get one and six buttons, with no labels.
            this.MakeAudioButtons(1);
          }
          else if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 14)
          {
            this.MakeAudioButtons(6);
          }
          else if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 27)
          {
            this.MakeAudioButtons(4);
            this.mAudioButtons[0].Text = "A";
            this.mAudioButtons[1].Text = "B";
            this.mAudioButtons[2].Text = "C";
            this.mAudioButtons[3].Text = "D";
          }
          else if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 40)
          {
            this.MakeAudioButtons(8);
            this.mAudioButtons[0].Text = "A";
            this.mAudioButtons[1].Text = "B";
            this.mAudioButtons[2].Text = "C";
            this.mAudioButtons[3].Text = "D";
            this.mAudioButtons[4].Text = "E";
            this.mAudioButtons[5].Text = "F";
            this.mAudioButtons[6].Text = "G";
            this.mAudioButtons[7].Text = "H";
            y = 26;
          }
          else if (((CmbObject) this.cmbInterfaces.SelectedItem).Index == 41)
          {
            this.MakeAudioButtons(7);
            this.mAudioButtons[0].Text = "I";
            this.mAudioButtons[1].Text = "J";
            this.mAudioButtons[2].Text = "K";
            this.mAudioButtons[3].Text = "L";
            this.mAudioButtons[4].Text = "M";
            this.mAudioButtons[5].Text = "N";
            this.mAudioButtons[6].Text = "O";
            y = 26;
          }
          else
          {
            this.MakeAudioButtons(8);
          }
          // The value y is used as the height passed to SetAudioButtonSize, not as a position.
          this.SetAudioButtonSize(34, y);
          // The buttons form one row at y 68, stepping 36 for a width of 34. For example, index 7
          // lands at 22 + 36 × 7 = 274.
          for (int index = 0; index < this.mAudioButtons.Count; ++index)
            this.mAudioButtons[index].Location = new Point(this.GetWidth(22 + 36 * index), this.GetHeigth(68));
          break;
        case 22:
          this.MakeAudioButtons(4);
          this.MakeSwitchButtons(8);
          // The audio buttons form a column at x 294, 26 apart. The switch buttons fill rows from
          // the bottom up, three per row 38 apart: 0 to 2 at y 328, 3 to 5 at 301, and 6 and 7 at
          // 274.
          this.mAudioButtons[3].Location = new Point(this.GetWidth(294), this.GetHeigth(222));
          this.mAudioButtons[2].Location = new Point(this.GetWidth(294), this.GetHeigth(196));
          this.mAudioButtons[1].Location = new Point(this.GetWidth(294), this.GetHeigth(170));
          this.mAudioButtons[0].Location = new Point(this.GetWidth(294), this.GetHeigth(144));
          // Audio buttons 29 by 22 with a 26 step leave 4 pixels between them in the column.
          this.SetAudioButtonSize(29, 22);
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(56), this.GetHeigth(328));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(94), this.GetHeigth(328));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(132), this.GetHeigth(328));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(56), this.GetHeigth(301));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(94), this.GetHeigth(301));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(132), this.GetHeigth(301));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(56), this.GetHeigth(274));
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(94), this.GetHeigth(274));
          // Switch buttons 30 by 22 stepping 38 across and 27 down leave 8 pixels between columns
          // and 5 between rows.
          this.SetSwitchButtonSize(30, 22);
          break;
        case 23:
          this.MakeSwitchButtons(8);
          // This is case 22's switch grid moved 2 to the right and 99 up. Button 0 goes from (56,
          // 328) to (58, 229), and button 7 from (94, 274) to (96, 175).
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(96), this.GetHeigth(175));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(58), this.GetHeigth(175));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(134), this.GetHeigth(202));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(96), this.GetHeigth(202));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(58), this.GetHeigth(202));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(134), this.GetHeigth(229));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(96), this.GetHeigth(229));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(58), this.GetHeigth(229));
          this.SetSwitchButtonSize(29, 22);
          break;
        case 28:
          this.MakeSwitchButtons(8);
          // Here the rows fill from the top down: 0 to 2 at y 144, 3 to 5 at 173, and 6 and 7 at
          // 202. The x values 132, 164 and 196 step 32 for 28-wide buttons.
          this.mSwitchButtons[7].Location = new Point(this.GetWidth(164), this.GetHeigth(202));
          this.mSwitchButtons[6].Location = new Point(this.GetWidth(132), this.GetHeigth(202));
          this.mSwitchButtons[5].Location = new Point(this.GetWidth(196), this.GetHeigth(173));
          this.mSwitchButtons[4].Location = new Point(this.GetWidth(164), this.GetHeigth(173));
          this.mSwitchButtons[3].Location = new Point(this.GetWidth(132), this.GetHeigth(173));
          this.mSwitchButtons[2].Location = new Point(this.GetWidth(196), this.GetHeigth(144));
          this.mSwitchButtons[1].Location = new Point(this.GetWidth(164), this.GetHeigth(144));
          this.mSwitchButtons[0].Location = new Point(this.GetWidth(132), this.GetHeigth(144));
          this.SetSwitchButtonSize(28, 24);
          break;
        // Any model not listed gets eight 75 by 27 buttons in a column 33 apart from y 78 to 309.
        // Unlike every other case, these locations are used as given and are not passed through
        // GetWidth/GetHeigth.
        default:
          this.MakeSwitchButtons(8);
          // With 75 by 27 buttons, the 33 step leaves 6 pixels between rows, and the column spans
          // y 78 to 309 + 27 = 336.
          this.SetSwitchButtonSize(75, 27);
          this.mSwitchButtons[7].Location = new Point(22, 309);
          this.mSwitchButtons[6].Location = new Point(21, 276);
          this.mSwitchButtons[5].Location = new Point(21, 243);
          this.mSwitchButtons[4].Location = new Point(21, 210);
          this.mSwitchButtons[3].Location = new Point(21, 177);
          this.mSwitchButtons[2].Location = new Point(21, 144);
          this.mSwitchButtons[1].Location = new Point(21, 111);
          this.mSwitchButtons[0].Location = new Point(21, 78);
          break;
      }
      // ResumeLayout with no argument also performs the layout held back since SuspendLayout, so
      // all the new positions and sizes take effect together.
      ResumeLayout();
    }
    }
}
