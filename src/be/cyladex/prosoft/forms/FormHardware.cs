/*
 * Edits the central units of the workspace's shared DoipTable: it lists them in a grid, shows the
 * selected unit's fields, and lets the user add, delete, retype, import and convert units, or
 * start search, configuration and factory reset through the main form's connector.
 * FillCentralUnits rebuilds the grid and reselects a unit by its number. That raises
 * SelectionChanged, which loads the fields while mSelectionChanging is set, so the edit handlers
 * skip changes made by code. New units always take the lowest free number from 1 to 10. Changes
 * write straight into tabel, and AddedCentrals records which units may still change type.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Forms;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase.constants;

using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.forms;
using be.cyladex.nbtbase.usercontrols;


using be.cyladex.prosoft.connections;

using be.cyladex.nbtbase.Extensions;






namespace be.cyladex.prosoft.forms
{
	/// <summary>
	/// Dialog for the central units of the current table. Every handler reads and writes the
	/// DoipTable held in tabel, and the grid row's first cell carries the unit number used as the
	/// key into tabel.Centrales.
	/// </summary>
	public class FormHardware : System.Windows.Forms.Form
	{
		#region public functions

		/// <summary>
		/// Builds the controls, takes the main form for resources and connections, binds to the
		/// workspace table and selects unit 1. If no unit has number 1, FillCentralUnits finds no
		/// match and leaves the grid with no selection.
		/// </summary>
		public FormHardware(FormMain parent)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			btnImport.Enabled = true;
			btnNew.Enabled = true;
			this.FrmMain = parent;
			// The table is shared with the rest of the workspace rather than copied, so every edit
			// in this dialog takes effect at once, with no cancel step.
			tabel = WorkspaceContext.Current.DoipTableManager.DoipTable;
			FillCentralUnits(1);
		}

		#endregion
		#region private methods

		/// <summary>
		/// Rebuilds the grid from tabel.Centrales in the list's order and selects the row whose
		/// unit number equals index. For example, with units 1, 2 and 4, FillCentralUnits(4)
		/// selects the third row. Callers pass the number they just added, renamed or imported so
		/// the user sees that unit. btnConvert depends on the rows keeping this order, because it
		/// maps a row position to Centrales.Values.
		/// </summary>
		private void FillCentralUnits(int index)
		{
			dtgCentralUnits.Rows.Clear();
			foreach (CentralUnit central in tabel.Centrales.Values)
			{
				// The first cell holds a CmbObject whose Index is the unit number. The
				// SelectionChanged, search, configure, delete and reset handlers all read the
				// number back from it.
				dtgCentralUnits.Rows.Add(new object[] {new CmbObject((int) central.Nr, central.ToString()), central.Name});
			}
			// Mono keeps the first row added selected beside the one selected below.
			dtgCentralUnits.ClearSelection();
			for (int x = 0; x < dtgCentralUnits.Rows.Count; x++)
			{
				if (((CmbObject) dtgCentralUnits.Rows[x].Cells[0].Value).Index == index)
				{
					dtgCentralUnits.Rows[x].Selected = true;
					break;
				}
			}
			// Delete is enabled only when at least two units exist, so the last unit cannot be
			// removed. btnDelete_Click enforces the same rule.
			if (dtgCentralUnits.Rows.Count > 1)
				btnDelete.Enabled = true;
			else
				btnDelete.Enabled = false;
		}

		/// <summary>
		/// Reports whether there is room for another unit. At 10 units it shows the capacity
		/// message and returns false. The limit matches the 1 to 10 range that btnNew,
		/// Type_CheckChanged and btnImport search for a free number.
		/// </summary>
		private bool CentralUnitFree()
		{
			int count = tabel.Centrales.Count;
			if (count >= 10)
			{
				MessageBox.Show(FrmMain.RsmText.GetString("msbText68"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"));
				return false;
			}
			return true;
		}

		private void dtgCentralUnits_SelectionChanged(object sender, EventArgs e)
		{
			// The flag stays set while the fields are loaded, so the CheckedChanged and Leave
			// handlers ignore changes made by code. Mono raises this while a row is being added,
			// before its cells hold their values; the event comes again once the row is selected.
			if (dtgCentralUnits.SelectedRows.Count > 0 && dtgCentralUnits.SelectedRows[0].Cells[0].Value == null)
				return;
			mSelectionChanging = true;
			if (dtgCentralUnits.SelectedRows.Count == 0)
				return;
			// The Index is the unit number, not the row position, so it can be used directly as
			// the key into Centrales and into the connector.
			int index = ((CmbObject) dtgCentralUnits.SelectedRows[0].Cells[0].Value).Index;
			mCentrale = this.tabel.Centrales[index];
			txbName.Text = this.mCentrale.Name;
			txbSerialNumber.Text = this.mCentrale.SerialNumber;
			txbIPAdres.Text = this.mCentrale.IpAdres;
			txbMacAdres.Text = this.mCentrale.MacAdres.ToUpper();
			txbPortNr.Text = this.mCentrale.PortNr.ToString();
			// Picks the communication buttons from the connection state. A live or running
			// connection allows Configure only. An existing but idle connection allows Search
			// only. With no connection for this number, both buttons are disabled.
			if (this.FrmMain.mConnector.GetConnectionForKey(index) != null)
			{
				if (this.FrmMain.mConnector.GetConnectionForKey(index).IsConnectedOrRunning())
				{
					btnConfigure.Enabled = true;
					btnSearch.Enabled = false;
				}
				else
				{
					btnSearch.Enabled = true;
					btnConfigure.Enabled = false;
				}
			}
			else
			{
				btnSearch.Enabled = false;
				btnConfigure.Enabled = false;
			}
			// Setting a type radio here raises CheckedChanged, and Type_CheckChanged returns early
			// because the flag is set. Without the flag, merely selecting a row would rebuild the
			// unit.
			if (this.mCentrale.Type == (int) SYSTEMS.MICROS)
			{
				rdbMicrosPlus.Checked = true;
			}
			else if (this.mCentrale.Type == (int) SYSTEMS.NANOS)
			{
				rdbDoip.Checked = true;
			}
			else if (this.mCentrale.Type == (int) SYSTEMS.PICOS)
			{
				rdbPicos.Checked = true;
			}
			// The type can be changed only for units added through this dialog, as listed in
			// AddedCentrals. Units loaded with the table keep their type here and can be changed
			// only through btnConvert.
			if (AddedCentrals.Contains(mCentrale.Nr))
			{
				rdbDoip.Enabled = true;
				rdbMicrosPlus.Enabled = true;
				rdbPicos.Enabled = true;
			}
			else
			{
				rdbPicos.Enabled = false;
				rdbDoip.Enabled = false;
				rdbMicrosPlus.Enabled = false;
			}
			// Loads the extension radios from the unit. Like the type radios, they fire their
			// handler under the flag, and that handler ignores it.
			if (!mCentrale.HasExtention())
				this.rdbNoExtension.Checked = true;
			else
				this.rdbAuto2Extension.Checked = true;
			mSelectionChanging = false;
		}

		/// <summary>
		/// Shared by both extension radios, so it runs when one is unchecked and again when the
		/// other is checked. Both calls read rdbAuto2Extension, so they store the same value,
		/// AUTO_2 or NO_EXT, on the selected unit.
		/// </summary>
		private void Extention_CheckChanged(System.Object sender, System.EventArgs e)
		{
			if (mSelectionChanging)
				return;
			if (this.rdbAuto2Extension.Checked)
				mCentrale.SetExtention(CentralUnit.AUTO_2);
			else
				mCentrale.SetExtention(CentralUnit.NO_EXT);
		}

		/// <summary>
		/// Replaces the selected unit with a fresh one of the chosen type. It drops the unit from
		/// Centrales, removes the input and output interfaces on bus 0 with that unit number, takes
		/// the lowest free number, adds a new CentralUnit with the matching definition alias,
		/// registers it with the connector, marks it as added and reselects it. For example, with
		/// units 1, 2 and 3 and unit 2 selected, removing 2 frees that key, so the new unit becomes
		/// 2 again.
		/// </summary>
		private void Type_CheckChanged(System.Object sender, System.EventArgs e)
		{
			if (mSelectionChanging)
				return;
			this.tabel.Centrales.RemoveAt(this.tabel.Centrales.IndexOfValue(mCentrale));
			// After Remove, a SortedList moves the later entries down one place, so ii is stepped
			// back to check the entry that now sits at the same position.
			for (int ii = 0; ii < this.tabel.ointerfaces.Count; ii++)
			{
				OutputInterface oInt = this.tabel.ointerfaces.Values[ii];
				if (oInt.Address.CentralUnit == this.mCentrale.Nr && oInt.Address.Autobus == 0)
				{
					this.tabel.ointerfaces.Remove(this.tabel.ointerfaces.Keys[ii]);
					ii--;
				}
			}
			for (int x = 0; x < this.tabel.InputInterfaces.Count; x++)
			{
				InputInterface iInt = this.tabel.InputInterfaces.Values[x];
				if (iInt.Address.CentralUnit == this.mCentrale.Nr && iInt.Address.Autobus == 0)
				{
					this.tabel.InputInterfaces.Remove(this.tabel.InputInterfaces.Keys[x]);
					x--;
				}
			}
			// Scans keys 1 to 10 for the first gap. If all ten keys are present, the loop ends
			// with nr at 11.
			byte nr = 0;
			for (nr = 1; nr <= 10; nr++)
			{
				if (!(this.tabel.Centrales.ContainsKey(nr)))
				{
					break;
				}
			}
			CentralUnit naw = null;
			if (this.rdbMicrosPlus.Checked)
			{
				this.mCentrale.Type = (byte) SYSTEMS.MICROS;
				// The Type set on mCentrale in each branch goes to the removed object. The table
				// receives naw, which is built with the chosen type and its definition's alias.
				naw = new CentralUnit(nr, (byte) SYSTEMS.MICROS, microsDefinition.Alias);
			}
			else if (this.rdbDoip.Checked)
			{
				this.mCentrale.Type = (byte) SYSTEMS.NANOS;
				naw = new CentralUnit(nr, (byte) SYSTEMS.NANOS, nanoDefinition.Alias);
			}
			else if (this.rdbPicos.Checked)
			{
				this.mCentrale.Type = (byte) SYSTEMS.PICOS;
				naw = new CentralUnit(nr, (byte) SYSTEMS.PICOS, picoDefinition.Alias);
			}
			this.tabel.AddCentralUnit(nr, naw);
			// Hands the new unit to the main form's connector so that connection lookups by its
			// number work in SelectionChanged and the search, configure and reset handlers.
			this.FrmMain.mConnector.CheckConnectionForCentralUnit(naw);
			AddedCentrals.Add(nr);
			// Rebuilding the grid and selecting nr raises SelectionChanged, which loads the new
			// unit into mCentrale and the fields.
			FillCentralUnits(nr);
		}

		/// <summary>
		/// Commits the name when the box loses focus. Blank or whitespace-only input is rejected by
		/// restoring the stored name. Otherwise the trimmed text is saved and the grid is refilled
		/// so its name column shows it, with the same unit reselected.
		/// </summary>
		private void txbName_Leave(System.Object sender, System.EventArgs e)
		{
			if (mSelectionChanging)
				return;
			if (this.txbName.Text.Trim() == "")
				this.txbName.Text = mCentrale.Name;
			else
			{
				mCentrale.Name = this.txbName.Text.Trim();
				FillCentralUnits(mCentrale.Nr);
			}
		}

		/// <summary>
		/// The table was already changed in place, so OK only closes the dialog and releases its
		/// resources.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
			Dispose();
		}

		/// <summary>
		/// Adds a NANOS unit at the lowest free number after the 10-unit capacity check. For
		/// example, with units 1 and 3, nr becomes 2. The number goes into AddedCentrals so the
		/// type radios stay enabled for the unit, and the grid then selects it.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			if (!CentralUnitFree())
				return;
			byte nr = 0;
			for (nr = 1; nr <= 10; nr++)
			{
				if (!(this.tabel.Centrales.ContainsKey(nr)))
				{
					break;
				}
			}
			CentralUnit naw = new CentralUnit(nr, (byte) SYSTEMS.NANOS, nanoDefinition.Alias);
			this.tabel.AddCentralUnit(nr, naw);
			this.FrmMain.mConnector.CheckConnectionForCentralUnit(naw);
			AddedCentrals.Add(naw.Nr);
			FillCentralUnits(nr);
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// Row selection is required. The loop takes the first selected row, and index holds
			// the unit number minus one, so index + 1 below is the unit number again.
			if (dtgCentralUnits.SelectedRows.Count > 0)
			{
				int index = -1;
				for (int ii = 0; ii < dtgCentralUnits.Rows.Count; ii++)
				{
					if (dtgCentralUnits.Rows[ii].Selected)
					{
						index = ((CmbObject) dtgCentralUnits.Rows[ii].Cells[0].Value).Index - 1;
						break;
					}
				}
				// The central is picked by the number shown in the selected row. After the search, the fields are
				// reloaded from the table so any address found shows at once.
				ConnectionDisplay conDisplay = new ConnectionDisplay(WorkspaceContext.Current.DoipTableManager, FrmMain.mConnector.GetConnectionForKey(index + 1), new FormCom(WorkspaceContext.Current.DoipTableManager, FrmMain), false, true);
				conDisplay.btnSearch_Click();
				// Reads back the address, MAC, port and serial from the table by unit number, so
				// anything the search wrote into the unit becomes visible without reselecting the
				// row.
				txbIPAdres.Text = tabel.Centrales[index + 1].IpAdres;
				txbMacAdres.Text = tabel.Centrales[index + 1].MacAdres.ToUpper();
				txbPortNr.Text = tabel.Centrales[index + 1].PortNr.ToString();
				txbSerialNumber.Text = tabel.Centrales[index + 1].SerialNumber;
			}
		}

		/// <summary>
		/// Mirrors btnSearch_Click but calls the configure action of the ConnectionDisplay, then
		/// reloads the same four fields from the table.
		/// </summary>
		private void btnConfigure_Click(object sender, System.EventArgs e)
		{
			if (dtgCentralUnits.SelectedRows.Count > 0)
			{
				int index = -1;
				for (int ii = 0; ii < dtgCentralUnits.Rows.Count; ii++)
				{
					if (dtgCentralUnits.Rows[ii].Selected)
					{
						index = ((CmbObject) dtgCentralUnits.Rows[ii].Cells[0].Value).Index - 1;
						break;
					}
				}
				// A new ConnectionDisplay and FormCom are built on every click for the selected
				// unit's connection, and the action is invoked directly without showing a window
				// from here.
				ConnectionDisplay conDisplay = new ConnectionDisplay(WorkspaceContext.Current.DoipTableManager, FrmMain.mConnector.GetConnectionForKey(index + 1), new FormCom(WorkspaceContext.Current.DoipTableManager, FrmMain), false, true);
				conDisplay.btnConfigure_Click();
				txbIPAdres.Text = tabel.Centrales[index + 1].IpAdres;
				txbMacAdres.Text = tabel.Centrales[index + 1].MacAdres.ToUpper();
				txbPortNr.Text = tabel.Centrales[index + 1].PortNr.ToString();
				txbSerialNumber.Text = tabel.Centrales[index + 1].SerialNumber;
			}
		}

		/// <summary>
		/// Imports a single-unit file as a new unit. After the capacity check and a confirmation,
		/// it reads the file into a separate DoipTable and clones its unit into the lowest free
		/// number. Each function list is copied under fresh addresses, and the old-to-new pairs are
		/// stored in FncSetRecalCulator maps. Interfaces, sensors, zones and keys are then
		/// renumbered to the new unit, and every function reference in the imported objects is
		/// passed through recalc.Recal. Cards, licences, GUIs, the start output and the security
		/// and media lists are merged last, and the two flags select the closing messages.
		/// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			// sheduleConflict blocks the card merge and shows the card warning at the end.
			// langConflict is set when both tables define a start output and a combined mood
			// replaces them.
			bool sheduleConflict = false;
			bool langConflict = false;
			if (!this.CentralUnitFree())
				return;
			if (MessageBox.Show(FrmMain.RsmText.GetString("msbText69").Replace("\\n", "\n"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
			{
				string filterName = "PROSOFT " + FrmMain.RsmPro.GetString("files");
				System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
				openDialog.Filter = filterName + "(*.nbt)|*.nbt|" + FrmMain.RsmPro.GetString("All_files") + " (*.*)|*.*";
				if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;
					FrmMain.InitializeProsoftForNewTable();
					// If the file yields no table, the merge is skipped, nr stays 0 and the grid
					// is still refilled below.
					DoipTable importedTable = FrmMain.TableFromFile(openDialog.FileName, false);
					byte nr = 0;
					if (importedTable != null)
					{
						// Only single-unit files are accepted. A file with more units shows an
						// error and stops before anything is added to the current table.
						if (importedTable.Centrales.Count > 1)
						{
							MessageBox.Show(FrmMain.RsmText.GetString("msbText70"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						for (nr = 1; nr <= 10; nr++)
						{
							if (!this.tabel.Centrales.ContainsKey(nr))
							{
								break;
							}
						}
						// A clone of the imported unit is renumbered to the free slot and added
						// straight into Centrales, so it does not pass through AddCentralUnit or
						// the connector like units made with New.
						CentralUnit naw = importedTable.Centrales.Values[0].Clone();
						naw.Nr = nr;
						this.tabel.Centrales.Add(nr, naw);
						// The recalculator is created for unit nr. Each map assigned to it below
						// translates an address from the imported table into the address that item
						// got in this table.
						FncSetRecalCulator recalc = new FncSetRecalCulator(nr);
						// These four flags record whether each table has a keypad or decoder
						// interface. Near the end they decide whether the imported security zones,
						// or its TV, camera and radio lists, replace the current ones.
						bool heeftKeypad = false;
						bool heeftDecoder = false;
						bool nieuwHeeftKeypad = false;
						bool nieuwHeeftDecoder = false;
						foreach (InputInterface iface in this.tabel.InputInterfaces.Values)
						{
							//eerst kijken of de tabel al een keypad of een decoder interface heeft
							if (iface.Kind == be.cyladex.nbtbase.constants.Interfaces.IT_Detectors_Keypad)
								heeftKeypad = true;
							else if (iface.Kind == be.cyladex.nbtbase.constants.Interfaces.IT_DECODER)
								heeftDecoder = true;
						}
						foreach (InputInterface interfaceForImporte in importedTable.InputInterfaces.Values)
						{
							//eerst kijken of de tabel al een keypad of een decoder interface heeft
							if (interfaceForImporte.Kind == be.cyladex.nbtbase.constants.Interfaces.IT_Detectors_Keypad)
								nieuwHeeftKeypad = true;
							else if (interfaceForImporte.Kind == be.cyladex.nbtbase.constants.Interfaces.IT_DECODER)
								nieuwHeeftDecoder = true;
						}
						//RGB
						SortedList<int, int> rgbs = new SortedList<int, int>();
						// Each RGB dimmer gets the next free RGB address in this table and is
						// pointed at unit nr. rgbs stores imported key to new address, which is
						// later used for the interface RGB zones and by Recal.
						for (int i = 0; i < importedTable.rgbDimmers.Count; i++)
						{
							int adres = this.tabel.GetNextFunctionAdress((int) Functions.RGB);
							tabel.rgbDimmers.Add(adres, importedTable.rgbDimmers.Values[i]);
							this.tabel.rgbDimmers[adres].UpdateCentralUnitAdress(nr);
							rgbs.Add(importedTable.rgbDimmers.Keys[i], adres);
						}
						recalc.rgbs = rgbs;
						//eerst kijken of we Localmoods hebben & die doorlopen
						SortedList<int, int> lmds = new SortedList<int, int>();
						// Local moods, like the lists that follow, are added under newly assigned
						// addresses, and only the address map is stored. References inside the
						// mood objects are rewritten in later loops, after every map is complete.
						for (int i = 0; i < importedTable.localmoods.Count; i++)
						{
							int adres = this.tabel.GetNextFunctionAdress((int) Functions.LMD);
							this.tabel.localmoods.Add(adres, importedTable.localmoods.Values[i]);
							lmds.Add(importedTable.localmoods.Keys[i], adres);
						}
						recalc.lmds = lmds;
						//general moods
						SortedList<int, int> gmds = new SortedList<int, int>();
						for (int i = 0; i < importedTable.generalmoods.Count; i++)
						{
							int adres = this.tabel.GetNextFunctionAdress((int) Functions.GMD);
							this.tabel.generalmoods.Add(adres, importedTable.generalmoods.Values[i]);
							// General moods also carry a unit number, which is set to the new slot
							// here.
							this.tabel.generalmoods[adres].Centrale = nr;
							gmds.Add(importedTable.generalmoods.Keys[i], adres);
						}
						recalc.gmds = gmds;
						//timedlocalmoods
						SortedList<int, int> tlms = new SortedList<int, int>();
						for (int i = 0; i < importedTable.timedlmoods.Count; i++)
						{
							int adres = this.tabel.GetNextFunctionAdress((int) Functions.TLM);
							this.tabel.timedlmoods.Add(adres, importedTable.timedlmoods.Values[i]);
							tlms.Add(importedTable.timedlmoods.Keys[i], adres);
						}
						recalc.tlms = tlms;
						//stepfuncties
						SortedList<int, int> steps = new SortedList<int, int>();
						for (int i = 0; i < importedTable.stepfuncties.Count; i++)
						{
							int adres = this.tabel.GetNextFunctionAdress((int) Functions.STEP);
							this.tabel.stepfuncties.Add(adres, importedTable.stepfuncties.Values[i]);
							steps.Add(importedTable.stepfuncties.Keys[i], adres);
						}
						recalc.steps = steps;
						//voorwaarden
						SortedList<int, int> cons = new SortedList<int, int>();
						for (int i = 0; i < importedTable.conditions.Count; i++)
						{
							int adres = this.tabel.GetNextFunctionAdress((int) Functions.COND);
							this.tabel.conditions.Add(adres, importedTable.conditions.Values[i]);
							cons.Add(importedTable.conditions.Keys[i], adres);
						}
						recalc.cons = cons;
						//effenfuncties
						SortedList<int, int> fans = new SortedList<int, int>();
						for (int adr = 0; adr < importedTable.fanfncs.Count; adr++)
						{
							int nieuwadres = this.tabel.GetNextFunctionAdress((int) Functions.FAN);
							this.tabel.fanfncs.Add(nieuwadres, importedTable.fanfncs.Values[adr]);
							fans.Add(importedTable.fanfncs.Keys[adr], nieuwadres);
						}
						recalc.fans = fans;
						//flags
						SortedList<int, int> flags = new SortedList<int, int>();
						for (int adr = 0; adr < importedTable.flags.Count; adr++)
						{
							int nieuwadres = this.tabel.GetNextFunctionAdress((int) Functions.FLAG);
							this.tabel.flags.Add(nieuwadres, importedTable.flags.Values[adr]);
							flags.Add(importedTable.flags.Keys[adr], nieuwadres);
						}
						recalc.flags = flags;
						//if else functies
						SortedList<int, int> ifs = new SortedList<int, int>();
						for (int adr = 0; adr < importedTable.ifelsefncs.Count; adr++)
						{
							int nieuwadres = this.tabel.GetNextFunctionAdress((int) Functions.IFELSE);
							this.tabel.ifelsefncs.Add(nieuwadres, importedTable.ifelsefncs.Values[adr]);
							ifs.Add(importedTable.ifelsefncs.Keys[adr], nieuwadres);
						}
						recalc.ifs = ifs;
						//berichten
						SortedList<int, int> mess = new SortedList<int, int>();
						// LCD message targets are keyed by interface. Each key keeps its low 12
						// bits and gets nr in bits 12 and up. For example, with nr 3, key 0x1005
						// becomes 0x3005.
						for (int i = 0; i < importedTable.messages.Count; i++)
						{
							//eerst moeten we nog de juiste centrale zetten in die berichten op die LCDInterfaces
							TTMessage temp = importedTable.messages.Values[i];
							SortedList<int, LcdInfo> tempVal = new SortedList<int, LcdInfo>();
							foreach (LcdInfo lcd in temp.mInterfaces.Values)
							{
								int newIntKey = (lcd.mKey & 4095) | (nr << 12);
								tempVal.Add(newIntKey, new LcdInfo(newIntKey, lcd.mVisible));
							}
							// temp is the same object as Values[i], so the rewritten target list
							// is part of the message added to the table just below.
							temp.mInterfaces = tempVal;
							int adres = tabel.GetNextFunctionAdress((int) Functions.TPDISP);
							tabel.messages.Add(adres, importedTable.messages.Values[i]);
							mess.Add(importedTable.messages.Keys[i], adres);
						}
						recalc.mess = mess;
						//motorfuncties
						SortedList<int, int> motfncs = new SortedList<int, int>();
						for (int i = 0; i < importedTable.motorfncs.Count; i++)
						{
							// Motor functions keep their own low byte, and only the unit number in
							// bits 8 and up changes. For example, key 0x0107 with nr 2 becomes
							// 0x0207. motfncs maps old key to new key like the other maps.
							int key = (importedTable.motorfncs.Keys[i] & 255) | (nr << 8);
							importedTable.motorfncs.Values[i].Centrale = nr;
							tabel.motorfncs.Add(key, importedTable.motorfncs.Values[i]);
							motfncs.Add(importedTable.motorfncs.Keys[i], key);
						}
						recalc.motfncs = motfncs;
						//process functions
						SortedList<int, int> pros = new SortedList<int, int>();
						for (int i = 0; i < importedTable.procesfncs.Count; i++)
						{
							int adres = tabel.GetNextFunctionAdress((int) Functions.PROCES);
							this.tabel.procesfncs.Add(adres, importedTable.procesfncs.Values[i]);
							pros.Add(importedTable.procesfncs.Keys[i], adres);
						}
						recalc.pros = pros;
						//rooms
						SortedList<int, int> rooms = new SortedList<int, int>();
						// Room key 0 is skipped, so rooms has no entry for 0. Every later room
						// lookup first tests Room != 0 for this reason. Other rooms get the next
						// free index from RoomFree.
						for (int r = 0; r < importedTable.rooms.Count; r++)
						{
							if (importedTable.rooms.Keys[r] != 0)
							{
								int roomIdx = tabel.RoomFree();
								tabel.rooms.Add(roomIdx, importedTable.rooms.Values[r]);
								rooms.Add(importedTable.rooms.Keys[r], roomIdx);
								NBTTABLE.Room aRoom = tabel.rooms[roomIdx];
								//audiozone
								if (aRoom.GetAudioZone() != 0)
									aRoom.SetAudioZone((nr << 8) | (aRoom.GetAudioZone() & 255));
								for (int ii = 0; ii < 5; ii++)
								{
									if (aRoom.GetSensorZone(ii) != 0)
										aRoom.SetSensorZone(ii, (nr << 8) | (aRoom.GetSensorZone(ii) & 255));
								}
							}
						}
						//timedfuncties
						SortedList<int, int> times = new SortedList<int, int>();
						for (int i = 0; i < importedTable.timedfncs.Count; i++)
						{
							int adres = tabel.GetNextFunctionAdress((int) Functions.TIMED);
							this.tabel.timedfncs.Add(adres, importedTable.timedfncs.Values[i]);
							times.Add(importedTable.timedfncs.Keys[i], adres);
						}
						recalc.times = times;
						//transferfuncties
						SortedList<int, int> trans = new SortedList<int, int>();
						for (int i = 0; i < importedTable.transfncs.Count; i++)
						{
							int adres = tabel.GetNextFunctionAdress((int) Functions.TRANS);
							this.tabel.transfncs.Add(adres, importedTable.transfncs.Values[i]);
							trans.Add(importedTable.transfncs.Keys[i], adres);
						}
						recalc.trans = trans;
						//interfaces
						foreach (InputInterface iface in importedTable.InputInterfaces.Values)
						{
							// Each interface is renumbered to nr before it is added, so its key,
							// the address hash, is computed from the new unit number.
							iface.Address.CentralUnit = nr;
							this.tabel.InputInterfaces.Add(iface.Address.GetHashCode(), iface);
						}
						foreach (OutputInterface oface in importedTable.ointerfaces.Values)
						{
							oface.Address.CentralUnit = nr;
							foreach (TTRelay rel in oface.mRelays.Values)
							{
								// Relay rooms are translated through rooms. Each nonzero room must
								// appear in that map, or the SortedList indexer throws
								// KeyNotFoundException.
								if (rel.Room != 0)
									rel.Room = rooms[rel.Room];
							}
							this.tabel.ointerfaces.Add(oface.Address.GetHashCode(), oface);
						}
						//sensoren kopieren
						SortedList<int, int> sensors = new SortedList<int, int>();
						foreach (TTSensor sens in importedTable.Sensors.Values)
						{
							// oAdres is the sensor's hash before its unit changes, and the table
							// key is taken after the change. sensors and lzones pair the two for
							// each sensor and audio zone.
							int oAdres = sens.GetHashCode();
							sens.Centrale = nr;
							this.tabel.Sensors.Add(sens.GetHashCode(), sens);
							sensors.Add(oAdres, sens.GetHashCode());
						}
						SortedList<int, int> lzones = new SortedList<int, int>();
						//audiozones kopieren
						foreach (TTAudioZone zone in importedTable.audiozones.Values)
						{
							int oAdres = zone.GetHashCode();
							zone.Centrale = nr;
							this.tabel.audiozones.Add(zone.GetHashCode(), zone);
							lzones.Add(oAdres, zone.GetHashCode());
						}
						foreach (InputInterface iface in importedTable.InputInterfaces.Values)
						{
							// Only nonzero zones are changed. The audio zone gets nr shifted by 24
							// and the sensor zone gets nr shifted by 12, replacing the central
							// bits of the existing value.
							if (iface.mAudiozone != 0)
								iface.mAudiozone = (nr << 24) | (iface.mAudiozone & 0xFFFFFF);
							if (iface.mSensorzone != 0)
								iface.mSensorzone = (nr << 12) | (iface.mSensorzone & 4095);
							// The RGB zone holds an imported RGB address and is replaced with the
							// address that dimmer received above.
							if (iface.mRgbZone != 0)
								iface.mRgbZone = recalc.rgbs[iface.mRgbZone];
							// Both the short and long press function sets of every button are
							// remapped to the addresses the import assigned.
							for (int x = 0; x < iface.GetButtonCount(); x++)
							{
								TTButton tb = iface.GetButtonAtIndex(x);
								if (tb != null)
								{
									tb.SetSFncSet(recalc.Recal(tb.getSFncSet()));
									tb.SetLFncSet(recalc.Recal(tb.getLFncSet()));
								}
							}
							// Sensor keys on the interface keep their low byte and get nr in bits
							// 12 and up. For example, with nr 2, key 0x1003 becomes 0x2003. The
							// list is rebuilt because SortedList keys cannot be changed in place.
							if (iface.Sensors.Count > 0)
							{
								SortedList<int, int> aSensors = new SortedList<int, int>();
								for (int ii = 0; ii < iface.Sensors.Count; ii++)
									aSensors.Add((iface.Sensors.Keys[ii] & 255) | (nr << 12), iface.Sensors.Values[ii]);
								iface.Sensors = aSensors;
							}
						}
						//we gaan nu de centraleId van de juiste sensoren en alarmgroepen aanpassen
						foreach (TTSensor sensor in importedTable.Sensors.Values)
						{
							FncSet fncSet = null;
							sensor.Centrale = nr;
							// Switch sensors check both function slots and remap only local moods
							// and conditions. Relays, dimmers and security zones are left as they
							// are. Infrared, power and PIR sensors are not touched. Every other
							// type has its first function remapped through a temporary FncSet for
							// unit nr.
							switch (sensor.GetSensType())
							{
								case (int) Sensors.Switch:
									//deze sensor moet enkel aangepast worden als het soft switch of hard switch commando's zijn!
									for (int index = 0; index < 2; index++)
									{
										int fnc = sensor.GetFnc(index);
										switch (fnc)
										{
											case (int) Functions.REL:
											case (int) Functions.DIM:
											case (int) Functions.SECZONE1:
											case (int) Functions.SECZONE2:
												break;
											case (int) Functions.LMD:
											case (int) Functions.COND:
												fncSet = new FncSet(sensor.GetFnc(index), sensor.GetLd1(index), nr);
												fncSet = recalc.Recal(fncSet);
												sensor.SetLd1(index, fncSet.GetLd());
												break;
										}
									}
									break;
								case (int) Sensors.Infra_Rood_1:
								case (int) Sensors.POWER:
								case (int) Sensors.MySenso_PIR:
									break;
								default:
									fncSet = new FncSet(sensor.GetFnc(0), sensor.GetLd1(0), nr);
									fncSet = recalc.Recal(fncSet);
									sensor.SetLd1(0, fncSet.GetLd());
									break;
							}
						}
						//we passen de voeding aan bij speciale functies
						foreach (TTLocalMood mood in importedTable.localmoods.Values)
						{
							// Each of the 10 mood outputs is remapped, and a nonzero room is
							// translated through rooms. Timed local moods and step functions below
							// are handled the same way.
							for (int ii = 0; ii < 10; ii++)
								mood.mOutput[ii] = recalc.Recal(mood.mOutput[ii]); ;
							if (mood.Room != 0)
								mood.Room = rooms[mood.Room];
						}
						foreach (TTLocalMood mood in importedTable.timedlmoods.Values)
						{
							for (int ii = 0; ii < 10; ii++)
								mood.mOutput[ii] = recalc.Recal(mood.mOutput[ii]); ;
							if (mood.Room != 0)
								mood.Room = rooms[mood.Room];
						}
						foreach (TTGeneralMood mood in importedTable.generalmoods.Values)
						{
							if (mood.Room != 0)
								mood.Room = rooms[mood.Room];
							// Five extra function slots are remapped. The arrays read with
							// argument 1 are then copied into arrays sized max_relais + 1, with
							// the unused tail set to UNCOUPLED, stored under unit nr, and Clear(1)
							// is called on the mood.
							for (int ii = 0; ii < 5; ii++)
							{
								mood.SetExtFncs(ii, recalc.Recal(mood.GetExtFncs(ii)));
							}
							int[] rels = new int[(int) Micros.max_relais + 1];
							int[] oldrel = mood.GetRelais(1);
							int[] dimmers = new int[(int) Micros.max_relais + 1];
							int[] olddim = mood.GetDimmers(1);
							int counter = 0;
							for (counter = 0; counter < oldrel.Length; counter++)
								rels[counter] = oldrel[counter];
							for (; counter < rels.Length; counter++)
								rels[counter] = (int) Levels.UNCOUPLED;
							for (counter = 0; counter < olddim.Length; counter++)
								dimmers[counter] = olddim[counter];
							for (; counter < dimmers.Length; counter++)
								dimmers[counter] = (int) Levels.UNCOUPLED;
							mood.SetRelais(rels, nr);
							mood.SetDimmers(dimmers, nr);
							mood.Clear(1);
						}
						// Conditions, fan, if-else, process, timed and transfer functions each
						// have their output and condition fields passed through Recal, so they
						// point at the addresses assigned in this table.
						foreach (TTCondition dev in importedTable.conditions.Values)
						{
							for (int ii = 0; ii < 5; ii++)
								dev.SetOutput(ii, recalc.Recal(dev.GetOutput(ii)));
						}
						foreach (TTFanFnc dev in importedTable.fanfncs.Values)
						{
							dev.mOutpfan = recalc.Recal(dev.mOutpfan);
							dev.mOutplight = recalc.Recal(dev.mOutplight);
						}
						foreach (TTIfElseFnc dev in importedTable.ifelsefncs.Values)
						{
							dev.mCondition = recalc.Recal(dev.mCondition);
							dev.mConfalse = recalc.Recal(dev.mConfalse);
							dev.mContrue = recalc.Recal(dev.mContrue);
						}
						foreach (TTProcesFnc dev in importedTable.procesfncs.Values)
						{
							dev.mChk = recalc.Recal(dev.mChk);
							dev.mOutp = recalc.Recal(dev.mOutp);
						}
						foreach (TTTimedFnc dev in importedTable.timedfncs.Values)
						{
							dev.mOutput = recalc.Recal(dev.mOutput);
						}
						foreach (TTTransFnc dev in importedTable.transfncs.Values)
						{
							be.cyladex.nbtbase.classes.TTFncSet fs = dev.mOutput;
							// A transfer output's level is set to 255 before it is remapped and
							// stored back on the function.
							fs.Lvl = (byte) 255;
							dev.mOutput = recalc.Recal(fs);
						}
						foreach (TTLocalMood mood in importedTable.stepfuncties.Values)
						{
							for (int ii = 0; ii < 10; ii++)
								mood.mOutput[ii] = recalc.Recal(mood.mOutput[ii]); ;
							if (mood.Room != 0)
								mood.Room = rooms[mood.Room];
						}
						foreach (TTClockLine ttClockLine in importedTable.clocks.Values)
						{
							ttClockLine.mOutput = recalc.Recal(ttClockLine.mOutput);
							// The imported central's clock lines join the table in slot nr, keyed by their
							// address as the reader keys them.
							ttClockLine.Centrale = nr;
							tabel.clocks.Add(ttClockLine.mAdres.GetHashCode(), ttClockLine);
						}
						//guis
						foreach (DoipGuiTable newGui in importedTable.guis.Values)
						{
							// Every button on every GUI page gets a remapped function set. The
							// port assignment repeats for each page with the same value.
							foreach (GuiPage page in newGui.mPages)
							{
								newGui.mPortNr = 55956;//we zetten hier de poort hard op 55956
								foreach (GuiButton button in page.mItems)
								{
									button.mFncSet = recalc.Recal(button.mFncSet);
								}
							}
						}
						// The start output and the service alarm are remapped now, so the
						// start-output conflict test further down compares addresses valid in this
						// table.
						importedTable.GlbVar.outpStart = recalc.Recal(importedTable.GlbVar.outpStart);
						importedTable.GlbVar.service.mAlarm = recalc.Recal(importedTable.GlbVar.service.mAlarm);
						//de operatietijd hebben we eerst waarschijnlijk af en moet opnieuw ingesteld worden
						foreach (TTLicense lic in importedTable.licenties)
						{
							// Licences are appended with no duplicate check, unlike GUI licences
							// below.
							tabel.licenties.Add(lic);
						}
						//kaartlezers, indien er in de huidige file al kaartlezers aanwezig zijn mogen we de geimporteerde file niet meenemen!
						if (this.tabel.cards.Count > 0 && importedTable.cards.Count > 0)
						{
							//er is al een kaartlezer aanwezig we mogen de kaarten uit de geimporteerde lijst niet overnemen!!
							sheduleConflict = true;
						}
						// Cards are merged only when sheduleConflict is not set; the flag also drives
						// the warning at the end. A card with reader 255 keeps its central.
						// Contains stops an equal card from being added twice.
						if (!sheduleConflict)
						foreach (TTCard card in importedTable.cards)
						{
							if (card.Reader != 255)
								card.mCentrale = nr;
							if (this.tabel.cards.Contains(card) == false)
							{
								this.tabel.cards.Add(card);
							}
						}
						//gsm patroon: hier gooien we eerst de cent adres in de sleutel van het patroon en dan draaien we het nog om.
						for (int counter = 0; counter < importedTable.servussen.Count; counter++)
						{
							int key = importedTable.servussen.Keys[counter];
							key = (key & 4095) | (nr << 12);
							this.tabel.servussen.Add(key, importedTable.servussen.Values[counter]);
						}
						//we kopieren alle guis van dans in de centrale
						foreach (DoipGuiTable gui in importedTable.guis.Values)
						{
							//we mogen enkel connecties overnemen die aangemaakt zijn door de import, anders krijgen we heel veel dubbele
							if (gui.mSavePath.Contains("import"))
							{
								bool copy = false;
								foreach (DoipGuiTable bestaandeGui in tabel.guis.Values)
								{
									//we hebben al een gui met dezelfde naam, we kijken of we deze willen overschrijven
									if (bestaandeGui.GetName().Equals(gui.GetName()))
									{
										if (MessageBox.Show(String.Format(FrmMain.RsmText.GetString("msbText71").Replace("\\n", "\n"), gui.GetName()), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
										{
											//we overschijven de pagina's en de connectie met de gui
											foreach (GuiPage page in gui.mPages)
												bestaandeGui.mPages.Add(page);
											copy = true;
										}
									}
								}
								if (!copy)
									tabel.AddGUI(gui);
							}
						}
						//licenties op de guis importeren:
						foreach (GuiLicense guiLicense in importedTable.guilics)
						{
							//we gaan eerst kijken of deze er al niet bij staat!
							bool copy = false;
							// A GUI licence is added only if no existing licence has the same
							// mLicCode.
							foreach (GuiLicense gl in tabel.guilics)
							{
								if (gl.mLicCode == guiLicense.mLicCode)
								{
									copy = true;
									break;
								}
							}
							if (!copy)
							{
								tabel.guilics.Add(guiLicense);
							}
						}
						// When both tables define a start output, a new local mood at the lowest
						// free key from 1 runs both outputs, and the table's start output is
						// pointed at it. For example, with moods 1, 2 and 4, the new mood uses 3.
						// Otherwise a nonzero imported start output replaces the current one.
						if (importedTable.GlbVar.outpStart.mFnc != 0 && tabel.GlbVar.outpStart.mFnc != 0)
						{
							langConflict = true;
							int freeAdres = 1;
							while (true)
							{
								if (!tabel.localmoods.ContainsKey(freeAdres))
								{
									//localmood maken met de 2 nemen en in die localmood een vrije key in het systeem zetten
									break;
								}
								freeAdres++;
							}
							TTLocalMood newLmd = new TTLocalMood("AUTO START LMD", (short) freeAdres, (byte) Functions.LMD);
							newLmd.mToggle = false;
							newLmd.mOutput[0] = tabel.GlbVar.outpStart;
							newLmd.mOutput[1] = importedTable.GlbVar.outpStart;
							//we moeten de recalc niet meer gebruiken omdat we in de andere tabel al de juiste mood banken gebruiken
							tabel.localmoods.Add(freeAdres, newLmd);
							tabel.GlbVar.outpStart = new be.cyladex.nbtbase.classes.TTFncSet((byte) Functions.LMD, (short) freeAdres, 0, 0, 255, 0);
						}
						else
						{
							if (importedTable.GlbVar.outpStart.mFnc != 0)
							{
								tabel.GlbVar.outpStart = importedTable.GlbVar.outpStart;
							}
						}
						//indien de conflicten niet uitgesloten zijn moeten we de centrale zones en interfaces en multinfo kopieren
						if (nieuwHeeftKeypad && !heeftKeypad)
						{
							//seczones
							tabel.seczones = importedTable.seczones;
						}
						if (nieuwHeeftDecoder && !heeftDecoder)
						{
							//multinfo
							tabel.tvs = importedTable.tvs;
							tabel.cameras = importedTable.cameras;
							tabel.radios = importedTable.radios;
						}
					}
					// Selects the imported unit, or with nr 0 nothing that matches, and restores
					// the normal cursor.
					FillCentralUnits(nr);
					Cursor = Cursors.Default;
				}
				if (langConflict)
					MessageBox.Show(FrmMain.RsmText.GetString("msbText72"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				if (sheduleConflict)
					MessageBox.Show(FrmMain.RsmText.GetString("msbText73").Replace("\\n", "\n"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Deletes the selected unit by its number, but only when at least two exist. The grid is
		/// then refilled and unit 1 is selected, which leaves no selection if unit 1 was the one
		/// removed.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (dtgCentralUnits.SelectedRows.Count == 0)
				return;
			if (dtgCentralUnits.RowCount < 2)
				return;
			int index = ((CmbObject) dtgCentralUnits.SelectedRows[0].Cells[0].Value).Index;
			tabel.DeleteCentralUnit(index);
			FillCentralUnits(1);
		}

		/// <summary>
		/// Converts the selected MICROS unit in place, either to a NANOS layout or to a PICOS
		/// layout, by rebuilding its fixed modules as new interface types and carrying over their
		/// relays, dimmers, buttons and sensors. The dialog closes after either conversion.
		/// </summary>
		private void btnConvert_Click(object sender, System.EventArgs e)
		{
			ResourceManager rsmTable = new ResourceManager("be.cyladex.resources.Resources.NBTTable", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
			ResourceManager rsmCatalog = new ResourceManager("be.cyladex.resources.Resources.TdsCatalog", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
			if (dtgCentralUnits.SelectedRows.Count == 1)
			{
				int index = -1;
				for (int i = 0; i < dtgCentralUnits.Rows.Count; i++)
				{
					if (dtgCentralUnits.Rows[i].Selected)
					{
						index = i;
						break;
					}
				}
				// The row position is used as the position in Centrales.Values. This works because
				// FillCentralUnits adds the rows in that same order.
				CentralUnit toConvert = tabel.Centrales.Values[index];
				if (toConvert.Type != (byte) SYSTEMS.MICROS)
					MessageBox.Show(FrmMain.RsmPro.GetString("G3_OnlyMicros"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"));
				else
				{
					// With a result of 0, the user picks the target: Yes leads to the PICOS branch
					// and No to the NANOS branch. A result of 1 asks for OK before the NANOS
					// conversion. Any other value goes straight to the NANOS conversion without a
					// prompt.
					int extConcerned = tabel.isPicosOutputInRange((int) toConvert.Nr, true);
					DialogResult result = DialogResult.No;
					if (extConcerned == 0)
						result = MessageBox.Show(FrmMain.RsmPro.GetString("G3_DOMUSorPALAS"), "CYLADEX" + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNo);
					if (result == DialogResult.No)
					{
						result = DialogResult.OK;
						if (extConcerned == 1)
							result = MessageBox.Show(FrmMain.RsmPro.GetString("G3_OKconvertPALAS"), "CYLADEX" + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel);
						if (result != DialogResult.OK)
							return;
						tabel.AddMicrosModules(toConvert.Nr);
						// When the converted unit is number 1, the table's mSystem is also
						// changed, to 5 here and to 6 in the PICOS branch.
						if (toConvert.Nr == 1)
							tabel.mSystem = 5;
						toConvert.Type = (byte) SYSTEMS.NANOS;
						toConvert.SerialNumber = "";
						toConvert.Name = "PALAS G3";
						//outputs 1
						int adres = (new BusAdres(toConvert.Nr, 0, 100)).GetHashCode();
						// Output modules 100, 101 and 102 are read without a presence check, as
						// AddMicrosModules above gave them. Modules 103 to 107 are optional. Each relay
						// or dimmer list is taken before its interface is deleted, then hung on a
						// new interface at the next free IO address, keeping its start value.
						OutputInterface old = this.tabel.ointerfaces[adres];
						SortedList<int, TTRelay> rel1 = old.mRelays;
						tabel.DeleteOInterface(adres);
						BusAdres bAdres = tabel.GetNextIOAdress(toConvert, true);
						int newAdres = bAdres.GetHashCode();
						tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 1-8", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
						tabel.ointerfaces[newAdres].mRelays = rel1;
						//outputs 2
						adres = (new BusAdres(toConvert.Nr, 0, 101)).GetHashCode();
						old = this.tabel.ointerfaces[adres];
						SortedList<int, TTRelay> rel2 = old.mRelays;
						tabel.DeleteOInterface(adres);
						bAdres = tabel.GetNextIOAdress(toConvert, true);
						newAdres = bAdres.GetHashCode();
						tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 9-16", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
						tabel.ointerfaces[newAdres].mRelays = rel2;
						//outputs 3
						adres = (new BusAdres(toConvert.Nr, 0, 102)).GetHashCode();
						old = this.tabel.ointerfaces[adres];
						SortedList<int, TTRelay> rel3 = old.mRelays;
						tabel.DeleteOInterface(adres);
						bAdres = tabel.GetNextIOAdress(toConvert, true);
						newAdres = bAdres.GetHashCode();
						tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 17-24", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
						tabel.ointerfaces[newAdres].mRelays = rel3;
						//outputs 4
						adres = (new BusAdres(toConvert.Nr, 0, 103)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTRelay> rel4 = old.mRelays;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							newAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 25-32", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
							tabel.ointerfaces[newAdres].mRelays = rel4;
						}
						//outputs 5
						adres = (new BusAdres(toConvert.Nr, 0, 104)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTRelay> rel5 = old.mRelays;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							newAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 33-40", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
							tabel.ointerfaces[newAdres].mRelays = rel5;
						}
						//dimmers 1
						adres = (new BusAdres(toConvert.Nr, 0, 105)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTDimmer> dim1 = old.mDimmers;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							newAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13609") + " Dimmer 1-8", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13609, bAdres, 0, old.mDimStart, 0, 0));
							tabel.ointerfaces[newAdres].mDimmers = dim1;
						}
						//dimmers 2
						adres = (new BusAdres(toConvert.Nr, 0, 106)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTDimmer> dim2 = old.mDimmers;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							newAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13609") + " Dimmer 9-16", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13609, bAdres, 0, old.mDimStart, 0, 0));
							tabel.ointerfaces[newAdres].mDimmers = dim2;
						}
						//dimmers 3
						adres = (new BusAdres(toConvert.Nr, 0, 107)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTDimmer> dim3 = old.mDimmers;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							newAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(newAdres, new OutputInterface(rsmCatalog.GetString("TDS13609") + " Dimmer 1-8", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13609, bAdres, 0, old.mDimStart, 0, 0));
							tabel.ointerfaces[newAdres].mDimmers = dim3;
						}
						//inputs 1 en 2
						adres = (new BusAdres(toConvert.Nr, 0, 1)).GetHashCode();
						// Inputs 1 and 2 merge into one 16-input interface. The buttons from input
						// 1 take keys 0 to 7 and those from input 2 take keys 8 to 15. Modules 1
						// to 5 are read without presence checks, as AddMicrosModules gave them.
						InputInterface oldInput = this.tabel.InputInterfaces[adres];
						SortedList<int, TTButton> buttons = new SortedList<int, TTButton>();
						for (int i = 0; i < 8; i++)
						{
							TTButton temp = oldInput.GetButtonAtIndex(i);
							if (temp != null)
							{
								buttons.Add(i, temp);
							}
						}
						tabel.DeleteIInterface(adres);
						adres = (new BusAdres(toConvert.Nr, 0, 2)).GetHashCode();
						oldInput = this.tabel.InputInterfaces[adres];
						for (int i = 0; i < 8; i++)
						{
							TTButton temp = oldInput.GetButtonAtIndex(i);
							if (temp != null)
							{
								buttons.Add(i + 8, temp);
							}
						}
						tabel.DeleteIInterface(adres);
						bAdres = tabel.GetNextIOAdress(toConvert, false);
						newAdres = bAdres.GetHashCode();
						this.tabel.InputInterfaces.Add(newAdres, InputInterface.CreateInputInterface(rsmCatalog.GetString("TDS12117") + " inputs 1-16", (short) be.cyladex.nbtbase.constants.Interfaces.TDS12117, bAdres, 1, 0, 0, 0, 0));
						// Buttons are placed at their own keys in the list, 0 to 15.
						// Each key is removed first so that Add does not meet an existing entry.
						for (int i = 0; i < buttons.Count; i++)
						{
							tabel.InputInterfaces[newAdres].mButtons.Remove(buttons.Keys[i]);
							tabel.InputInterfaces[newAdres].mButtons.Add(buttons.Keys[i], buttons.Values[i]);
						}
						//inputs 3 en 4
						adres = (new BusAdres(toConvert.Nr, 0, 3)).GetHashCode();
						oldInput = this.tabel.InputInterfaces[adres];
						buttons = new SortedList<int, TTButton>();
						for (int i = 0; i < 8; i++)
						{
							TTButton temp = oldInput.GetButtonAtIndex(i);
							if (temp != null)
							{
								buttons.Add(i, temp);
							}
						}
						tabel.DeleteIInterface(adres);
						adres = (new BusAdres(toConvert.Nr, 0, 4)).GetHashCode();
						oldInput = this.tabel.InputInterfaces[adres];
						for (int i = 0; i < 8; i++)
						{
							TTButton temp = oldInput.GetButtonAtIndex(i);
							if (temp != null)
							{
								buttons.Add(i + 8, temp);
							}
						}
						tabel.DeleteIInterface(adres);
						// This pair takes its interface from CreateInterface and is then renamed,
						// while inputs 1 and 2 went through GetNextIOAdress and
						// CreateInputInterface. The button keys 0 to 15 follow the same rule.
						InputInterface newInput = tabel.CreateInterface((short) be.cyladex.nbtbase.constants.Interfaces.TDS12117, toConvert);
						newAdres = newInput.Address.GetHashCode();
						this.tabel.InputInterfaces.Add(newAdres, newInput);
						this.tabel.InputInterfaces[newAdres].Name = rsmCatalog.GetString("TDS12117") + " inputs 17-32";
						for (int i = 0; i < buttons.Count; i++)
						{
							tabel.InputInterfaces[newAdres].mButtons.Remove(buttons.Keys[i]);
							tabel.InputInterfaces[newAdres].mButtons.Add(buttons.Keys[i], buttons.Values[i]);
						}
						//inputs 5
						adres = (new BusAdres(toConvert.Nr, 0, 5)).GetHashCode();
						oldInput = this.tabel.InputInterfaces[adres];
						// Only sensors on module 5 that also exist in tabel.Sensors are gathered
						// before the interface is deleted. Only the first two each get a separate
						// analog interface at sensor index 0, and each is put back into
						// tabel.Sensors under its old key.
						SortedList<int, TTSensor> sensors = new SortedList<int, TTSensor>();
						for (int i = 0; i < oldInput.Sensors.Count; i++)
						{
							int sensKey = oldInput.Sensors.Keys[i];
							if (this.tabel.Sensors.ContainsKey(sensKey))
							{
								sensors.Add(sensKey, this.tabel.Sensors.GetDeviceWithKey(sensKey));
							}
						}
						tabel.DeleteIInterface(adres);
						if (sensors.Count > 0)
						{
							newInput = tabel.CreateInterface((short) be.cyladex.nbtbase.constants.Interfaces.Cookie_AD, toConvert);
							newAdres = newInput.Address.GetHashCode();
							this.tabel.InputInterfaces.Add(newAdres, newInput);
							this.tabel.InputInterfaces[newAdres].AddSensorForIndex(sensors.Values[0], 0);
							this.tabel.InputInterfaces[newAdres].Name = "COOKIE-AD " + sensors.Values[0].Name;
							this.tabel.Sensors.Add(sensors.Keys[0], sensors.Values[0]);
							if (sensors.Count > 1)
							{
								newInput = tabel.CreateInterface((short) be.cyladex.nbtbase.constants.Interfaces.Cookie_AD, toConvert);
								newAdres = newInput.Address.GetHashCode();
								this.tabel.InputInterfaces.Add(newAdres, newInput);
								this.tabel.InputInterfaces[newAdres].AddSensorForIndex(sensors.Values[1], 0);
								this.tabel.InputInterfaces[newAdres].Name = "COOKIE-AD " + sensors.Values[1].Name;
								this.tabel.Sensors.Add(sensors.Keys[1], sensors.Values[1]);
							}
						}
					}
					else
					{
						// The PICOS conversion is refused if any input or output interface is on
						// bus 2, 3 or 4. Interfaces on bus 1 or on bus 5 and up do not block it.
						bool allOnBus1 = true;
						foreach (OutputInterface oInt in tabel.ointerfaces.Values)
						{
							if (oInt.Address.Autobus > 1 && oInt.Address.Autobus < 5)
								allOnBus1 = false;
						}
						foreach (InputInterface iInt in tabel.InputInterfaces.Values)
						{
							if (iInt.Address.Autobus > 1 && iInt.Address.Autobus < 5)
								allOnBus1 = false;
						}
						if (!allOnBus1)
						{
							MessageBox.Show(FrmMain.RsmPro.GetString("G3_DOMUSInterfacesBUS1"), "CYLADEX" + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK);
							return;
						}
						tabel.AddMicrosModules(toConvert.Nr);
						if (toConvert.Nr == 1)
							tabel.mSystem = 6;
						toConvert.Type = (byte) SYSTEMS.PICOS;
						toConvert.SerialNumber = "";
						toConvert.Name = "DOMUS G3";
						//outputs 1
						int adres = (new BusAdres(toConvert.Nr, 0, 100)).GetHashCode();
						OutputInterface old = this.tabel.ointerfaces[adres];
						SortedList<int, TTRelay> rel1 = old.mRelays;
						tabel.DeleteOInterface(adres);
						int oldAdres = (new BusAdres(toConvert.Nr, 0, 100)).GetHashCode();
						// Output modules 100 and 101 are recreated at their old addresses with new
						// types, keeping their relays and start value. Modules 102 to 104 move to
						// the next free IO addresses.
						tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmTable.GetString("PICOS_O1"), (short) be.cyladex.nbtbase.constants.Interfaces.NIT_8_Relay_v2, new BusAdres(toConvert.Nr, 0, 100), old.mRelStart, 0, 0, 0));
						tabel.ointerfaces[oldAdres].mRelays = rel1;
						//outputs 2
						adres = (new BusAdres(toConvert.Nr, 0, 101)).GetHashCode();
						old = this.tabel.ointerfaces[adres];
						SortedList<int, TTRelay> rel2 = old.mRelays;
						tabel.DeleteOInterface(adres);
						oldAdres = (new BusAdres(toConvert.Nr, 0, 101)).GetHashCode();
						tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmTable.GetString("PICOS_O2"), (short) be.cyladex.nbtbase.constants.Interfaces.TDS10512, new BusAdres(toConvert.Nr, 0, 101), old.mRelStart, 0, 0, 0));
						tabel.ointerfaces[oldAdres].mRelays = rel2;
						//outputs 3
						adres = (new BusAdres(toConvert.Nr, 0, 102)).GetHashCode();
						old = this.tabel.ointerfaces[adres];
						SortedList<int, TTRelay> rel3 = old.mRelays;
						tabel.DeleteOInterface(adres);
						BusAdres bAdres = tabel.GetNextIOAdress(toConvert, true);
						oldAdres = bAdres.GetHashCode();
						tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 17-24", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
						tabel.ointerfaces[oldAdres].mRelays = rel3;
						//outputs4
						adres = (new BusAdres(toConvert.Nr, 0, 103)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTRelay> rel4 = old.mRelays;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							oldAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 25-32", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
							tabel.ointerfaces[oldAdres].mRelays = rel4;
						}
						//outputs 5
						adres = (new BusAdres(toConvert.Nr, 0, 104)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTRelay> rel5 = old.mRelays;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							oldAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmCatalog.GetString("TDS13510") + " Relay 33-40", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13510, bAdres, old.mRelStart, 0, 0, 0));
							tabel.ointerfaces[oldAdres].mRelays = rel5;
						}
						//dimmers 1
						adres = (new BusAdres(toConvert.Nr, 0, 105)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTDimmer> dim1 = old.mDimmers;
							// The PICOS dimmer module holds four dimmers, so any beyond the fourth
							// are removed one at a time. Each removed dimmer that has a name is
							// reported first.
							while (dim1.Count > 4)
							{
								if (!dim1.Values[4].Name.Equals(""))
									MessageBox.Show(FrmMain.RsmPro.GetString("G3_DeletedDimmer") + "\r\n" + dim1.Values[4].Name, "CYLADEX" + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK);
								dim1.RemoveAt(4);
							}
							tabel.DeleteOInterface(adres);
							oldAdres = (new BusAdres(toConvert.Nr, 0, 107)).GetHashCode();
							// A dimmer module of its own at 107 makes way: like the one at 106, it
							// moves with all its dimmers to the next free IO address.
							if (this.tabel.ointerfaces.ContainsKey(oldAdres))
							{
								old = this.tabel.ointerfaces[oldAdres];
								tabel.DeleteOInterface(oldAdres);
								bAdres = tabel.GetNextIOAdress(toConvert, true);
								tabel.ointerfaces.Add(bAdres.GetHashCode(), new OutputInterface(rsmCatalog.GetString("TDS13609") + " Dimmer 1-8", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13609, bAdres, 0, old.mDimStart, 0, 0));
								tabel.ointerfaces[bAdres.GetHashCode()].mDimmers = old.mDimmers;
							}
							tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmTable.GetString("PICOS_DIMMERS"), (short) be.cyladex.nbtbase.constants.Interfaces.NIT_4_Dimmer, new BusAdres(toConvert.Nr, 0, 107), 0, 1, 0, 0));
							tabel.ointerfaces[oldAdres].mDimmers = dim1;
						}
						//dimmers 3
						adres = (new BusAdres(toConvert.Nr, 0, 107)).GetHashCode();
						// If module 105 existed, address 107 now holds its cut-down list, and this
						// block rebuilds it unchanged. Otherwise a dimmer module at 107 is itself
						// cut to four dimmers and kept at 107.
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTDimmer> dim3 = old.mDimmers;
							while (dim3.Count > 4)
							{
								if (!dim3.Values[4].Name.Equals(""))
									MessageBox.Show(FrmMain.RsmPro.GetString("G3_DeletedDimmer") + "\r\n" + dim3.Values[4].Name, "CYLADEX" + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK);
								dim3.RemoveAt(4);
							}
							tabel.DeleteOInterface(adres);
							oldAdres = (new BusAdres(toConvert.Nr, 0, 107)).GetHashCode();
							tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmTable.GetString("PICOS_DIMMERS"), (short) be.cyladex.nbtbase.constants.Interfaces.NIT_4_Dimmer, new BusAdres(toConvert.Nr, 0, 107), 0, 1, 0, 0));
							tabel.ointerfaces[oldAdres].mDimmers = dim3;
						}
						//dimmers 2
						adres = (new BusAdres(toConvert.Nr, 0, 106)).GetHashCode();
						if (this.tabel.ointerfaces.ContainsKey(adres))
						{
							old = this.tabel.ointerfaces[adres];
							SortedList<int, TTDimmer> dim2 = old.mDimmers;
							tabel.DeleteOInterface(adres);
							bAdres = tabel.GetNextIOAdress(toConvert, true);
							oldAdres = bAdres.GetHashCode();
							tabel.ointerfaces.Add(oldAdres, new OutputInterface(rsmCatalog.GetString("TDS13609") + " Dimmer 9-16", (short) be.cyladex.nbtbase.constants.Interfaces.TDS13609, bAdres, 0, old.mDimStart, 0, 0));
							tabel.ointerfaces[oldAdres].mDimmers = dim2;
						}
						//inputs 1
						adres = (new BusAdres(toConvert.Nr, 0, 1)).GetHashCode();
						// Inputs 1 and 2 are recreated at the same addresses as PICOS input types
						// with start numbers 1 and 9, and the old button lists are attached as
						// they are.
						InputInterface teInPutOd1 = this.tabel.InputInterfaces[adres];
						//verwijderen wat nu op staat
						tabel.DeleteIInterface(adres);
						adres = (new BusAdres(toConvert.Nr, 0, 1)).GetHashCode();
						this.tabel.InputInterfaces.Add(adres, InputInterface.CreateInputInterface(rsmTable.GetString("PICOS_I1"), (short) be.cyladex.nbtbase.constants.Interfaces.PICOS_IN1, new BusAdres(toConvert.Nr, 0, 1), 1, 0, 0, 0, 0));
						this.tabel.InputInterfaces[adres].mButtons = teInPutOd1.mButtons;
						//inputs 2
						adres = (new BusAdres(toConvert.Nr, 0, 2)).GetHashCode();
						InputInterface teInPutOd2 = this.tabel.InputInterfaces[adres];
						//verwijderen wat nu op staat
						tabel.DeleteIInterface(adres);
						adres = (new BusAdres(toConvert.Nr, 0, 2)).GetHashCode();
						this.tabel.InputInterfaces.Add(adres, InputInterface.CreateInputInterface(rsmTable.GetString("PICOS_I2"), (short) be.cyladex.nbtbase.constants.Interfaces.PICOS_IN2, new BusAdres(toConvert.Nr, 0, 2), 9, 0, 0, 0, 0));
						this.tabel.InputInterfaces[adres].mButtons = teInPutOd2.mButtons;
						//inputs 3
						adres = (new BusAdres(toConvert.Nr, 0, 3)).GetHashCode();
						InputInterface teInPutOd3 = this.tabel.InputInterfaces[adres];
						//verwijderen wat nu op staat
						tabel.DeleteIInterface(adres);
						adres = (new BusAdres(toConvert.Nr, 0, 3)).GetHashCode();
						// Module 3 is split. Buttons 0 to 3 stay on a PICOS input at address 3
						// with start 17, and buttons 4 to 7 move to keys 0 to 3 of a new
						// four-input interface with start 21.
						this.tabel.InputInterfaces.Add(adres, InputInterface.CreateInputInterface(rsmTable.GetString("PICOS_I3"), (short) be.cyladex.nbtbase.constants.Interfaces.PICOS_IN3, new BusAdres(toConvert.Nr, 0, 3), 17, 0, 0, 0, 0));
						//we moeten nog de buttons overkopieren want die bleven niet staan
						for (int i = 0; i < 4; i++)
						{
							TTButton temp = teInPutOd3.GetButtonAtIndex(i);
							if (temp != null)
							{
								tabel.InputInterfaces[adres].mButtons.Remove(i);
								tabel.InputInterfaces[adres].mButtons.Add(i, temp);
							}
						}
						bAdres = tabel.GetNextIOAdress(toConvert, false);
						oldAdres = bAdres.GetHashCode();
						this.tabel.InputInterfaces.Add(oldAdres, InputInterface.CreateInputInterface(rsmCatalog.GetString("TDS12134") + " inputs 21-24", (short) be.cyladex.nbtbase.constants.Interfaces.TDS12134, bAdres, 21, 0, 0, 0, 0));
						for (int i = 0; i < 4; i++)
						{
							TTButton temp = teInPutOd3.GetButtonAtIndex(i + 4);
							if (temp != null)
							{
								tabel.InputInterfaces[oldAdres].mButtons.Remove(i);
								tabel.InputInterfaces[oldAdres].mButtons.Add(i, temp);
							}
						}
						//inputs 4
						adres = (new BusAdres(toConvert.Nr, 0, 4)).GetHashCode();
						// Module 4 is split into two new four-input interfaces with starts 25 and
						// 29. Its buttons 0 to 3 go to the first and buttons 4 to 7 to the second,
						// each at keys 0 to 3.
						teInPutOd2 = this.tabel.InputInterfaces[adres];
						//verwijderen wat nu op staat
						tabel.DeleteIInterface(adres);
						//inputs 4.1
						bAdres = tabel.GetNextIOAdress(toConvert, false);
						oldAdres = bAdres.GetHashCode();
						this.tabel.InputInterfaces.Add(oldAdres, InputInterface.CreateInputInterface(rsmCatalog.GetString("TDS12134") + " inputs 25-28", (short) be.cyladex.nbtbase.constants.Interfaces.TDS12134, bAdres, 25, 0, 0, 0, 0));
						for (int i = 0; i < 4; i++)
						{
							TTButton temp = teInPutOd2.GetButtonAtIndex(i);
							if (temp != null)
							{
								tabel.InputInterfaces[oldAdres].mButtons.Remove(i);
								tabel.InputInterfaces[oldAdres].mButtons.Add(i, temp);
							}
						}
						//inputs 4.2
						bAdres = tabel.GetNextIOAdress(toConvert, false);
						oldAdres = bAdres.GetHashCode();
						this.tabel.InputInterfaces.Add(oldAdres, InputInterface.CreateInputInterface(rsmCatalog.GetString("TDS12134") + " inputs 29-32", (short) be.cyladex.nbtbase.constants.Interfaces.TDS12134, bAdres, 29, 0, 0, 0, 0));
						for (int i = 0; i < 4; i++)
						{
							TTButton temp = teInPutOd2.GetButtonAtIndex(i + 4);
							if (temp != null)
							{
								tabel.InputInterfaces[oldAdres].mButtons.Remove(i);
								tabel.InputInterfaces[oldAdres].mButtons.Add(i, temp);
							}
						}
						//inputs 5
						adres = (new BusAdres(toConvert.Nr, 0, 5)).GetHashCode();
						InputInterface teInPutOd5 = this.tabel.InputInterfaces[adres];
						SortedList<int, TTSensor> sensorenOd5 = new SortedList<int, TTSensor>();
						for (int i = 0; i < teInPutOd5.Sensors.Count; i++)
						{
							int sensKey = teInPutOd5.Sensors.Keys[i];
							if (this.tabel.Sensors.ContainsKey(sensKey))//sensoren hebben beide dezelfde key aangezien ze allemaal uit dezelfde tabel komen
							{
								sensorenOd5.Add(sensKey, this.tabel.Sensors.GetDeviceWithKey(sensKey));
							}
						}
						//verwijderen wat nu op staat
						tabel.DeleteIInterface(adres);
						adres = (new BusAdres(toConvert.Nr, 0, 5)).GetHashCode();
						this.tabel.InputInterfaces.Add(adres, InputInterface.CreateInputInterface(rsmTable.GetString("PICOS_IA"), (short) be.cyladex.nbtbase.constants.Interfaces.PICOS_ANA, new BusAdres(toConvert.Nr, 0, 5), 0, 1, 0, 0, 0));
						// The first collected sensor goes to index 1 and every later one to index
						// 0. For example, with two sensors, the first is at 1 and the second at 0.
						for (int i = 0; i < sensorenOd5.Count; i++)
						{
							int ind = 0;
							if (i == 0)
								ind = 1;
							this.tabel.InputInterfaces[adres].AddSensorForIndex(sensorenOd5.Values[i], ind);
							this.tabel.Sensors.Add(sensorenOd5.Keys[i], sensorenOd5.Values[i]);
						}
					}
					Close();
					Dispose();
				}
			}
		}

		/// <summary>
		/// Checks in order that the selected unit has a connection, that the connection has an IP
		/// address, that it is a G3 unit within the 4000 ms timeout, and that its OS build is not
		/// older than the cut-off date below. Any failed step shows the manual reset instructions,
		/// except the G3 check, which reports the unsupported type. Only when all pass does it open
		/// the reset dialog modally.
		/// </summary>
		private async void btnFactoryReset_Click(object sender, EventArgs e)
		{
			var selnr = ((CmbObject) dtgCentralUnits.SelectedRows[0].Cells[0].Value).Index;
			if (FrmMain.mConnector.GetConnectionForKey(selnr) != null)
			{
				var connection = FrmMain.mConnector.GetConnectionForKey(selnr);
				if (string.IsNullOrEmpty(connection.Central.IpAdres))
				{
					ShowMessageBoxManualReset();
					return;
				}

				try
				{
					//galaxy needs multiple seconds to disconnect the soap connection
					bool isG3Central = await Task.Run(() => connection.IsG3Central()).TimeoutAfter(4000);
					if (!isG3Central)
					{
						TTMessageBox.Show(this, "Unable to perform factory reset. Only PALAS and DOMUS are supported", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}
				}
				catch (Exception)
				{
					ShowMessageBoxManualReset();
					return;
				}

				// we need to check the os version date, factory reset under debian 11 not supported
				DateTime date = new DateTime(2023, 7, 20, 23, 59, 59);
				DateTime buildDate = await connection.GetCentralUnitOsVersionDateAsync();
				if (DateTime.Compare(buildDate, date) < 0)
				{
					ShowMessageBoxManualReset();
					return;
				}
				
				FormComFactoryReset resetForm = new FormComFactoryReset(connection);
				resetForm.StartPosition = FormStartPosition.CenterParent;
				resetForm.ShowDialog();
			}
			else
			{
				ShowMessageBoxManualReset();
			}
		}

		/// <summary>
		/// Offers manual reset steps, and if the user answers Yes, opens the support page with the
		/// system's default handler through Process.Start.
		/// </summary>
		private void ShowMessageBoxManualReset()
		{
			var dialogResult = TTMessageBox.Show(this, "Unable to perform factory reset. Reset manually following the steps in the link below.\nhttps://support.example/Factory+reset+TDS10309+DOMUS+or+TDS10300+PALAS\nDo you want to go there now?", MessageBoxButtons.YesNo,
				MessageBoxIcon.Asterisk);
			if (dialogResult == DialogResult.Yes)
			{
				Process.Start("https://support.example/Factory+reset+TDS10309+DOMUS+or+TDS10300+PALAS");
			}
		}
		#endregion
		#region private variables

		/// <summary>
		/// The workspace's table, which this dialog edits in place.
		/// </summary>
		private DoipTable tabel;
		/// <summary>
		/// The unit loaded by the last SelectionChanged. The name, extension and type handlers
		/// write to it, and it stays null until a row is first selected.
		/// </summary>
		private CentralUnit mCentrale;
		/// <summary>
		/// Main form providing the resource managers, the connector and file loading.
		/// </summary>
		private FormMain FrmMain;
		private System.Windows.Forms.GroupBox grbCentralUnits;
		private System.Windows.Forms.DataGridView dtgCentralUnits;
		private System.Windows.Forms.GroupBox grbCentralUnitData;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.RadioButton rdbDoip;
		private System.Windows.Forms.RadioButton rdbMicrosPlus;
		private System.Windows.Forms.TextBox txbName;
		private System.Windows.Forms.GroupBox gbrExtension;
		private System.Windows.Forms.RadioButton rdbAuto2Extension;
		private System.Windows.Forms.RadioButton rdbNoExtension;
		private System.Windows.Forms.TextBox txbSerialNumber;
		private System.Windows.Forms.Label lblSerialNumber;
		private System.Windows.Forms.GroupBox grbCommunication;
		private System.Windows.Forms.TextBox txbMacAdres;
		private System.Windows.Forms.TextBox txbIPAdres;
		private System.Windows.Forms.Label lblMacAdres;
		private System.Windows.Forms.Label lblIPadres;
		private System.Windows.Forms.DataGridViewTextBoxColumn Identifier;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColName;
		private System.Windows.Forms.TextBox txbPortNr;
		private System.Windows.Forms.Label lblPortNr;
		private System.Windows.Forms.Button btnConfigure;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.RadioButton rdbPicos;
		private System.Windows.Forms.Button btnConvert;
		private System.Windows.Forms.Button btnFactoryReset;
		/// <summary>
		/// Set while SelectionChanged fills the fields, so the CheckedChanged and Leave handlers
		/// ignore those changes.
		/// </summary>
		bool mSelectionChanging = false;
		/// <summary>
		/// Numbers of units created by New or by a type change while this form is open.
		/// SelectionChanged enables the type radios only for these, and imported units are not
		/// added to it.
		/// </summary>
		private List<int> AddedCentrals = new List<int>();

		/// <summary>
		/// Interface definitions looked up by catalog code when the form is created. Their Alias is
		/// passed as the third argument when a new unit of the matching type is built.
		/// </summary>
		private TdsInterfaceDefinition microsDefinition = WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition("TDS10012");
		private TdsInterfaceDefinition nanoDefinition = WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition("TDS10200");
		private TdsInterfaceDefinition picoDefinition = WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition("TDS10009");

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes the designer component container when disposing, then lets the base form
		/// release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Form
		#region designer methods

		/// <summary>
		/// Designer setup of controls, layout and events. The type handler is wired only to
		/// rdbMicrosPlus and rdbPicos, so changing to or from the NANOS radio reaches
		/// Type_CheckChanged through the other radio's CheckedChanged.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHardware));
			this.grbCentralUnits = new System.Windows.Forms.GroupBox();
			this.btnConvert = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnConfigure = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.dtgCentralUnits = new System.Windows.Forms.DataGridView();
			this.Identifier = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.grbCentralUnitData = new System.Windows.Forms.GroupBox();
			this.rdbPicos = new System.Windows.Forms.RadioButton();
			this.txbSerialNumber = new System.Windows.Forms.TextBox();
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.rdbDoip = new System.Windows.Forms.RadioButton();
			this.rdbMicrosPlus = new System.Windows.Forms.RadioButton();
			this.txbName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbrExtension = new System.Windows.Forms.GroupBox();
			this.rdbAuto2Extension = new System.Windows.Forms.RadioButton();
			this.rdbNoExtension = new System.Windows.Forms.RadioButton();
			this.grbCommunication = new System.Windows.Forms.GroupBox();
			this.txbPortNr = new System.Windows.Forms.TextBox();
			this.lblPortNr = new System.Windows.Forms.Label();
			this.txbMacAdres = new System.Windows.Forms.TextBox();
			this.txbIPAdres = new System.Windows.Forms.TextBox();
			this.lblMacAdres = new System.Windows.Forms.Label();
			this.lblIPadres = new System.Windows.Forms.Label();
			this.btnFactoryReset = new System.Windows.Forms.Button();
			this.grbCentralUnits.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.dtgCentralUnits)).BeginInit();
			this.grbCentralUnitData.SuspendLayout();
			this.gbrExtension.SuspendLayout();
			this.grbCommunication.SuspendLayout();
			this.SuspendLayout();
			// 
			// grbCentralUnits
			// 
			this.grbCentralUnits.Controls.Add(this.btnFactoryReset);
			this.grbCentralUnits.Controls.Add(this.btnConvert);
			this.grbCentralUnits.Controls.Add(this.btnImport);
			this.grbCentralUnits.Controls.Add(this.btnConfigure);
			this.grbCentralUnits.Controls.Add(this.btnSearch);
			this.grbCentralUnits.Controls.Add(this.btnDelete);
			this.grbCentralUnits.Controls.Add(this.btnNew);
			this.grbCentralUnits.Controls.Add(this.dtgCentralUnits);
			resources.ApplyResources(this.grbCentralUnits, "grbCentralUnits");
			this.grbCentralUnits.Name = "grbCentralUnits";
			this.grbCentralUnits.TabStop = false;
			// 
			// btnConvert
			// 
			resources.ApplyResources(this.btnConvert, "btnConvert");
			this.btnConvert.Name = "btnConvert";
			this.btnConvert.UseVisualStyleBackColor = true;
			this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnConfigure
			// 
			resources.ApplyResources(this.btnConfigure, "btnConfigure");
			this.btnConfigure.Name = "btnConfigure";
			this.btnConfigure.UseVisualStyleBackColor = true;
			this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
			// 
			// btnSearch
			// 
			resources.ApplyResources(this.btnSearch, "btnSearch");
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// dtgCentralUnits
			// 
			this.dtgCentralUnits.AllowUserToAddRows = false;
			this.dtgCentralUnits.AllowUserToDeleteRows = false;
			this.dtgCentralUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dtgCentralUnits.ColumnHeadersVisible = false;
			this.dtgCentralUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Identifier,
			this.ColName});
			this.dtgCentralUnits.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			resources.ApplyResources(this.dtgCentralUnits, "dtgCentralUnits");
			this.dtgCentralUnits.MultiSelect = false;
			this.dtgCentralUnits.Name = "dtgCentralUnits";
			this.dtgCentralUnits.ReadOnly = true;
			this.dtgCentralUnits.RowHeadersVisible = false;
			this.dtgCentralUnits.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dtgCentralUnits.SelectionChanged += new System.EventHandler(this.dtgCentralUnits_SelectionChanged);
			// 
			// Identifier
			// 
			this.Identifier.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Identifier.FillWeight = 15F;
			resources.ApplyResources(this.Identifier, "Identifier");
			this.Identifier.Name = "Identifier";
			this.Identifier.ReadOnly = true;
			// 
			// ColName
			// 
			this.ColName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColName.FillWeight = 85F;
			resources.ApplyResources(this.ColName, "ColName");
			this.ColName.Name = "ColName";
			this.ColName.ReadOnly = true;
			// 
			// grbCentralUnitData
			// 
			this.grbCentralUnitData.Controls.Add(this.rdbPicos);
			this.grbCentralUnitData.Controls.Add(this.txbSerialNumber);
			this.grbCentralUnitData.Controls.Add(this.lblSerialNumber);
			this.grbCentralUnitData.Controls.Add(this.rdbDoip);
			this.grbCentralUnitData.Controls.Add(this.rdbMicrosPlus);
			this.grbCentralUnitData.Controls.Add(this.txbName);
			this.grbCentralUnitData.Controls.Add(this.lblName);
			resources.ApplyResources(this.grbCentralUnitData, "grbCentralUnitData");
			this.grbCentralUnitData.Name = "grbCentralUnitData";
			this.grbCentralUnitData.TabStop = false;
			// 
			// rdbPicos
			// 
			resources.ApplyResources(this.rdbPicos, "rdbPicos");
			this.rdbPicos.Name = "rdbPicos";
			this.rdbPicos.TabStop = true;
			this.rdbPicos.UseVisualStyleBackColor = true;
			this.rdbPicos.CheckedChanged += new System.EventHandler(this.Type_CheckChanged);
			// 
			// txbSerialNumber
			// 
			resources.ApplyResources(this.txbSerialNumber, "txbSerialNumber");
			this.txbSerialNumber.Name = "txbSerialNumber";
			this.txbSerialNumber.ReadOnly = true;
			// 
			// lblSerialNumber
			// 
			resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
			this.lblSerialNumber.Name = "lblSerialNumber";
			// 
			// rdbDoip
			// 
			resources.ApplyResources(this.rdbDoip, "rdbDoip");
			this.rdbDoip.Name = "rdbDoip";
			this.rdbDoip.TabStop = true;
			this.rdbDoip.UseVisualStyleBackColor = true;
			// 
			// rdbMicrosPlus
			// 
			resources.ApplyResources(this.rdbMicrosPlus, "rdbMicrosPlus");
			this.rdbMicrosPlus.Name = "rdbMicrosPlus";
			this.rdbMicrosPlus.TabStop = true;
			this.rdbMicrosPlus.UseVisualStyleBackColor = true;
			this.rdbMicrosPlus.CheckedChanged += new System.EventHandler(this.Type_CheckChanged);
			// 
			// txbName
			// 
			resources.ApplyResources(this.txbName, "txbName");
			this.txbName.Name = "txbName";
			this.txbName.Leave += new System.EventHandler(this.txbName_Leave);
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// gbrExtension
			// 
			this.gbrExtension.Controls.Add(this.rdbAuto2Extension);
			this.gbrExtension.Controls.Add(this.rdbNoExtension);
			resources.ApplyResources(this.gbrExtension, "gbrExtension");
			this.gbrExtension.Name = "gbrExtension";
			this.gbrExtension.TabStop = false;
			// 
			// rdbAuto2Extension
			// 
			resources.ApplyResources(this.rdbAuto2Extension, "rdbAuto2Extension");
			this.rdbAuto2Extension.Name = "rdbAuto2Extension";
			this.rdbAuto2Extension.TabStop = true;
			this.rdbAuto2Extension.UseVisualStyleBackColor = true;
			this.rdbAuto2Extension.CheckedChanged += new System.EventHandler(this.Extention_CheckChanged);
			// 
			// rdbNoExtension
			// 
			resources.ApplyResources(this.rdbNoExtension, "rdbNoExtension");
			this.rdbNoExtension.Name = "rdbNoExtension";
			this.rdbNoExtension.TabStop = true;
			this.rdbNoExtension.UseVisualStyleBackColor = true;
			this.rdbNoExtension.CheckedChanged += new System.EventHandler(this.Extention_CheckChanged);
			// 
			// grbCommunication
			// 
			this.grbCommunication.Controls.Add(this.txbPortNr);
			this.grbCommunication.Controls.Add(this.lblPortNr);
			this.grbCommunication.Controls.Add(this.txbMacAdres);
			this.grbCommunication.Controls.Add(this.txbIPAdres);
			this.grbCommunication.Controls.Add(this.lblMacAdres);
			this.grbCommunication.Controls.Add(this.lblIPadres);
			resources.ApplyResources(this.grbCommunication, "grbCommunication");
			this.grbCommunication.Name = "grbCommunication";
			this.grbCommunication.TabStop = false;
			// 
			// txbPortNr
			// 
			resources.ApplyResources(this.txbPortNr, "txbPortNr");
			this.txbPortNr.Name = "txbPortNr";
			this.txbPortNr.ReadOnly = true;
			// 
			// lblPortNr
			// 
			resources.ApplyResources(this.lblPortNr, "lblPortNr");
			this.lblPortNr.Name = "lblPortNr";
			// 
			// txbMacAdres
			// 
			resources.ApplyResources(this.txbMacAdres, "txbMacAdres");
			this.txbMacAdres.Name = "txbMacAdres";
			this.txbMacAdres.ReadOnly = true;
			// 
			// txbIPAdres
			// 
			resources.ApplyResources(this.txbIPAdres, "txbIPAdres");
			this.txbIPAdres.Name = "txbIPAdres";
			this.txbIPAdres.ReadOnly = true;
			// 
			// lblMacAdres
			// 
			resources.ApplyResources(this.lblMacAdres, "lblMacAdres");
			this.lblMacAdres.Name = "lblMacAdres";
			// 
			// lblIPadres
			// 
			resources.ApplyResources(this.lblIPadres, "lblIPadres");
			this.lblIPadres.Name = "lblIPadres";
			// 
			// btnFactoryReset
			// 
			resources.ApplyResources(this.btnFactoryReset, "btnFactoryReset");
			this.btnFactoryReset.Name = "btnFactoryReset";
			this.btnFactoryReset.UseVisualStyleBackColor = true;
			this.btnFactoryReset.Click += new System.EventHandler(this.btnFactoryReset_Click);
			// 
			// FormHardware
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grbCommunication);
			this.Controls.Add(this.gbrExtension);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grbCentralUnitData);
			this.Controls.Add(this.grbCentralUnits);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormHardware";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.grbCentralUnits.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.dtgCentralUnits)).EndInit();
			this.grbCentralUnitData.ResumeLayout(false);
			this.grbCentralUnitData.PerformLayout();
			this.gbrExtension.ResumeLayout(false);
			this.gbrExtension.PerformLayout();
			this.grbCommunication.ResumeLayout(false);
			this.grbCommunication.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

	}
}
