/*
 * Handles drag-and-drop editing of the designer panel pnlGUI in two layouts, chosen by the active
 * DoipGuiTable. In a floor plan, dropped buttons snap to a grid and must stay inside the panel and
 * outside the inaccessible rectangles. In the grid-based constructor (TDS 15101), buttons that
 * share an icon are stacked in a column with a 32-pixel pitch. panel_DragDrop tells three payloads
 * apart: a GuiButton copied from the button list, a GuiButton already on the panel that is being
 * moved, and a GuiIcon that creates a new button and opens FormGuiItem. The mouse down, move and
 * up handlers share mActiveButton and its rotation fields to turn a button, and the other helpers
 * reorder stacked buttons, place their labels and fit the outer scroll bars to
 * pnlGuiWithIconsRooms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;

using be.cyladex.guitable.guitable;
using System.ComponentModel;
using System.Reactive.Linq;
using Newtonsoft.Json;
using be.cyladex.prosoft.forms.gui;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Class for the PROSOFT application, but mainly used voor the creation of the guidesigners.
    /// TDS = FLOOR_PLAN and TDS = 15101 (CONSTRUCTOR_GRID_BASED)
    /// </summary>
    public partial class FormMain : Form, INotifyPropertyChanged
    {

        #region Panel events

        /// <summary>
        /// Event for dropping an icon from the list.
        /// </summary>
        public void panel_DragDrop(object sender, DragEventArgs e)
        {
            // GetActiveGui decides which layout applies; without an active table the drop is
            // ignored and the drag image is left where it is.
            DoipGuiTable lDoipGuiTable = GetActiveGui();
            if (lDoipGuiTable == null) return;

            // The drag image FrmDrag is detached before any branch runs, so it is gone from the
            // panel even when a later bounds or overlap check returns early.
            pnlGUI.Controls.Remove(FrmDrag);
            FrmDrag.Visible = false;

            //---------------------------------FLOOR_PLAN----------------------------
            if (lDoipGuiTable.IsFloorPlanBased())
            {
                // Every drop that reaches this branch marks the design unsaved, including drops
                // that are rejected further on.
                Saved = false;

                GuiButton gi = null;
                FrmDrag.Visible = false;

                //if we drop a guibutton from the buttonpanel
                if (e.Data.GetDataPresent(typeof(GuiButton)) && e.AllowedEffect == DragDropEffects.Copy)
                {
                    // A Copy effect means the button came from the button list; the dragged object
                    // is cloned and the clone is what gets placed on the page.
                    gi = ((GuiButton)e.Data.GetData(typeof(GuiButton))).Clone();
                    if (gi != null)
                    {
                        // xCor and yCor are subtracted from the screen position before it is
                        // converted to panel coordinates and snapped, so the snapped point becomes
                        // the button's top-left corner rather than the cursor position.
                        Point NewPos = GetSnappedPoint(pnlGUI.PointToClient(new Point(e.X - xCor, e.Y - yCor)));

                        //checking if dropped inside panel
                        if (!(NewPos.X >= 0 && NewPos.Y >= 0 && NewPos.X + gi.Width <= pnlGUI.Width) || NewPos.Y + gi.Height > pnlGUI.Height)
                            return;

                        // Location is set before the overlap test because that test reads
                        // gi.Bounds.
                        gi.Location = NewPos;

                        foreach (InAccessiblePanel p in RechtHoeken) //check if in accesible panel
                        {
                            // A copied button that overlaps any inaccessible rectangle shown on
                            // the panel is dropped without a message, before it is added to any
                            // page.
                            if (p.mOnPanelGUI && p.Bounds.IntersectsWith(gi.Bounds))
                            {
                                return;
                            }
                        }

                        //add def. labels and fnc-tnb-gui
                        GuiPage curpage = lDoipGuiTable.GetPageForRoomNr(mSelectedPageNr);
                        // The clone is registered in the page model, wired for events and given a
                        // tooltip before its picture is chosen.
                        curpage.mItems.Add(gi);
                        addEventListeners(gi);
                        SetItemToolTip(gi);

                        // For the activable icon the picture depends on mMotor: the default icon
                        // when it is set, otherwise the roller block picture.
                        if (gi.mIcon == (int)GuiLibrary.PictureIndex.fg_activable)
                        {
                            if (gi.mMotor)
                                gi.SetImage(imgDefaultIcons[gi.mIcon]);
                            else
                                gi.SetImage(imgDefaultIcons[(int)GuiLibrary.PictureIndex.rollerblock]);
                        }
                        else
                        {
                            // A dealer function with Act 218 gets the minidealer picture and has
                            // its popup size checked, and the room list is rebuilt, selecting the
                            // first room when none is selected yet.
                            if (gi.mFncSet.mFnc == (int)eq_func.EQ_DEALER && gi.mFncSet.Act == 218)
                            {
                                gi.SetImage(imgDefaultIcons[(int)GuiLibrary.PictureIndex.minidealer]);
                                CheckGuiButtonPopUpSize(gi);
                                BuildGuiRoomList();
                                if (cmbRooms.SelectedItem == null && cmbRooms.Items.Count > 0)
                                    cmbRooms.SelectedItem = cmbRooms.Items[0];
                            }
                            else if (gi.mFncSet.mFnc == (int)eq_func.EQ_SEND_MESSAGE)
                            {
                                // Send-message and voice-message buttons get their action preset
                                // to the ANIMATE and START modes of their tables before the
                                // default picture is applied.
                                gi.mFncSet.Act = (byte)be.cyladex.oledtable.oledtable.DotMatrixOledTable.Mode.ANIMATE;
                                gi.SetImage(imgDefaultIcons[gi.mIcon]);
                            }
                            else if (gi.mFncSet.mFnc == (int)eq_func.EQ_VOICE_MESSAGE)
                            {
                                gi.mFncSet.Act = (byte)VoiceTable.VoiceTable.Mode.START;
                                gi.SetImage(imgDefaultIcons[gi.mIcon]);
                            }
                            else
                                gi.SetImage(imgDefaultIcons[gi.mIcon]);
                        }
                        AddGuiItem(gi);

                        // The antenna index is assigned only after SetImage and AddGuiItem have
                        // already run with the earlier icon index.
                        if (gi.mFncSet.mFnc == (int)eq_func.EQ_DEALER && gi.mFncSet.Act == 218)
                            gi.mIcon = (int)GuiLibrary.PictureIndex.antenna;
                        //create target url for deurOpener icon (inter phone)
                        else if (gi.mFncSet.mFnc == (int)eq_func.EQ_DEALER && gi.mFncSet.Act == 113)
                            try
                            {
                                // For dealer Act 113, the target URL is read from the video door
                                // phone at the same centrale and load, with 218 as the middle
                                // address part. If the lookup returns null or a device of another
                                // type, the resulting exception is swallowed and mTarget is left
                                // unchanged.
                                gi.mTarget = ((TTVideoDoorPhone)WorkspaceContext.Current.DoipTableManager.DoipTable.GetScreenDevice(new TTAdres(gi.mFncSet.Centrale, 218, gi.mFncSet.Load))).Url;
                            }
                            catch (Exception) { }
                    }
                }
                //else the guibutton on the panel that will be moved
                else if (e.Data.GetDataPresent(typeof(GuiButton)) && e.AllowedEffect == DragDropEffects.Move)
                {
                    // A Move effect means the button is already on the panel, so the same instance
                    // is repositioned instead of being cloned.
                    gi = (e.Data.GetData(typeof(GuiButton)) as GuiButton);
                    if (gi != null)
                    {
                        Point NewPos = GetSnappedPoint(pnlGUI.PointToClient(new Point(e.X - xCor, e.Y - yCor)));

                        //if not inside panel remove from panel
                        if (!(NewPos.X >= 0 && NewPos.Y >= 0 && NewPos.X + gi.Width <= pnlGUI.Width) || NewPos.Y + gi.Height > pnlGUI.Height)
                        {
                            // A moved button that lands partly outside the panel is passed to
                            // RemoveGuiItem and the drop ends; its old position is not restored.
                            RemoveGuiItem(gi, true);
                            return;
                        }

                        gi.Location = NewPos;

                        //if in inaccesible panel remove from panel
                        foreach (InAccessiblePanel p in RechtHoeken)
                        {
                            if (p.mOnPanelGUI && p.Bounds.IntersectsWith(gi.Bounds))
                            {
                                // Unlike in the copy case, a moved button that overlaps an
                                // inaccessible rectangle is also passed to RemoveGuiItem.
                                RemoveGuiItem(gi, true);
                                return;
                            }

                        }
                        // After a valid move, the button and its label (if it has one) are set
                        // visible once AddGuiItem has run.
                        AddGuiItem(gi, gi);
                        gi.Visible = true;
                        if (gi.mLabel != null)
                        {
                            gi.mLabel.Visible = true;
                        }
                    }
                }
                else if (e.Data.GetDataPresent(typeof(GuiIcon))) // guiIcon drag-drop
                {
                    // A GuiIcon drop creates a new button from the icon and SelectedIcon. The
                    // bounds check uses the icon image size because no button exists yet.
                    GuiIcon curIcon = (GuiIcon)e.Data.GetData(typeof(GuiIcon));
                    Point NewPos = GetSnappedPoint(pnlGUI.PointToClient(new Point(e.X - xCor, e.Y - yCor)));

                    //if not inside panel close
                    if (!(NewPos.X >= 0 && NewPos.Y >= 0 && NewPos.X + curIcon.mImage.Width <= pnlGUI.Width) || NewPos.Y + curIcon.mImage.Height > pnlGUI.Height)
                        return;

                    //adding def. gui-labels and fnc.tbl.berich (formgui)

                    GuiPage curpage = lDoipGuiTable.GetPageForRoomNr(mSelectedPageNr);
                    // The overlap check needs the button's bounds, so the button is built and
                    // positioned first; if it overlaps, it is discarded before being added
                    // anywhere.
                    gi = new GuiButton(curIcon, SelectedIcon);
                    gi.Location = NewPos;

                    //check if it is in inaccesible panel
                    foreach (InAccessiblePanel p in RechtHoeken)
                    {
                        if (p.mOnPanelGUI && p.Bounds.IntersectsWith(gi.Bounds))
                        {
                            return;
                        }

                    }

                    gi.ButtonText = curIcon.mName;

                    curpage.mItems.Add(gi);
                    addEventListeners(gi);
                    SetItemToolTip(gi);

                    //start formgui
                    pnlGUI.Controls.Add(gi);
                    gi.BringAllClassMembersToFront();
                    Size cs = GetContentSize();
                    // FormGuiItem is shown modally with the content size, so this handler does not
                    // finish until the user closes the item dialog; by then the button is already
                    // on the page and on the panel.
                    FormGuiItem f = new FormGuiItem(gi, cs.Width, cs.Height, this, GetActiveGui());
                    f.ShowDialog();
                }
                else if (e.Data.GetDataPresent(typeof(PopUpPreviewPanel)))
                {
                }

                // The panel bitmap is repainted after every floor plan drop that is not rejected,
                // including the PopUpPreviewPanel case, which does nothing else.
                pnlGUI.PaintToBitmap();

                // gi is still null here when no button payload matched.
                if (gi != null) gi.Focus();
            }
            //---------------------------------CONSTRUCTOR_GRID_BASED-------------------    
            else if (lDoipGuiTable.TDS == 15101) // CONSTRUCTOR_GRID_BASED
            {
                Saved = false;

                GuiButton gi = null;
                FrmDrag.Visible = false;

                //if we drop a guibutton from the buttonpanel
                if (e.Data.GetDataPresent(typeof(GuiButton)) && e.AllowedEffect == DragDropEffects.Copy)
                {
                    gi = ((GuiButton)e.Data.GetData(typeof(GuiButton))).Clone();
                    if (gi != null)
                    {
                        // In the grid layout the raw cursor point is converted without snapping,
                        // and the bounds test subtracts xCor and yCor itself. The final position
                        // comes from RecallSmartGuiButtons or Add_iSGUI_ItemButton, not directly
                        // from this point.
                        Point NewPos = pnlGUI.PointToClient(new Point(e.X, e.Y));

                        //checking if dropped inside panel
                        if (!(NewPos.X - xCor >= 0 && NewPos.Y - yCor >= 0 && NewPos.X - xCor <= pnlGUI.Width) || NewPos.Y - yCor > pnlGUI.Height)
                            return;

                        if (lDoipGuiTable.AutoGenerated)
                        {
                            Add_iSGUI_ItemButton(gi, FrmDrag.Top + pnlGUI.VerticalScroll.Value);
                        }
                        else
                        {
                            GuiPage curpage = lDoipGuiTable.GetPageForRoomNr(mSelectedPageNr);

                            // Manual grid pages refuse a second button with the same icon,
                            // centrale, function and load; a message is shown and the clone is
                            // discarded.
                            if (ActivePageContainsGuiButton(gi))
                            {
                                MessageBox.Show(RsmText.GetString("msbText42"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            gi.SetScale(true); // we'll need this change from gridsize 35 to small gridsize 31
                            // RecallSmartGuiButtons runs before the clone is added to mItems, so
                            // the clone is not among the buttons it shifts. The Y passed in
                            // includes the scroll offset so that it compares with item Top values
                            // plus scroll.
                            RecallSmartGuiButtons(curpage, gi, new Point(NewPos.X - xCor, NewPos.Y - yCor + pnlGUI.VerticalScroll.Value), false);
                            curpage.mItems.Add(gi);
                            gi.MouseDown += IconButton_MouseDown;
                            SetItemToolTip(gi);
                            gi.SetImage(imgDefaultIcons[gi.mIcon]);
                            gi.mTextLoc = GuiLabel.Loc.Bottom;
                            // The label is built after positioning because AddSmartGuiButtonLabel
                            // centres it on the button's current bounds.
                            AddSmartGuiButtonLabel(gi);
                            pnlGUI.Controls.Add(gi);
                            gi.BringAllClassMembersToFront();

                            //create target url for deurOpener icon (inter phone)
                            if (gi.mIcon == (int)GuiLibrary.PictureIndex.intercom) // intercom
                                try
                                {
                                    // Intercom buttons look up the video door phone at their own
                                    // function address; any exception leaves mTarget unset.
                                    gi.mTarget = ((TTVideoDoorPhone)WorkspaceContext.Current.DoipTableManager.DoipTable.GetScreenDevice(gi.mFncSet.GetTTAdres())).Url;
                                }
                                catch (Exception) { }
                        }
                    }
                }
                //else the guibutton on the panel that will be moved
                else if (e.Data.GetDataPresent(typeof(GuiButton)) && e.AllowedEffect == DragDropEffects.Move)
                {
                    gi = (e.Data.GetData(typeof(GuiButton)) as GuiButton);
                    if (gi != null)
                    {
                        // The scroll offset is read once and reused by both layout paths below.
                        int scrollValue = pnlGUI.VerticalScroll.Value;

                        Point NewPos = pnlGUI.PointToClient(new Point(e.X, e.Y));

                        //if not inside panel remove from panel
                        if (!(NewPos.X - xCor >= 0 && NewPos.Y - yCor >= 0 && NewPos.X - xCor <= pnlGUI.Width) || NewPos.Y - yCor > pnlGUI.Height)
                        {
                            RemoveGuiItem(gi, true);
                            return;
                        }

                        if (lDoipGuiTable.AutoGenerated)
                        {
                            Add_iSGUI_ItemButton(gi, FrmDrag.Top + scrollValue);
                        }
                        else
                        {
                            // With move set to true, RecallSmartGuiButtons reorders the existing
                            // column instead of inserting into it, and gi is still in mItems while
                            // it runs.
                            RecallSmartGuiButtons(lDoipGuiTable.GetPageForRoomNr(mSelectedPageNr), gi, new Point(NewPos.X - xCor, NewPos.Y - yCor + scrollValue), true);
                            AddGuiItem(gi, gi);
                            
                            gi.Visible = true;
                            if (gi.mLabel != null) gi.mLabel.Visible = true;
                        }
                    }
                }
                else if (e.Data.GetDataPresent(typeof(GuiIcon))) // guiIcon drag-drop
                {
                    Point NewPos = pnlGUI.PointToClient(new Point(e.X, e.Y));
                    //if not inside panel close
                    if (!(NewPos.X - xCor >= 0 && NewPos.Y - yCor >= 0 && NewPos.X - xCor <= pnlGUI.Width) || NewPos.Y - yCor > pnlGUI.Height)
                        return;

                    GuiIcon curIcon = (GuiIcon)e.Data.GetData(typeof(GuiIcon));

                    // adding def. gui-labels and fnc.tbl.berich (formgui) 
                    GuiPage curpage = lDoipGuiTable.GetPageForRoomNr(mSelectedPageNr);
                    // The new button gets the generic item picture from resources together with
                    // the dropped icon's index, whereas the floor plan path builds the button from
                    // the dropped icon itself.
                    gi = new GuiButton(new GuiIcon(((Image)RsmPic.GetObject("item")), curIcon.mIcon), curIcon.mIcon);
                    gi.ButtonText = curIcon.mName;
                    gi.mTextLoc = GuiLabel.Loc.Bottom;

                    // The button is placed in its icon column before being added to mItems, so
                    // existing same-icon buttons at or below the drop point are pushed down 32
                    // pixels.
                    RecallSmartGuiButtons(curpage, gi, new Point(NewPos.X - xCor, NewPos.Y - yCor + pnlGUI.VerticalScroll.Value), false);
                    gi.SetScale(true); // we'll need this change from gridsize 35 to small gridsize 31
                    
                    AddSmartGuiButtonLabel(gi);
                    curpage.mItems.Add(gi);
                    addEventListeners(gi);
                    SetItemToolTip(gi);

                    //start formgui
                    pnlGUI.Controls.Add(gi);
                    gi.BringAllClassMembersToFront();
                    Size cs = GetContentSize();
                    FormGuiItem f = new FormGuiItem(gi, cs.Width, cs.Height, this, GetActiveGui());
                    f.ShowDialog();
                }

                // The focused button is the last one created or moved by this drop, if any.
                if (gi != null) gi.Focus();
            }
        }

        /// <summary>
        /// Event triggerd when you are moving the mouse over the panel.
        /// Mouse Move event
        /// </summary>
        private void pnlGUI_MouseMove(object sender, MouseEventArgs e) //move als rotationpoint 
        {
            // Rotation tracking runs only when ClsGlb.debug is set; otherwise every move simply
            // resets the cursor to the default.
            if (ClsGlb.debug)
            {
                if (mActiveButton != null)
                {
                    if (mActiveButton.mRotating)
                    {
                        // The cursor is converted to the button's own coordinates. The law of
                        // cosines, with side a = mRadius, b = the distance from the inner rotation
                        // centre to the cursor and c = the distance from the button origin to the
                        // cursor, gives the angle opposite c.
                        Point m1 = mActiveButton.PointToClient(pnlGUI.PointToScreen(e.Location));
                        rota2 = mActiveButton.mRadius * mActiveButton.mRadius;
                        rotb2 = (mActiveButton.mInnerRotationCentre.X - m1.X) * (mActiveButton.mInnerRotationCentre.X - m1.X) + (mActiveButton.mInnerRotationCentre.Y - m1.Y) * (mActiveButton.mInnerRotationCentre.Y - m1.Y);
                        rotc2 = m1.X * m1.X + m1.Y * m1.Y;
                        rota = mActiveButton.mRadius;
                        rotb = Math.Sqrt(rotb2);
                        // A cursor exactly on the inner centre makes b zero and would divide by
                        // zero, so that move is ignored.
                        if (rotb == 0) return;

                        rotcos = (rota2 + rotb2 - rotc2) / (2 * rota * rotb);
                        // Rounding can push the cosine slightly outside [-1, 1], where Math.Acos
                        // returns NaN, so it is clamped first.
                        if (rotcos > 1) rotcos = 1;
                        if (rotcos < -1) rotcos = -1;
                        rotangle = Math.Acos(rotcos);

                        // rotm is the height-to-width ratio, the slope of the button's diagonal
                        // from its origin.
                        rotm = (mActiveButton.Height / 2d) / (mActiveButton.Width / 2d);

                        // A cursor with X below Y / rotm lies on the far side of that diagonal,
                        // and the angle becomes negative. Example: a 40x20 button gives rotm 0.5,
                        // so the cursor (10, 10) tests 10 < 20 and flips the sign.
                        if (m1.X < m1.Y / rotm) rotangle *= -1;


                        // The total angle is snapped, but only the delta from mAngle is stored;
                        // mAngle itself changes only on mouse up.
                        mActiveButton.mAngleWhileRotating = GetSnappedAngle(rotangle + mActiveButton.mAngle) - mActiveButton.mAngle;


                        int side = -1;

                        // The sign of tan of the delta decides which way mHalfAlpha is applied
                        // when the half-width and half-height of the rotated bounding box are
                        // computed.
                        if (Math.Tan(mActiveButton.mAngleWhileRotating) > 0)
                            side = 1;

                        rotwhalf = mActiveButton.mRadius * Math.Abs(Math.Cos(mActiveButton.mAngleWhileRotating - side * mActiveButton.mHalfAlpha));
                        rothhalf = mActiveButton.mRadius * Math.Abs(Math.Sin(mActiveButton.mAngleWhileRotating + side * mActiveButton.mHalfAlpha));


                        mActiveButton.mScale = 1;
                        // Location is the outer rotation centre minus the half sizes and Size is
                        // twice them, so the button stays centred on mOuterRotationCentre while it
                        // grows or shrinks.
                        mActiveButton.Location = new System.Drawing.Point((int)Math.Round(mActiveButton.mOuterRotationCentre.X - rotwhalf), (int)Math.Round(mActiveButton.mOuterRotationCentre.Y - rothhalf));
                        mActiveButton.Size = new System.Drawing.Size((int)Math.Round(rotwhalf * 2f), (int)Math.Round(rothhalf * 2f));
                    }
                    else if (mActiveButton.IsRotationPoint(e.Location))
                    {
                        // Over the rotation point the rotate cursor is shown as a hint that
                        // pressing there starts a rotation.
                        this.Cursor = mRotateCursor;
                    }
                    else this.Cursor = Cursors.Default;
                }
            }
            else
                this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Event triggerd when you are pressed the mouse-button to select a button.
        /// Mouse Down event
        /// </summary>
        /// 
        private void pnlGUI_MouseDown(object sender, MouseEventArgs e)
        {
            if (mActiveButton != null)
            {
                // Rotation starts only when the press lands on the active button's rotation point.
                // The rotation values are computed once here, the current image and size are kept
                // in mOriginalImage and mOriginalSize, and the button's popup preview is hidden.
                if (mActiveButton.IsRotationPoint(e.Location))
                {
                    mActiveButton.BringToFront();
                    mActiveButton.CalculteRotationVars();

                    mActiveButton.mRotating = true;
                    mOriginalImage = mActiveButton.Image;
                    mOriginalSize = mActiveButton.Size;

                    pnlGUI.PaintToBitmap(mActiveButton);
                    HidePopUpPreview(mActiveButton, true);
                }
            }
        }

        /// <summary>
        /// Event triggerd when you are releasing the mouse-button.
        /// Mouse Up event
        /// </summary>
        private void pnlGUI_MouseUp(object sender, MouseEventArgs e)
        {
            if (mActiveButton != null)
            {

                // On release the snapped delta is added to mAngle and cleared, and only a nonzero
                // delta marks the design unsaved.
                if (mActiveButton.mRotating)
                {
                    mActiveButton.mRotating = false;
                    mActiveButton.mAngle += mActiveButton.mAngleWhileRotating;

                    if (mActiveButton.mAngleWhileRotating != 0)
                        Saved = false;
                    mActiveButton.mAngleWhileRotating = 0;

                    mActiveButton.Invalidate();
                }
                // The bitmap is repainted on every mouse up while a button is active, whether or
                // not it was rotating.
                pnlGUI.PaintToBitmap();
            }
        }

        /// <summary>
        /// Hide the PopupPreview panel.
        /// </summary>
        /// <param name="gi">The button checking against wether it contains a PopupPreviewPanel</param>
        /// <param name="ControlStillActive">Something</param>
        public void HidePopUpPreview(GuiButton gi, bool ControlStillActive)
        {
            // hide keypad canvas
            if (gi.mPopUpPreview != null)
            {
                // The preview stays only for a default-open button, and when SelectedIcon is 0 it
                // also needs mAllDefaultOpen. For example, mDefaultOpen true, SelectedIcon 0 and
                // mAllDefaultOpen false still removes it.
                if (!gi.mDefaultOpen || (SelectedIcon == 0 && !gi.mAllDefaultOpen))
                {
                    pnlGUI.Controls.Remove(gi.mPopUpPreview);
                    gi.mPopUpPreview = null;
                    // ControlStillActive picks the PaintToBitmap overload that takes the button,
                    // as the mouse down handler uses while that button is being rotated.
                    if (ControlStillActive)
                        pnlGUI.PaintToBitmap(gi);
                    else
                        pnlGUI.PaintToBitmap();
                }
            }
        }
        #endregion

        #region smart gui

        /// <summary>
        /// Looks on the active page for a button with the same icon, centrale, function and load.
        /// Dealer-function buttons on the page are never counted, so a dealer button can be dropped
        /// any number of times.
        /// </summary>
        private bool ActivePageContainsGuiButton(GuiButton gi)
        {
            GuiPage curpage = GetActiveGui().GetPageForRoomNr(mSelectedPageNr);

            foreach (GuiButton z in curpage.mItems)
            {
                if(z.mFncSet.mFnc != (int)eq_func.EQ_DEALER)
                if (z.mIcon == gi.mIcon)
                    if (z.mFncSet.Centrale == gi.mFncSet.Centrale && z.mFncSet.mFnc == gi.mFncSet.mFnc && z.mFncSet.Load == gi.mFncSet.Load)
                    {
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Buttons that share an icon form a column with a 32-pixel pitch. With move false, gi is
        /// inserted at the drop height and the buttons at or below it shift down. With move true,
        /// gi is moved from its current rank to the rank the drop point would take, and the buttons
        /// between the two ranks shift by one slot.
        /// </summary>
        private void RecallSmartGuiButtons(GuiPage curpage, GuiButton gi, Point point, bool move)
        {
            List<GuiButton> bl = curpage.mItems.Where(z => z.mIcon == gi.mIcon).ToList();
            if (move)
            {
                // point.Y arrives with the scroll offset added; it is removed here so it compares
                // directly with Top values.
                point.Y = point.Y - pnlGUI.VerticalScroll.Value;

                // a is gi's current rank in the column, ordered by Top.
                int a = curpage.mItems.Where(z => z.mIcon == gi.mIcon).OrderBy(z => z.Top).ToList().IndexOf(gi);

                List<int> d = curpage.mItems.Where(z => z.mIcon == gi.mIcon && z != gi).Select(z => z.Top).ToList();
                d.Add(point.Y);
                d = d.OrderBy(z => z).ToList();

                // e is the rank the drop Y would take among the other buttons. Example: tops 25,
                // 57 and 89 with gi at 25 give a = 0; a drop at Y 70 sorts as 57, 70, 89, so e =
                // 1.
                int e = d.IndexOf(point.Y);

                if (a == e) return;

                // Moving up: buttons ranked from e to just above a move down one slot, then gi
                // rises by a - e slots.
                if (a > e)
                {
                    foreach (GuiButton c in bl)
                    {
                        if (c == gi)
                            continue;

                        int b = curpage.mItems.Where(z => z.mIcon == gi.mIcon).OrderBy(z => z.Top).ToList().IndexOf(c);

                        if (b > a)
                            continue;
                        if (e <= b)
                        {
                            c.Top = c.Top + 32;
                            c.mLabel.Top = c.mLabel.Top + 32;
                        }
                    }
                    gi.Top = gi.Top - (32 * (a - e));
                }
                else
                {
                    // Moving down: buttons ranked from just below a through e move up one slot,
                    // then gi drops by e - a slots. In the example above, the button at 57 goes to
                    // 25 and gi goes to 57.
                    foreach (GuiButton c in bl.OrderBy(z => z.Top))
                    {
                        if (c == gi)
                            continue;

                        int b = curpage.mItems.Where(z => z.mIcon == gi.mIcon).OrderBy(z => z.Top).ToList().IndexOf(c);

                        if (b < a)
                            continue;
                        if (e >= b)
                        {
                            c.Top = c.Top - 32;
                            c.mLabel.Top = c.mLabel.Top - 32;
                        }
                    }

                    gi.Top = gi.Top + (32 * (e - a));
                }
            }
            else
            {
                // x holds the vertical slot, starting at 25, and y is the fixed left edge of 15.
                int x = 25;
                int y = 15;
                int vs = pnlGUI.VerticalScroll.Value;
                foreach (GuiButton c in curpage.mItems) //go on records
                {
                    if (c.mIcon == gi.mIcon) //if they are the same item (call ItemGUI)
                    {
                        if (!c.Equals(gi)) //first record which satisfies this is the current gi
                        {
                            // Tops are compared with the scroll offset added, the same frame as
                            // point.Y. A button above the drop point advances the slot by 32, and
                            // one at or below is pushed down with its label.
                            if (c.Top + vs < point.Y) // see where you dropped the item
                            {
                                x += 32;
                            }
                            else
                            {
                                c.Top = c.Top + 32;
                                if (c.mLabel != null)
                                    c.mLabel.Top = c.mLabel.Top + 32;
                            }
                        }
                    }
                }
                // x is used as the vertical coordinate here. With two buttons above the drop
                // point, gi lands at (15, 89) minus the scroll offset, which converts back to the
                // scrolled panel's coordinates.
                gi.Location = new Point(y, x - vs);
            }
        }

        /// <summary>
        /// Closes the gap left by gi: each same-icon button whose Top is below gi's moves up 32
        /// pixels together with its label. A null gi does nothing.
        /// </summary>
        private void RecallGuiButtonsAfterRemove(GuiPage curpage, GuiButton gi)
        {
            if (gi != null)
            {
                foreach (GuiButton c in curpage.mItems)
                {
                    if (c.mIcon == gi.mIcon)
                    {
                        if (c.Top > gi.Top)
                        {
                            c.Top = c.Top - 32;
                            if (c.mLabel != null)
                            {
                                c.mLabel.Top = c.mLabel.Top - 32;
                            }
                        }
                    }
                }
            }
        }

        private void AddSmartGuiButtonLabel(GuiButton gi)
        {
            Label lab = null;
            // Builds an auto-sized white-on-black label centred on the button. For a 30x30 button
            // at (15, 25) and a 40x13 label, the centre (30, 40) puts the label at (10, 34).
            int ctr_x = gi.Left + gi.Width / 2; // center of the button
            int ctr_y = gi.Top + gi.Height / 2; // center of the button
            
            lab = new Label();
            lab.AutoSize = true;
            lab.BackColor = Color.Black;
            lab.ForeColor = Color.White;
            lab.Text = gi.ButtonText;
            // PreferredSize holds the measured text size, which the centring below reads through
            // Size.
            lab.Size = lab.PreferredSize;
            lab.Update();

            int labelWidth = lab.Size.Width;
            int labelHeight = lab.Size.Height;

            int lab_x = ctr_x - labelWidth / 2; // center of the label to center of the button on same x-axe
            int lab_y = ctr_y - labelHeight / 2; // center of the label to center of the button on same y-axe
            
            lab.Location = new Point(lab_x, lab_y);
            pnlGUI.Controls.Add(lab);
            // Tag links the label back to its button for IconButtonLabel_MouseDown, and gi.mLabel
            // is replaced by this label.
            lab.Tag = gi;
            lab.MouseDown += IconButtonLabel_MouseDown;
            gi.mLabel = lab;
            gi.BringAllClassMembersToFront();
        }

        #endregion

        #region ScrollBar

        private void FormMain_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // The default drag cursors are switched off so the move-all cursor can be shown during
            // a drag.
            e.UseDefaultCursors = false;
            if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
                Cursor.Current = Cursors.SizeAll;
            else
                Cursor.Current = Cursors.SizeAll;
        }

        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // The content panel is shifted by the negative scroll value, so a horizontal value of
            // 100 puts its left edge at -100.
            pnlGuiWithIconsRooms.Location = new Point(-1 * hScrollBar1.Value, pnlGuiWithIconsRooms.Location.Y);
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // The same applies vertically: a value of 100 moves the content panel's top edge to
            // -100.
            pnlGuiWithIconsRooms.Location = new Point(pnlGuiWithIconsRooms.Location.X, -1 * vScrollBar1.Value);
        }

        /// <summary>
        /// Each scroll bar is shown only when pnlGuiWithIconsRooms is larger than the space
        /// spcGuisoft leaves after the other bar's size is taken off. On an axis that no longer
        /// needs scrolling, the content is moved back to 0.
        /// </summary>
        private void RecalculateScrollbars()
        {
            int hoh = 0;
            int vow = 0;
            if (spcGuisoft.Height - hScrollBar1.Height < pnlGuiWithIconsRooms.Height)
            {
                vScrollBar1.Visible = true;
                vScrollBar1.BringToFront();
                vScrollBar1.Left = vScrollBar1.Parent.Width - vScrollBar1.Width;
                vow = vScrollBar1.Width;
            }
            else
            {
                pnlGuiWithIconsRooms.Location = new Point(pnlGuiWithIconsRooms.Location.X, 0);
                vScrollBar1.Visible = false;
            }
            if (spcGuisoft.Panel2.Width - vScrollBar1.Width < pnlGuiWithIconsRooms.Width)
            {
                hScrollBar1.Visible = true;
                hScrollBar1.BringToFront();
                hoh = hScrollBar1.Height;
            }
            else
            {
                pnlGuiWithIconsRooms.Location = new Point(0, pnlGuiWithIconsRooms.Location.Y);
                hScrollBar1.Visible = false;
            }

            try
            {
                int vw = 0;
                int hw = 0;
                // LargeChange is the visible share of Maximum. For example, 400 visible pixels of
                // a 1000-pixel-high panel with Maximum 100 gives 40.
                if (pnlGuiWithIconsRooms.Height != 0)
                    vw = (spcGuisoft.Height - hoh) * vScrollBar1.Maximum / pnlGuiWithIconsRooms.Height;
                if (pnlGuiWithIconsRooms.Width != 0)
                    hw = (spcGuisoft.Panel2.Width - vow) * hScrollBar1.Maximum / pnlGuiWithIconsRooms.Width;
                // Zero-sized content skips the division and leaves LargeChange at 0, and any
                // exception from setting it, for instance a negative value, is ignored.
                vScrollBar1.LargeChange = vw;
                hScrollBar1.LargeChange = hw;
            }
            catch (Exception) { }
        }
        #endregion

    }
}
