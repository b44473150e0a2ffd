/*
 * Lets the user choose which parts of the current workspace's DoipTable to print, then builds a
 * PrintEngine with one print object per required page and either prints it or shows a preview.
 * clbLists holds either one entry per list type, keyed by a Functions value, or one entry per
 * input interface, and mLists records which. The radio handlers preset the check states, and
 * kzenalbezig stops those programmatic changes from switching the selection to Custom.
 * PrepareEngine first copies the check states into mPrint through FillPrintList, then walks the
 * table collections whose entries are checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.print.print;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Summary description for FormPrint.
	/// </summary>
	public class FormPrint : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies the file name handed to PrintEngine and the SortClocks ordering used for clock
		/// pages.
		/// </summary>
		private FormMain FrmMain;
		/// <summary>
		/// True only while a preset radio handler is setting check states, so clbLists_ItemCheck
		/// can tell those changes apart from the user's clicks.
		/// </summary>
		private bool kzenalbezig = false;
		
		private System.Windows.Forms.GroupBox grbPrinter;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RadioButton rdbPrintCustom;
		private System.Windows.Forms.RadioButton rdbPrintBasic;
		private System.Windows.Forms.RadioButton rdbPrintAll;
		private System.Windows.Forms.ToolTip tipPrintAll;
		private System.Windows.Forms.ToolTip tipBasic;
		private System.Windows.Forms.ToolTip tipCustom;
		private System.Windows.Forms.CheckedListBox clbLists;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.RadioButton rdbPrintInterfaces;
		private System.Windows.Forms.RadioButton rdbPrintFunctions;
		/// <summary>
		/// Maps each CmbObject.Index shown in clbLists to whether it is checked. It holds
		/// Functions values when mLists is true and input interface keys when it is false.
		/// </summary>
		private readonly SortedList<int, bool> mPrint;
		/// <summary>
		/// Set by FillList. PrepareEngine reads it to choose between the list-type branch and the
		/// per-interface branch, and the radio handlers read it to decide whether clbLists must be
		/// rebuilt.
		/// </summary>
		private bool mLists;
		/// <summary>
		/// Selecting it replaces the list-type entries with one unchecked entry per input
		/// interface.
		/// </summary>
		private RadioButton rdbPrintIInterface;
		/// <summary>
		/// Source of the tooltip texts and of the OPTIONS label.
		/// </summary>
		private ResourceManager RsmText;
		/// <summary>
		/// Source of every other list-type label in FillList(true).
		/// </summary>
		private ResourceManager RsmPro;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Builds the controls, loads texts and starts in list-type mode. The constructor checks no
		/// radio button itself.
		/// </summary>
		public FormPrint(FormMain parent)
		{
			this.FrmMain = parent;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Both managers load from the assembly that contains ProsoftNames, under fixed base
            // names.
            RsmText = new ResourceManager("be.cyladex.resources.Resources.PrintForm", typeof(resources.Resources.ProsoftNames).Assembly);
            RsmPro = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(resources.Resources.ProsoftNames).Assembly);
			// Initialiseren
			this.mPrint = new SortedList<int, bool>();
			// Tip
            this.tipPrintAll.ToolTipTitle = RsmText.GetString("ttText1");
            // These titles run after InitializeComponent, so they replace the English titles the
            // designer code assigns.
            this.tipPrintAll.SetToolTip(this.rdbPrintAll, this.RsmText.GetString("ttText2"));
            this.tipBasic.ToolTipTitle = RsmText.GetString("ttText3");
            this.tipBasic.SetToolTip(this.rdbPrintBasic, RsmText.GetString("ttText4"));
            this.tipCustom.ToolTipTitle = RsmText.GetString("ttText5");
            this.tipCustom.SetToolTip(this.rdbPrintCustom, RsmText.GetString("ttText6"));
			//
			this.FillList(true);
		}
		/// <summary>
		/// With true, fills clbLists with one entry per list type, keyed by Functions. With
		/// false, fills it with one entry per input interface, keyed by its table key.
		/// </summary>
		private void FillList(bool list)
		{
			// Clearing discards all previous check states, so after either branch every entry
			// starts unchecked.
			this.clbLists.Items.Clear();
			// Each CmbObject carries its Functions value as Index. FillPrintList stores the check
			// states under that value, and PrepareEngine looks them up by the same value. The
			// order of the Add calls only sets the display order, not the print order.
			if (list)
			{
                this.clbLists.Items.Add(new CmbObject((int)Functions.CENTRALE, this.RsmPro.GetString("CentralUnits")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.ROOM, this.RsmPro.GetString("ROOMS")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.AUDZONE, this.RsmPro.GetString("AUD_ZONES")));
				this.clbLists.Items.Add(new CmbObject((int)Functions.SENSZONES, this.RsmPro.GetString("SENS_ZONES")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.OINTERFACES, this.RsmPro.GetString("O_LIST")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.REL, this.RsmPro.GetString("RELAY_LIST")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.DIM, this.RsmPro.GetString("DIMMER_LIST")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.BUSMOTOR, this.RsmPro.GetString("MOTOR_LIST")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.IINTERFACES, this.RsmPro.GetString("I_LIST")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.IINTERF, this.RsmPro.GetString("I_INT")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.LMD, this.RsmPro.GetString("LMD")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.TLM, this.RsmPro.GetString("TLM")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.TIMED, this.RsmPro.GetString("IDS_Timed")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.MOTION, this.RsmPro.GetString("IDS_Motion")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.MOTOR, this.RsmPro.GetString("IDS_Motor")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.FAN, this.RsmPro.GetString("IDS_FanFnc")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.VENTILATION, this.RsmPro.GetString("IDS_VENTILATION")));
				this.clbLists.Items.Add(new CmbObject((int)Functions.FAN_COIL, this.RsmPro.GetString("IDS_FANCOIL")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.GMD, this.RsmPro.GetString("GMD")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.TRANS, this.RsmPro.GetString("IDS_Trans")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.TPDISP, this.RsmPro.GetString("IDS_TpDisp")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.COND, this.RsmPro.GetString("COND")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.PROCES, this.RsmPro.GetString("IDS_ProcesFnc")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.CALCULATION, this.RsmPro.GetString("Calculation")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.IFELSE, this.RsmPro.GetString("IDS_IfElseFnc")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.FLAG, this.RsmPro.GetString("IDS_Flag")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.RGB, this.RsmPro.GetString("IDS_RGB")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.STEP, this.RsmPro.GetString("IDS_STEP")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.CLKFNC, this.RsmPro.GetString("IDS_Regime")));
                this.clbLists.Items.Add(new CmbObject((int)Functions.CARDSOFT, this.RsmPro.GetString("IDS_Cardsoft")));
				// This is the only label taken from RsmText instead of RsmPro.
				this.clbLists.Items.Add(new CmbObject((int)Functions.OPTION, this.RsmText.GetString("OPTIONS")));
				// Set after filling, so it always describes what clbLists currently holds.
				this.mLists = true;
			}
			else
			{
				// Walks InputInterfaces by position, so the entries appear in the collection's key
				// order.
				for (int ix = 0; ix < WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Count; ix++)
				{
                    // The label comes from MakeString with the IINTERF kind, the interface key and
                    // the central unit of the interface's address.
                    string tekst = WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString((int)Functions.IINTERF, WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Keys[ix], WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ix].Address.CentralUnit);
					this.clbLists.Items.Add(new CmbObject(WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Keys[ix], tekst));
				}
				// From now on mPrint keys are input interface keys rather than Functions values.
				this.mLists = false;
			}
		}
		/// <summary>
		/// In list mode mPrint gets its keys only from the clbLists loop below. Every
		/// Functions that PrepareEngine looks up must therefore be added in FillList(true), or
		/// the lookup throws KeyNotFoundException.
		/// </summary>
		private void FillPrintList(bool list)
		{
			// Clearing keeps keys from an earlier mode out of the map. Otherwise an interface key
			// left over from interface mode could sit beside the Functions keys.
			this.mPrint.Clear();
			// In list mode no keys are preset; the loop below adds one key per clbLists entry.
			if (list)
			{
			} 
			else
			{
				// Presets every interface key to false. The loop below overwrites the same keys,
				// because clbLists was built from the same collection.
				for (int teller = 0; teller < WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Count; teller++)
				{
					this.mPrint.Add(WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Keys[teller], false);
				}
			}
			// The indexer adds the key or overwrites it. For example, if the entry whose Index is
			// (int)Functions.AUDZONE is among CheckedIndices, mPrint[(int)Functions.AUDZONE]
			// becomes true.
			for (int teller = 0; teller < this.clbLists.Items.Count; teller++)
			{
				if (this.clbLists.CheckedIndices.Contains(teller))
					this.mPrint[((CmbObject)this.clbLists.Items[teller]).Index] = true;
				else 
					this.mPrint[((CmbObject)this.clbLists.Items[teller]).Index] = false;
			}
		}
		/// <summary>
		/// Prints with a freshly built engine and then closes the form.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			PrintEngine pe = PrepareEngine();
			pe.Print();
			this.Close();
		}

		/// <summary>
		/// Builds a new engine on each click and leaves the form open, so the user can change the
		/// selection and preview again.
		/// </summary>
		private void btnPreview_Click(object sender, EventArgs e)
		{
			PrintEngine pe = PrepareEngine();
			pe.ShowPreview();
		}
		/// <summary>
		/// The result always reflects the check states at the moment of the call. In list mode the
		/// types are visited in the fixed order of the blocks below, not the display order of
		/// clbLists, and that order sets the page order. Each object is usually added once per
		/// RequiredPages, so an object that needs 0 pages adds nothing.
		/// </summary>
		private PrintEngine PrepareEngine()
		{
			this.FillPrintList(this.mLists);
            // The engine receives the same table that mdoip refers to, together with the main
            // form's file name.
            PrintEngine pe = new PrintEngine(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmMain.mFilename);
			DoipTable mdoip = WorkspaceContext.Current.DoipTableManager.DoipTable;
			if (this.mLists)
			{
				if (this.mPrint[(int)Functions.CENTRALE])
				{
					for (int teller = 0; teller < mdoip.Centrales.Count; teller++)
					{
						for (int i = 0; i < mdoip.Centrales.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.Centrales.Values[teller], mdoip.Centrales.Keys[teller], (int)Functions.CENTRALE, i + 1);
					}
				}
				if (this.mPrint[(int)Functions.ROOM])
				{
					// This loop starts at position 1, so the room at position 0 is never added. It
					// also passes the position teller as the identifier, where other blocks pass
					// the stored key.
					for (int teller=1;teller<mdoip.rooms.Count;teller++)
					{
						for (int i = 0; i < mdoip.rooms.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.rooms.Values[teller], teller, (int)Functions.ROOM, i + 1);
					}
				}
				if (this.mPrint[(int)Functions.AUDZONE])
				{
                    for (int teller = 0; teller < mdoip.audiozones.Count; teller++)
					{
                        for (int i = 0; i < mdoip.audiozones.Values[teller].RequiredPages; i++)
                            pe.AddPrintObject(mdoip.audiozones.Values[teller], mdoip.audiozones.Keys[teller], (int)Functions.AUDZONE, i + 1);
					}
				}
				if (this.mPrint[(int)Functions.SENSZONES])
				{
					for (int teller = 0; teller < WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Count; teller++)
					{
						for (int i = 0; i < mdoip.Sensors.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.Sensors.Values[teller], mdoip.Sensors.Keys[teller], (int)Functions.SENSZONES, i + 1);
					}
				}
				if (this.mPrint[(int)Functions.OINTERFACES])
				{
					for (int teller=0;teller<mdoip.ointerfaces.Count;teller++)
					{
						for (int i = 0; i < mdoip.ointerfaces.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.ointerfaces.Values[teller], mdoip.ointerfaces.Keys[teller], (int)Functions.OINTERFACES);
					}
				}
				{
                    // Relays are grouped per central unit. For each unit, the output interfaces on
                    // that unit that have relays are collected, keyed by mRelStart, so they print
                    // in ascending order of their first relay number. The list is cleared for each
                    // unit.
                    SortedList<int, OutputInterface> schakelaars = new SortedList<int, OutputInterface>();
					if (this.mPrint[(int)Functions.REL])
					{
						for (int c = 0; c < mdoip.Centrales.Count; c++)
						{
							schakelaars.Clear();
							for (int teller = 0; teller < mdoip.ointerfaces.Count; teller++)
							{
                                // Special relay interfaces are left out before the relay count is
                                // even checked.
                                if (mdoip.ointerfaces.Values[teller].IsSpecialRelayInterface()) { continue; } 
								// SortedList.Add throws ArgumentException if two interfaces on the
								// same unit share an mRelStart.
								if (mdoip.ointerfaces.Values[teller].mRelCount > 0 && mdoip.ointerfaces.Values[teller].Address.CentralUnit == mdoip.Centrales.Values[c].Nr)
									schakelaars.Add(mdoip.ointerfaces.Values[teller].mRelStart, mdoip.ointerfaces.Values[teller]);
							}
							for (int i = 0; i < schakelaars.Count; i++)
							{
								foreach (KeyValuePair<int, TTRelay> relays in schakelaars.Values[i].mRelays)
								{
									for (int j = 0; j < relays.Value.RequiredPages; j++)
										pe.AddPrintObject(relays.Value, schakelaars.Keys[i] + relays.Key, (int)Functions.REL, j + 1);
								}
							}
						}
					}
				}
				{
					// Follows the same per-unit grouping as the relays, keyed by mDimStart.
					// Special interfaces are not excluded here.
					SortedList<int, OutputInterface> dimmers = new SortedList<int, OutputInterface>();
					if (this.mPrint[(int)Functions.DIM])
					{
						for (int c = 0; c < mdoip.Centrales.Count; c++)
						{
							dimmers.Clear();
							for (int t = 0; t < mdoip.ointerfaces.Count; t++)
							{
								if (mdoip.ointerfaces.Values[t].DimCount > 0 && mdoip.ointerfaces.Values[t].Address.CentralUnit == mdoip.Centrales.Values[c].Nr)
									dimmers.Add(mdoip.ointerfaces.Values[t].mDimStart, mdoip.ointerfaces.Values[t]);
							}
							for (int t = 0; t < dimmers.Count; t++)
							{
								foreach (KeyValuePair<int, TTDimmer> dimmer in dimmers.Values[t].mDimmers)
								{
									for (int j = 0; j < dimmer.Value.RequiredPages; j++)
										pe.AddPrintObject(dimmer.Value, dimmers.Keys[t] + dimmer.Key, (int)Functions.DIM, dimmers.Values[t].Kind == global::be.cyladex.nbtbase.constants.Interfaces.doipV100);
								}
							}
						}
					}
				}
				{
					// Follows the same per-unit grouping, keyed by mMotStart, and takes only the
					// interfaces whose GetGroup() returns 4.
					SortedList<int, OutputInterface> motors = new SortedList<int, OutputInterface>();
					if (this.mPrint[(int)Functions.BUSMOTOR])
					{
						for (int c = 0; c < mdoip.Centrales.Count; c++)
						{
							motors.Clear();
							for (int teller = 0; teller < mdoip.ointerfaces.Count; teller++)
							{
								if (mdoip.ointerfaces.Values[teller].GetGroup() == 4 && mdoip.ointerfaces.Values[teller].Address.CentralUnit == mdoip.Centrales.Values[c].Nr)
									motors.Add(mdoip.ointerfaces.Values[teller].mMotStart, mdoip.ointerfaces.Values[teller]);
							}
							for (int teller = 0; teller < motors.Count; teller++)
							{
								foreach (KeyValuePair<int, TTMotor> motor in motors.Values[teller].mMotors)
								{
									for (int j = 0; j < motor.Value.RequiredPages; j++)
										pe.AddPrintObject(motor.Value, motors.Keys[teller] + motor.Key, (int)Functions.BUSMOTOR);
								}
							}
						}
					}
				}
				// Adds exactly one object per interface, with page 1, whatever RequiredPages is.
				if (this.mPrint[(int)Functions.IINTERFACES])
				{
					for (int teller = 0; teller < mdoip.InputInterfaces.Count; teller++)
					{
						pe.AddPrintObject(mdoip.InputInterfaces.Values[teller], mdoip.InputInterfaces.Keys[teller], (int)Functions.IINTERFACES, 1);
					}
				}
				// Adds the same interfaces as the block above, but once per required page and with
				// the extra true argument.
				if (this.mPrint[(int)Functions.IINTERF])
				{
					for (int teller = 0; teller < mdoip.InputInterfaces.Count; teller++)
					{
						for (int i = 0; i < mdoip.InputInterfaces.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.InputInterfaces.Values[teller], mdoip.InputInterfaces.Keys[teller], (int)Functions.IINTERF, true, i + 1);
					}
				}
				if (this.mPrint[(int)Functions.LMD])
				{
					for (int teller=0;teller<mdoip.localmoods.Count;teller++)
					{
						for (int i = 0; i < mdoip.localmoods.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.localmoods.Values[teller], mdoip.localmoods.Keys[teller],(int)Functions.LMD, i + 1);
					}
				}
				if (this.mPrint[(int)Functions.TLM])
				{
					for (int teller=0;teller<mdoip.timedlmoods.Count;teller++)
					{
						for (int i = 0; i < mdoip.timedlmoods.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.timedlmoods.Values[teller], mdoip.timedlmoods.Keys[teller],(int)Functions.TLM, true, i + 1);
					}
				}
				if (this.mPrint[(int)Functions.STEP])
				{
					for (int teller=0;teller<mdoip.stepfuncties.Count;teller++)
					{
						for (int i = 0; i < mdoip.stepfuncties.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.stepfuncties.Values[teller], mdoip.stepfuncties.Keys[teller], (int)Functions.STEP);
					}
				}
                if (this.mPrint[(int)Functions.RGB])
                {
                    for (int teller = 0; teller < mdoip.rgbDimmers.Count; teller++)
                    {
                        for (int i = 0; i < mdoip.rgbDimmers.Values[teller].RequiredPages; i++)
                            pe.AddPrintObject(mdoip.rgbDimmers.Values[teller], mdoip.rgbDimmers.Keys[teller], (int)Functions.RGB);
                    }
                }
				if (this.mPrint[(int)Functions.TIMED])
				{
					for (int teller=0;teller<mdoip.timedfncs.Count;teller++)
					{
						for (int i = 0; i < mdoip.timedfncs.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.timedfncs.Values[teller], mdoip.timedfncs.Keys[teller], (int)Functions.TIMED);
					}
				}
				if (this.mPrint[(int)Functions.MOTION])
				{
					for (int teller=0;teller<mdoip.motionDetectors.Count;teller++)
					{
						for (int i = 0; i < mdoip.motionDetectors.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.motionDetectors.Values[teller], mdoip.motionDetectors.Keys[teller], (int)Functions.MOTION);
					}
				}
				if (this.mPrint[(int)Functions.MOTOR])
				{
                    for (int teller = 0; teller < mdoip.motorfncs.Count; teller++)
					{
                        for (int i = 0; i < mdoip.motorfncs.Values[teller].RequiredPages; i++)
                            pe.AddPrintObject(mdoip.motorfncs.Values[teller], mdoip.motorfncs.Keys[teller], (int)Functions.MOTOR);
					}
				}
				if (this.mPrint[(int)Functions.FAN])
				{
					for (int teller=0;teller<mdoip.fanfncs.Count;teller++)
					{
						for (int i = 0; i < mdoip.fanfncs.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.fanfncs.Values[teller], mdoip.fanfncs.Keys[teller], (int)Functions.FAN);
					}
				}
				if (this.mPrint[(int)Functions.VENTILATION])
				{
                    for (int teller = 0; teller < mdoip.ventfncs.Count; teller++)
					{
                        for (int i = 0; i < mdoip.ventfncs.Values[teller].RequiredPages; i++)
                            pe.AddPrintObject(mdoip.ventfncs.Values[teller], mdoip.ventfncs.Keys[teller], (int)Functions.VENTILATION);
					}
				}
				if (this.mPrint[(int)Functions.FAN_COIL])
				{
					for (int teller=0;teller<mdoip.fanCoilFunctions.Count;teller++)
					{
						for (int i = 0; i < mdoip.fanCoilFunctions.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.fanCoilFunctions.Values[teller], mdoip.fanCoilFunctions.Keys[teller], (int)Functions.FAN_COIL);
					}
				}
				if (this.mPrint[(int)Functions.GMD])
				{
					for (int teller=0;teller<mdoip.generalmoods.Count;teller++)
					{
						for (int i = 0; i < mdoip.generalmoods.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.generalmoods.Values[teller], mdoip.generalmoods.Keys[teller], (int)Functions.GMD);
					}
				}
                if (this.mPrint[(int)Functions.TRANS])
				{
					for (int teller=0;teller<mdoip.transfncs.Count;teller++)
					{
						for (int i = 0; i < mdoip.transfncs.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.transfncs.Values[teller], mdoip.transfncs.Keys[teller], (int)Functions.TRANS);
					}
				}
                if (this.mPrint[(int)Functions.TPDISP])
                {
                    for (int teller = 0; teller < mdoip.messages.Count; teller++)
                    {
                        for (int i = 0; i < mdoip.messages.Values[teller].RequiredPages; i++)
                            pe.AddPrintObject(mdoip.messages.Values[teller], mdoip.messages.Keys[teller], (int)Functions.TPDISP);
                    }
                }
                if (this.mPrint[(int)Functions.COND])
				{
					for (int teller=0;teller<mdoip.conditions.Count;teller++)
					{
						for (int i = 0; i < mdoip.conditions.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.conditions.Values[teller], mdoip.conditions.Keys[teller], (int)Functions.COND);
					}
				}
                if (this.mPrint[(int)Functions.PROCES])
				{
					for (int teller=0;teller<mdoip.procesfncs.Count;teller++)
					{
						for (int i = 0; i < mdoip.procesfncs.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.procesfncs.Values[teller], mdoip.procesfncs.Keys[teller], (int)Functions.PROCES);
					}
				}
				if (this.mPrint[(int)Functions.CALCULATION])
				{
					for (int teller = 0; teller < mdoip.calculations.Count; teller++)
					{
						for (int i = 0; i < mdoip.calculations.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.calculations.Values[teller], mdoip.calculations.Keys[teller], (int)Functions.CALCULATION);
					}
				}
				if (this.mPrint[(int)Functions.IFELSE])
				{
					for (int teller=0;teller<mdoip.ifelsefncs.Count;teller++)
					{
						for (int i = 0; i < mdoip.ifelsefncs.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.ifelsefncs.Values[teller], mdoip.ifelsefncs.Keys[teller], (int)Functions.IFELSE);
					}
				}
				if (this.mPrint[(int)Functions.FLAG])
				{
					for (int teller=0;teller<mdoip.flags.Count;teller++)
					{
						for (int i = 0; i < mdoip.flags.Values[teller].RequiredPages; i++)
							pe.AddPrintObject(mdoip.flags.Values[teller], mdoip.flags.Keys[teller], (int)Functions.FLAG);
					}
				}
				// Clocks print per central unit. SortClocks gives that unit's clock keys into
				// mdoip.clocks, and four passes pick the clocks whose ClockList is 0, 1, 2 and 3
				// in turn. A clock with any other ClockList is never added. Within a pass the
				// SortClocks order is kept.
				if (this.mPrint[(int)Functions.CLKFNC])
				{
					for (int i = 0; i < mdoip.Centrales.Count; i++)
					{
						// True until the first clock of this unit has been added.
						bool skip = true;
						List<int> sorted = FrmMain.SortClocks(mdoip.Centrales.Keys[i]);
						for (int j = 0; j < 4; j++)
						{
							// True until the first clock of the current ClockList group has been
							// added.
							bool skips = true;
							for (int k = 0; k < sorted.Count; k++)
							{
								if (mdoip.clocks[sorted[k]].ClockList == j)
								{
									// Header style 3 marks the first clock of the unit, 1 marks
									// the first clock of each later group, and 0 marks every other
									// clock.
									int headerstyle = 0;
									if (skips)
									{
										skips = false;
										if (skip)
										{
											skip = false;
											headerstyle = 3;
										}
										else headerstyle = 1;
									}
									// The style is packed above the unit key. For unit key 2, this
									// gives (3 << 8) | 2 = 770 for the first clock, 258 for the
									// first clock of a later group and 2 otherwise. The two parts
									// stay apart only while the unit key is below 256.
									pe.AddPrintObject(mdoip.clocks[sorted[k]], (headerstyle << 8) | mdoip.Centrales.Keys[i], (int)Functions.CLKFNC);
								}
							}
						}
					}
				}
				if (this.mPrint[(int)Functions.CARDSOFT])
				{
					// The user table is one object, added once per required page with identifier
					// 0.
					for (int i = 0; i < mdoip.users.RequiredPages; i++)
						pe.AddPrintObject(mdoip.users, 0, (int)Functions.CARDSOFT);
				}
				if (this.mPrint[(int)Functions.OPTION])
				{
					// The global variables object is added per required page with identifier 0 and
					// the true argument.
					for (int i = 0; i < mdoip.GlbVar.RequiredPages; i++)
						pe.AddPrintObject(mdoip.GlbVar, 0, (int)Functions.OPTION, true);
				}
			}
			else
			{	//CUSTOM
				// In interface mode mPrint is keyed by input interface key. Each checked interface
				// is printed like the IINTERF list type, in ascending key order.
				for (int teller = 0; teller < this.mPrint.Count; teller++)
				{
					if (this.mPrint.Values[teller])
					{
						int key = this.mPrint.Keys[teller];
						for (int i = 0; i < mdoip.InputInterfaces[key].RequiredPages; i++)
							pe.AddPrintObject(mdoip.InputInterfaces[key], key, (int)Functions.IINTERF, true, i + 1);
					}
				}
			}
			return pe;
		}
		
		/// <summary>
		/// Sets the flag before any check changes, so neither FillList nor the checking loop
		/// switches the selection to Custom.
		/// </summary>
		private void rdbPrintAll_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdbPrintAll.Checked)
			{
				this.kzenalbezig = true;
				// Leaving interface mode rebuilds the list-type entries before they are checked.
				if (!this.mLists)
					this.FillList(true);
				for (int teller = 0; teller < this.clbLists.Items.Count; teller++)
					this.clbLists.SetItemChecked(teller, true);
				this.kzenalbezig = false;
			}
		}

		/// <summary>
		/// Checks only the nine basic list types and unchecks all the others.
		/// </summary>
		private void rdbPrintBasic_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdbPrintBasic.Checked)
			{
				this.kzenalbezig = true;
				if (!this.mLists)
					this.FillList(true);
				for (int teller = 0; teller < this.clbLists.Items.Count; teller++)
				{
					switch (((CmbObject)this.clbLists.Items[teller]).Index)
					{
							// Lists
					case (int)Functions.REL:
					case (int)Functions.DIM:
					case (int)Functions.AUDZONE:
					case (int)Functions.ROOM:
					case (int)Functions.BUSMOTOR:
					case (int)Functions.OINTERFACES:
					case (int)Functions.IINTERFACES:
					case (int)Functions.SENSZONES:
					case (int)Functions.CENTRALE:
						this.clbLists.SetItemChecked(teller, true);
						break;
					default:
						this.clbLists.SetItemChecked(teller, false);
						break;
					}
				}
				this.kzenalbezig = false;
			}
		}

		/// <summary>
		/// Unchecks nine list types and checks everything else. CENTRALE is checked both here and
		/// by Basic, while IINTERF is unchecked by both.
		/// </summary>
		private void rdbPrintFunctions_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdbPrintFunctions.Checked)
			{
				this.kzenalbezig = true;
				if (!this.mLists)
					this.FillList(true);
				for (int teller = 0; teller < this.clbLists.Items.Count; teller++)
				{
					switch (((CmbObject)this.clbLists.Items[teller]).Index)
					{
							// Lists
					case (int)Functions.REL:
					case (int)Functions.DIM:
					case (int)Functions.AUDZONE:
					case (int)Functions.IINTERF:
					case (int)Functions.ROOM:
					case (int)Functions.BUSMOTOR:
					case (int)Functions.OINTERFACES:
					case (int)Functions.IINTERFACES:
					case (int)Functions.SENSZONES:
						this.clbLists.SetItemChecked(teller, false);
						break;
					default:
						this.clbLists.SetItemChecked(teller, true);
						break;
					}
				}
				this.kzenalbezig = false;
			}
		}

		/// <summary>
		/// Checks only the two input interface types, the summary list and the per-interface pages.
		/// </summary>
		private void rdbPrintInterfaces_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdbPrintInterfaces.Checked)
			{
				this.kzenalbezig = true;
				if (!this.mLists)
					this.FillList(true);
				for (int teller = 0; teller < this.clbLists.Items.Count; teller++)
				{
					if (((CmbObject)this.clbLists.Items[teller]).Index == (int)Functions.IINTERFACES
					    || ((CmbObject)this.clbLists.Items[teller]).Index == (int)Functions.IINTERF)
						this.clbLists.SetItemChecked(teller, true);
					else
						this.clbLists.SetItemChecked(teller, false);
				}
				this.kzenalbezig = false;
			}
		}

		/// <summary>
		/// Only restores list-type mode, which leaves every entry unchecked. When the list is
		/// already in list mode, the user's current checks stay as they are.
		/// </summary>
		private void rdbPrintCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdbPrintCustom.Checked)
			{
				if (!this.mLists)
					this.FillList(true);
            }
        }

		/// <summary>
		/// Switches to per-interface entries, all unchecked, and leaves the checking to the user.
		/// </summary>
		private void rdbPrintIInterface_CheckedChanged(object sender, EventArgs e)
		{
			if (this.rdbPrintIInterface.Checked) this.FillList(false);
		}

		/// <summary>
		/// When the user toggles an entry in list mode, the selection moves to Custom. That handler
		/// then changes nothing, because mLists is already true. In interface mode toggles leave
		/// the radio selection alone, and while kzenalbezig is set the preset handlers keep their
		/// own radio button.
		/// </summary>
		private void clbLists_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!this.kzenalbezig)
				if (this.mLists)
					this.rdbPrintCustom.Checked = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container owns the three tooltips created in InitializeComponent.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrint));
			this.grbPrinter = new System.Windows.Forms.GroupBox();
			this.rdbPrintIInterface = new System.Windows.Forms.RadioButton();
			this.rdbPrintInterfaces = new System.Windows.Forms.RadioButton();
			this.rdbPrintFunctions = new System.Windows.Forms.RadioButton();
			this.clbLists = new System.Windows.Forms.CheckedListBox();
			this.rdbPrintCustom = new System.Windows.Forms.RadioButton();
			this.rdbPrintBasic = new System.Windows.Forms.RadioButton();
			this.rdbPrintAll = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tipPrintAll = new System.Windows.Forms.ToolTip(this.components);
			this.tipBasic = new System.Windows.Forms.ToolTip(this.components);
			this.tipCustom = new System.Windows.Forms.ToolTip(this.components);
			this.btnPreview = new System.Windows.Forms.Button();
			this.grbPrinter.SuspendLayout();
			this.SuspendLayout();
			// 
			// grbPrinter
			// 
			this.grbPrinter.Controls.Add(this.rdbPrintIInterface);
			this.grbPrinter.Controls.Add(this.rdbPrintInterfaces);
			this.grbPrinter.Controls.Add(this.rdbPrintFunctions);
			this.grbPrinter.Controls.Add(this.clbLists);
			this.grbPrinter.Controls.Add(this.rdbPrintCustom);
			this.grbPrinter.Controls.Add(this.rdbPrintBasic);
			this.grbPrinter.Controls.Add(this.rdbPrintAll);
			resources.ApplyResources(this.grbPrinter, "grbPrinter");
			this.grbPrinter.Name = "grbPrinter";
			this.grbPrinter.TabStop = false;
			// 
			// rdbPrintIInterface
			// 
			resources.ApplyResources(this.rdbPrintIInterface, "rdbPrintIInterface");
			this.rdbPrintIInterface.Name = "rdbPrintIInterface";
			this.rdbPrintIInterface.TabStop = true;
			this.rdbPrintIInterface.UseVisualStyleBackColor = true;
			this.rdbPrintIInterface.CheckedChanged += new System.EventHandler(this.rdbPrintIInterface_CheckedChanged);
			// 
			// rdbPrintInterfaces
			// 
			resources.ApplyResources(this.rdbPrintInterfaces, "rdbPrintInterfaces");
			this.rdbPrintInterfaces.Name = "rdbPrintInterfaces";
			this.rdbPrintInterfaces.TabStop = true;
			this.rdbPrintInterfaces.UseVisualStyleBackColor = true;
			this.rdbPrintInterfaces.CheckedChanged += new System.EventHandler(this.rdbPrintInterfaces_CheckedChanged);
			// 
			// rdbPrintFunctions
			// 
			resources.ApplyResources(this.rdbPrintFunctions, "rdbPrintFunctions");
			this.rdbPrintFunctions.Name = "rdbPrintFunctions";
			this.rdbPrintFunctions.TabStop = true;
			this.rdbPrintFunctions.UseVisualStyleBackColor = true;
			this.rdbPrintFunctions.CheckedChanged += new System.EventHandler(this.rdbPrintFunctions_CheckedChanged);
			// 
			// clbLists
			// 
			this.clbLists.CheckOnClick = true;
			resources.ApplyResources(this.clbLists, "clbLists");
			this.clbLists.FormattingEnabled = true;
			this.clbLists.MultiColumn = true;
			this.clbLists.Name = "clbLists";
			this.clbLists.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbLists_ItemCheck);
			// 
			// rdbPrintCustom
			// 
			resources.ApplyResources(this.rdbPrintCustom, "rdbPrintCustom");
			this.rdbPrintCustom.Name = "rdbPrintCustom";
			this.rdbPrintCustom.TabStop = true;
			this.rdbPrintCustom.UseVisualStyleBackColor = true;
			this.rdbPrintCustom.CheckedChanged += new System.EventHandler(this.rdbPrintCustom_CheckedChanged);
			// 
			// rdbPrintBasic
			// 
			resources.ApplyResources(this.rdbPrintBasic, "rdbPrintBasic");
			this.rdbPrintBasic.Name = "rdbPrintBasic";
			this.rdbPrintBasic.TabStop = true;
			this.rdbPrintBasic.UseVisualStyleBackColor = true;
			this.rdbPrintBasic.CheckedChanged += new System.EventHandler(this.rdbPrintBasic_CheckedChanged);
			// 
			// rdbPrintAll
			// 
			resources.ApplyResources(this.rdbPrintAll, "rdbPrintAll");
			this.rdbPrintAll.Name = "rdbPrintAll";
			this.rdbPrintAll.TabStop = true;
			this.rdbPrintAll.UseVisualStyleBackColor = true;
			this.rdbPrintAll.CheckedChanged += new System.EventHandler(this.rdbPrintAll_CheckedChanged);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			// 
			// tipPrintAll
			// 
			this.tipPrintAll.ToolTipTitle = "Print all:";
			// 
			// tipBasic
			// 
			this.tipBasic.ToolTipTitle = "Print basic lists";
			// 
			// tipCustom
			// 
			this.tipCustom.ToolTipTitle = "Print custom information";
			// 
			// btnPreview
			// 
			resources.ApplyResources(this.btnPreview, "btnPreview");
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.UseVisualStyleBackColor = true;
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// FormPrint
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grbPrinter);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPrint";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.grbPrinter.ResumeLayout(false);
			this.grbPrinter.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
