/*
 * Handles mouse and drag-and-drop events for the GUI designer on the main form. Radio buttons pick
 * the active icon category. The two list views start copy drags of a GuiButton or GuiIcon. Placed
 * buttons start move drags or corner resizes. Popup preview panels are dragged, and their position
 * is written back to their button. During a drag, FrmDrag is put into pnlGUI as a floating image
 * that follows the cursor, is clamped inside the panel and scrolls the view at its edges.
 * xCor/yCor hold the grab offset inside FrmDrag, set when a drag starts and read by the DragOver
 * and DragLeave code. mActiveButton, mClickPos and the button's mResizing flag carry state from
 * MouseDown through MouseMove to MouseUp.
 */
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain
    {
        /// <summary>
        /// Each radio handler acts only when its button becomes checked, not when it is unchecked.
        /// It passes a fixed index and icon name to SetActiveIcon: the plain name on floor-plan
        /// GUIs, the "sg" name otherwise.
        /// </summary>
        private void rdbDevice_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbDevice.Checked)
            {
                if (GetActiveGui().IsFloorPlanBased()) SetActiveIcon(2, "Device-on", rdbDevice);
                else SetActiveIcon(2, "sgDevice-on", rdbDevice);
            }
        }

        private void rdbMotor_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbMotor.Checked)
            {
                if (GetActiveGui().IsFloorPlanBased()) SetActiveIcon(4, "Motor-on", rdbMotor);
                else SetActiveIcon(4, "sgMotor-on", rdbMotor);
            }
        }

        private void rdbMood_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbMood.Checked)
            {
                if (GetActiveGui().IsFloorPlanBased()) SetActiveIcon(3, "Moods-on", rdbMood);
                else SetActiveIcon(3, "sgMood-on", rdbMood);
            }
        }

        private void rdbSensors_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSensors.Checked)
            {
                if (GetActiveGui().IsFloorPlanBased()) SetActiveIcon(5, "Sensor-on", rdbSensors);
                else SetActiveIcon(5, "sgSensor-on", rdbSensors);
            }
        }

        private void rdbAudio_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbAudio.Checked)
            {
                if (GetActiveGui().IsFloorPlanBased()) SetActiveIcon(6, "Audio-on", rdbAudio);
                else SetActiveIcon(6, "sgAudio-on", rdbAudio);
            }
        }

        private void rdbCamera_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbCamera.Checked)
            {
                if (GetActiveGui().IsFloorPlanBased()) SetActiveIcon(7, "Camera-on", rdbCamera);
                else SetActiveIcon(7, "sgCamera-on", rdbCamera);
            }
        }

        /// <summary>
        /// Starts a copy drag with the GuiButton in the Tag of the first selected list item. Its
        /// image comes from imgDefaultIcons by mIcon. Index 8 replaces 4 when the function set is
        /// not a motor function set, and index 9 is used for function 216 with action 218.
        /// </summary>
        private void lsvGuiRoomItems_ItemDrag(object sender, ItemDragEventArgs e)
        {
            GuiButton button = (GuiButton)lsvGuiRoomItems.SelectedItems[0].Tag;

            GuiIcon icon = imgDefaultIcons[button.mIcon];
            if (button.mIcon == 4 && !button.mFncSet.IsMotorFunctionSet)
                icon = imgDefaultIcons[8];

            if (button.mFncSet.mFnc == 216 && button.mFncSet.Act == 218)
                icon = imgDefaultIcons[9];

            // The button takes the icon's size before SetImage and GetImageForDragButton, so the
            // drag image matches the icon's dimensions.
            button.Size = icon.mImage.Size;
            button.SetImage(icon);

            FrmDrag.SetImage(button.GetImageForDragButton(), button.Size);

            // The grab point is FrmDrag's centre; for a 40x30 image, xCor is 20 and yCor is 15.
            // DragOver subtracts these from the screen point, which keeps the image centred on the
            // cursor.
            xCor = FrmDrag.Width / 2;
            yCor = FrmDrag.Height / 2;
            FrmDrag.SetMouse(xCor, yCor);

            DoDragDrop((GuiButton)lsvGuiRoomItems.SelectedItems[0].Tag, DragDropEffects.Copy);
        }

        /// <summary>
        /// Same flow as the room-items drag, but the GuiIcon's own image is shown unchanged and the
        /// GuiIcon itself is the drag data.
        /// </summary>
        private void lsvGuiIcons_ItemDrag(object sender, ItemDragEventArgs e)
        {
            Image image = ((GuiIcon)lsvGuiIcons.SelectedItems[0].Tag).mImage;
            FrmDrag.SetImage(image, image.Size);

            xCor = FrmDrag.Width / 2;
            yCor = FrmDrag.Height / 2;
            FrmDrag.SetMouse(xCor, yCor);

            DoDragDrop((GuiIcon)lsvGuiIcons.SelectedItems[0].Tag, DragDropEffects.Copy);
        }

        /// <summary>
        /// Forwards a click on a button's label to IconButton_MouseDown, with the label's Tag as
        /// sender. It moves the point from label to button coordinates: e.X + label.Left -
        /// button.Left. A label at (50,80) on a button at (40,60), clicked at (5,5), gives (15,25).
        /// Exceptions are caught and ignored, so the click then has no effect.
        /// </summary>
        public void IconButtonLabel_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                GuiLabel label = (GuiLabel)sender;
                IconButton_MouseDown(label.Tag, new MouseEventArgs(e.Button, e.Clicks, e.X + label.Left - ((GuiButton)label.Tag).Left, e.Y + label.Top - ((GuiButton)label.Tag).Top, e.Delta));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The sender may be the GuiButton or any control whose Tag is one. For any other sender,
        /// the method returns and leaves mActiveButton unchanged.
        /// </summary>
        public void IconButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender is GuiButton) mActiveButton = (GuiButton)sender;
            else
            {
                if (((Control)sender).Tag is GuiButton) mActiveButton = (GuiButton)((Control)sender).Tag;
                else return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // IconButton_MouseMove sets the SizeNWSE cursor only near a corner and only when
                // ClsGlb.debug is true. A left click with that cursor starts a resize instead of a
                // move.
                if (mActiveButton.Cursor == Cursors.SizeNWSE)
                {
                    mActiveButton.BringToFront();
                    pnlGUI.PaintToBitmap(mActiveButton, true);
                    HidePopUpPreview(mActiveButton, true);
                    mActiveButton.mResizing = true;
                    // mClickPos holds the distance from the click to the bottom-right corner, so
                    // MouseMove can add it to the cursor position to get the new size. A 60x40
                    // button clicked at (55,37) stores (5,3). mScaledWidth/Height start at the
                    // current size as the base for ratio scaling.
                    mClickPos = new Point(mActiveButton.Size.Width - e.X, mActiveButton.Size.Height - e.Y);
                    mActiveButton.mScaledWidth = mActiveButton.Size.Width;
                    mActiveButton.mScaledHeight = mActiveButton.Size.Height;
                }
                else
                {
                    pnlGUI.PaintToBitmap(mActiveButton, true);
                    HidePopUpPreview(mActiveButton, true);
                    if (mActiveButton.mLabel != null) mActiveButton.mLabel.Visible = false;
                    // The button and its label are hidden during the move, so only FrmDrag's image
                    // is seen moving.
                    mActiveButton.Visible = false;
                    // The grab offset is the click point inside the button, so the image keeps the
                    // same spot under the cursor during DragOver.
                    FrmDrag.SetMouse(e.X, e.Y);

                    GuiButton button;
                    if (!(sender is GuiButton)) button = (GuiButton)((Control)sender).Tag;
                    else button = (GuiButton)sender;

                    // Both branches call GetImageForDragButton. Only when the button has an Image
                    // is a NullReferenceException replaced by a blank bitmap of the button's size.
                    if (button.Image == null)
                    {
                        FrmDrag.SetImage(button.GetImageForDragButton(), button.Size);
                    }
                    else
                    {
                        try
                        {
                            FrmDrag.SetImage(button.GetImageForDragButton(), button.Size);
                        }
                        catch (NullReferenceException)
                        {
                            FrmDrag.SetImage(new Bitmap(button.Width, button.Height), button.Size);
                        }
                    }

                    xCor = e.X;
                    yCor = e.Y;
                    pnlGuiWithIconsRooms.Focus();
                    // DoDragDrop blocks until drop or cancel, with the active button itself as the
                    // data.
                    mActiveButton.DoDragDrop(mActiveButton, DragDropEffects.Move);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click disables the Copy item, if cmsGuiItem contains it, for function
                // 216 with action 218, and enables it for every other button. The menu then opens
                // at the screen mouse position.
                if (mActiveButton.mFncSet.mFnc == 216 && mActiveButton.mFncSet.Act == 218)
                {
                    if (cmsGuiItem.Items.Contains(copyGuiItemToolStripMenuItem))
                        copyGuiItemToolStripMenuItem.Enabled = false;
                }
                else
                {
                    if (cmsGuiItem.Items.Contains(copyGuiItemToolStripMenuItem))
                        copyGuiItemToolStripMenuItem.Enabled = true;
                }

                cmsGuiItem.Show(MousePosition);
            }
        }

        public void IconButton_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // The system drag cursors are replaced by SizeAll, but only while FrmDrag is shown.
            if (!FrmDrag.Visible) return;
            e.UseDefaultCursors = false;
            if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
                Cursor.Current = Cursors.SizeAll;
            else
                Cursor.Current = Cursors.SizeAll;
        }

        public void IconButton_MouseHover(object sender, EventArgs e)
        {
            // Only on floor-plan GUIs, and only when the cursor is neither Cross nor SizeNWSE, is
            // a popup opened for a button that supports one. Buttons with mDefaultOpen get no
            // popup, unless SelectedIcon is 0 and mAllDefaultOpen is false. The size check runs
            // before the popup is added.
            if (GetActiveGui().IsFloorPlanBased())
            {
                GuiButton button = (GuiButton)sender;

                Point p = button.PointToClient(MousePosition);
                if (button.Cursor != Cursors.Cross && button.Cursor != Cursors.SizeNWSE)
                {
                    bool callPopUp = false;

                    callPopUp = button.SupportsPopup(GetActiveGui());

                    if (callPopUp)
                    {
                        if (!button.mDefaultOpen || ((SelectedIcon == 0 && !button.mAllDefaultOpen)))
                        {
                            CheckGuiButtonPopUpSize(button);
                            AddGuiItemPopUp(button);
                        }
                    }
                }
            }
        }

        public void IconButton_MouseLeave(object sender, EventArgs e)
        {
            GuiButton button = (GuiButton)sender;
            // Leaving passes false to HidePopUpPreview, where MouseDown passes true, and then
            // repaints the button.
            HidePopUpPreview(button, false);
            button.Refresh();
        }

        public void IconButton_MouseEnter(object sender, EventArgs e)
        {
            // Runs only when the active GUI's TDS is 15105. The previous button's controls are
            // turned off and repainted before mActiveButton is replaced, because afterwards that
            // reference is gone. The new button's rotation values are computed before
            // mDrawControls is set.
            if (GetActiveGui().TDS == 15105)
            {
                if (mActiveButton != null)
                {
                    if (mActiveButton != sender)
                    {
                        mActiveButton.mDrawControls = false;
                        mActiveButton.Refresh();
                    }
                }
                mActiveButton = (GuiButton)sender;
                mActiveButton.CalculteRotationVars();

                mActiveButton.mDrawControls = true;

            }
        }

        private void IconButton_MouseMove(object sender, MouseEventArgs e)
        {
            GuiButton button = (GuiButton)sender;
            if (button.mResizing)
            {
                // New size = snapped cursor position + mClickPos, clamped per axis to
                // MINIMUM_BUTTON_SIZE.
                Point p = GetSnappedPoint(new Point(e.X, e.Y));
                double newWidth = p.X + mClickPos.X;
                double newHeight = p.Y + mClickPos.Y;

                if (newWidth < GuiButton.MINIMUM_BUTTON_SIZE) newWidth = GuiButton.MINIMUM_BUTTON_SIZE;
                if (newHeight < GuiButton.MINIMUM_BUTTON_SIZE) newHeight = GuiButton.MINIMUM_BUTTON_SIZE;

                // Ratios are taken against the last size applied, and the larger one scales both
                // axes. For a 60x40 base and a 90x50 target, the ratios are 1.5 and 1.25, giving
                // 90x60.
                double horizontalPercentage = newWidth / (double)button.mScaledWidth;
                double verticalPercentage = newHeight / (double)button.mScaledHeight;

                //make sure button stays in same ratio
                if (verticalPercentage < horizontalPercentage)
                {
                    newWidth = button.mScaledWidth * horizontalPercentage;
                    newHeight = button.mScaledHeight * horizontalPercentage;
                }
                else
                {
                    newWidth = button.mScaledWidth * verticalPercentage;
                    newHeight = button.mScaledHeight * verticalPercentage;
                }

                // The Size is cut to int, but mScaledWidth/Height keep the exact doubles, so the
                // ratio is not eroded by rounding on each move.
                button.Size = new Size((int)newWidth, (int)newHeight);
                // The image changes by the same number of pixels as the button: image width + new
                // width − old mScaledWidth. For an image 50 wide and a button going from 60 to 90,
                // that is 50+90−60=80. mScaledWidth must still hold the old value here, so it is
                // updated only after this line.
                if (button.Image != null) button.SetImage((button.Image.Width + button.Width) - (int)button.mScaledWidth, (button.Image.Height + button.Height) - (int)button.mScaledHeight);

                button.mScaledWidth = newWidth;
                button.mScaledHeight = newHeight;
            }
            else
            {
                // With ClsGlb.debug set, the cursor becomes SizeNWSE within ACTION_RADIUS of the
                // top-left or bottom-right corner, and Hand elsewhere. Without debug it is always
                // Hand. The checks avoid assigning the same cursor again.
                if (ClsGlb.debug)
                {
                    if (e.X < GuiButton.ACTION_RADIUS && e.Y < GuiButton.ACTION_RADIUS)
                    {
                        if (button.Cursor != Cursors.SizeNWSE) button.Cursor = Cursors.SizeNWSE;
                    }
                    else if (e.X >= button.Size.Width - GuiButton.ACTION_RADIUS && e.Y >= (button.Size.Height - GuiButton.ACTION_RADIUS))
                    {
                        if (button.Cursor != Cursors.SizeNWSE) button.Cursor = Cursors.SizeNWSE;
                    }
                    else
                    {
                        if (button.Cursor != Cursors.Hand) button.Cursor = Cursors.Hand;
                    }
                }
                else
                {
                    if (button.Cursor != Cursors.Hand) button.Cursor = Cursors.Hand;
                }
            }
        }

        private void IconButton_MouseUp(object sender, MouseEventArgs e)
        {
            GuiButton button = (GuiButton)sender;
            // Ending a resize clears the flag, calls AddGuiItem with the button as both arguments
            // and marks the design unsaved. Every mouse-up, resize or not, invalidates the button
            // and repaints the panel bitmap with null.
            if (button.mResizing)
            {
                button.mResizing = false;
                AddGuiItem(button, button);
                Saved = false;
            }
            button.Invalidate();

            pnlGUI.PaintToBitmap(null, true);
        }

        private void PopUpPreviewPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // A left click stores the grab point in the panel's own xCor/yCor and sets mMoving,
            // which MouseMove and MouseUp test.
            if (e.Button == MouseButtons.Left)
            {
                PopUpPreviewPanel panel = (PopUpPreviewPanel)sender;
                panel.BringToFront();

                pnlGUI.PaintToBitmap(panel, true);

                panel.xCor = e.X;
                panel.yCor = e.Y;

                panel.mMoving = true;
                Console.WriteLine("previewPanel mouseDown, x = " + e.X + ", y = " + e.Y);

                panel.Cursor = Cursors.SizeAll;
            }
        }

        private void PopUpPreviewPanel_MouseMove(object sender, MouseEventArgs e)
        {
            PopUpPreviewPanel prevPanel = (PopUpPreviewPanel)sender;
            if (prevPanel.mMoving)
            {
                // The cursor minus the grab point is the panel's top-left in its own coordinates.
                // It is turned into screen and then pnlGUI client coordinates before snapping.
                Point p = prevPanel.PointToScreen(new Point(e.X - prevPanel.xCor, e.Y - prevPanel.yCor));
                p = GetSnappedPoint(pnlGUI.PointToClient(p));
                prevPanel.Location = new Point(p.X, p.Y);
            }
        }

        private void PopUpPreviewPanel_MouseUp(object sender, MouseEventArgs e)
        {
            PopUpPreviewPanel prevPanel = (PopUpPreviewPanel)sender;
            if (prevPanel.mMoving)
            {
                prevPanel.mMoving = false;
                prevPanel.Cursor = Cursors.Hand;

                // On release, the snapped top-left is kept only if it lies inside pnlGUI (0 ≤ X <
                // Width, 0 ≤ Y < Height), and it is then stored in the button's display rect.
                // Otherwise the panel goes back to the stored display-rect position. The button
                // and its label are then raised above the panel.
                Point p = prevPanel.PointToScreen(new Point(0, 0));
                p = GetSnappedPoint(pnlGUI.PointToClient(p));

                if (p.X >= 0 && p.Y >= 0 && p.X < pnlGUI.Width && p.Y < pnlGUI.Height)
                {
                    prevPanel.Location = new Point(p.X, p.Y);
                    prevPanel.mGuiButton.SetDisplayRectX((p.X));
                    prevPanel.mGuiButton.SetDisplayRectY((p.Y));
                }
                else
                {
                    prevPanel.Location = new Point(prevPanel.mGuiButton.GetDisplayRect().X, prevPanel.mGuiButton.GetDisplayRect().Y);
                }
                prevPanel.mGuiButton.BringToFront();
                if (prevPanel.mGuiButton.mLabel != null) prevPanel.mGuiButton.mLabel.BringToFront();

                pnlGUI.PaintToBitmap(null, true);
                Saved = false;
            }
        }

        private void panel_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whatever effect the source allows (Copy from the lists, Move from placed
            // buttons) and puts FrmDrag into pnlGUI, on top and visible.
            e.Effect = e.AllowedEffect;

            pnlGUI.Controls.Add(FrmDrag);
            FrmDrag.BringToFront();

            FrmDrag.Visible = true;
        }

        private void pnlGUI_DragOver(object sender, DragEventArgs e)
        {
            // e.X/e.Y are screen coordinates; subtracting the grab offset gives FrmDrag's wanted
            // top-left.
            panel_DragOver(sender, new Point(e.X - xCor, e.Y - yCor));

            FrmDrag.Visible = true;
        }

        public void panel_DragOver(object sender, Point screenPoint)
        {
            // Clamps the top-left so FrmDrag stays inside pnlGUI. When clamped, it moves the
            // cursor back to that point plus the grab offset, so p.X = −7 becomes 0 with the
            // cursor at xCor. X is clamped first, and the Y branches use the clamped X.
            Point p = GetSnappedPoint(pnlGUI.PointToClient(screenPoint));

            if (p.X < 0)
            {
                p.X = 0;
                Cursor.Position = pnlGUI.PointToScreen(new Point(xCor, p.Y + yCor));
            }
            else if (p.X + FrmDrag.Width > pnlGUI.Width)
            {
                p.X = pnlGUI.Width - FrmDrag.Width;
                Cursor.Position = pnlGUI.PointToScreen(new Point(p.X + xCor, p.Y + yCor));
            }

            if (p.Y < 0)
            {
                p.Y = 0;
                Cursor.Position = pnlGUI.PointToScreen(new Point(p.X + xCor, yCor));
            }
            else if (p.Y + FrmDrag.Height > pnlGUI.Height)
            {
                p.Y = pnlGUI.Height - FrmDrag.Height;
                Cursor.Position = pnlGUI.PointToScreen(new Point(p.X + xCor, p.Y + yCor));
            }


            // Visible scroll bars shrink the usable area of spcGuisoft.Panel2 for the edge tests
            // below.
            int vScrollBarWidth = 0;
            int hScrollBarHeight = 0;
            if (vScrollBar1.Visible) vScrollBarWidth = vScrollBar1.Width;
            if (hScrollBar1.Visible) hScrollBarHeight = hScrollBar1.Height;

            int deltaX = 0;
            int deltaY = 0;
            // FrmDrag's right edge is found in Panel2 terms by adding the offsets of the nested
            // panels. When it passes the visible width, the view scrolls right by twice the image
            // width. The scroll is capped at Maximum − LargeChange, the highest value a user can
            // reach. deltaX then shifts image and cursor left by the same amount, or by 0 when
            // capped.
            if ((p.X + pnlGUI.Left + pnlGuiScreen.Left + FrmDrag.Width + pnlGuiWithIconsRooms.Left) > (spcGuisoft.Panel2.Width - vScrollBarWidth))
            {
                int duwijs = hScrollBar1.Value + 2 * FrmDrag.Width;
                if (duwijs > (hScrollBar1.Maximum - hScrollBar1.LargeChange))
                {
                    duwijs = hScrollBar1.Maximum - hScrollBar1.LargeChange;
                    deltaX = 0;
                }
                else
                {
                    deltaX = -2 * FrmDrag.Width;
                }
                hScrollBar1.Value = duwijs;
                hScrollBar1_Scroll(null, null);
            }
            else if ((p.X + pnlGUI.Left + pnlGuiScreen.Left) < (-1 * pnlGuiWithIconsRooms.Left))
            {

                // Scrolls left by twice the width, floored at Minimum. deltaX is the amount
                // actually scrolled, so near the start it can be smaller than 2 × width.
                int duwijs = hScrollBar1.Value - 2 * FrmDrag.Width;
                if (duwijs < hScrollBar1.Minimum) duwijs = hScrollBar1.Minimum;
                deltaX = hScrollBar1.Value - duwijs;
                hScrollBar1.Value = duwijs;
                hScrollBar1_Scroll(null, null);
            }

            if ((p.Y + pnlGUI.Top + pnlGuiScreen.Top + FrmDrag.Height + pnlGuiWithIconsRooms.Top) > (spcGuisoft.Panel2.Height - hScrollBarHeight))
            {
                // Vertical scrolling follows the same pattern, but the cap is Maximum itself. When
                // capped, deltaY is Value − Maximum.
                int duwijs = vScrollBar1.Value + 2 * FrmDrag.Height;
                if (duwijs > (vScrollBar1.Maximum))
                {
                    duwijs = vScrollBar1.Maximum;
                    deltaY = vScrollBar1.Value - vScrollBar1.Maximum;
                }
                else deltaY = -2 * FrmDrag.Height;
                vScrollBar1.Value = duwijs;
                vScrollBar1_Scroll(null, null);
            }
            else if (p.Y + pnlGUI.Top + pnlGuiScreen.Top < -1 * (pnlGuiWithIconsRooms.Top))
            {
                int duwijs = vScrollBar1.Value - 2 * FrmDrag.Height;
                if (duwijs < vScrollBar1.Minimum) duwijs = vScrollBar1.Minimum;
                deltaY = vScrollBar1.Value - duwijs;
                vScrollBar1.Value = duwijs;

                vScrollBar1_Scroll(null, null);
            }

            // Image and cursor are moved by the same delta, so after the content scrolls the image
            // stays under the same point of the cursor.
            p.X = p.X + deltaX;
            p.Y = p.Y + deltaY;
            if ((deltaX != 0 || deltaY != 0)) Cursor.Position = new Point(Cursor.Position.X + deltaX, Cursor.Position.Y + deltaY);

            FrmDrag.Location = p;

            FrmDrag.Refresh();
        }

        public void panel_DragLeave()
        {
            // Past the left or top edge, the cursor is put back inside at the grab offset on that
            // axis. Past the right or bottom edge, it goes to the clamped top-left plus the grab
            // offset, but only on the axes that were corrected. With pnlGUI 500 wide, FrmDrag 40
            // and xCor 20, p.X = 510 becomes 460, with the cursor at 480.
            Point p = pnlGUI.PointToClient(Cursor.Position);
            bool mCorrectedX = false;
            bool mCorrectedY = false;

            if (p.X < 0)
            {
                p.X = xCor;
                Cursor.Position = pnlGUI.PointToScreen(p);
            }
            else if (p.X + FrmDrag.Width > pnlGUI.Width)
            {
                mCorrectedX = true;
                p.X = pnlGUI.Width - FrmDrag.Width;
            }

            if (p.Y < 0)
            {
                p.Y = yCor;
                Cursor.Position = pnlGUI.PointToScreen(p);

            }
            else if (p.Y + FrmDrag.Height > pnlGUI.Height)
            {
                mCorrectedY = true;
                p.Y = pnlGUI.Height - FrmDrag.Height;
            }

            if ((mCorrectedX | mCorrectedY))
            {
                int correctX = 0;
                int correctY = 0;
                if (mCorrectedX) correctX = xCor;
                if (mCorrectedY) correctY = yCor;
                Cursor.Position = pnlGUI.PointToScreen(new Point(p.X + correctX, p.Y + correctY));
            }
        }
    }
}
