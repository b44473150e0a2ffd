/*
 * Part of the FncSelector control: it holds a static table of function types with their localized
 * labels, and the color and tunable-white editing of the current function set mFncset. A click on
 * the button or on the preview goes to btnSelectColor_Click, which picks a dialog by the function
 * code, writes what the user chose back into mFncset, updates the preview through SetPicColorForTc
 * and then calls OnEvent. The rest handles the load combo box: an Alt+S sort sets
 * LastActionWasSort, and the next DropDownClosed reads that flag to re-select the load and then
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Resources;

using be.cyladex.nbtbase.Extensions;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.userControls;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip.Extensions;

namespace be.cyladex.nbtfile.usercontrols
{
   public partial class FncSelector : UserControl
    {
        #region Static/const variabels
        /// <summary>
        /// Public and static, so one value is shared by every FncSelector instance and by any
        /// outside code that writes it.
        /// </summary>
        public static int mCentrale = 1;

        /// <summary>
        /// Static initializers run in the order they are written, so both resource managers must
        /// stay above the function table; otherwise the table would be built while RsmPSTxt is
        /// still null and type initialization would fail.
        /// </summary>
        private readonly static ResourceManager RsmPSTxt = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
        private readonly static ResourceManager RsmGui = new ResourceManager("be.cyladex.resources.Resources.GuiRes", typeof(ProsoftNames).Assembly);

        /// <summary>
        /// Four groups of function type and label pairs, built once when the type is first used.
        /// ResourceManager.GetString returns null for a missing key, so a label can be null if its
        /// key is absent from the resource set.
        /// </summary>
        private readonly static List<List<KeyValuePair<Functions, string>>> mCmbFunctionsItemCollection = new List<List<KeyValuePair<Functions, string>>>(){
                                                                      new List<KeyValuePair<Functions, string>> { 
                                                                          new KeyValuePair<Functions, string> (Functions.NO , RsmPSTxt.GetString("IDS_NoFnc")),
                                        				                  new KeyValuePair<Functions, string> (Functions.REL , RsmPSTxt.GetString("IDS_RelaisFnc")),
                                                                          new KeyValuePair<Functions, string> (Functions.DIM , RsmPSTxt.GetString("IDS_DimmerFnc")),                                                     
                                        				                  new KeyValuePair<Functions, string> (Functions.MOTOR, RsmPSTxt.GetString("MOTOR")),
                                                                          new KeyValuePair<Functions, string> (Functions.SENSOR , RsmPSTxt.GetString("IDS_Sensorzone")),
                                                                          new KeyValuePair<Functions, string> (Functions.AUDZONE , RsmPSTxt.GetString("IDS_Audiozone")),                                                                        
                                                                          new KeyValuePair<Functions, string> (Functions.FLAG , RsmPSTxt.GetString("IDS_Flag")),                                           
                                                                      },

                                        			                   new List<KeyValuePair<Functions, string>> { 
                                        				                  new KeyValuePair<Functions, string> (Functions.LMD, RsmPSTxt.GetString("IDS_LMD")),
                                        				                  new KeyValuePair<Functions, string> (Functions.TLM, RsmPSTxt.GetString("IDS_TLM")),                                                     
                                        				                  new KeyValuePair<Functions, string> (Functions.GMD, RsmPSTxt.GetString("IDS_GMD")),                                                                                                       
                                                                      },
                                        				                
                                        				               new List<KeyValuePair<Functions, string >>{
                                                                          new KeyValuePair<Functions, string >(Functions.TIMED, RsmPSTxt.GetString("IDS_Timed")),                                                                       
                                                                          new KeyValuePair<Functions, string> (Functions.MOTION , RsmPSTxt.GetString("IDS_Motion")),                                                      
                                                                          new KeyValuePair<Functions, string> (Functions.CLC , RsmPSTxt.GetString("IDS_CLC")),                                      
                                                                          new KeyValuePair<Functions, string> (Functions.RGB, RsmPSTxt.GetString("IDS_RGB")),
                                                                          new KeyValuePair<Functions, string> (Functions.TW, RsmPSTxt.GetString("IDS_TC")), 
                                                                          new KeyValuePair<Functions, string> (Functions.STEP , RsmPSTxt.GetString("IDS_STEP")),
                                                                          new KeyValuePair<Functions, string> (Functions.TPDISP , RsmPSTxt.GetString("IDS_TpDisp")),
                                                                          new KeyValuePair<Functions, string> (Functions.TPBEEP , RsmPSTxt.GetString("IDS_TpBeep")), 
                                                                          new KeyValuePair<Functions, string> (Functions.LCD , RsmPSTxt.GetString("IDS_LCD")),      
                                                                          new KeyValuePair<Functions, string> (Functions.GUI , RsmPSTxt.GetString("TouchScreenFnc")),
                                                                          new KeyValuePair<Functions, string> (Functions.TPKEY , RsmPSTxt.GetString("IDS_TpKey")),
									 			                      },
                                        				
                                        				               new List<KeyValuePair<Functions, string>> { 
                                        					              new KeyValuePair<Functions, string> (Functions.TRANS, RsmPSTxt.GetString("IDS_Trans")),
                                        				                  new KeyValuePair<Functions, string> (Functions.FAN, RsmPSTxt.GetString("IDS_FanFnc")),
                                        				                  new KeyValuePair<Functions, string> (Functions.VENTILATION, RsmPSTxt.GetString("IDS_VENTILATION")),                                                                      
                                        				                  new KeyValuePair<Functions, string> (Functions.FAN_COIL , RsmPSTxt.GetString("IDS_FANCOIL")),
                                        						          new KeyValuePair<Functions, string> (Functions.REGIME , RsmPSTxt.GetString("IDS_Regime")),
                                        						          new KeyValuePair<Functions, string> (Functions.COND , RsmPSTxt.GetString("IDS_Cond")), 
                                                                          new KeyValuePair<Functions, string> (Functions.IFELSE , RsmPSTxt.GetString("IDS_IfElseFnc")),
                                                                          new KeyValuePair<Functions, string> (Functions.PROCES , RsmPSTxt.GetString("IDS_ProcesFnc")), 
                                                                          new KeyValuePair<Functions, string> (Functions.CALCULATION , RsmPSTxt.GetString("Calculation")),
                                                                          new KeyValuePair<Functions, string> (Functions.OTHERSERIALDEV, RsmPSTxt.GetString("IDS_SERIALCODE")), 
                                                                          new KeyValuePair<Functions, string> (Functions.SERVICE , RsmPSTxt.GetString("IDS_Service")),
                                                                          new KeyValuePair<Functions, string> (Functions.BUSMOTOR , RsmPSTxt.GetString("IDS_Motor")),
                                                                          new KeyValuePair<Functions, string> (Functions.IP_VIDEO_DOORPHONE, RsmPSTxt.GetString("CAMERA_OR_DOORPHONE")),                                            								                    
                                                                        }					  
                                                                        };

        #endregion

        #region Color Select

        /// <summary>
        /// Chooses its path by mFncset.mFnc. Codes 217 and 41 use the standard RGB color dialog,
        /// code 42 edits a tunable-white group, and code 220 edits a single tunable-white dimmer.
        /// Any other code does nothing. On OK, each branch writes the result into mFncset and
        /// raises OnEvent; on cancel, nothing is changed.
        /// </summary>
        private void btnSelectColor_Click(object sender, EventArgs e)
        {

            Boolean ShowDayLightConfig = false;
            Boolean LockDayLightConfig = false;

            // In this branch Data[0], Data[1] and Data[2] hold the red, green and blue bytes, so
            // Data must have at least three elements. Alpha is fixed at 255, so the color is
            // opaque.
            if ((this.mFncset.mFnc == 217) || (this.mFncset.mFnc == 41))
            {
                Color color = Color.FromArgb(255, mFncset.Data[0], mFncset.Data[1], mFncset.Data[2]);
                ColorDialog colorDialog1 = new ColorDialog();
                colorDialog1.Color = color;

                // The custom color slots are filled from the global palette.
                // ColorDialog.CustomColors expects OLE color integers, which is why each Color is
                // converted with ColorTranslator.ToOle instead of ToArgb.
                int[] canvasScheme = new int[tabel.GlbVar.mColors.Count];
                int i = 0;
                foreach (System.Drawing.Color PalColor in tabel.GlbVar.mColors)
                {
                    canvasScheme[i] = System.Drawing.ColorTranslator.ToOle(PalColor);
                    i++;
                }
                colorDialog1.CustomColors = canvasScheme;
                colorDialog1.FullOpen = true;

                // Only OK writes back; any other result leaves Data, the preview and the listeners
                // unchanged.
                if (colorDialog1.ShowDialog() == DialogResult.OK)
                {
                    mFncset.Data[0] = colorDialog1.Color.R;
                    mFncset.Data[1] = colorDialog1.Color.G;
                    mFncset.Data[2] = colorDialog1.Color.B;
                    picColorPrev.BackColor = colorDialog1.Color;
                    OnEvent();
                }
            }
            else if (this.mFncset.mFnc == 42)
            {
                // The as-cast gives null when the device at this address is not a TTTCDimmerGroup;
                // the range query below is then skipped.
                TTTCDimmerGroup tcDimmerGroup = tabel.GetDevice(mFncset.GetTTAdres()) as TTTCDimmerGroup;
                // The stored kelvin and brightness are read before the dialog is built, because
                // both its initial state and the start temperature below depend on them.
                short SelectedColorTemperatureInKelvin = mFncset.GetKelvinForTc();
                byte Brightness = mFncset.GetBrightnessForTc();
                // The daylight-curve options are offered only for the three temperature actions.
                if (mFncset.Act == ACDimTc.TemperaturDown || mFncset.Act == ACDimTc.TemperaturUp || mFncset.Act == ACDimTc.SetTemperatureColor)
                {
                    ShowDayLightConfig = true;
                }
                // && binds tighter than ||. The daylight settings are locked for TemperaturUp, or
                // for SetTemperatureColor when the view is TactileSelector.
                if (mFncset.Act == ACDimTc.TemperaturUp || GetView() == Views.TactileSelector && mFncset.Act == ACDimTc.SetTemperatureColor)
                {
                    LockDayLightConfig = true;
                }

                bool isTmperatureColor = mFncset.GetIsTemperatureColorEnabled();
                bool isAttachedToDayLightCurve = mFncset.GetIsMarkedForDayLightCurve();
                // A stored brightness of 254 starts the dialog with brightness setting switched
                // off; any other value starts it switched on.
                TunableWhiteConfigurationDialog tcSelectorDialog = new TunableWhiteConfigurationDialog(ShowDayLightConfig, LockDayLightConfig)
                {
                    DefaultBrightness = 100,
                    DefaultColorTemperature = 2700,
                    Text = "Temperature color selector",
                    TopLevel = true,
                    Brightness = Brightness,
                    IsSetColorTemperatureEnabled = isTmperatureColor,
                    IsColorTemperatureInKelvinAttachedToDaylightCurve = isAttachedToDayLightCurve,
                    IsSetBrightnessEnabled = Brightness == 254 ? false : true,
                };

                // Only TemperaturUp makes brightness mandatory. Every other action clears the flag
                // explicitly, so a previous value is not carried over.
                if (mFncset.Act == ACDimTc.TemperaturUp)
                    tcSelectorDialog.IsBrightnessMandatory = true;
                else
                    tcSelectorDialog.IsBrightnessMandatory = false;

                // The group range is the overlap of all its dimmers: the warmest end is the
                // highest of the minimums, e.g. dimmers starting at 2700 K and 3000 K give 3000 K.
                // When the group has no DALI or basic TC dimmers, 2700 K is the fallback lower
                // bound and the dialog's range is left as it is. Union also removes
                // duplicate values, which does not change the result.
                short minKelvin = 2700;
                // Max and Min throw on an empty sequence. This check makes sure at least one DALI
                // or basic TC dimmer exists, so the union is never empty.
                if (tcDimmerGroup != null && (tcDimmerGroup.TcDimmers.OfType<TTDaliTcDimmer>().Any() || tcDimmerGroup.TcDimmers.OfType<TTBasicTcDimmer>().Any()))
                {
                minKelvin = (from x in tcDimmerGroup.TcDimmers.OfType<TTDaliTcDimmer>()
                                   select x.MinimumKelvin).Union(
                                   from x in tcDimmerGroup.TcDimmers.OfType<TTBasicTcDimmer>()
                                   select x.KelvinWarmWhite).Max();
                // The cold end is the lowest of the maximums. For example, dimmers that reach 6500
                // K and 5000 K give 5000 K, so every dimmer in the group can produce the chosen
                // value.
                short maxKelvin = (from x in tcDimmerGroup.TcDimmers.OfType<TTDaliTcDimmer>()
                                   select x.MaximumKelvin).Union(
                                    from x in tcDimmerGroup.TcDimmers.OfType<TTBasicTcDimmer>()
                                    select x.KelvinColdWhite).Min();

                tcSelectorDialog.SetMinimumMaxumKelvinRange(minKelvin, maxKelvin);
                }

                // The stored temperature is reused only if it is nonzero, temperature color is
                // enabled and the set is not tied to the daylight curve. Otherwise the dialog
                // starts at minKelvin. The next line raises the value to the lower bound only: a
                // stored 2500 K with a group minimum of 3000 K opens at 3000 K.
                short MinumKelvin = SelectedColorTemperatureInKelvin != 0 && isTmperatureColor != false && !mFncset.GetIsMarkedForDayLightCurve() ? SelectedColorTemperatureInKelvin : minKelvin;
                if (MinumKelvin < minKelvin) MinumKelvin = minKelvin;
                tcSelectorDialog.ColorTemperatureInKelvin = MinumKelvin;
                tcSelectorDialog.StartPosition = FormStartPosition.CenterParent;
                // The dialog is made 20 pixels taller before it is shown.
                tcSelectorDialog.Height += 20;
                // Shown modally with this control as owner. The outcome is read from
                // UserSelectedOk, not from the DialogResult.
                tcSelectorDialog.ShowDialog(this);
                if (tcSelectorDialog.UserSelectedOk)
                {

                    // Brightness is written before the color temperature. When the dialog has
                    // brightness switched off, the stored brightness is cleared instead of kept.
                    if (tcSelectorDialog.IsSetBrightnessEnabled)
                        mFncset.SetBrightnessForTc(tcSelectorDialog.Brightness);
                    else
                        mFncset.SetNoBrightnessForTc();

                    if (tcSelectorDialog.IsSetColorTemperatureEnabled)
                    {
                        // In daylight mode, the function set is registered with a daylight sinus
                        // curve function through DoipTableManager, and the returned function's
                        // mAdres is stored in mFncset instead of a fixed kelvin value.
                        if (tcSelectorDialog.IsColorTemperatureInKelvinAttachedToDaylightCurve)
                        {
                            TTDaylightSinusCurveFunction daylightSinusCurveFunction = DoipTableManager.AddTunableWhiteFunctionSetToDayLightCurve(mFncset);
                            mFncset.SetMarkDaylightCurveTc(daylightSinusCurveFunction.mAdres);
                        }
                        else
                            mFncset.SetTemperatureColorTc(tcSelectorDialog.ColorTemperatureInKelvin);
                    }
                    else
                    {

                        // When temperature color is switched off, the set is first removed from
                        // the daylight curve and then its temperature is cleared, so the curve
                        // does not keep a reference to it.
                        DoipTableManager.RemoveTunableWhiteFunctionSetToDayLightCurve(mFncset);
                        mFncset.SetNoTemperatureColorTc();
                    }

                    // The preview is redrawn from the updated mFncset before listeners are told
                    // about the change.
                    SetPicColorForTc();
                    OnEvent();
                }
            }
            else if (this.mFncset.mFnc == 220)
            {
                // Same flow as the group branch. The only difference is that the kelvin range
                // comes from one dimmer in the table instead of from the overlap of a group.
                short SelectedColorTemperatureInKelvin = mFncset.GetKelvinForTc();
                byte Brightness = mFncset.GetBrightnessForTc();
                if (mFncset.Act == ACDimTc.TemperaturDown || mFncset.Act == ACDimTc.TemperaturUp || mFncset.Act == ACDimTc.SetTemperatureColor)
                {
                    ShowDayLightConfig = true;
                }
                if (mFncset.Act == ACDimTc.TemperaturUp || GetView() == Views.TactileSelector && mFncset.Act == ACDimTc.SetTemperatureColor)
                {
                    LockDayLightConfig = true;
                }

                bool isTmperatureColor = mFncset.GetIsTemperatureColorEnabled();
                bool isAttachedToDayLightCurve = mFncset.GetIsMarkedForDayLightCurve();


                TunableWhiteConfigurationDialog tcSelectorDialog = new TunableWhiteConfigurationDialog(ShowDayLightConfig, LockDayLightConfig)
                {
                    DefaultBrightness = 100,
                    DefaultColorTemperature = 2700,
                    Text = "Temperature color selector",
                    TopLevel = true,
                    Brightness = Brightness,
                    IsSetColorTemperatureEnabled = isTmperatureColor,
                    IsColorTemperatureInKelvinAttachedToDaylightCurve = isAttachedToDayLightCurve,
                    IsSetBrightnessEnabled = Brightness == 254 ? false : true,
                };
                //update form for set brightness mandatory..
                if (mFncset.Act == ACDimTc.TemperaturUp)
                    tcSelectorDialog.IsBrightnessMandatory = true;
                else
                    tcSelectorDialog.IsBrightnessMandatory = false;

                // The fallback lower bound stays 2700 K, and the dialog keeps its own range, when
                // no dimmer matches or its options are of neither known type.
                short minKelvin = 2700;
                // The dimmer is matched on Centrale, Fnc and Load together. If several entries
                // match, the first one in enumeration order is used.
                TTCDimmerBase tcDimmer = DoipTableManager.DoipTable.tcDimmers.Where(tc => tc.Value.Centrale == mFncset.Centrale).Where(tc => tc.Value.Fnc == mFncset.mFnc).Where(tc => tc.Value.Load == mFncset.Load).Select(tc => tc.Value).FirstOrDefault();
                if (tcDimmer != null)
                {
                    // DALI options give the range as MinimumKelvin to MaximumKelvin, and basic
                    // options give it as KelvinWarmWhite to KelvinColdWhite. In both cases the
                    // warm end also becomes minKelvin, which is used to clamp the start value
                    // below.
                    Object options = tcDimmer.GetOptions();
                    if (options is TTDaliTcDimmerOptions)
                    {
                        TTDaliTcDimmerOptions TcDimmerOptions = options as TTDaliTcDimmerOptions;
                        minKelvin = TcDimmerOptions.MinimumKelvin.Value;
                        tcSelectorDialog.SetMinimumMaxumKelvinRange(TcDimmerOptions.MinimumKelvin.Value, TcDimmerOptions.MaximumKelvin.Value);
                    }
                    else if (options is TTBasicTcDimmerOptions)
                    {
                        TTBasicTcDimmerOptions TcDimmerOptions = options as TTBasicTcDimmerOptions;
                        minKelvin = TcDimmerOptions.KelvinWarmWhite.Value;
                        tcSelectorDialog.SetMinimumMaxumKelvinRange(TcDimmerOptions.KelvinWarmWhite.Value, TcDimmerOptions.KelvinColdWhite.Value);
                    }

                }


                // The start value is chosen and raised to the lower bound exactly as in the group
                // branch.
                short MinumKelvin = SelectedColorTemperatureInKelvin != 0 && isTmperatureColor != false && !mFncset.GetIsMarkedForDayLightCurve() ? SelectedColorTemperatureInKelvin : minKelvin;
                if (MinumKelvin < minKelvin) MinumKelvin = minKelvin;
                tcSelectorDialog.ColorTemperatureInKelvin = MinumKelvin;

                tcSelectorDialog.StartPosition = FormStartPosition.CenterParent;
                tcSelectorDialog.Height += 20;
                // Modal again; the code below runs only after the dialog closes.
                tcSelectorDialog.ShowDialog(this);
                if (tcSelectorDialog.UserSelectedOk)
                {

                    if (tcSelectorDialog.IsSetBrightnessEnabled)
                        mFncset.SetBrightnessForTc(tcSelectorDialog.Brightness);
                    else
                        mFncset.SetNoBrightnessForTc();

                    if (tcSelectorDialog.IsSetColorTemperatureEnabled)
                    {
                        if (tcSelectorDialog.IsColorTemperatureInKelvinAttachedToDaylightCurve)
                        {
                            TTDaylightSinusCurveFunction daylightSinusCurveFunction = DoipTableManager.AddTunableWhiteFunctionSetToDayLightCurve(mFncset);
                            mFncset.SetMarkDaylightCurveTc(daylightSinusCurveFunction.mAdres);
                        }
                        else
                            mFncset.SetTemperatureColorTc(tcSelectorDialog.ColorTemperatureInKelvin);
                    }
                    else
                    {

                        DoipTableManager.RemoveTunableWhiteFunctionSetToDayLightCurve(mFncset);
                        mFncset.SetNoTemperatureColorTc();
                    }

                    SetPicColorForTc();
                    OnEvent();
                }
            }
        }

        /// <summary>
        /// Removes the daylight gradient overlay so that the preview's BackColor is visible again.
        /// Only the first gradient found is removed.
        /// </summary>
        private void SetPicForOthers()
        {
            DayLightCurveGradient gradient = picColorPrev.Controls.OfType< DayLightCurveGradient>().FirstOrDefault();
            if (gradient != null)
                picColorPrev.Controls.Remove(gradient );
        }

        /// <summary>
        /// Sets the preview to one of three states. With temperature color off, it shows DarkGray.
        /// With a fixed kelvin value, the BackColor is computed from that temperature. With the
        /// daylight curve, a gradient control shows text from GetTCDisplayString.
        /// </summary>
        private void SetPicColorForTc()
        {
         
            bool isTmperatureColor = mFncset.GetIsTemperatureColorEnabled();
            DayLightCurveGradient dayLightCurveGradient = picColorPrev.Controls.OfType<DayLightCurveGradient>().FirstOrDefault();
            if (isTmperatureColor)
            {
                bool isAttachedToDayLightCurve = mFncset.GetIsMarkedForDayLightCurve();
                
                if (isAttachedToDayLightCurve)
                {

                    // The gradient is created only once and then reused, so repeated calls update
                    // its text without stacking new controls.
                    if (dayLightCurveGradient == null)
                    {
                        
                        dayLightCurveGradient = new DayLightCurveGradient();
                        dayLightCurveGradient.Dock = DockStyle.Fill;
                        picColorPrev.Controls.Add(dayLightCurveGradient);
                        // The gradient is docked to fill the preview and takes mouse clicks over
                        // its whole area. Its Click is routed to the preview handler so that
                        // clicking still opens the dialog.
                        dayLightCurveGradient.Click += new EventHandler(this.picColorPrev_Click);
                    }
                    dayLightCurveGradient.Text = GetTCDisplayString();
                }
                else
                {//add a normal color picture
                    // Leaving daylight mode removes the overlay; otherwise it would cover the new
                    // BackColor.
                    if (dayLightCurveGradient != null) picColorPrev.Controls.Remove(dayLightCurveGradient);
                    int SelectedColorTemperatureInKelvin = mFncset.GetKelvinForTc();
                    picColorPrev.BackColor = SelectedColorTemperatureInKelvin.ToRGBColorfromTemperature();
                }
            }
            else
            {
                
                if (dayLightCurveGradient != null) picColorPrev.Controls.Remove(dayLightCurveGradient);
                picColorPrev.BackColor = Color.DarkGray;
            }
            // Refresh repaints at once instead of waiting for the next paint cycle.
            picColorPrev.Refresh();
        }


        /// <summary>
        /// Clicking the preview does exactly what the button does, including the dispatch by
        /// function code.
        /// </summary>
        private void picColorPrev_Click(object sender, EventArgs e)
        {
            btnSelectColor_Click(sender, e);
        }

        /// <summary>
        /// Focuses the load combo box and opens its list right away.
        /// </summary>
        public void SetFocusOnLoad()
        {
            this.cmbLoad.Focus();
            this.cmbLoad.DroppedDown = true;
        }

        #endregion

        /// <summary>
        /// Moves mFncset to its next condition. InvokeEvent(10) is skipped while mEventStarted is
        /// set.
        /// </summary>
        private void btnCondition_Click(object sender, EventArgs e)
        {
            this.mFncset.NextCondtion();
            if (!mEventStarted) InvokeEvent(10);
        }

        private void FncSelector_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+S moves to the next global sort order, refills the load list and opens it.
            // LastActionWasSort tells cmbLoad_DropDownClosed to re-select the load afterwards.
            if (e.KeyCode == Keys.S && e.Alt)
            {
                this.LastActionWasSort = true;
                ClsGlb.NextSortOrder();
                // In "more" mode the list is filled with 0 instead of the function set's Centrale.
                if (this.mMoreActive) this.fillcmbLoad(0, this.GetView());
                else this.fillcmbLoad(mFncset.Centrale, this.GetView());
                this.mMoreClicked = false;
                this.cmbLoad.DroppedDown = true;
                // Marking the key as handled stops any further processing of Alt+S.
                e.Handled = true;
            }
        }

        private void cmbLoad_DropDownClosed(object sender, EventArgs e)
        {
            // mMoreActive is reset every time the list closes, so "more" mode lasts for one
            // drop-down only.
            this.mMoreActive = false;
            if (this.LastActionWasSort)
            {
                // The load is re-selected only after a sort, and the flag is then cleared so that
                // ordinary closes do not re-select.
                this.SelectLoad();
                this.LastActionWasSort = false;
            }
        }
    }
}
