/*
 * Lets the user edit one general mood, the function that this code handles under code 10: its
 * name, icon, room, central unit, one level per relay and per dimmer, and five extra functions.
 * Initialize takes a working copy from makeTempGMD, fills the combos and both level grids from the
 * workspace's DoipTable, and binds the five FncSelector controls to that copy. Selecting grid rows
 * loads the matching level box, and a new level there is written into the copy for every selected
 * row. Once a level is coupled, that write can shrink the central-unit list. The flags
 * mEventStarted and mInit keep handlers from reacting to changes made in code, and btnOK_Click
 * stores the copy and refreshes the owning FormList.
 */
namespace be.cyladex.prosoft.forms
{
	using Classes;
	using System;
	using System.Linq;
	using System.Resources;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Collections.Generic;
	using be.cyladex.nbtbase.classes;
	using be.cyladex.prosoft.Extensions;
	using be.cyladex.nbtfile.doip;
	using be.cyladex.nbtfile.usercontrols;

	/// <summary>
	/// Edits a clone of a general mood and writes it back into the table only in btnOK_Click, so
	/// Cancel leaves the stored mood untouched. A key of -1 opens the dialog for a new mood.
	/// </summary>
	public class FormGMD : Form
	{
		/// <summary>
		/// True only when the dialog was opened with key -1. Initialize sets it once, and
		/// makeTempGMD and btnOK_Click read it.
		/// </summary>
		private bool mNew = false;
		/// <summary>
		/// Key of the mood in generalmoods, or -1 for a new mood.
		/// </summary>
		private int mKey;
		/// <summary>
		/// Owning list form. It supplies FrmMain, with the active central unit, the short names and
		/// the saved flag, and the resource managers passed to FormRoom. Both OK and Cancel refill
		/// it.
		/// </summary>
		private FormList FrmList;
		/// <summary>
		/// Working copy that every edit handler writes into. It reaches the table only in
		/// btnOK_Click.
		/// </summary>
		private TTGeneralMood mGMD;
		/// <summary>
		/// Set while one of the grid, level box or Uncoupled checkbox is being updated in code, so
		/// the checkbox handlers do not feed the change back into the level box.
		/// </summary>
		private bool mEventStarted = false;
		/// <summary>
		/// Texts for the icon names.
		/// </summary>
		private ResourceManager RsmPS;
		/// <summary>
		/// Dialog texts: the level names Uncoupled, ON and OFF, and the message shown when no
		/// address is free.
		/// </summary>
		private ResourceManager RsmG;
		private GroupBox grbGMD;
		private Label lblIcon;
		private Label lblRoom;
		private Label lblName;
		private TextBox txbName;
		private ComboBox cmbIcon;
		private ComboBox cmbRooms;
		private Button btnOK;
		private Button btnCancel;
		private TabControl tabControl;
		private TabPage tabRelais;
		private TabPage tabDimmer;
		private TabPage tabExtra;
		private TextBox txbRelName;
		private CheckBox chbRUncoupled;
		private DomainUpDown dudRLevel;
		private DataGridView dtgRList;
		private DataGridView dtgDList;
		private DomainUpDown dudDLevel;
		private CheckBox chbDUncoupled;
		private TextBox txbDimName;
		private Button btnEdit;
		private Button btnNew;
		private FncSelector fncSelector5;
		private FncSelector fncSelector4;
		private FncSelector fncSelector3;
		private FncSelector fncSelector2;
		private FncSelector fncSelector1;
		private DataGridViewTextBoxColumn LevelRel;
		private DataGridViewTextBoxColumn NameRel;
		private DataGridViewTextBoxColumn LevelDim;
		private DataGridViewTextBoxColumn NameDim;
		private GroupBox grbGlobal;
		private ComboBox cmbDisplayCentrale;
		private Label lblCentralUnit;
		private ComboBox cmbCentralUnit;
		/// <summary>
		/// Stays true until Initialize ends so the central-unit combos ignore their own
		/// SelectedIndexChanged while they are filled and preselected. It is also set briefly when
		/// a refused choice is reverted.
		/// </summary>
		private bool mInit = true;
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// key is a generalmoods key or -1, and parent must have a FrmMain with an ActiveCentrale.
		/// For a new mood the constructor throws when the active unit has no free address.
		/// </summary>
		public FormGMD(int key, FormList parent)
		{
			this.mKey = key;
			this.FrmList = parent;
			this.Initialize();

		}

		/// <summary>
		/// Builds the whole dialog state. Its steps run in a fixed order because later steps read
		/// mGMD and the filled combos.
		/// </summary>
		private void Initialize()
		{
			if (this.mKey == -1)
				this.mNew = true;

			this.InitializeComponent();

			// Overrides the designer's LevelVisible = false for all five selectors.
			this.fncSelector1.LevelVisible = true;
			this.fncSelector2.LevelVisible = true;
			this.fncSelector3.LevelVisible = true;
			this.fncSelector4.LevelVisible = true;
			this.fncSelector5.LevelVisible = true;

			// Enter then clicks OK and Escape clicks Cancel, so both paths go through the same
			// click handlers.
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;

			// The level column takes 15 % of the grid width, and the name column fills the rest.
			this.dtgDList.Columns[0].Width = (int)(this.dtgDList.Width * 0.15);
			this.dtgRList.Columns[0].Width = (int)(this.dtgRList.Width * 0.15);

			this.RsmPS = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
			this.RsmG = new ResourceManager("be.cyladex.resources.Resources.GMDForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

			// Must run after the resource managers exist, because its failure message comes from
			// RsmG, and before any step that reads mGMD.
			this.makeTempGMD();

			// The name comes from the copy. For a new mood this is the generated short name plus
			// address.
			this.txbName.Text = this.mGMD.Name;

			this.FillcmbRooms();

			// Only the icon codes 0, 1, 2, 6 and 7 are offered. A stored icon with any other code
			// finds no match below, and the combo is left without a selection.
			this.cmbIcon.Items.Add(new CmbObject(0, this.RsmPS.GetString("ICON_None")));
			this.cmbIcon.Items.Add(new CmbObject(1, this.RsmPS.GetString("ICON_Device")));
			this.cmbIcon.Items.Add(new CmbObject(2, this.RsmPS.GetString("ICON_Light")));
			this.cmbIcon.Items.Add(new CmbObject(6, this.RsmPS.GetString("ICON_Motor")));
			this.cmbIcon.Items.Add(new CmbObject(7, this.RsmPS.GetString("ICON_Mood")));

			// Setting SelectedIndex raises cmbIcon_SelectedIndexChanged, which writes the same
			// code back into the copy.
			for (int i = 0; i < this.cmbIcon.Items.Count; i++)
				if (((CmbObject)this.cmbIcon.Items[i]).Index == this.mGMD.Icon)
				{
					this.cmbIcon.SelectedIndex = i;
					break;
				}

			// Selecting the stored room raises cmbRoom_SelectedIndexChanged. That handler writes
			// the room back and enables Edit only for a room above 0.
			for (int i = 0; i < this.cmbRooms.Items.Count; i++)
				if (((CmbObject)this.cmbRooms.Items[i]).Index == this.mGMD.Room)
				{
					this.cmbRooms.SelectedIndex = i;
					break;
				}


			// Must come before the selectCentrale calls, because it fills both central-unit
			// combos. mInit is still true, so the preselection below does not trigger their
			// handlers.
			this.FillCentralUnits();
            
			// A global mood has no own central unit. Its relay and dimmer levels are shown and
			// edited per unit, starting with the active one, and cmbDisplayCentrale switches
			// between units.
			if (this.mGMD.GetGlobal())
			{
				// Index value 0 is the global entry added last by FillCentralUnits.
				this.selectCentrale(0, this.cmbCentralUnit);
				this.selectCentrale(this.FrmList.FrmMain.ActiveCentrale.Nr, this.cmbDisplayCentrale);
				this.FillRelais(this.FrmList.FrmMain.ActiveCentrale.Nr);
				this.FillDimmer(this.FrmList.FrmMain.ActiveCentrale.Nr);
			}
			else
			{
				// A mood tied to one unit shows only that unit's relays and dimmers.
				this.selectCentrale(this.mGMD.Centrale, this.cmbCentralUnit);
				this.FillRelais(this.mGMD.Centrale);
				this.FillDimmer(this.mGMD.Centrale);
			}

			this.CheckGlobalVisible();
			// If the copy already holds a coupled level, the list is cut down to the global entry
			// and the mood's own unit.
			this.EnableDisableChangeToDifferentCentralUnit();
			// Runs last among the fills because each selector is loaded from the copy's
			// extra-function slots.
			this.FillFunctions();
			// From here on, a change in either central-unit combo is acted on.
			this.mInit = false;
		}

		/// <summary>
		/// Finds the item by its Index value, not by its position. If no item matches, the
		/// selection stays as it was.
		/// </summary>
		private void selectCentrale(int nr, ComboBox cmb)
		{
			foreach (CmbObject obj in cmb.Items)
			{
				if (obj.Index == nr)
				{
					cmb.SelectedItem = obj;
					break;
				}
			}
		}

		/// <summary>
		/// Sets mGMD either to a fresh mood at the next free address or to a clone of the stored
		/// entry.
		/// </summary>
		private void makeTempGMD()
		{
			if (this.mNew)
			{
				// Asks for the next free address of function code 10 on the active central unit.
				int adr = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(10, this.FrmList.FrmMain.ActiveCentrale.Nr);

				// -1 means no free address for this function code on the active central unit. The
				// exception leaves the constructor, so no dialog is created.
				if (adr == -1)
					throw new Exception(this.RsmG.GetString("msbText1"));

				// The name is the short name for code 10, a space and the address, so address 5
				// gives that short name followed by " 5". The address is narrowed to short.
				this.mGMD = new TTGeneralMood(
					 this.FrmList.FrmMain.ShortNames.FncShort[10] + " "
					 + adr,
					 this.FrmList.FrmMain.ActiveCentrale.Nr, (short)adr, false);
			}
			else
				this.mGMD = (TTGeneralMood)WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods[this.mKey].Clone();

		}

		/// <summary>
		/// Rebuilds the room combo from the rooms table, using room keys as Index and room names as
		/// text. It clears the combo first, so repeated calls do not duplicate entries. A null
		/// table gives an empty combo.
		/// </summary>
		private void FillcmbRooms()
		{
			TTSortedList<int, NBTTABLE.Room> rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;

			if (rooms == null)
				rooms = new TTSortedList<int, NBTTABLE.Room>();

			this.cmbRooms.Items.Clear();

			for (int ctr = 0; ctr < rooms.Count; ctr++)
				this.cmbRooms.Items.Add(
					new CmbObject(
						 ((TTSortedList<int, NBTTABLE.Room>)rooms).Keys[ctr],
						 ((NBTTABLE.TTObject)((TTSortedList<int, NBTTABLE.Room>)rooms).Values[ctr]).Name
						 )
					);
		}

		/// <summary>
		/// Shows the named relays of one central unit with the copy's level for each. Rows come out
		/// in ascending relay number, whatever the order of the interfaces.
		/// </summary>
		private void FillRelais(int centrale)
		{
			this.dtgRList.Rows.Clear();
			// Collects rows keyed by relay number first, so the grid is filled in sorted order.
			SortedList<int, object[]> sl = new SortedList<int, object[]>();
			TTSortedList<int, OutputInterface> ointerfaces = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces;
			OutputInterface itf;

			for (int i = 0; i < ointerfaces.Count; i++)
			{
				// Interfaces are matched on the central unit in their address.
				int CU = ((Interface)ointerfaces.Values[i]).Address.CentralUnit;

				if (CU == centrale)
				{
					itf = ointerfaces.Values[i];

					foreach (KeyValuePair<int, TTRelay> entry in ((Interface)itf).mRelays)
					{
						// Skips unnamed relays, relays with Option set on interfaces of Kind 249,
						// and special relay interfaces.
						if (
							 !((TTDevice)entry.Value).Name.Equals("")
							 && ((int)((Interface)itf).Kind != 249 || !((TTRelay)entry.Value).Option)
							 && !itf.IsSpecialRelayInterface()
							)
						{
							// Rows are keyed by mRelStart plus the relay's own key. With mRelStart
							// 8, relay 3 becomes 11. SortedList.Add throws if two relays give the
							// same number.
							string level = this.mGMD.GetLevelString(this.mGMD.GetRlvl(((Interface)itf).mRelStart + entry.Key, CU));
							// Builds the name-cell text for this relay number and unit.
							string value = WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(1, ((Interface)itf).mRelStart + entry.Key, CU);

							// The level cell holds the level as Index and its text, and the name
							// cell holds the relay number as Index. The selection and level
							// handlers read these Index values back.
							object[] row = new object[2] { 
											new CmbObject(this.mGMD.GetRlvl(((Interface)itf).mRelStart + entry.Key, CU), level), 
											new CmbObject(((Interface)itf).mRelStart + entry.Key, value)	
										};

							sl.Add(((Interface)itf).mRelStart + entry.Key, row);

						}
					}
				}
			}

			// Adds the rows in ascending key order.
			foreach (object[] val in sl.Values)
				this.dtgRList.Rows.Add(val);

			// Toggling ScrollBars makes the grid lay its scroll bars out again after the rows were
			// replaced.
			this.dtgRList.ScrollBars = ScrollBars.None;
			this.dtgRList.ScrollBars = ScrollBars.Both;
			this.dtgRList.Refresh();
		}

		/// <summary>
		/// Same scheme as FillRelais for dimmers. It keeps interfaces with at least one dimmer,
		/// skips only unnamed dimmers and keys rows by mDimStart plus the dimmer key. A duplicate
		/// number makes SortedList.Add throw.
		/// </summary>
		private void FillDimmer(int centrale)
		{
			this.dtgDList.Rows.Clear();
			SortedList<int, object[]> sl = new SortedList<int, object[]>();
			TTSortedList<int, OutputInterface> ointerfaces = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces;
			OutputInterface itf;


			for (int i = 0; i < ointerfaces.Count; i++)
			{
				if (((Interface)ointerfaces.Values[i]).DimCount > 0)
				{
					int CU = ((Interface)ointerfaces.Values[i]).Address.CentralUnit;

					if (CU == centrale)
					{
						itf = ointerfaces.Values[i];

						foreach (KeyValuePair<int, TTDimmer> entry in ((Interface)itf).mDimmers)
						{
							if (!((TTDevice)entry.Value).Name.Equals(""))
							{
								string level = this.mGMD.GetLevelString(this.mGMD.GetDlvl(((Interface)itf).mDimStart + entry.Key, CU));
								// Dimmers are passed 2 here, where relays pass 1.
								string value = WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(2, ((Interface)itf).mDimStart + entry.Key, CU);

								sl.Add(((Interface)itf).mDimStart + entry.Key, new object[]{   new CmbObject(this.mGMD.GetDlvl(((Interface)itf).mDimStart + entry.Key, CU), level), 
														  new CmbObject(((Interface)itf).mDimStart + entry.Key, value)
													});
							}
						}
					}
				}
			}

			foreach (object[] val in sl.Values)
				this.dtgDList.Rows.Add(val);

			this.dtgDList.ScrollBars = ScrollBars.None;
			this.dtgDList.ScrollBars = ScrollBars.Both;
			this.dtgDList.Refresh();

		}

		/// <summary>
		/// Wires all five selectors. It runs once, from Initialize.
		/// </summary>
		private void FillFunctions()
		{
			this.FillFunction(this.fncSelector1);
			this.FillFunction(this.fncSelector2);
			this.FillFunction(this.fncSelector3);
			this.FillFunction(this.fncSelector4);
			this.FillFunction(this.fncSelector5);
		}

		/// <summary>
		/// Gives a selector the table, its handlers, its parent function and its slot, then loads
		/// that slot from the copy. Each call adds the four handlers again, so it must run only
		/// once per selector.
		/// </summary>
		private void FillFunction(FncSelector fncsel)
		{
			fncsel.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			fncsel.Changed += new FncSelectorHandler(fncsel_Changed);
			fncsel.TableChanged += new FncSelectorHandler(fncsel_TableChanged);
			fncsel.Edit_Button_Clicked += new FncSelectorHandler(fncsel_Edit_Button_Clicked);
			fncsel.New_Button_Clicked += new FncSelectorHandler(fncsel_New_Button_Clicked);
			// Passes 10, the same code that makeTempGMD uses for the new mood's address.
			fncsel.setParentFnc(10);
			// Tags "0".."4" give each selector's slot in the mood's extra-function list. They must
			// stay numeric strings.
			fncsel.setParentIndex(int.Parse(fncsel.Tag.ToString()));
			fncsel.setFncSet(this.mGMD.GetExtFncs(int.Parse(fncsel.Tag.ToString())), -1);
		}

		/// <summary>
		/// Runs at startup, on a tab change and after a central-unit change, so the visibility
		/// follows both the tab and the global state.
		/// </summary>
		private void CheckGlobalVisible()
		{
			// The central-unit choice is shown only when the workspace has more than one central
			// unit.
			if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1)
			{
				this.grbGlobal.Visible = true;
				// The display-unit combo only affects the relay and dimmer tabs, so it is hidden
				// on the extra-functions tab (index 2).
				if (this.mGMD.GetGlobal() && this.tabControl.SelectedIndex != 2)
					this.cmbDisplayCentrale.Visible = true;
				else
					this.cmbDisplayCentrale.Visible = false;
			}
			else
			{
				this.grbGlobal.Visible = false;
				this.cmbDisplayCentrale.Visible = false;
			}
		}


		/// <summary>
		/// Relay levels are 3 = uncoupled, 255 = on, 0 = off. -1 stands for a multi-selection with
		/// mixed levels. No item is then selected, and the box shows a placeholder.
		/// </summary>
		private void FillDudRLevel(int lvl)
		{
			this.dudRLevel.Items.Clear();
			this.dudRLevel.SelectedIndex = -1;

			this.dudRLevel.Items.Add(new CmbObject(3, this.RsmG.GetString("Uncoupled")));
			this.dudRLevel.Items.Add(new CmbObject(255, this.RsmG.GetString("ON")));
			this.dudRLevel.Items.Add(new CmbObject(0, this.RsmG.GetString("OFF")));

			if (lvl != -1)
			{
				for (int i = 0; i < this.dudRLevel.Items.Count; i++)
					if (lvl == ((CmbObject)this.dudRLevel.Items[i]).Index)
					{
						this.dudRLevel.SelectedIndex = i;
						break;
					}

				// Keeps the checkbox in step with the chosen level.
				if (((CmbObject)this.dudRLevel.SelectedItem).Index == 3)
					this.chbRUncoupled.Checked = true;
				else
					this.chbRUncoupled.Checked = false;
			}
			else
				this.dudRLevel.Text = "??????";
		}

		/// <summary>
		/// Dimmer items, top to bottom: Uncoupled (3), ON (100), 99 % down to 1 %, OFF (0). The
		/// value 3 occurs twice, and the search below always stops at Uncoupled first.
		/// </summary>
		private void FillDudDLevel(int lvl)
		{
			this.dudDLevel.Items.Clear();
			this.dudDLevel.SelectedIndex = -1;

			this.dudDLevel.Items.Add(new CmbObject(3, this.RsmG.GetString("Uncoupled")));
			this.dudDLevel.Items.Add(new CmbObject(100, this.RsmG.GetString("ON")));

			// Adds the percentages from 99 down to 1 between ON and OFF.
			for (int i = 99; i > 0; i--)
				this.dudDLevel.Items.Add(new CmbObject(i, i.ToString() + " %"));

			this.dudDLevel.Items.Add(new CmbObject(0, this.RsmG.GetString("OFF")));

			if (lvl != -1)
			{
				for (int i = 0; i < this.dudDLevel.Items.Count; i++)
					if (lvl == ((CmbObject)this.dudDLevel.Items[i]).Index)
					{
						this.dudDLevel.SelectedIndex = i;
						break;
					}

				if (((CmbObject)this.dudDLevel.SelectedItem).Index == 3)
					this.chbDUncoupled.Checked = true;
				else
					this.chbDUncoupled.Checked = false;

			}
			else
				this.dudDLevel.Text = "??????";
		}

		// When the selection is changed in de DataGrid -> Change also the selection in the Combobox
		private void dtgRList_SelectionChanged(object sender, EventArgs e)
		{
			// Set before the level box is rebuilt, so the Checked changes made by FillDudRLevel do
			// not feed back.
			this.mEventStarted = true;

			DataGridViewSelectedRowCollection rows = this.dtgRList.SelectedRows;

		    // With no selected row the box is emptied and disabled together with its checkbox.
		    if (rows.Count == 0)
			{
				this.dudRLevel.Items.Clear();
				this.dudRLevel.Enabled = false;
				this.chbRUncoupled.Enabled = false;
				this.dudRLevel.Text = "";
			}
			else
			{
				this.dudRLevel.Items.Clear();
				this.dudRLevel.Enabled = true;
				this.chbRUncoupled.Enabled = true;

			    if (rows.Count == 1)
			    {
					// Shows the name cell's text for the single selected row.
					this.txbRelName.Text = rows[0].Cells[1].Value.ToString();

					int lvl = ((CmbObject)rows[0].Cells[0].Value).Index;
					this.FillDudRLevel(lvl);
				}
				else if (rows.Count > 1)
				{
					// Several rows share the name box, so it shows a mask.
					this.txbRelName.Text = "*******";

					bool same = true;

					int lvl = ((CmbObject)rows[0].Cells[0].Value).Index;

					// Compares every selected row with the first. Levels 255, 255 and 0 give same
					// = false, and the box then shows the mixed-level placeholder.
					for (int ctr = 0; ctr < rows.Count; ctr++)
					{
						if (((CmbObject)rows[ctr].Cells[0].Value).Index != lvl)
						{
							same = false;
							break;
						}
					}
					if (same)
						this.FillDudRLevel(lvl);
					else
						this.FillDudRLevel(-1);
				}

				this.mEventStarted = false;
			}
		}

		/// <summary>
		/// Handles only clicks by the user. Checking selects the Uncoupled item, and that raises
		/// dudRLevel_SelectedItemChanged to apply 3 to the selected rows.
		/// </summary>
		private void chbRUncoupled_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.mEventStarted)
			{
				this.mEventStarted = true;

				if (this.chbRUncoupled.Checked)
				{
					for (int i = 0; i < this.dudRLevel.Items.Count; i++)
						if (((CmbObject)this.dudRLevel.Items[i]).Index == 3)
						{
							this.dudRLevel.SelectedIndex = i;
							break;
						}
				}
				else
				{
					// Unchecking Uncoupled sets the relay to ON.
					for (int i = 0; i < this.dudRLevel.Items.Count; i++)
						if (((CmbObject)this.dudRLevel.Items[i]).Index == 255)
						{
							this.dudRLevel.SelectedIndex = i;
							break;
						}
				}

				this.mEventStarted = false;
			}
		}

		/// <summary>
		/// Used both for stepping by the user and for SelectedIndex set in code.
		/// </summary>
		private void dudRLevel_SelectedItemChanged(object sender, EventArgs e)
		{
			// Applies the chosen level to every selected row, both in the mood and in the grid's
			// level cell.
			this.mEventStarted = true;

			DataGridViewSelectedRowCollection rows = this.dtgRList.SelectedRows;

			foreach (DataGridViewRow row in rows)
			{
				if (this.dudRLevel.SelectedItem != null)
				{
					// The cell text comes from the mood's own level formatting.
					string text = this.mGMD.GetLevelString(((CmbObject)this.dudRLevel.SelectedItem).Index);
					int id = ((CmbObject)row.Cells[1].Value).Index;
					int centrale = this.mGMD.Centrale;

					// A global mood has Centrale 0, so its levels are stored against the unit
					// currently shown.
					if (this.mGMD.GetGlobal())
						centrale = ((CmbObject)this.cmbDisplayCentrale.SelectedItem).Index;

					this.mGMD.SetRlvl(id, ((CmbObject)this.dudRLevel.SelectedItem).Index, centrale);

					// Runs after each stored level. A first coupled level removes the other units
					// from cmbCentralUnit.
					this.EnableDisableChangeToDifferentCentralUnit();

					// A new cell object keeps the Index value that the selection handler compares
					// later.
					row.Cells[0].Value = new CmbObject(((CmbObject)this.dudRLevel.SelectedItem).Index, text);

					if (((CmbObject)this.dudRLevel.SelectedItem).Index == 3)
						this.chbRUncoupled.Checked = true;
					else
						this.chbRUncoupled.Checked = false;
				}
			}

			this.mEventStarted = false;
		}

		/// <summary>
		/// Dimmer counterpart of dtgRList_SelectionChanged, wired to dtgDList.
		/// </summary>
		private void dtgDimmer_SelectionChanged(object sender, EventArgs e)
		{
			this.mEventStarted = true;

			DataGridViewSelectedRowCollection rows = this.dtgDList.SelectedRows;

			if (rows.Count == 0)
			{
				this.dudDLevel.Items.Clear();
				this.dudDLevel.Enabled = false;
				this.chbDUncoupled.Enabled = false;
				this.dudDLevel.Text = "";
			}
			else
			{
				this.dudDLevel.Items.Clear();
				this.dudDLevel.Enabled = true;
				this.chbDUncoupled.Enabled = true;

				if (rows.Count == 1)
				{
					this.txbDimName.Text = rows[0].Cells[1].Value.ToString();

					int lvl = ((CmbObject)rows[0].Cells[0].Value).Index;
					this.FillDudDLevel(lvl);
				}
				else if (rows.Count > 1)
				{
					this.txbDimName.Text = "*******";

					bool same = true;

					int lvl = ((CmbObject)rows[0].Cells[0].Value).Index;

					for (int ctr = 0; ctr < rows.Count; ctr++)
					{
						if (((CmbObject)rows[ctr].Cells[0].Value).Index != lvl)
						{
							same = false;
							break;
						}
					}
					if (same)
						this.FillDudDLevel(lvl);
					else
						this.FillDudDLevel(-1);
				}

				this.mEventStarted = false;
			}
		}

		/// <summary>
		/// Returns at once while an update made in code is running. Checking selects Uncoupled (3),
		/// and unchecking selects ON, which is 100 for dimmers.
		/// </summary>
		private void chbDUncoupled_CheckedChanged(object sender, EventArgs e)
		{
			if (this.mEventStarted)
				return;

			if (this.chbDUncoupled.Checked)
			{
				for (int i = 0; i < this.dudDLevel.Items.Count; i++)
					if (((CmbObject)this.dudDLevel.Items[i]).Index == 3)
					{
						this.dudDLevel.SelectedIndex = i;
						break;
					}
			}
			else
			{
				for (int i = 0; i < this.dudDLevel.Items.Count; i++)
					if (((CmbObject)this.dudDLevel.Items[i]).Index == 100)
					{
						this.dudDLevel.SelectedIndex = i;
						break;
					}
			}
		}

		/// <summary>
		/// Dimmer counterpart of dudRLevel_SelectedItemChanged, storing the level with SetDlvl.
		/// </summary>
		private void dudDLevel_SelectedItemChanged(object sender, EventArgs e)
		{
			this.mEventStarted = true;

			DataGridViewSelectedRowCollection rows = this.dtgDList.SelectedRows;

			foreach (DataGridViewRow row in rows)
			{
				if (this.dudDLevel.SelectedItem != null)
				{
					// Uses the item's own display text, for example "45 %" or the ON text.
					string text = this.dudDLevel.SelectedItem.ToString();
					int id = ((CmbObject)row.Cells[1].Value).Index;
					int centrale = this.mGMD.Centrale;

					if (this.mGMD.GetGlobal())
						centrale = ((CmbObject)this.cmbDisplayCentrale.SelectedItem).Index;

					this.mGMD.SetDlvl(id, ((CmbObject)this.dudDLevel.SelectedItem).Index, centrale);

					this.EnableDisableChangeToDifferentCentralUnit();

					row.Cells[0].Value = new CmbObject(((CmbObject)this.dudDLevel.SelectedItem).Index, text);

					if (((CmbObject)this.dudDLevel.SelectedItem).Index == 3)
						this.chbDUncoupled.Checked = true;
					else
						this.chbDUncoupled.Checked = false;
				}
			}

			this.mEventStarted = false;
		}

		/// <summary>
		/// dudDLevel is editable. A typed value such as "45 %" is parsed from its first word.
		/// Values outside 0..100 or text that does not parse restore the display from the selected
		/// rows.
		/// </summary>
		private void dudDLevel_Leave(object sender, EventArgs e)
		{
			// Does nothing while a grid or box update is in progress.
			if (this.mEventStarted)
				return;

			//if no selection -> Get in the box
			if (this.dudDLevel.SelectedIndex == -1)
			{
				try
				{
					// "45 %" splits to "45" and parses to 45. Text such as "ON" throws a
					// FormatException and lands in the catch.
					int lvl = int.Parse(this.dudDLevel.Text.Split(new char[] { ' ' })[0]);

					// A typed 150 falls outside 0..100, so the box is redrawn from the selected
					// rows.
					if (lvl < 0 || lvl > 100)
						dtgDimmer_SelectionChanged(sender, e);
					else
					{
						// The items hold percent values, so the typed percent is looked up
						// directly.
						this.FillDudDLevel(lvl);
						// Applies the selected level to every selected row and the copy.
						this.dudDLevel_SelectedItemChanged(sender, e);
					}
				}
				catch (Exception)
				{
					// Rebuilds the box from the current row selection.
					dtgDimmer_SelectionChanged(sender, e);
				}

			}
		}

		/// <summary>
		/// The room is stored in the copy as soon as it is picked.
		/// </summary>
		private void cmbRoom_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.mGMD.Room = ((CmbObject)this.cmbRooms.SelectedItem).Index;

			// Room 0 means no room, so there is nothing to edit.
			if (this.mGMD.Room > 0)
				this.btnEdit.Enabled = true;
			else
				this.btnEdit.Enabled = false;
		}

		/// <summary>
		/// Writes the code of the chosen icon into the copy.
		/// </summary>
		private void cmbIcon_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.mGMD.Icon = ((CmbObject)this.cmbIcon.SelectedItem).Index;
		}

		private void txbName_Leave(object sender, EventArgs e)
		{
			// An empty name is refused, and the previous name is put back.
			if (!this.txbName.Text.Equals(""))
				this.mGMD.Name = this.txbName.Text;
			else
				this.txbName.Text = this.mGMD.Name;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Moving focus to OK fires the Leave handlers of txbName and dudDLevel, so a name or
			// percentage still being typed is committed before the mood is stored.
			this.btnOK.Focus();

			//ExtFnc instellen, alle ongedefinieerde op ?
			for (int ctr = 0; ctr < 5; ctr++)
				if (this.mGMD.GetExtFncs(ctr).Load == -1)
					this.mGMD.SetExtFncs(ctr, new TTFncSet());

			// Stored under the mood's own GetHashCode, replacing any entry with that key.
			WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods[this.mGMD.GetHashCode()] = this.mGMD;

			// A new mood passes its Load to the list refill.
			if (this.mNew)
				this.FrmList.FillDataGrid(mGMD.Load);
			else
				this.FrmList.FillDataGrid();

			// Marks the workspace as having unsaved changes.
			this.FrmList.FrmMain.SetSaved(false);

			this.Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
			// Closed first and then disposed, so the owner gets input back before the dialog's
			// resources are released.
			base.Dispose();

		}

		/// <summary>
		/// The working copy is dropped. Only the list is refilled.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			//refill the current list
			this.FrmList.FillDataGrid();

			this.Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
			base.Dispose();
		}

		/// <summary>
		/// The selector's Tag gives the slot, and its current set replaces that slot in the copy.
		/// Afterwards the central-unit list may shrink as it does for levels.
		/// </summary>
		private void fncsel_Changed(object sender)
		{
			mGMD.SetExtFncs(int.Parse(((FncSelector)sender).Tag.ToString()), ((FncSelector)sender).GetTTFncSet());
			EnableDisableChangeToDifferentCentralUnit();
		}

		/// <summary>
		/// Whenever any selector reports a table change, all five are given the table again, so
		/// their lists agree.
		/// </summary>
		private void fncsel_TableChanged(object sender)
		{
			this.fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			this.fncSelector2.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			this.fncSelector3.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			this.fncSelector4.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			this.fncSelector5.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);

		}

		/// <summary>
		/// Opens the new-item flow for the function chosen in this selector.
		/// </summary>
		private void fncsel_New_Button_Clicked(FncSelector sender)
		{
			FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, this.FrmList, sender.GetTTFncSet().mFnc, null);
		}

		/// <summary>
		/// Opens the edit flow for the selected function, using its load and central unit.
		/// </summary>
		private void fncsel_Edit_Button_Clicked(FncSelector sender)
		{
			TTFncSet fncSet = sender.GetTTFncSet();
			FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, this.FrmList, fncSet.mFnc, fncSet.Load, fncSet.Centrale);
		}

		private void btnNew_Click(object sender, EventArgs e)
		{
			int oldIndex = this.cmbRooms.SelectedIndex;
			int oldCount = this.cmbRooms.Items.Count;
			// Fetched before FormRoom opens. A grown room list is then taken to mean the new room
			// received this id.
			int newId = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();

			FormRoom FrmRoom = new FormRoom(this.FrmList, this.FrmList.FrmMain.ShortNames, this.FrmList.Rsm, this.FrmList.RsmPS, -1);
			FrmRoom.ShowDialog();

			// The list is refilled after the room dialog closes, whether or not a room was added.
			this.FillcmbRooms();

			if (this.cmbRooms.Items.Count > oldCount)
			{
				for (int i = 0; i < this.cmbRooms.Items.Count; i++)
					if (((CmbObject)this.cmbRooms.Items[i]).Index == newId)
					{
						this.cmbRooms.SelectedIndex = i;
						break;
					}
			}
			else
				this.cmbRooms.SelectedIndex = oldIndex;

		}

		/// <summary>
		/// Opens FormRoom for the selected room. Room 0 skips the dialog.
		/// </summary>
		private void btnEdit_Click(object sender, EventArgs e)
		{
			int oldIndex = this.cmbRooms.SelectedIndex;

			// Index 0 stands for no room.
			if (((CmbObject)this.cmbRooms.SelectedItem).Index != 0)
			{
				FormRoom FrmRoom = new FormRoom(this.FrmList, this.FrmList.FrmMain.ShortNames, this.FrmList.Rsm, this.FrmList.RsmPS, ((CmbObject)this.cmbRooms.SelectedItem).Index);
				FrmRoom.ShowDialog();

				this.FillcmbRooms();
			}

			// Refilling the list may change the selection, so the earlier index is restored.
			this.cmbRooms.SelectedIndex = oldIndex;
		}

		/// <summary>
		/// Switching to value 0 makes the mood global, and the display combo keeps showing its
		/// former unit. Switching to a unit ties the mood there, provided the unit has room left.
		/// Choosing a unit in the display combo then refills both grids.
		/// </summary>
		private void cmbCentralUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.mInit)
				return;

			int selectedCentrale = ((CmbObject)this.cmbCentralUnit.SelectedItem).Index;

			if (selectedCentrale == 0)
			{
				// Order matters: the display combo must take the old Centrale before that value is
				// cleared to 0.
				this.selectCentrale(this.mGMD.Centrale, this.cmbDisplayCentrale);
				this.mGMD.Centrale = 0;
				this.mGMD.SetGlobal(true);
			}
			else
			{
				// GmdFree decides whether the chosen unit still has room for another general mood.
				if (WorkspaceContext.Current.DoipTableManager.DoipTable.GmdFree(selectedCentrale))
				{
					// The unit number is narrowed to byte for Centrale.
					this.mGMD.Centrale = (byte)selectedCentrale;
					this.mGMD.SetGlobal(false);
					this.selectCentrale(this.mGMD.Centrale, this.cmbDisplayCentrale);
				}
				else
				{
					MessageBox.Show("No more General moods available on this central unit");
					// Guards the revert below, so re-selecting the previous unit does not run this
					// handler again.
					this.mInit = true;
					this.selectCentrale(this.mGMD.Centrale, this.cmbCentralUnit);
					this.mInit = false;
				}

			}
			this.CheckGlobalVisible();
		}

		/// <summary>
		/// Shows the relays and dimmers of the chosen unit. For a global mood, later level edits
		/// are stored against this unit.
		/// </summary>
		private void cmbDisplayCentrale_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.mInit)
				return;

			int id = ((CmbObject)this.cmbDisplayCentrale.SelectedItem).Index;

			// Both grids are rebuilt, so any row selection on them is lost.
			this.FillDimmer(id);
			this.FillRelais(id);
		}

		/// <summary>
		/// Switching to or from the extra-functions tab shows or hides the display combo.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.CheckGlobalVisible();
		}

		/// <summary>
		/// While every level is uncoupled, the mood may move to any central unit. Once one level is
		/// coupled, only the global entry (0) and the current unit remain. Removed units are never
		/// added back in this dialog.
		/// </summary>
		private void EnableDisableChangeToDifferentCentralUnit()
		{
			// Remove all central units that can, from the current central unit del all none specific central unit
			if (!this.mGMD.AreAllUncoupled())
			{
				// ToList copies the matches first, so items are not removed from the collection
				// being enumerated.
				foreach (CmbObject obj in this.cmbCentralUnit.Items.OfType<CmbObject>().Where(x => x.Index != 0 && x.Index != this.mGMD.Centrale).ToList())
					this.cmbCentralUnit.Items.Remove(obj);
			}
		}

		/// <summary>
		/// Fills both central-unit combos in the order of the Centrales table, with the unit number
		/// as Index. Only cmbCentralUnit gets the global entry, which is appended last.
		/// </summary>
		private void FillCentralUnits()
		{
			TTSortedList<int, CentralUnit> centrales = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales;

			foreach (CentralUnit centrale in ((TTSortedList<int, CentralUnit>)centrales).Values)
			{
				this.cmbCentralUnit.Items.Add(new CmbObject((int)centrale.Nr, centrale.ToLongString()));
				this.cmbDisplayCentrale.Items.Add(new CmbObject((int)centrale.Nr, centrale.ToLongString()));
			}

			// Index 0 is the global entry, and cmbCentralUnit_SelectedIndexChanged relies on that
			// value.
			this.cmbCentralUnit.Items.Add(new CmbObject(0, "All central units (Global Mood)"));
		}

		/// <summary>
		/// Disposes the designer container when there is one, then the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls, applies the localized layout and texts from the form's resources,
		/// and hooks every event handler named in this class.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormGMD));
			this.grbGMD = new GroupBox();
			this.btnEdit = new Button();
			this.btnNew = new Button();
			this.cmbIcon = new ComboBox();
			this.cmbRooms = new ComboBox();
			this.txbName = new TextBox();
			this.lblIcon = new Label();
			this.lblRoom = new Label();
			this.lblName = new Label();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.tabControl = new TabControl();
			this.tabRelais = new TabPage();
			this.dtgRList = new DataGridView();
			this.LevelRel = new DataGridViewTextBoxColumn();
			this.NameRel = new DataGridViewTextBoxColumn();
			this.dudRLevel = new DomainUpDown();
			this.chbRUncoupled = new CheckBox();
			this.txbRelName = new TextBox();
			this.tabDimmer = new TabPage();
			this.dudDLevel = new DomainUpDown();
			this.chbDUncoupled = new CheckBox();
			this.txbDimName = new TextBox();
			this.dtgDList = new DataGridView();
			this.LevelDim = new DataGridViewTextBoxColumn();
			this.NameDim = new DataGridViewTextBoxColumn();
			this.tabExtra = new TabPage();
			this.fncSelector5 = new FncSelector();
			this.fncSelector4 = new FncSelector();
			this.fncSelector3 = new FncSelector();
			this.fncSelector2 = new FncSelector();
			this.fncSelector1 = new FncSelector();
			this.grbGlobal = new GroupBox();
			this.cmbCentralUnit = new ComboBox();
			this.lblCentralUnit = new Label();
			this.cmbDisplayCentrale = new ComboBox();
			this.grbGMD.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabRelais.SuspendLayout();
			((ISupportInitialize)this.dtgRList).BeginInit();
			this.tabDimmer.SuspendLayout();
			((ISupportInitialize)this.dtgDList).BeginInit();
			this.tabExtra.SuspendLayout();
			this.grbGlobal.SuspendLayout();
			this.SuspendLayout();
			// 
			// grbGMD
			// 
			this.grbGMD.Controls.Add(this.btnEdit);
			this.grbGMD.Controls.Add(this.btnNew);
			this.grbGMD.Controls.Add(this.cmbIcon);
			this.grbGMD.Controls.Add(this.cmbRooms);
			this.grbGMD.Controls.Add(this.txbName);
			this.grbGMD.Controls.Add(this.lblIcon);
			this.grbGMD.Controls.Add(this.lblRoom);
			this.grbGMD.Controls.Add(this.lblName);
			resources.ApplyResources(this.grbGMD, "grbGMD");
			this.grbGMD.Name = "grbGMD";
			this.grbGMD.TabStop = false;
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Tag = "0";
			this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.Tag = "0";
			this.btnNew.Click += new EventHandler(this.btnNew_Click);
			// 
			// cmbIcon
			// 
			this.cmbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbIcon.FormattingEnabled = true;
			resources.ApplyResources(this.cmbIcon, "cmbIcon");
			this.cmbIcon.Name = "cmbIcon";
			this.cmbIcon.SelectedIndexChanged += new EventHandler(this.cmbIcon_SelectedIndexChanged);
			// 
			// cmbRooms
			// 
			this.cmbRooms.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbRooms.FormattingEnabled = true;
			resources.ApplyResources(this.cmbRooms, "cmbRooms");
			this.cmbRooms.Name = "cmbRooms";
			this.cmbRooms.SelectedIndexChanged += new EventHandler(this.cmbRoom_SelectedIndexChanged);
			// 
			// txbName
			// 
			resources.ApplyResources(this.txbName, "txbName");
			this.txbName.Name = "txbName";
			this.txbName.Leave += new EventHandler(this.txbName_Leave);
			// 
			// lblIcon
			// 
			resources.ApplyResources(this.lblIcon, "lblIcon");
			this.lblIcon.Name = "lblIcon";
			// 
			// lblRoom
			// 
			resources.ApplyResources(this.lblRoom, "lblRoom");
			this.lblRoom.Name = "lblRoom";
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
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// tabControl
			// 
			this.tabControl.AllowDrop = true;
			this.tabControl.Controls.Add(this.tabRelais);
			this.tabControl.Controls.Add(this.tabDimmer);
			this.tabControl.Controls.Add(this.tabExtra);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SizeMode = TabSizeMode.Fixed;
			this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabRelais
			// 
			this.tabRelais.BackColor = System.Drawing.SystemColors.Control;
			this.tabRelais.Controls.Add(this.dtgRList);
			this.tabRelais.Controls.Add(this.dudRLevel);
			this.tabRelais.Controls.Add(this.chbRUncoupled);
			this.tabRelais.Controls.Add(this.txbRelName);
			resources.ApplyResources(this.tabRelais, "tabRelais");
			this.tabRelais.Name = "tabRelais";
			// 
			// dtgRList
			// 
			this.dtgRList.AllowUserToAddRows = false;
			this.dtgRList.AllowUserToDeleteRows = false;
			this.dtgRList.AllowUserToResizeColumns = false;
			this.dtgRList.AllowUserToResizeRows = false;
			this.dtgRList.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.dtgRList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			resources.ApplyResources(this.dtgRList, "dtgRList");
			this.dtgRList.ColumnHeadersVisible = false;
			this.dtgRList.Columns.AddRange(new DataGridViewColumn[] { this.LevelRel, this.NameRel });
			this.dtgRList.Name = "dtgRList";
			this.dtgRList.ReadOnly = true;
			this.dtgRList.RowHeadersVisible = false;
			this.dtgRList.RowTemplate.Height = 18;
			this.dtgRList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dtgRList.SelectionChanged += new EventHandler(this.dtgRList_SelectionChanged);
			// 
			// LevelRel
			// 
			this.LevelRel.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.LevelRel.FillWeight = 1F;
			resources.ApplyResources(this.LevelRel, "LevelRel");
			this.LevelRel.Name = "LevelRel";
			this.LevelRel.ReadOnly = true;
			this.LevelRel.Resizable = DataGridViewTriState.False;
			this.LevelRel.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// NameRel
			// 
			this.NameRel.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.NameRel.FillWeight = 98.47716F;
			resources.ApplyResources(this.NameRel, "NameRel");
			this.NameRel.Name = "NameRel";
			this.NameRel.ReadOnly = true;
			// 
			// dudRLevel
			// 
			this.dudRLevel.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.dudRLevel, "dudRLevel");
			this.dudRLevel.Name = "dudRLevel";
			this.dudRLevel.ReadOnly = true;
			this.dudRLevel.SelectedItemChanged += new EventHandler(this.dudRLevel_SelectedItemChanged);
			// 
			// chbRUncoupled
			// 
			resources.ApplyResources(this.chbRUncoupled, "chbRUncoupled");
			this.chbRUncoupled.Name = "chbRUncoupled";
			this.chbRUncoupled.CheckedChanged += new EventHandler(this.chbRUncoupled_CheckedChanged);
			// 
			// txbRelName
			// 
			resources.ApplyResources(this.txbRelName, "txbRelName");
			this.txbRelName.Name = "txbRelName";
			// 
			// tabDimmer
			// 
			this.tabDimmer.BackColor = System.Drawing.SystemColors.Control;
			this.tabDimmer.Controls.Add(this.dudDLevel);
			this.tabDimmer.Controls.Add(this.chbDUncoupled);
			this.tabDimmer.Controls.Add(this.txbDimName);
			this.tabDimmer.Controls.Add(this.dtgDList);
			resources.ApplyResources(this.tabDimmer, "tabDimmer");
			this.tabDimmer.Name = "tabDimmer";
			// 
			// dudDLevel
			// 
			resources.ApplyResources(this.dudDLevel, "dudDLevel");
			this.dudDLevel.Name = "dudDLevel";
			this.dudDLevel.SelectedItemChanged += new EventHandler(this.dudDLevel_SelectedItemChanged);
			this.dudDLevel.Leave += new EventHandler(this.dudDLevel_Leave);
			// 
			// chbDUncoupled
			// 
			resources.ApplyResources(this.chbDUncoupled, "chbDUncoupled");
			this.chbDUncoupled.Name = "chbDUncoupled";
			this.chbDUncoupled.CheckedChanged += new EventHandler(this.chbDUncoupled_CheckedChanged);
			// 
			// txbDimName
			// 
			resources.ApplyResources(this.txbDimName, "txbDimName");
			this.txbDimName.Name = "txbDimName";
			// 
			// dtgDList
			// 
			this.dtgDList.AllowUserToAddRows = false;
			this.dtgDList.AllowUserToDeleteRows = false;
			this.dtgDList.AllowUserToResizeColumns = false;
			this.dtgDList.AllowUserToResizeRows = false;
			this.dtgDList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.dtgDList.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.dtgDList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			resources.ApplyResources(this.dtgDList, "dtgDList");
			this.dtgDList.ColumnHeadersVisible = false;
			this.dtgDList.Columns.AddRange(new DataGridViewColumn[] { this.LevelDim, this.NameDim });
			this.dtgDList.Name = "dtgDList";
			this.dtgDList.RowHeadersVisible = false;
			this.dtgDList.RowTemplate.Height = 18;
			this.dtgDList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dtgDList.SelectionChanged += new EventHandler(this.dtgDimmer_SelectionChanged);
			// 
			// LevelDim
			// 
			this.LevelDim.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.LevelDim.FillWeight = 1F;
			resources.ApplyResources(this.LevelDim, "LevelDim");
			this.LevelDim.Name = "LevelDim";
			this.LevelDim.ReadOnly = true;
			this.LevelDim.Resizable = DataGridViewTriState.False;
			this.LevelDim.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// NameDim
			// 
			this.NameDim.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.NameDim.FillWeight = 98.47716F;
			resources.ApplyResources(this.NameDim, "NameDim");
			this.NameDim.Name = "NameDim";
			this.NameDim.ReadOnly = true;
			// 
			// tabExtra
			// 
			this.tabExtra.BackColor = System.Drawing.SystemColors.Control;
			this.tabExtra.Controls.Add(this.fncSelector5);
			this.tabExtra.Controls.Add(this.fncSelector4);
			this.tabExtra.Controls.Add(this.fncSelector3);
			this.tabExtra.Controls.Add(this.fncSelector2);
			this.tabExtra.Controls.Add(this.fncSelector1);
			resources.ApplyResources(this.tabExtra, "tabExtra");
			this.tabExtra.Name = "tabExtra";
			// 
			// fncSelector5
			// 
			this.fncSelector5.ColorVisible = false;
			this.fncSelector5.DelayVisible = false;
			this.fncSelector5.FadeEnabled = false;
			this.fncSelector5.LayOut = "GMD";
			this.fncSelector5.LevelVisible = false;
			resources.ApplyResources(this.fncSelector5, "fncSelector5");
			this.fncSelector5.Name = "fncSelector5";
			this.fncSelector5.Tag = "4";
			// 
			// fncSelector4
			// 
			this.fncSelector4.ColorVisible = false;
			this.fncSelector4.DelayVisible = false;
			this.fncSelector4.FadeEnabled = false;
			this.fncSelector4.LayOut = "GMD";
			this.fncSelector4.LevelVisible = false;
			resources.ApplyResources(this.fncSelector4, "fncSelector4");
			this.fncSelector4.Name = "fncSelector4";
			this.fncSelector4.Tag = "3";
			// 
			// fncSelector3
			// 
			this.fncSelector3.ColorVisible = false;
			this.fncSelector3.DelayVisible = false;
			this.fncSelector3.FadeEnabled = false;
			this.fncSelector3.LayOut = "GMD";
			this.fncSelector3.LevelVisible = false;
			resources.ApplyResources(this.fncSelector3, "fncSelector3");
			this.fncSelector3.Name = "fncSelector3";
			this.fncSelector3.Tag = "2";
			// 
			// fncSelector2
			// 
			this.fncSelector2.ColorVisible = false;
			this.fncSelector2.DelayVisible = false;
			this.fncSelector2.FadeEnabled = false;
			this.fncSelector2.LayOut = "GMD";
			this.fncSelector2.LevelVisible = false;
			resources.ApplyResources(this.fncSelector2, "fncSelector2");
			this.fncSelector2.Name = "fncSelector2";
			this.fncSelector2.Tag = "1";
			// 
			// fncSelector1
			// 
			this.fncSelector1.ColorVisible = false;
			this.fncSelector1.DelayVisible = false;
			this.fncSelector1.FadeEnabled = false;
			this.fncSelector1.LayOut = "GMD";
			this.fncSelector1.LevelVisible = false;
			resources.ApplyResources(this.fncSelector1, "fncSelector1");
			this.fncSelector1.Name = "fncSelector1";
			this.fncSelector1.Tag = "0";
			// 
			// grbGlobal
			// 
			this.grbGlobal.Controls.Add(this.cmbCentralUnit);
			this.grbGlobal.Controls.Add(this.lblCentralUnit);
			resources.ApplyResources(this.grbGlobal, "grbGlobal");
			this.grbGlobal.Name = "grbGlobal";
			this.grbGlobal.TabStop = false;
			// 
			// cmbCentralUnit
			// 
			this.cmbCentralUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbCentralUnit.FormattingEnabled = true;
			resources.ApplyResources(this.cmbCentralUnit, "cmbCentralUnit");
			this.cmbCentralUnit.Name = "cmbCentralUnit";
			this.cmbCentralUnit.SelectedIndexChanged += new EventHandler(this.cmbCentralUnit_SelectedIndexChanged);
			// 
			// lblCentralUnit
			// 
			resources.ApplyResources(this.lblCentralUnit, "lblCentralUnit");
			this.lblCentralUnit.Name = "lblCentralUnit";
			// 
			// cmbDisplayCentrale
			// 
			this.cmbDisplayCentrale.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDisplayCentrale.FormattingEnabled = true;
			resources.ApplyResources(this.cmbDisplayCentrale, "cmbDisplayCentrale");
			this.cmbDisplayCentrale.Name = "cmbDisplayCentrale";
			this.cmbDisplayCentrale.SelectedIndexChanged += new EventHandler(this.cmbDisplayCentrale_SelectedIndexChanged);
			// 
			// FormGMD
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.cmbDisplayCentrale);
			this.Controls.Add(this.grbGlobal);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grbGMD);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormGMD";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.grbGMD.ResumeLayout(false);
			this.grbGMD.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.tabRelais.ResumeLayout(false);
			this.tabRelais.PerformLayout();
			((ISupportInitialize)this.dtgRList).EndInit();
			this.tabDimmer.ResumeLayout(false);
			this.tabDimmer.PerformLayout();
			((ISupportInitialize)this.dtgDList).EndInit();
			this.tabExtra.ResumeLayout(false);
			this.grbGlobal.ResumeLayout(false);
			this.grbGlobal.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
