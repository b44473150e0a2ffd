/*
 * Lists the items of one category of the workspace's DoIP table (rooms or room sections, input and
 * output interfaces and their channels, functions, IP cameras) in a grid and lets the user create,
 * edit, copy and delete them. The constructor picks the category (mIndex) and the first list to
 * show (mKind); FillList fills the combo box, and selecting an entry runs
 * cmbList_SelectedIndexChanged, which calls FillDataGrid to gather SortItems and SortDataGrid to
 * add the rows and sort them with RowComparer. The New, Edit, Copy and Delete paths open editor
 * dialogs or change the DoIP table directly, then refill the grid and reselect a row. A row
 * selection also starts a worker thread that asks the port of the active central unit for the live
 * state of that item; reports come back through mPort_ExtReport and are shown in the test-online
 * panel on the UI thread. ClsGlb.sortorder is shared state that decides both the column layout and
 * the sort order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Linq;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.prosoft.Classes;
using be.cyladex.resources.Resources;
using NBTTABLE;

namespace be.cyladex.prosoft.forms
{
  public partial class FormList : Form
  {
    /// <summary>
    /// Category chosen by the constructor's type argument: 101, 203, 204, 206 or 218 (205 is
    /// accepted but fills nothing). The combo handler switches it to 101 or 152 when those entries
    /// are picked, and the New, Edit, Copy and Delete paths all branch on it.
    /// </summary>
    private int mIndex;
    /// <summary>
    /// Key of the combo entry whose list is shown; FillDataGrid switches on it. The constructor
    /// sets the entry to select first, FillList uses it to pick that entry, and
    /// cmbList_SelectedIndexChanged overwrites it on each selection.
    /// </summary>
    private int mKind;

    /// <summary>
    /// TDS port of the active central unit's connection, or null when none could be found.
    /// UpdateTestOnline and SetTestOnlineOptions retry the lookup while it is null, so a connection
    /// that appears later is still picked up.
    /// </summary>
    private ITdsConnectionService mPort;

    /// <summary>
    /// The table row to select when the gui is shown
    /// </summary>
    private DataGridViewRow rowToSelect = null;
    /// <summary>
    /// The associated DoIP object to select when showing the form
    /// </summary>
    private Object objectToSelect = null;

    /// <summary>
    /// ListForm resources: window titles, group captions, column headers, message texts and the
    /// ON/OFF level names.
    /// </summary>
    public ResourceManager Rsm;

    /// <summary>
    /// ProSoftRes resources, used for the function names of the type 206 combo and the camera entry
    /// of type 218.
    /// </summary>
    public ResourceManager RsmPS;

    /// <summary>
    /// ProsoftNames resources; its Domotic_System string is appended to the caption of the message
    /// boxes.
    /// </summary>
    public ResourceManager RsmPro;

    /// <summary>
    /// OutputDefForm resources; btnNew_Click shows its msbText1 when the latch limit stops a new
    /// output interface.
    /// </summary>
    public ResourceManager RsmOutp;

    /// <summary>
    /// TdsCatalog resources, the descriptions shown next to each catalogue number in the interface
    /// selection lists.
    /// </summary>
    public ResourceManager RsmCatalog;

    public ResourceManager RsmInt;

    public ResourceManager RsmListValues;

    /// <summary>
    /// Categories resources, the captions of the interface groups offered when a new interface is
    /// created.
    /// </summary>
    public ResourceManager RsmCategories;

    /// <summary>
    /// Owner window; supplies the active central unit, the short-name tables, the connector, the
    /// saved flag and the list it refills on close.
    /// </summary>
    public FormMain FrmMain;

    /// <summary>
    /// The grid's four columns, built in the constructor. Column1 keeps the name "number";
    /// SetupDataGrid renames and shows or hides the other three, and cells are looked up by those
    /// names.
    /// </summary>
    private DataGridViewTextBoxColumn Column1;
    private DataGridViewTextBoxColumn Column2;
    private DataGridViewTextBoxColumn Column3;
    private DataGridViewTextBoxColumn Column4;

    /// <summary>
    /// Function whose log is currently open on the port, or -1 when none is open. UpdateTestOnline
    /// compares it with the next function to decide which log commands to send.
    /// </summary>
    private int mLog = -1;
    /// <summary>
    /// Combo key of the list shown when the row selection last changed, or -1 when no row is
    /// selected; read by the UpdateTestOnline worker and by btnLevel_Click.
    /// </summary>
    private int mFnc = 0;
    /// <summary>
    /// Key from the name cell of the selected row, read by the UpdateTestOnline worker. It keeps
    /// its old value when the selection becomes empty.
    /// </summary>
    private int mLd = 0;
    /// <summary>
    /// Selected row index when Enter went down, before the grid moves the selection.
    /// </summary>
    private int mEnterRow = -1;

    /// <summary>
    /// Builds the grid columns and resource managers, picks the category and first list from type,
    /// subscribes to live reports and fills the combo box. selectObject is stored in
    /// objectToSelect.
    /// </summary>
    public FormList(FormMain parent, int type, Object selectObject)
    {
      this.objectToSelect = selectObject;
      this.InitializeComponent();
      // All resource sets come from the assembly that holds ProsoftNames. They are created before
      // FillList because the combo entries and the handlers it triggers read Rsm and RsmPS.
      this.RsmListValues = new ResourceManager("be.cyladex.resources.Resources.ListValues", typeof (ProsoftNames).Assembly);
      this.RsmCatalog = new ResourceManager("be.cyladex.resources.Resources.TdsCatalog", typeof(ProsoftNames).Assembly);
      this.RsmInt = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
      this.RsmOutp = new ResourceManager("be.cyladex.resources.Resources.OutputDefForm", typeof(ProsoftNames).Assembly);
      this.Rsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);
      this.RsmPS = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
      this.RsmPro = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(ProsoftNames).Assembly);
      this.RsmCategories = new ResourceManager("be.cyladex.resources.Resources.Categories", typeof(ProsoftNames).Assembly);
      // Header clicks re-sort the grid, and the Enter key-down handler records the selected row
      // before the grid moves the selection, which dtgList_KeyPress relies on.
      this.dtgList.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dtgList_ColumnHeaderMouseClick);
      this.dtgList.ColumnHeaderMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dtgList_ColumnHeaderMouseDoubleClick);
      this.dtgList.KeyDown += new KeyEventHandler(this.dtgList_EnterKeyDown);
      this.FrmMain = parent;
      // Any designer columns are replaced by these four. Only Column1 is named here; the names
      // "room", "icon" and "name" come from SetupDataGrid before rows are added.
      this.Column1 = new DataGridViewTextBoxColumn();
      this.Column1.Name = "number";
      this.Column2 = new DataGridViewTextBoxColumn();
      this.Column3 = new DataGridViewTextBoxColumn();
      this.Column4 = new DataGridViewTextBoxColumn();
      this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      // Fill weights are shares of the width: 20, 20, 20 and 40 out of 100, so a 500 px wide grid
      // gives 100, 100, 100 and 200 px. SetupDataGrid changes these per layout.
      this.Column1.FillWeight = 20f;
      this.Column2.FillWeight = 20f;
      this.Column3.FillWeight = 20f;
      this.Column4.FillWeight = 40f;
      this.dtgList.Columns.Clear();
      this.dtgList.Columns.Add((DataGridViewColumn)this.Column1);
      this.dtgList.Columns.Add((DataGridViewColumn)this.Column2);
      this.dtgList.Columns.Add((DataGridViewColumn)this.Column3);
      this.dtgList.Columns.Add((DataGridViewColumn)this.Column4);
      this.mIndex = type;
      // Maps the category to the first list and the window title. For example type 203 starts on
      // list 211 and type 204 on list 207. Type 205 leaves mKind at 0 and the title unchanged.
      switch (this.mIndex)
      {
        case 101:
          this.mKind = 101;
          this.Text = this.Rsm.GetString("LIST_ROOMS");
          break;
        case 203:
          this.mKind = 211;
          this.Text = this.Rsm.GetString("LIST_INTERFACES");
          break;
        case 204:
          this.mKind = 207;
          this.Text = this.Rsm.GetString("LIST_OUTPUTS");
          break;
        case 206:
          this.mKind = 8;
          this.Text = this.Rsm.GetString("LIST_FUNCTIONS");
          break;
        case 218:
          this.mKind = 218;
          this.Text = this.Rsm.GetString("LIST_IPCAMERAS");
          break;
        case 205:
          break;
      }
      string ipAdres = this.FrmMain.ActiveCentrale.IpAdres;
      if (this.FrmMain.ActiveCentrale.IsUSBCom)
          ipAdres = this.FrmMain.ActiveCentrale.USBAdres;
      // A missing connection for the active central unit makes the lookup throw; the exception is
      // swallowed and mPort stays null until a later lookup succeeds.
      try
      {
          mPort = this.FrmMain.mConnector.GetConnectionForKey(FrmMain.ActiveCentrale.Nr).TdsPort;
          if (mPort != null)
          {
              // Live reports from the port reach UpdateGUI through this handler;
              // FormList_FormClosing removes it again.
              mPort.ExtReport +=
                  new ExtReportEventHandler(mPort_ExtReport);
          }
      } catch (Exception) {}
      // Runs last because selecting a combo entry raises cmbList_SelectedIndexChanged, which needs
      // the columns, resources and port set up above.
      this.FillList();
    }
    /// <summary>
    /// Same as the three-argument constructor with no object to select.
    /// </summary>
    public FormList(FormMain parent, int type) : this(parent,type,null) {}

    /// <summary>
    /// Fills the combo with the lists of the current category and selects the one whose key equals
    /// mKind, which raises the selection handler and so fills the grid.
    /// </summary>
    private void FillList()
    {
      // Entries are CmbObjects whose Index is the list key that mKind, FillDataGrid and
      // SortDataGrid switch on.
      cmbList.Items.Clear();
      switch (mIndex)
      {
        // Rooms and room sections share a category; picking the room-section entry switches mIndex
        // to 152 in cmbList_SelectedIndexChanged.
        case 101:
          grbInterfaces.Text = Rsm.GetString("SELECT_ROOM");
          cmbList.Items.Add(new CmbObject(101, Rsm.GetString("ROOMS")));
          cmbList.Items.Add(new CmbObject(152, Rsm.GetString("ROOMSECTIONS")));
          break;
        case 204: grbInterfaces.Text = Rsm.GetString("SELECT_OUTPUT");
            cmbList.Items.Add(new CmbObject(207, Rsm.GetString("O_INTERFACES")));
            cmbList.Items.Add(new CmbObject(208, Rsm.GetString("RELAY_LIST")));
            cmbList.Items.Add(new CmbObject(209, Rsm.GetString("DIMMER_LIST")));
            cmbList.Items.Add(new CmbObject(210, Rsm.GetString("MOTOR_LIST")));
            cmbList.Items.Add(new CmbObject(219, Rsm.GetString("CEILINGFAN_LIST")));
            cmbList.Items.Add(new CmbObject(222, Rsm.GetString("FAN_COIL_LIST")));
            break;
		  case 203: grbInterfaces.Text = Rsm.GetString("SELECT_INPUT");
            cmbList.Items.Add(new CmbObject(211, Rsm.GetString("I_INTERFACES")));
            cmbList.Items.Add(new CmbObject(214, Rsm.GetString("INPUT_LIST")));
            cmbList.Items.Add(new CmbObject(213, Rsm.GetString("SENS_ZONE_LIST")));
            cmbList.Items.Add(new CmbObject(212, Rsm.GetString("AUD_ZONE_LIST")));
            break;
		  case 206:
          grbInterfaces.Text = Rsm.GetString("SELECT_FUNCTION");
          cmbList.AddItem(8, RsmPS.GetString("IDS_LMD"));
          cmbList.AddItem(9, RsmPS.GetString("IDS_TLM"));
          cmbList.AddItem(10, RsmPS.GetString("IDS_GMD"), true);
          cmbList.AddItem(40, RsmPS.GetString("IDS_MTG"));
          cmbList.AddItem(41, RsmPS.GetString("IDS_RGBG"));
          cmbList.AddItem(42, RsmPS.GetString("IDS_TWG"), true);
          cmbList.AddItem(5, RsmPS.GetString("IDS_Timed"));
          cmbList.AddItem(12, RsmPS.GetString("IDS_Motion"));
          cmbList.AddItem(25, RsmPS.GetString("IDS_CLC"));
          cmbList.AddItem(220, RsmPS.GetString("IDS_TC"));
          cmbList.AddItem(217, RsmPS.GetString("IDS_RGB"));
          cmbList.AddItem(118, RsmPS.GetString("IDS_STEP"));
          cmbList.AddItem(54, RsmPS.GetString("IDS_TpDisp"), true);
          cmbList.AddItem(11, RsmPS.GetString("IDS_Trans"));
          cmbList.AddItem(7, RsmPS.GetString("IDS_FanFnc"));
          cmbList.AddItem(19, RsmPS.GetString("IDS_VENTILATION"));
          cmbList.AddItem(22, RsmPS.GetString("IDS_FANCOIL"));
          cmbList.AddItem(60, RsmPS.GetString("IDS_Cond"));
          cmbList.AddItem(4, RsmPS.GetString("IDS_IfElseFnc"));
          cmbList.AddItem(3, RsmPS.GetString("IDS_ProcesFnc"));
          cmbList.AddItem(23,RsmPS.GetString("Calculation"),true);
          cmbList.AddItem(6, RsmPS.GetString("IDS_Motor"));
          cmbList.AddItem(15, RsmPS.GetString("IDS_Flag"), true);
          cmbList.AddItem(27, RsmPS.GetString("IDS_AstroClock"));
          break;
        case 218:
          grbInterfaces.Text = Rsm.GetString("SELECT_CAMERA");
          cmbList.Items.Add(new CmbObject(218, RsmPS.GetString("CAMERA_OR_DOORPHONE")));
          break;
        case 205: break;
      }

      // Selects the entry whose key matches mKind; with duplicate keys the last match stays
      // selected. Setting SelectedIndex raises cmbList_SelectedIndexChanged, which builds the
      // grid.
      for (int i = 0; i < cmbList.Items.Count; i++)
      {
          if ( ((CmbObject)cmbList.Items[i]).Index == mKind )
          {
              cmbList.SelectedIndex = i;
          }
      }
      // Reached when no entry matched. Only category 206 has a fallback, to function key 8; for
      // 205 the combo stays empty, nothing is selected and the grid is not filled.
      if (cmbList.SelectedIndex == -1)
      {
          if (mIndex == 206) {
              mKind = 8;
              for (int i = 0; i < cmbList.Items.Count; i++)
              {
                  if (((CmbObject)cmbList.Items[i]).Index == mKind)
                  {
                      cmbList.SelectedIndex = i;
                  }
              }
          }
      }
    }

    /// <summary>
    /// Rebuilds the grid for the list in mKind: each branch sets the column layout and collects
    /// SortItems for the active central unit, then SortDataGrid adds and sorts the rows. The Edit
    /// button is enabled only when rows result.
    /// </summary>
    internal void FillDataGrid()
    {
      // Collected rows; most branches replace this list with the one returned by a helper.
      List<SortItem> sortlist = new List<SortItem>();
      string shortName = "";
      this.dtgList.Rows.Clear();
      CentralUnit centralUnit = this.FrmMain.ActiveCentrale;
      bool showCentrale = false;
      // With more than one central unit in the workspace the short names are prefixed with the
      // central unit name, so rows of different units can be told apart.
      if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1)
          showCentrale = true;
        // Each branch calls SetupDataGrid first, because the column names it sets decide where
        // SortDataGrid places the room and icon values.
        switch (this.mKind)
      {
        // Input interfaces of the active central unit. The short name is the bus address text
        // followed by the kind abbreviation from IntShort; the name cell keeps the interface key.
        case 211:
          this.SetupDataGrid(2);
          TTSortedList<int, InputInterface> inputinterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
          for (int pos = 0; pos < inputinterfaces.Count; ++pos)
          {
            if (inputinterfaces.Values[pos].Address.CentralUnit == centralUnit.Nr)
            {
              shortName = inputinterfaces.Values[pos].Address.ToString(showCentrale) + " " + FrmMain.ShortNames.IntShort[inputinterfaces.Values[pos].GetKind()];
              CmbObject name = new CmbObject(inputinterfaces.Keys[pos], inputinterfaces.Values[pos].Name);
              sortlist.Add(new SortItem(shortName, null, null, name));
            }
          }
          break;
        // One row per input channel with a button. Interfaces whose list group contains 8 or whose
        // kind is 24 list channels from 0; kind 16 starts at channel 5 and kind 6 at channel 6.
        // Interfaces of any other kind add no rows.
        case 214:
          this.SetupDataGrid(2);
            TTSortedList<int, InputInterface> inpInterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
            for (int pos = 0; pos < inpInterfaces.Count; ++pos)
          {
                if (inpInterfaces.Values[pos].Address.CentralUnit == centralUnit.Nr)
              {
                    if (ProsoftClass.GetListGroup(inpInterfaces.Values[pos].GetKind()).Contains((byte) 8) || (int)inpInterfaces.Values[pos].Kind == 24)
                        AddButtonsAsDigInput(inpInterfaces.Values[pos], 0, sortlist, showCentrale, inpInterfaces.Keys[pos]);
                    else if ((int)inpInterfaces.Values[pos].Kind == 16)
                        AddButtonsAsDigInput(inpInterfaces.Values[pos], 5, sortlist, showCentrale, inpInterfaces.Keys[pos]);
                    else if ((int)inpInterfaces.Values[pos].Kind == 6)
                        AddButtonsAsDigInput(inpInterfaces.Values[pos], 6, sortlist, showCentrale, inpInterfaces.Keys[pos]);
                    
                }
          }
          break;
        // Audio zones of the active central unit, numbered by their Load.
        case 212:
          this.SetupDataGrid(2);
          sortlist = new List<SortItem>();
          for (int pos = 0; pos < prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Count; ++pos)
          {
            if (prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[pos].Centrale == FrmMain.ActiveCentrale.Nr)
            {
              string zoneNumber = "";
                if (showCentrale)
                    zoneNumber = CentralUnit.GetCentralUnitName(centralUnit.Nr) + " ";
                zoneNumber += prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[pos].Load.ToString();
              // PadLeft pads the whole string, so load 3 gives "03", while with a central unit
              // prefix the string is already longer than two characters and stays unpadded.
              zoneNumber = zoneNumber.PadLeft(2, '0');
              sortlist.Add(new SortItem(FrmMain.ShortNames.FncShort[(int) Functions.AUDZONE] + " " + zoneNumber, new CmbObject(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Keys[pos], prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[pos].Name)));
            }
          }
          break;
        // Sensor zones of the active central unit.
        case 213:
          this.SetupDataGrid(2);
          sortlist = new List<SortItem>();
          for (int pos = 0; pos < prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Count; ++pos)
          {
            if (prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[pos].Centrale == FrmMain.ActiveCentrale.Nr)
            {
              string zoneNumber = "";
                if (showCentrale)
                    zoneNumber = CentralUnit.GetCentralUnitName(centralUnit.Nr) + " ";
                // Only the low 12 bits of the key are shown: key 8197 gives 8197 & 4095 = 5, shown
                // as "05".
                zoneNumber += (prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[pos] & 4095).ToString();
              zoneNumber = zoneNumber.PadLeft(2, '0');
              sortlist.Add(new SortItem(FrmMain.ShortNames.FncShort[(int) Functions.SENSOR] + " " + zoneNumber, new CmbObject(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[pos], prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[pos].Name)));
            }
          }
          break;
        // Output interfaces of the active central unit, laid out like the input interfaces of list
        // 211.
        case 207:
          this.SetupDataGrid(2);
          TTSortedList<int, OutputInterface> outputInterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces;
          for (int pos = 0; pos < outputInterfaces.Count; ++pos)
          {
            if (outputInterfaces.Values[pos].Address.CentralUnit == centralUnit.Nr)
            {
                shortName = outputInterfaces.Values[pos].Address.ToString(showCentrale) + " " +FrmMain.ShortNames.IntShort[outputInterfaces.Values[pos].GetKind()];
              CmbObject name = new CmbObject(outputInterfaces.Keys[pos], outputInterfaces.Values[pos].Name);
              sortlist.Add(new SortItem(shortName, null, null, name));
            }
          }
          break;
        // Relays of the active central unit, numbered across the unit by the interface's mRelStart
        // plus the relay's key.
        case 208:
          this.SetupDataGrid(4);
          TTSortedList<int, OutputInterface> relayoutputInterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces;
          for (int pos = 0; pos < relayoutputInterfaces.Count; ++pos)
          {
            if (relayoutputInterfaces.Values[pos].mRelays.Count > 0 && relayoutputInterfaces.Values[pos].Address.CentralUnit == centralUnit.Nr)
            {
              OutputInterface outputInterface = relayoutputInterfaces.Values[pos];
              foreach (KeyValuePair<int, TTRelay> keyValuePair in outputInterface.mRelays)
              {
                  // Together these three tests let a relay through only when its interface is not
                  // a special relay interface and its Option flag is false.
                  if ((int)outputInterface.Kind == 249 && keyValuePair.Value.Option == true) continue;
                  if (outputInterface.IsSpecialRelayInterface() == true) continue;
                  if (outputInterface.IsSpecialRelayInterface() == false && keyValuePair.Value.Option == true) continue;

                  // For example mRelStart 16 and relay key 2 give "REL 18"; the same number is the
                  // key of the name cell, which StartEdit maps back to the interface.
                  if (showCentrale)
                      shortName = "REL " + CentralUnit.GetCentralUnitName(centralUnit.Nr) + " " + (outputInterface.mRelStart + keyValuePair.Key).ToString();
                  else
                      shortName = "REL " + (outputInterface.mRelStart + keyValuePair.Key).ToString();
                // Room and icon cells hold the id with its display name, so RowComparer can sort
                // icons by id and rooms by text.
                CmbObject room = new CmbObject(keyValuePair.Value.Room, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetRoomName(keyValuePair.Value.Room));
                CmbObject icon = new CmbObject(keyValuePair.Value.Icon, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetIconName(keyValuePair.Value.Icon));
                CmbObject name = new CmbObject(outputInterface.mRelStart + keyValuePair.Key, keyValuePair.Value.Name);
                sortlist.Add(new SortItem(shortName, room, icon, name));
              }
            }
          }
          break;
        // Dimmers are numbered like relays, from mDimStart; every dimmer of a matching interface
        // is listed, with no option filter.
        case 209:
          this.SetupDataGrid(4);
          TTSortedList<int, OutputInterface> dimoutputInterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces;
          for (int pos = 0; pos < dimoutputInterfaces.Count; ++pos)
          {
            if (dimoutputInterfaces.Values[pos].mDimmers.Count > 0 && dimoutputInterfaces.Values[pos].Address.CentralUnit == centralUnit.Nr)
            {
              OutputInterface outputInterface = dimoutputInterfaces.Values[pos];
              foreach (KeyValuePair<int, TTDimmer> keyValuePair in outputInterface.mDimmers)
              {

                  if (showCentrale)
                      shortName = "DIM " + CentralUnit.GetCentralUnitName(centralUnit.Nr) + " " + (outputInterface.mDimStart + keyValuePair.Key).ToString();
                  else
                      shortName = "DIM " + (outputInterface.mDimStart + keyValuePair.Key).ToString();

                CmbObject room = new CmbObject(keyValuePair.Value.Room, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetRoomName(keyValuePair.Value.Room));
                  CmbObject icon = new CmbObject(keyValuePair.Value.Icon, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetIconName(keyValuePair.Value.Icon));
                  CmbObject name = new CmbObject(outputInterface.mDimStart + keyValuePair.Key, keyValuePair.Value.Name);
                sortlist.Add(new SortItem(shortName, room, icon, name));
              }
            }
          }
          break;
        // Motors are numbered like relays, from mMotStart.
        case 210:
          this.SetupDataGrid(4);
          TTSortedList<int, OutputInterface> motoroutputInterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces;
          for (int pos = 0; pos < motoroutputInterfaces.Count; ++pos)
          {
            if (motoroutputInterfaces.Values[pos].mMotors.Count > 0 && motoroutputInterfaces.Values[pos].Address.CentralUnit == centralUnit.Nr)
            {
              OutputInterface outputInterface = motoroutputInterfaces.Values[pos];
              foreach (KeyValuePair<int, TTMotor> keyValuePair in outputInterface.mMotors)
              {

                  if (showCentrale)
                      shortName = "MOT " + CentralUnit.GetCentralUnitName(centralUnit.Nr) + " " + (outputInterface.mMotStart + keyValuePair.Key).ToString();
                  else
                      shortName = "MOT " + (outputInterface.mMotStart + keyValuePair.Key).ToString();
                CmbObject room = new CmbObject(keyValuePair.Value.Room, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetRoomName(keyValuePair.Value.Room));
                CmbObject icon = new CmbObject(keyValuePair.Value.Icon, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetIconName(keyValuePair.Value.Icon));
                CmbObject name = new CmbObject(outputInterface.mMotStart + keyValuePair.Key, keyValuePair.Value.Name);
                sortlist.Add(new SortItem(shortName, room, icon, name));
              }
            }
          }
          break;
        // Ceiling fans are shown with room and icon columns; fan coils (222) only with number and
        // name.
        case 219:
          sortlist = FillMultiSpeedFanDataGrid(Functions.CEILINGFAN, true, showCentrale, centralUnit);
          break;
        case 222:
          sortlist = FillMultiSpeedFanDataGrid(Functions.FAN_COIL, false, showCentrale, centralUnit);
          break;
        // The third argument of FillDataGridRows adds the central unit prefix and the fourth,
        // false when omitted, lists devices of every central unit. Local moods pass neither, so
        // only the active unit's moods and those with Centrale 0 or less appear.
        case 8:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTLocalMood>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods, FrmMain.ShortNames.FncShort[8],false);
          break;
        case 42:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTTCDimmerGroup>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.twGroups, FrmMain.ShortNames.FncShort[42],showCentrale,true);
          break;
        case 27:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTAstroClock>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.AstroClocks, FrmMain.ShortNames.FncShort[27], showCentrale, true);
          break;
        case 220:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTCDimmerBase>(WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers, FrmMain.ShortNames.FncShort[220], showCentrale, true);
          break;
        case 40:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTMotorGroup>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motorGroups, FrmMain.ShortNames.FncShort[40],showCentrale,true);
          break;
        case 41:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTRgbDimmerGroup>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.rgbGroups, FrmMain.ShortNames.FncShort[41],showCentrale,true);
          break;
        case 217:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTRGBDimmerBase>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers, FrmMain.ShortNames.FncShort[217],showCentrale,true);
          break;
        case 12:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTMotionDetector>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors, FrmMain.ShortNames.FncShort[12],false);
          break;
        case 25:
          SetupDataGrid(4);
          // Passes true as the prefix flag, so these rows carry the central unit name even in a
          // workspace with a single central unit.
          sortlist = FillDataGridRows<TTCLCFunction>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.clcFunctions, FrmMain.ShortNames.FncShort[25],true);
          break;
        case 5:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTTimedFnc>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs, FrmMain.ShortNames.FncShort[5],false);
          break;
        case 218: SetupDataGrid(2);
          sortlist = FillDataGridRows<TTVideoDoorPhone>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones,FrmMain.ShortNames.FncShort[218],false);
          break;
        case 6:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTMotorFnc>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs, FrmMain.ShortNames.FncShort[6],showCentrale);
          break;
        case 7:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTFanFnc>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs, FrmMain.ShortNames.FncShort[7],false);
          break;
        case 19:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTVentilation>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs, FrmMain.ShortNames.FncShort[19],showCentrale,true);
          break;
        case 22:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTFanCoil>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions, FrmMain.ShortNames.FncShort[22], showCentrale, true);
          break;
        case 9:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTLocalMood>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods, FrmMain.ShortNames.FncShort[9],false);
          break;
        case 118:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTLocalMood>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties, FrmMain.ShortNames.FncShort[118],false);
          break;
        case 10:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTGeneralMood>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods, FrmMain.ShortNames.FncShort[10],false,true);
          break;
        case 11:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTTransFnc>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs, FrmMain.ShortNames.FncShort[11],false);
          break;
        case 54:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTMessage>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.messages, FrmMain.ShortNames.FncShort[54],false);
          break;
        case 60:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTCondition>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.conditions, FrmMain.ShortNames.FncShort[60],false);
          break;
	      case 3:
	        SetupDataGrid(2);
	        sortlist = FillDataGridRows<TTProcesFnc>(WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs, FrmMain.ShortNames.FncShort[3],false);
	        break;
        case 23:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTCalculation>(WorkspaceContext.Current.DoipTableManager.DoipTable.calculations, FrmMain.ShortNames.FncShort[23], false);
          break;
        case 4:
          SetupDataGrid(2);
          sortlist = FillDataGridRows<TTIfElseFnc>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs, FrmMain.ShortNames.FncShort[4],false);
          break;
        case 15:
          SetupDataGrid(4);
          sortlist = FillDataGridRows<TTFlag>(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.flags, FrmMain.ShortNames.FncShort[15],false);
          break;
		  // With more than two room groups a third column shows each room's section; otherwise
		  // only number and name are shown.
		  case 101:
		      if (WorkspaceContext.Current.DoipTableManager.DoipTable.roomGroups.Count > 2)
		      {
                  SetupDataGrid(3);
              } else {
                  SetupDataGrid(2);
              }
		      // FillDataGridRooms skips rooms with a blank name; the first remaining entry is then
		      // dropped. RemoveAt(0) needs at least one named room and throws on an empty list.
		      sortlist = FillDataGridRooms(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.rooms, FrmMain.ShortNames.FncShort[101]);
		      sortlist.RemoveAt(0);
          break;
		  case 152:
          SetupDataGrid(2);
          // Room sections follow the same rule: the first named section is not listed.
          sortlist = FillDataGridRooms(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.roomGroups, FrmMain.ShortNames.FncShort[152]);
		      sortlist.RemoveAt(0);
          break;
      }
      // SortDataGrid adds the rows; without a row there is nothing to edit, so the Edit button
      // follows the row count.
      this.SortDataGrid(sortlist);
      if (this.dtgList.Rows.Count == 0)
        this.btnEdit.Enabled = false;
      else
        this.btnEdit.Enabled = true;
    }

    /// <summary>
    /// Collects one row per multi-speed fan of the given function on the active central unit's
    /// output interfaces, with or without room and icon columns.
    /// </summary>
    private List<SortItem> FillMultiSpeedFanDataGrid(Functions functions, bool showIconRoom, bool ShowCentrale, CentralUnit centralUnit)
    {
      List<SortItem> sortlist = new List<SortItem>();
      // Every output interface in the table is visited; those of other central units are skipped
      // below.
      foreach (OutputInterface outputInterface in WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values)
      {
          if (outputInterface.mFans.Count < 0)
          {
              continue;
          }
        if (outputInterface.Address.CentralUnit != centralUnit.Nr) 
            continue;
        foreach (KeyValuePair<int, TTMultiSpeedFanBase> keyValuePair in outputInterface.mFans)
        {
          // Leaves the fan loop of this interface at the first fan belonging to another function,
          // so no later fan of that interface is listed.
          if (keyValuePair.Value.mAdres.mFnc != (int) functions) break;
	        // The abbreviation is followed directly by the fan key with no space, unlike the other
	        // lists.
	        String fncShortname = new ShortNames().FncShort[(int) functions];
				    if (ShowCentrale)
					    fncShortname += CentralUnit.GetCentralUnitName(centralUnit.Nr) + " " + keyValuePair.Key.ToString();
				    else
					    fncShortname += keyValuePair.Key.ToString();

				    CmbObject name = new CmbObject(keyValuePair.Key, keyValuePair.Value.Name);
          // SetupDataGrid runs once per fan; when no fan matches, the layout from the previous
          // list stays in place.
          if (showIconRoom)
          {
            this.SetupDataGrid(4);
            CmbObject room = new CmbObject(keyValuePair.Value.Room, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetRoomName(keyValuePair.Value.Room));
            CmbObject icon = new CmbObject(keyValuePair.Value.Icon, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetIconName(keyValuePair.Value.Icon));
	          sortlist.Add(new SortItem(fncShortname, room, icon, name));
          }
          else
          {
            this.SetupDataGrid(2);
	          sortlist.Add(new SortItem(fncShortname, name));
          }
        }
      }
      return sortlist;
    }

    /// <summary>
    /// Adds a row for each channel from startIndex up to mInpCount - 1 that has a button; channels
    /// without a button are skipped.
    /// </summary>
    private void AddButtonsAsDigInput(InputInterface inputInterface, int startIndex, List<SortItem> sortlist, bool showCentrale, int key)
    {
      // Channel numbers shown are InpStart plus the channel index, so they count across the
      // central unit.
      for (int index = startIndex; index < ((Interface) inputInterface).mInpCount; ++index)
      {
        TTButton button = inputInterface.GetButtonForKey(index);
        if (button != null)
        {
          string shortname = "";
            if (showCentrale)
                shortname = CentralUnit.GetCentralUnitName(FrmMain.ActiveCentrale.Nr) + " ";
            shortname += "INP " + (((Interface) inputInterface).InpStart + index).ToString();
          // Packs the interface key and channel into one row key, 16 * key + index: key 40 and
          // channel 3 give 643. StartEdit, GetOutputLd and RowComparer unpack it with % 16 and /
          // 16, which is exact only while the index stays below 16.
          CmbObject isLinked = new CmbObject(16*key+index, button.GetInfo(((Interface) inputInterface).InpStart + index));
          sortlist.Add(new SortItem(shortname, isLinked));
        }
      }
    }
    /// <summary>
    /// Refills the grid and selects the row whose name key equals key, used after a copy to show
    /// the new item.
    /// </summary>
    internal void FillDataGrid(int key)
    {
        FillDataGrid();
        // Rows before the match are deselected; with no match every row ends up deselected.
        for (int pos = 0; pos < dtgList.Rows.Count; pos++)
        {
            dtgList.Rows[pos].Selected = false;
            if (((CmbObject)dtgList.Rows[pos].Cells["name"].Value).Index == key)
            {
                dtgList.Rows[pos].Selected = true;
                // A match beyond row 10 is scrolled to five rows from the top: a match at row 14
                // makes row 9 the first shown row.
                if (pos > 10)
                    dtgList.FirstDisplayedScrollingRowIndex = pos - 5;
                else
                    dtgList.FirstDisplayedScrollingRowIndex = 0;
                return;
            }
        }
    }

    /// <summary>
    /// Adds the collected rows in the cell order of the current layout, sorts them with RowComparer
    /// and marks the header of the sort column.
    /// </summary>
    private void SortDataGrid(List<SortItem> sortlist)
    {
      int index = 0;
      // Without a selected combo entry SelectedItem throws, and index falls back to 0, which takes
      // the default two-value layout.
      try
      {
			  index = this.cmbList.SelectedItem.Index;
      }
      catch (Exception)
      {
        index = 0;
      }
      // The keys listed here are the lists that FillDataGrid sets up with four columns. Their
      // values must be added in the same order as SetupDataGrid named the room and icon columns.
      switch (index)
      {
        case 5:
        case 6:
        case 8:
        case 9:
        case 10:
        case 15:
        case 19:
        case 25:
        case 40:
        case 41:
        case 42:
        case 118:
        case 208:
        case 209:
        case 210:
        case 217:
        case 219:
        case 220:
          // With sortorder 2 the icon column comes second, matching SetupDataGrid, so the icon
          // value goes before the room value.
          if (ClsGlb.sortorder == 2)
          {
        	  foreach (SortItem current in sortlist)
        	  {
        		  this.dtgList.Rows.Add(new Object[]{
        				  current.ShortName, current.mIcon, current.mRoom, current.mName});
        	  }
          }
          else
          {
        	  foreach (SortItem current in sortlist)
        	  {
        		  this.dtgList.Rows.Add(new Object[]{
        				  current.ShortName, current.mRoom, current.mIcon, current.mName});
        	  }
          }
          break;
        // Rooms add a third value; FillDataGridRooms stores the room section name in the icon
        // slot, so it lands in Column3, named "room". Column3 exists even when hidden, so the
        // two-column room layout also accepts this value.
        case 101:
          foreach (SortItem current in sortlist)
          {
              int newrownr = this.dtgList.Rows.Add(new Object[]{current.ShortName, current.mName, current.mIcon});
          }
          break;
		// Room sections and all other two-column lists add only the short name and the name.
		case 152:
		  default:
		      foreach (SortItem current in sortlist)
		      {
		          int newrownr = this.dtgList.Rows.Add(new Object[] { current.ShortName, current.mName });
		      }
		      break;
      }
      this.dtgList.ScrollBars = ScrollBars.None;
      this.dtgList.ScrollBars = ScrollBars.Vertical;
      // Chooses the header that gets the sort mark: number by default, room or icon only when
      // Column3 is visible, name for sortorder 3.
      int columnIndex = 0;
      columnIndex = this.dtgList.Columns.IndexOf(this.dtgList.Columns["number"]);
      switch (ClsGlb.sortorder)
      {
        case 1:
          if (this.dtgList.Columns[2].Visible)
          {
            columnIndex = this.dtgList.Columns.IndexOf(this.dtgList.Columns["room"]);
            break;
          }
          break;
        case 2:
          if (this.dtgList.Columns[2].Visible)
          {
            columnIndex = this.dtgList.Columns.IndexOf(this.dtgList.Columns["icon"]);
            break;
          }
          break;
        case 3:
          columnIndex = this.dtgList.Columns.IndexOf(this.dtgList.Columns["name"]);
          break;
      }
      // The comparer reads ClsGlb.sortorder itself; the header glyph below only marks the column
      // and does not change the order.
      this.dtgList.Sort((IComparer) new RowComparer(this.dtgList.Columns[2].Visible, index, this));
      for (int i = 0; i < this.dtgList.Columns.Count; ++i)
      {
        if (i == columnIndex)
          this.dtgList.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.Descending;
        else
          this.dtgList.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
      }
    }

    /// <summary>
    /// Switches the grid to the list just selected in the combo: updates mKind, hides the test
    /// panel, sets the group caption, rebuilds the level choices and refills the grid.
    /// </summary>
    private void cmbList_SelectedIndexChanged(object sender, EventArgs e)
    {
        // SelectedItem is read without a null check; this handler runs after FillList or the user
        // has selected an entry.
        mKind = cmbList.SelectedItem.Index;
        // The previous row's live state does not apply to the new list, so the panel is hidden
        // until a new report arrives.
        SetTestOnlineOptions( false, 0, 0);
        switch (mKind)
        {
            case 207: grbInterfaces.Text = Rsm.GetString("SELECT_OINT"); break;
            case 208: grbInterfaces.Text = Rsm.GetString("SELECT_RELAYS_LIST"); break;
            case 209: grbInterfaces.Text = Rsm.GetString("SELECT_DIM_LIST"); break;
            case 210: grbInterfaces.Text = Rsm.GetString("SELECT_MOT_LIST"); break;
            case 211: grbInterfaces.Text = Rsm.GetString("SELECT_IINT_LIST"); break;
            case 214: grbInterfaces.Text = Rsm.GetString("SELECT_INP_LIST"); break;
            case 213: grbInterfaces.Text = Rsm.GetString("SELECT_SENS_LIST"); break;
            case 212: grbInterfaces.Text = Rsm.GetString("SELECT_AUD_LIST"); break;
            case 218: grbInterfaces.Text = Rsm.GetString("SELECT_CAMERA"); break;
            case 219: grbInterfaces.Text = Rsm.GetString("SELECT_CEILINGFAN_LIST"); break;
            case 222: grbInterfaces.Text = Rsm.GetString("SELECT_FAN_COIL_LIST"); break;
            // Room and room-section entries also change mIndex, so New, Edit and Delete then work
            // on rooms or room sections.
            case 101: grbInterfaces.Text = Rsm.GetString("SELECT_ROOM"); mIndex =101; break;
            case 152: grbInterfaces.Text = Rsm.GetString("SELECT_ROOMSECTION"); mIndex = 152; break;

	        case 215: break;
	        case 216: break;
	        case 217: break;
	        case 220: break;
	        case 221: break;
        }
        // Level choices depend on the list key, and are rebuilt before FillDataGrid because
        // filling the grid can raise SelectionChanged and start a new test request.
        FilldudLevel(); 
        FillDataGrid();
        // Without rows there is nothing to delete; the button is not enabled again here, which is
        // left to SelectionChanged.
        if (dtgList.Rows.Count == 0) btnDelete.Enabled = false;
    }

    /// <summary>
    /// Opens the editor for the selected row. With full-row selection and MultiSelect false the
    /// double-clicked row is the selected row.
    /// </summary>
    private void dtgList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // Header double clicks arrive with row index -1 and are ignored; the header handlers deal
      // with sorting.
      if (e.RowIndex < 0)
        return;
      int rowindex = this.dtgList.SelectedRows[0].Index;
      this.StartEdit(rowindex);
    }

    private void dtgList_SelectionChanged(object sender, EventArgs e)
    {
      // mFnc and mLd are read by the UpdateTestOnline thread started below, so they are written
      // before it starts. mFnc -1 means no row is selected and makes that thread hide the test
      // panel. Mono raises this from Rows.Add before the new row has its values; such a row is
      // left alone.
      if (this.dtgList.SelectedRows.Count > 0 && this.dtgList.SelectedRows[0].Cells["name"].Value == null) return;
      mFnc = this.cmbList.SelectedItem.Index;
      if (this.dtgList.SelectedRows.Count > 0)
        mLd = ((CmbObject) this.dtgList.SelectedRows[0].Cells["name"].Value).Index;
      else
        mFnc = -1;
      // The panel stays hidden until the worker's request results in a matching report in
      // UpdateGUI.
      this.grbTestOnline.Visible = false;
      // Each selection change starts a separate worker so that the port calls in UpdateTestOnline
      // do not block the UI thread.
      Thread task = new Thread(UpdateTestOnline);
      task.Name = "Update test online thread";
      task.Start();
      try
      {
        // Delete and Copy are disabled without a selection; otherwise the category and item kind
        // decide which of them apply.
        if (this.dtgList.SelectedCells == null || this.dtgList.SelectedCells.Count == 0)
        {
          this.btnDelete.Enabled = false;
          this.btnCopie.Enabled = false;
        }
        else
        {
          // The key is taken from the second selected cell, which is the name cell in the
          // two-column layouts; a selection with fewer cells throws ArgumentOutOfRangeException,
          // caught below.
          DataGridViewCell cell = this.dtgList.SelectedCells[1];
          int key = ((CmbObject) cell.Value).Index;
          // Categories not listed below, such as 205, fall to the default branch and disable both
          // buttons.
          switch (this.mIndex)
          {
            case 203:
              // Only the interface list (211) allows delete or copy; channel, sensor and audio
              // zone rows go to the else branch and disable both.
              if (this.cmbList.SelectedItem.Index == 211)
              {
                // The interface kind decides: kind 261 disables Copy and enables Delete, New and
                // Edit; the first group disables both buttons; the next two groups allow Delete
                // only; any other kind allows both.
                int kind =((Interface)prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[key]).GetKind();
                switch (kind)
                {
                  case 261:
                    this.btnCopie.Enabled = false;
                    this.btnDelete.Enabled = true;
                    this.btnNew.Enabled = true;
                    this.btnEdit.Enabled = true;
                    break;
                  case 1:
                  case 17:
                  case 18:
                  case 19:
				  case 20:
				  case 21:
				  case 55:
				  case 56:
                  case 57:
				  case 58:
                    this.btnDelete.Enabled = false;
                    this.btnCopie.Enabled = false;
                    break;
                  case 23:
                  case 28:
                  case 31:
	              case 39:
				  case 41:
				  case 44:
                    this.btnDelete.Enabled = true;
                    this.btnCopie.Enabled = false;
                    break;
                  case 11:
                  case 12:
                  case 14:
		          case 15:
				  case 22:
				  case 27:
				  case 36:
				  case 37:
                  case 40:
				  case 42:
				  case 45:
				  case 46:
				  case 49:
                  case 59:
                  case 60:
                  case 207:
            		  case 240:
                  case 241:
        	          case 246:
                  case 247:
            		  case 256:
                  case 258:
                    this.btnDelete.Enabled = true;
                    this.btnCopie.Enabled = false;
                    break;
                  default:
                    this.btnDelete.Enabled = true;
                    this.btnCopie.Enabled = true;
                    break;
                }
              }
              else
              {
                this.btnDelete.Enabled = false;
                this.btnCopie.Enabled = false;
                break;
              }
              break;
            // Only the output interface list (207) allows deleting; relay, dimmer, motor and fan
            // rows disable both buttons. Output interfaces are never copyable from here, and the
            // kinds listed below cannot be deleted either.
            case 204:
              if (this.cmbList.SelectedItem.Index == 207)
              {
                switch (((Interface)prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[key]).GetKind())
                {
                  case 101:
			  	case 102:
			  	case 103:
			  	case 104:
				  case 105:
				  case 106:
				  case 252:
                    this.btnDelete.Enabled = false;
                    this.btnCopie.Enabled = false;
                    break;
                  default:
                    this.btnDelete.Enabled = true;
                    this.btnCopie.Enabled = false;
                    break;
                }
              }
              else
              {
                this.btnDelete.Enabled = false;
                this.btnCopie.Enabled = false;
                break;
              }
              break;
            // Rooms and room sections can be deleted but not copied; cameras can be both.
            case 101:
		  	case 152:
			  this.btnDelete.Enabled = true;
			  this.btnCopie.Enabled = false;
			  break;
		   case 218:
			  this.btnDelete.Enabled = true;
			  this.btnCopie.Enabled = true;
			  break;
            case 206:
			  // All function keys FillList adds for category 206 are below 256, so the byte cast
			  // leaves them unchanged before the switch on Functions.
			  int index = (int)((byte)cmbList.SelectedItem.Index);
			  switch ((Functions)index)
			  {
			      case Functions.CEILINGFAN:
			      case Functions.FAN_COIL:
			          var activeDoipCentralUnit = FrmMain.ActiveCentrale;
			          bool canEdit = true;
			          // A fan that an output interface still provides cannot be deleted or copied
			          // from here; the interface owns it.
			          if (WorkspaceContext.Current.DoipTableManager.DoipTable.GetInterfaceFromMultiSpeedFan(mLd, (Functions) index) != null)
			              canEdit = false;
			          btnDelete.Enabled = canEdit;
			          btnCopie.Enabled = canEdit;
			          break;
			      case Functions.CLC:
			          btnCopie.Enabled = false;
			          btnDelete.Enabled = true;
			          break;
                  // A motion detector is deletable and copyable only when it has no interface
                  // address, or when that address has no input interface in the table.
                  case Functions.MOTION:
                      canEdit = false;
                      var motionDetector = (TTMotionDetector) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.TryGetDevice(0, (byte) Functions.MOTION, mLd);
			          if (motionDetector.InterfaceAddress == null || prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetInputInterface(motionDetector.InterfaceAddress) == null)
			              canEdit = true;
			          btnDelete.Enabled = canEdit;
			          btnCopie.Enabled = canEdit;
			          break;
			      default:
			          btnDelete.Enabled = true;
			          btnCopie.Enabled = true;
			          break;
			  }
              break;
            default:
                btnDelete.Enabled = false;
                btnCopie.Enabled = false;
                break;
          }
        }
      } catch (ArgumentOutOfRangeException eOutOfRange)
      {
          // Raised when the selection has fewer cells than the key lookup needs; both buttons are
          // disabled.
          btnDelete.Enabled = false;
          btnCopie.Enabled = false;
      }
    }

    private void dtgList_KeyPress(object sender, KeyPressEventArgs e)
    {
      char keyChar = e.KeyChar;
      if (keyChar != 13)
        return;
      // Only Enter (char 13) opens the editor. It opens the row that was selected when Enter went
      // down, before the grid moved the selection.
      int rowindex = this.mEnterRow;
      if (rowindex < 0)
        return;
      this.StartEdit(rowindex);
    }

    /// <summary>
    /// Records the selected row when Enter goes down, for dtgList_KeyPress to use after the grid
    /// has moved the selection.
    /// </summary>
    private void dtgList_EnterKeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Enter)
        return;
      // -1 when nothing is selected, which dtgList_KeyPress then ignores.
      this.mEnterRow = this.dtgList.SelectedRows.Count > 0 ? this.dtgList.SelectedRows[0].Index : -1;
    }

    private void dtgList_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
    }

    private void dtgList_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      this.UpdateSortOrder(e.ColumnIndex);
    }

    /// <summary>
    /// Maps the clicked column to ClsGlb.sortorder, re-sorts the rows and moves the header mark to
    /// that column.
    /// </summary>
    private void UpdateSortOrder(int columnIndex)
    {
      string columnName = this.dtgList.Columns[columnIndex].Name;
      // Column names, not positions, decide the mode: "name" 3, "icon" 2, "room" 1, anything else
      // (the "number" column) 0. The value is shared through ClsGlb and also sets the column order
      // of later four-column layouts.
      switch (columnName)
      {
	    case "name":
		    ClsGlb.sortorder = 3;
		    break;
	    case "icon":
		    ClsGlb.sortorder = 2;
		    break;
	    case "room":
		    ClsGlb.sortorder = 1;
		    break;
	    default:
		    ClsGlb.sortorder = 0;
		    break;
      }
      // Without a selected combo entry the key stays 0, so the comparer does not unpack input
      // channel keys.
      int index = 0;
      try
      {
        index = this.cmbList.SelectedItem.Index;
      }
      catch (Exception)
      {
      }
      Console.WriteLine("SortStart " + DateTime.Now.ToShortTimeString());
      // RowComparer falls back to number order when the room and icon columns are hidden, even if
      // room or icon was clicked.
      this.dtgList.Sort((IComparer) new RowComparer(this.dtgList.Columns[2].Visible, index, this));
      Console.WriteLine("SortStart " + DateTime.Now.ToShortTimeString());
      for (int ii = 0; ii < this.dtgList.Columns.Count; ++ii)
      {
        if (ii == columnIndex)
          this.dtgList.Columns[ii].HeaderCell.SortGlyphDirection = SortOrder.Descending;
        else
          this.dtgList.Columns[ii].HeaderCell.SortGlyphDirection = SortOrder.None;
      }
    }

    /// <summary>
    /// Form-level shortcuts; KeyPreview is on, so these keys arrive here even while the grid has
    /// focus.
    /// </summary>
    private void FormList_KeyDown(object sender, KeyEventArgs e)
    {
      // Alt+S moves the sort to the column after the one carrying the sort mark, wrapping to
      // column 0 at the end or at a hidden column. In the four-column layout a mark on column 3
      // gives 4, which is past the end, so sorting returns to the number column.
      if (e.KeyCode == Keys.S && e.Alt == true)
      {
        int columnIndex = 0;
        // Without a marked column the sort goes to column 0.
        foreach (DataGridViewColumn column in this.dtgList.Columns)
        {
          if (column.HeaderCell.SortGlyphDirection == SortOrder.Descending)
          {
            columnIndex = column.Index + 1;
            if (columnIndex >= this.dtgList.Columns.Count || !this.dtgList.Columns[columnIndex].Visible)
              columnIndex = 0;
            break;
          }
        }
        this.UpdateSortOrder(columnIndex);
        e.Handled = true;
      } else
      {
          // Delete acts only when the Delete button is enabled, so the same rules from
          // SelectionChanged apply.
          if (e.KeyCode == Keys.Delete)
          {
              if (btnDelete.Enabled)
              {
                  btnDelete_Click(null, null);
              }
          }
      }
    }

    /// <summary>
    /// Starts creation of a new item of the current category, usually by opening its editor with
    /// key -1; the editors receive this list as their parent.
    /// </summary>
    private void btnNew_Click(object sender, EventArgs e)
    {
      CentralUnit centralUnit = this.FrmMain.ActiveCentrale;
	    switch (this.mIndex)
	    {
		    case 203:
			    // The selection dialog returns the chosen interface kind, or -1 when cancelled.
			    int kind =
				    FrmMain.ShowFormSelectInterface(GetIInterfaceListGroup(), 631, false, Rsm.GetString("msbText1"));
                if (kind == -1) return;
                // The input editor may abandon creation by throwing
                // CancelInterfaceCreationException, which ends the action without a message.
                try
                {
                    FormInputDef frminputdef = new FormInputDef(kind, -1, this, centralUnit);
                    frminputdef.ShowDialog();
                }
			    catch (CancelInterfaceCreationException ex)
			    {
					// do nothing
			    }
			    break;
		    // Output interfaces are offered with the second flag set true, unlike input
		    // interfaces.
		    case 204:
				int interfaceKind = FrmMain.ShowFormSelectInterface(GetOInterfaceListGroup() , 631, true , Rsm.GetString("msbText2"));
				if (interfaceKind == -1) return;
				// latchAmounts holds the next latch values of the active central unit for the
				// chosen kind and relayList the kind's counts; indexes 0 to 2 are compared in
				// pairs.
				int[] latchAmounts = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextOLatch(interfaceKind, centralUnit.Nr);
			    int[] relayList = OutputInterface.GetTotalCounts(interfaceKind);
			    for (int i = 0; i < 3; i++)
			    {
				    // Creation is refused when the new kind has a count at index i and the next
				    // latch there is 501 or more. At index 0 the check is waived when
				    // latchAmounts[3] is above 0. For example a count of 4 at index 1 with
				    // latchAmounts[1] = 501 shows the message and stops.
				    if (relayList[i] > 0 && latchAmounts[i] >= 501)
				    {
					    if (!(i == 0 && latchAmounts[3] > 0))
					    {
						    MessageBox.Show(RsmOutp.GetString("msbText1"), "CYLADEX "+be.cyladex.prosoft.Classes.Resources.NamesRsm.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						    return;
					    }
				    }
			    }
		      FormOutputDef frmOutputDef = new FormOutputDef(interfaceKind, -1, this, centralUnit);
		      frmOutputDef.ShowDialog();
		      break;
		    case 206:
			    // The key of the selected function list decides which editor opens; keys without a
			    // branch open nothing.
			    int activeItemKey = this.cmbList.SelectedItem.Index;
				try
			    {
                    switch ((byte)activeItemKey)
				    {
                        case 27:
					        FormAstroClock astroClock = new FormAstroClock(-1, centralUnit.Nr, this);
					        // The astro clock form can end up disposed by its own constructor; it
					        // is then not shown.
					        if (astroClock.IsDisposed) break;
					        astroClock.ShowDialog();
				            break;
				        case 8:
				        case 9:
				        case (byte)Functions.STEP:
					        FormLMD lmdfrm = new FormLMD(-1, this, activeItemKey);
					        lmdfrm.ShowDialog();
					        break;
					    case (byte)Functions.MOTORGROUP:
							FormMotorGroup motorGroupFrm = new FormMotorGroup();
							motorGroupFrm.FrmList = this;
					        // Groups, tunable-white dimmers and CLC functions are created in the
					        // table before their editor opens, and the editor receives the new
					        // object instead of a key.
					        motorGroupFrm.MotorGroup = prosoft.WorkspaceContext.Current.DoipTableManager.CreateMotorGroup(centralUnit.Nr);
						    motorGroupFrm.ShowDialog();
						    break;
					    case (byte)Functions.TCDIMGROUP:
						    FormTWGroup twFrm = new FormTWGroup();
							twFrm.FrmList = this;
					        twFrm.TwGroup = prosoft.WorkspaceContext.Current.DoipTableManager.CreateTwGroup(centralUnit.Nr);
						    twFrm.ShowDialog();
						    break;
				        case (byte)Functions.TCDIMMER:
                            FormTunableWhite tcFrm = new FormTunableWhite(this)
					                                         {
                                                                 BasicTcDimmer = prosoft.WorkspaceContext.Current.DoipTableManager.CreateBasicTcDimmer(centralUnit.Nr)
					                                         };
				            tcFrm.ShowDialog();
				            break;
					    case (byte)Functions.RGBGROUP:
							FormRgbGroup rgbGroupfrm = new FormRgbGroup();
							rgbGroupfrm.FrmList = this;
					        rgbGroupfrm.RgbDimmerGroup = prosoft.WorkspaceContext.Current.DoipTableManager.createRgbGroup(centralUnit.Nr);
						    rgbGroupfrm.ShowDialog();
						    break;
					    case (byte)Functions.RGBDIMMER:
						    FormRGB rgbfrm = new FormRGB(-1, this);
						    rgbfrm.ShowDialog();
						    break;
					    case (byte)Functions.MOTOR:
						    FormMotors mtrfrm = new FormMotors(-1, this);
						    mtrfrm.ShowDialog();
						    break;
					    case (byte)Functions.CALCULATION:
						    FormCalculation clcfrm = new FormCalculation(-1, this);
						    clcfrm.ShowDialog();
						    break;
					    case (byte)Functions.CLC:
						    FormCLC clcfrm2 = new FormCLC(this)
						                          {
                                                      TTCLCFunction = prosoft.WorkspaceContext.Current.DoipTableManager.CreateCLCFunction(centralUnit.Nr)
						                          };
						    clcfrm2.ShowDialog();
						    break;
					    case (byte)Functions.PROCESS:
					    case (byte)Functions.IFELSE:
					    case (byte)Functions.TIMED:
					    case (byte)Functions.FANCONTROL:
						case (byte)Functions.TRANS:
						case (byte)Functions.MOTION:
							// These functions share one editor, told by activeItemKey which
							// function it edits.
							FormTwoFnc oneboolfrm = new FormTwoFnc(-1, this, activeItemKey);
						    oneboolfrm.ShowDialog();
						    break;
					    case 15:
						    FormFlag flgfrm = new FormFlag(-1, this);
						    flgfrm.ShowDialog();
						    break;
					    case (byte)Functions.MESSAGE:
						    FormMessage msgfrm = new FormMessage(-1, this);
						    msgfrm.ShowDialog();
						    break;
					    case (byte)Functions.GENERALMOOD:
						    FormGMD gmdfrm = new FormGMD(-1, this);
						    gmdfrm.ShowDialog();
						    break;
					    case (byte)Functions.CONDITION:
						    FormCondition condfrm = new FormCondition(-1, this);
						    condfrm.ShowDialog();
						    break;
					    case (byte)Functions.VENTILATION:
                            var venfrm = new FormVentilation(-1, this);
						    venfrm.ShowDialog();
						    break;
				    }
			    } catch(Exception ex)
			    {
				    // Any failure while creating or showing a function editor is reported in a
				    // message box instead of leaving the list.
				    MessageBox.Show(ex.Message, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			    }
				break;
		    // Cameras, rooms and room sections are opened with key -1 in their editors, the same
		    // convention as the function forms.
		    case 218:
				try {
					FormIPCamera ipCamera = new FormIPCamera(this, -1);
					ipCamera.ShowDialog();
				}
				 catch(Exception ex)
			    {
					TTMessageBox.Show(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			    }
				break;
            case 101:
                try
                {
                    FormRoom formRoom = new FormRoom(this, FrmMain.ShortNames, Rsm, RsmPS, -1);
                    formRoom.ShowDialog();
                }
			    catch(Exception ex)
			    {
				    MessageBox.Show(ex.Message, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			    }
			    break;
		    case 152:
                try
                {
                    FormRoomGroup formRoomGroup = new FormRoomGroup(this, FrmMain.ShortNames, Rsm, RsmPS, -1);
                    formRoomGroup.ShowDialog();
                }
			    catch(Exception ex)
			    {
				    MessageBox.Show(ex.Message, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			    }
			    break;
	    }
    }

    /// <summary>
    /// Builds the output interface choices for the selection dialog: groups of kind numbers with
    /// catalogue text, the last group passing false as its first argument.
    /// </summary>
    private List<InterfaceGroup> GetOInterfaceListGroup()
    {
      List<InterfaceGroup> interfaceGroups = new List<InterfaceGroup>();
      InterfaceGroup interfaceGroup1 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_Relay"));
      interfaceGroup1.AddData(159, "TDS13504: " + RsmCatalog.GetString("TDS13504"));
      interfaceGroup1.AddData(152, "TDS13510: " + RsmCatalog.GetString("TDS13510"));
      interfaceGroup1.AddData(154, "TDS13512: " + RsmCatalog.GetString("TDS13512"));
      interfaceGroups.Add(interfaceGroup1);
      InterfaceGroup interfaceGroup2 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_Dimmer"));
		// The direct dimmer entry (kind 252) is offered only when the table allows one more on the
		// active central unit.
		if (prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.AddDirectDimmerInterfacePossible(FrmMain.ActiveCentrale))
				interfaceGroup2.AddData(252, RsmCatalog.GetString("MICROS_D"));
	    interfaceGroup2.AddData(204, "TDS13609: " + RsmCatalog.GetString("TDS13609"));
	    interfaceGroup2.AddData(259, "TDS13611: " + RsmCatalog.GetString("TDS13611"));
		interfaceGroup2.AddData(239, "TDS13621: " + RsmCatalog.GetString("TDS13621"));
	    interfaceGroup2.AddData(157, "TDS13632: " + RsmCatalog.GetString("TDS13632"));
      interfaceGroup2.AddData(155, "TDS13634: " + RsmCatalog.GetString("TDS13634"));
      interfaceGroup2.AddData(158, "TDS13642: " + RsmCatalog.GetString("TDS13642"));
      interfaceGroup2.AddData(156, "TDS13644: " + RsmCatalog.GetString("TDS13644"));
      interfaceGroups.Add(interfaceGroup2);
      InterfaceGroup interfaceGroup3 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_Motor"));
      interfaceGroup3.AddData(202, "TDS13525: " + RsmCatalog.GetString("TDS13525"));
      interfaceGroup3.AddData(206, "TDS13526: " + RsmCatalog.GetString("TDS13526"));
      interfaceGroups.Add(interfaceGroup3);
      InterfaceGroup interfaceGroup4 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_Fan"));
      interfaceGroup4.AddData(203, "TDS13522: " + RsmCatalog.GetString("TDS13522"));
      interfaceGroup4.AddData(205, "TDS13530: " + RsmCatalog.GetString("TDS13530"));
      interfaceGroups.Add(interfaceGroup4);
      InterfaceGroup interfaceGroup5 = new InterfaceGroup(false, RsmCategories.GetString("InterfaceCategory_DiscontinuedOutput"));
      interfaceGroup5.AddData(250, "TDS13610: " + RsmCatalog.GetString("TDS13610"));
      interfaceGroup5.AddData(242, "TDS13620: " + RsmCatalog.GetString("TDS13620"));
      interfaceGroup5.AddData(151, "TDS13500: " + RsmCatalog.GetString("TDS13500"));
      interfaceGroup5.AddData(248, "TDS13501: " + RsmCatalog.GetString("TDS13501"));
      interfaceGroup5.AddData(243, "TDS13502: " + RsmCatalog.GetString("TDS13502"));
      interfaceGroup5.AddData(201, "TDS13524: " + RsmCatalog.GetString("TDS13524"));
      interfaceGroup5.AddData(253, "TDS13603: " + RsmCatalog.GetString("TDS13603"));
      interfaceGroup5.AddData(251, "TDS13608: " + RsmCatalog.GetString("TDS13608"));
      interfaceGroups.Add(interfaceGroup5); 
      return interfaceGroups;
    }
	  /// <summary>
	  /// Builds the input interface choices for the selection dialog, grouped like the output list;
	  /// the AV group comes from ProsoftClass.
	  /// </summary>
	  private List<InterfaceGroup> GetIInterfaceListGroup()
	  {
		  List<InterfaceGroup> interfaceGroups = new List<InterfaceGroup>();
		  InterfaceGroup interfaceGroup1 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_TouchPanels"));
		  interfaceGroup1.AddData(61, "TDS12019: " + RsmCatalog.GetString("TDS12019"));
		  interfaceGroup1.AddData(50, "TDS12020: " + RsmCatalog.GetString("TDS12020"));
		  interfaceGroup1.AddData(47, "TDS12021: " + RsmCatalog.GetString("TDS12021"));
		  interfaceGroup1.AddData(48, "TDS12022: " + RsmCatalog.GetString("TDS12022"));
		  interfaceGroup1.AddData(53, "TDS12024: " + RsmCatalog.GetString("TDS12024"));
		  interfaceGroup1.AddData(52, "TDS12025: " + RsmCatalog.GetString("TDS12025"));
		  interfaceGroup1.AddData(54, "TDS12026: " + RsmCatalog.GetString("TDS12026"));
		  interfaceGroup1.AddData(81, "TDS12027: " + RsmCatalog.GetString("TDS12027"));
		  interfaceGroup1.AddData(82, "TDS12028: " + RsmCatalog.GetString("TDS12028"));
		  interfaceGroup1.AddData(62, "TDS12032: " + RsmCatalog.GetString("TDS12032"));
		  interfaceGroup1.AddData(51, "TDS12064: " + RsmCatalog.GetString("TDS12064"));
		  interfaceGroup1.AddData(260, "TDS12070: " + RsmCatalog.GetString("TDS12070"));
		  interfaceGroups.Add(interfaceGroup1);
		  InterfaceGroup interfaceGroup2 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_DigitalInput"));
		  interfaceGroup2.AddData(63,"TDS12117: " + RsmCatalog.GetString("TDS12117"));
		  // Kinds 220 and 221 are offered only when their interface definition is active in the
		  // TDS interface service.
		  if (prosoft.WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition(220).IsActive)
			  interfaceGroup2.AddData(220, "TDS12134: " + RsmCatalog.GetString("TDS12134"));
		  if (prosoft.WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition(221).IsActive)
			  interfaceGroup2.AddData(221, "TDS12135: " + RsmCatalog.GetString("TDS12135"));
		  interfaceGroups.Add(interfaceGroup2);
		  InterfaceGroup interfaceGroup3 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_AnalogInput"));
		  interfaceGroup3.AddData(64, "TDS12150: " + RsmCatalog.GetString("TDS12150"));
		  interfaceGroup3.AddData(207, "TDS12301: " + RsmCatalog.GetString("TDS12301"));
		  interfaceGroup3.AddData(258, "TDS12311: " + RsmCatalog.GetString("TDS12311"));
		  interfaceGroup3.AddData(246, "TDS12310: " + RsmCatalog.GetString("TDS12310"));
		  interfaceGroup3.AddData(241, "TDS14061: " + RsmCatalog.GetString("TDS14061"));
		  interfaceGroup3.AddData(59, "TDS14065: " + RsmCatalog.GetString("TDS14065HVAC"));
		  interfaceGroup3.AddData(256, "TDS15200: " + RsmCatalog.GetString("TDS15200"));
		  interfaceGroups.Add(interfaceGroup3);
		  interfaceGroups.Add(ProsoftClass.GetAVInterfaceGroup(RsmCategories, RsmCatalog));
		  InterfaceGroup interfaceGroup6 = new InterfaceGroup(true, RsmCategories.GetString("InterfaceCategory_Other"));
		  interfaceGroup6.AddData(35,"TDS12142: " + RsmCatalog.GetString("TDS12142"));
		  interfaceGroup6.AddData(264, "TDS12340: " + RsmCatalog.GetString("TDS12340"));
		  interfaceGroups.Add(interfaceGroup6);
			
		  // Like the discontinued output group, this group passes false as its first argument.
		  InterfaceGroup interfaceGroup61 = new InterfaceGroup(false, RsmCategories.GetString("InterfaceCategory_DiscontinuedInput"));
		  interfaceGroup61.AddData(38, "TDS12001: " + RsmCatalog.GetString("TDS12001"));
          interfaceGroup61.AddData(16, "TDS12005: " + RsmCatalog.GetString("TDS12005"));
          interfaceGroup61.AddData(6, "TDS12006: " + RsmCatalog.GetString("TDS12006"));
          interfaceGroup61.AddData(8, "TDS12008: " + RsmCatalog.GetString("TDS12008"));
		  interfaceGroup61.AddData(43, "TDS12015: " + RsmCatalog.GetString("TDS12015"));
		  interfaceGroup61.AddData(5, "TDS12016: " + RsmCatalog.GetString("TDS12016"));
          interfaceGroup61.AddData(26, "TDS12017: " + RsmCatalog.GetString("TDS12017"));
		  interfaceGroup61.AddData(32, "TDS12061: " + RsmCatalog.GetString("TDS12061"));
		  interfaceGroup61.AddData(29, "TDS12110: " + RsmCatalog.GetString("TDS12110"));
		  interfaceGroup61.AddData(30, "TDS12116: " + RsmCatalog.GetString("TDS12116"));
		  interfaceGroup61.AddData(9, "TDS12118: " + RsmCatalog.GetString("TDS12118"));
		  interfaceGroup61.AddData(244, "TDS12124: " + RsmCatalog.GetString("TDS12124"));
		  interfaceGroup61.AddData(245, "TDS12125: " + RsmCatalog.GetString("TDS12125"));
		  interfaceGroup61.AddData(34, "TDS12127: " + RsmCatalog.GetString("TDS12127"));
		  interfaceGroup61.AddData(10, "TDS12128: " + RsmCatalog.GetString("TDS12128"));
		  interfaceGroup61.AddData(25, "TDS12140: " + RsmCatalog.GetString("TDS12140"));
		  interfaceGroup61.AddData(12, "TDS12304: " + RsmCatalog.GetString("TDS12304"));
		  interfaceGroup61.AddData(11, "TDS12308: " + RsmCatalog.GetString("TDS12308"));
		  interfaceGroup61.AddData(247, "TDS12309: " + RsmCatalog.GetString("TDS12309"));
		  interfaceGroup61.AddData(13, "TDS14000: " + RsmCatalog.GetString("TDS14000"));
		  interfaceGroup61.AddData(14, "TDS14010: " + RsmCatalog.GetString("TDS14010"));
		  interfaceGroup61.AddData(24, "TDS14020: " + RsmCatalog.GetString("TDS14020"));
		  interfaceGroup61.AddData(22, "TDS14030: " + RsmCatalog.GetString("TDS14030A"));
		  interfaceGroup61.AddData(27, "TDS14035: " + RsmCatalog.GetString("TDS14035A"));
		  interfaceGroup61.AddData(40, "TDS14036: " + RsmCatalog.GetString("TDS14036A"));
		  interfaceGroup61.AddData(15, "TDS14040: " + RsmCatalog.GetString("TDS14040"));
		  interfaceGroup61.AddData(36, "TDS14041: " + RsmCatalog.GetString("TDS14041"));
		  interfaceGroup61.AddData(46, "TDS14042: " + RsmCatalog.GetString("TDS14042"));
		  interfaceGroup61.AddData(37, "TDS14045: " + RsmCatalog.GetString("TDS14045"));
		  interfaceGroup61.AddData(33, "TDS14050: " + RsmCatalog.GetString("TDS14050"));
		  interfaceGroup61.AddData(42, "TDS14060: " + RsmCatalog.GetString("TDS14060"));
		  interfaceGroups.Add(interfaceGroup61);
		  return interfaceGroups;
	  }

	  private void btnEdit_Click(object sender, EventArgs e)
    {
      // The handler edits the first selected row. Mono leaves CurrentRow null once FillDataGrid
      // has rebuilt the grid, so the selected row's index is passed.
      this.dtgList_CellDoubleClick(sender, new DataGridViewCellEventArgs(0, this.dtgList.SelectedRows[0].Index));
    }

    /// <summary>
    /// Copies the selected item within the table under a free address or key, refills the grid with
    /// the copy selected and marks the workspace unsaved.
    /// </summary>
    private void btnCopie_Click(object sender, EventArgs e)
    {
      // Layout is suspended while the table and grid change and resumed at the end of the method.
      this.SuspendLayout();
      // The source key is the Index of the selected row's name cell; SelectedRows[0] requires a
      // selected row.
      int index = ((CmbObject) this.dtgList.SelectedRows[0].Cells["name"].Value).Index;
      switch (this.mIndex)
      {
        case 218:
          // The new camera's Load is used as the target; the copy made from the source replaces
          // the created object and is stored under that Load.
          TTVideoDoorPhone video = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones[index];
          TTVideoDoorPhone newIPVideo = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.CreateIPCamera();
          newIPVideo = (TTVideoDoorPhone)video.CreateCopy(newIPVideo.Load);
          prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones.Add(newIPVideo.Load, newIPVideo);
          // The row to select is found by the hash of the copy's address, the value the camera
          // list uses as row key.
          this.FillDataGrid(newIPVideo.mAdres.GetHashCode());
          break;
        case 203:
          InputInterface inputInterface = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[index];
          bool canCopy = true;
          // For kind 260 the copy is refused with a message when the table already holds
          // GetMaxOpus() Opus interfaces.
          if ((int)inputInterface.Kind == 260)
          {
			  int opusIntNr = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values.OfType<OpusInterface<OpusTable.OpusTable>>().Count();
              if (opusIntNr >= prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetMaxOpus())
              {
                  MessageBox.Show(Rsm.GetString("msbText1"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                  break;
              }
          }
          // CreateAddress finds a free address on the source's central unit; null means none is
          // left and the copy is refused.
          BusAdres address = inputInterface.CreateAddress(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[inputInterface.Address.CentralUnit], prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable);
          if (address != null)
          {
            int hashCode = address.GetHashCode();
            // Some kinds occupy more than one consecutive interface key, and the whole block is
            // copied together.
            int blockSize = 1;
            switch ((int)inputInterface.Kind)
            {
              case 30:
              case 38:
              case 40:
              case 43:
                blockSize = 2;
                break;
              case 42:
                blockSize = inputInterface.Option;
                break;
              // Kinds 22 and 27 grow the block by each directly following key of kind 23 or 28, up
              // to four. Source K of kind 22 followed by K + 1 of kind 23, K + 2 of kind 28 and K
              // + 3 of another kind gives blockSize 3.
              case 22:
              case 27:
                for (int i = 1; i < 5; ++i)
                {
                  try
                  {
                    if ((int)prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[index + i].Kind == 23 || (int)prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[index + i].Kind == 28)
                      ++blockSize;
                    else
                      break;
                  }
                  catch (KeyNotFoundException ex)
                  {
                    // A missing following key ends the block.
                    break;
                  }
                }
                break;
            }
            // Every target key from hashCode to hashCode + blockSize - 1 must be free, otherwise
            // nothing is copied and the message below is shown.
            for (int offset = 0; offset < blockSize; ++offset)
            {
              if (!prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(hashCode + offset))
              {
                canCopy = false;
                break;
              }
            }
            if (canCopy)
            {
              // Copy i reads source key index + i and is stored under key hashCode + i at bus
              // address AutobusAddress + i. With blockSize 3 and hashCode H the copies land on keys H, H
              // + 1 and H + 2 at consecutive addresses.
              for (int i = 0; i < blockSize; ++i)
              {
                InputInterface interfaces = (InputInterface) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[index + i].CreateCopy(new BusAdres(address.CentralUnit, address.Autobus, address.AutobusAddress + (byte) i), prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable);
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Add(hashCode + i, interfaces);
              }
              this.FillDataGrid(hashCode);
            }
          }
          else
            canCopy = false;
          // msbText1 is shown both for a full Opus count and for a missing or occupied address.
          if (!canCopy)
        	  MessageBox.Show(Rsm.GetString("msbText1"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	      break;
        // Output interfaces are copied to the next free IO address, found by GetNextIOAdress; null
        // means none is left.
        case 204:
          OutputInterface outputInterface = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[index];
          canCopy = true;
          BusAdres nextIOadress = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextIOAdress(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[((Interface) outputInterface).Address.CentralUnit],true);
          if (nextIOadress != null)
          {
        	  CentralUnit central = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[nextIOadress.CentralUnit];
	        // With several central units the user is told which unit receives the copy, since the
	        // address may lie on another unit.
	        if (prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1)
				MessageBox.Show("Adding interface on central unit " + central.Name);
	        int hashCode = nextIOadress.GetHashCode();
            // Kinds 249 and 250 occupy two consecutive keys and 253 four, and all must be free
            // before anything is copied.
            int blockSize = 1;
            OutputInterface outputInterfaceToCopy = (OutputInterface)prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[index].Clone();
            switch ((int)outputInterfaceToCopy.Kind)
            {
              case 249:
              case 250:
                blockSize = 2;
                break;
              case 253:
                blockSize = 4;
                break;
            }
            // Copy i reads source key index + i and goes to key hashCode + i at bus address
            // AutobusAddress + i, like the input block copy.
            for (int i = 0; i < blockSize; ++i)
            {
              if (!prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(hashCode + i))
              {
                canCopy = false;
                break;
              }
            }
            if (canCopy)
            {
              for (int i = 0; i < blockSize; ++i)
              {
                OutputInterface interfaces = (OutputInterface) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[index + i].CreateCopy(new BusAdres(nextIOadress.CentralUnit, nextIOadress.Autobus, nextIOadress.AutobusAddress + (byte) i), prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable);
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Add(hashCode + i, interfaces);
              }
              this.FillDataGrid(hashCode);
            }
          }
          else
            canCopy = false;
          if (!canCopy)
            MessageBox.Show(Rsm.GetString("msbText2"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          break;
        // Copies the selected function of the current function list to the next free function
        // address of the active central unit.
        case 206:
          int fnc = this.cmbList.SelectedItem.Index;
          // -1 means no free function address is left. Every CreateCopy call below takes freeAddress as a
          // short.
          short freeAddress = (short) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(fnc, FrmMain.ActiveCentrale.Nr);
          int selectKey = freeAddress;
          if (freeAddress != -1)
          {
            switch (fnc)
            {
              // Local moods that are dimmable also update their dimmable group for the new
              // address.
              case 8:
                TTLocalMood ttLocalMood10 = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods[index];
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Add(freeAddress, (TTLocalMood) ttLocalMood10.CreateCopy(freeAddress));
                if (ttLocalMood10.Dimmable)
                {
                    prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.UpdateDimmableGroup(freeAddress);
                }
                break;
              case (byte)Functions.TCDIMMER:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers.Add(freeAddress, (TTCDimmerBase)(TTBasicTcDimmer)WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers[index].CreateCopy(freeAddress));
                break;
              case (byte)Functions.RGBDIMMER:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers.Add(freeAddress, (TTRGBDimmerBase)(TTRGBDimmer)WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers[index].CreateCopy(freeAddress));
                break;
              case (byte)Functions.RGBGROUP:
                TTRgbDimmerGroup groupb = (TTRgbDimmerGroup) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.rgbGroups[index].CreateCopy(freeAddress);
                  // Groups, motor functions and general moods are stored under the copy's hash
                  // code rather than freeAddress. For groups that hash is also the row selected
                  // afterwards.
                  prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.rgbGroups.Add(groupb.GetHashCode(), groupb);
                  selectKey = groupb.GetHashCode();
                break;
	          case (byte)Functions.TCDIMGROUP:
		        TTTCDimmerGroup twGroup = (TTTCDimmerGroup)WorkspaceContext.Current.DoipTableManager.DoipTable.twGroups[index].CreateCopy(freeAddress);
		        WorkspaceContext.Current.DoipTableManager.DoipTable.twGroups.Add(twGroup.GetHashCode(), twGroup);
		        selectKey = twGroup.GetHashCode();
		        break;
          case (byte)Functions.MOTORGROUP:
              TTMotorGroup groupa = (TTMotorGroup) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motorGroups[index].CreateCopy(freeAddress);
                  prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motorGroups.Add(groupa.GetHashCode(), groupa);
                  selectKey = groupa.GetHashCode();
                break;
              case 9:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Add(freeAddress, (TTLocalMood) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods[index].CreateCopy(freeAddress));
                break;
              case (byte)Functions.STEP:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Add(freeAddress, (TTLocalMood) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties[index].CreateCopy(freeAddress));
                break;
              case 7:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs.Add(freeAddress, (TTFanFnc) WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs[index].CreateCopy(freeAddress));
                break;
              case 22:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions.Add(freeAddress, (TTFanCoil) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions[index].CreateCopy(freeAddress));
                break;
              case 19:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs.Add(freeAddress, (TTVentilation) WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs[index].CreateCopy(freeAddress));
                break;
              case 4:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs.Add(freeAddress, (TTIfElseFnc) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs[index].CreateCopy(freeAddress));
                break;
              // Motor functions and general moods are stored under the copy's hash code, while
              // selectKey keeps freeAddress.
              case 6:
                TTMotorFnc ttMotorPfnc = (TTMotorFnc) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs[index].CreateCopy(freeAddress);
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs.Add(ttMotorPfnc.GetHashCode(), ttMotorPfnc);
                break;
              case 12:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors.Add(freeAddress, (TTMotionDetector) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors[index].CreateCopy(freeAddress));
                break;
              case 5:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs.Add(freeAddress, (TTTimedFnc) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs[index].CreateCopy(freeAddress));
                break;
              case 3:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs.Add(freeAddress, (TTProcesFnc)WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs[index].CreateCopy(freeAddress));
                break;
              case 23:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.calculations.Add(freeAddress, (TTCalculation)WorkspaceContext.Current.DoipTableManager.DoipTable.calculations[index].CreateCopy(freeAddress));
                break;
              case 11:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs.Add(freeAddress, (TTTransFnc) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs[index].CreateCopy(freeAddress));
                break;
              case 15:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Add(freeAddress, (TTFlag) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.flags[index].CreateCopy(freeAddress));
                break;
              case 54:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.messages.Add(freeAddress, (TTMessage) prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.messages[index].CreateCopy(freeAddress));
                break;
              case 10:
                TTGeneralMood ttGeneralMood = (TTGeneralMood) WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods[index].CreateCopy(freeAddress);
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Add(ttGeneralMood.GetHashCode(), ttGeneralMood);
                break;
              case 60:
                prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.conditions.Add(freeAddress, (TTCondition) WorkspaceContext.Current.DoipTableManager.DoipTable.conditions[index].CreateCopy(freeAddress));
                break;
            }
            // The grid is refilled in every case and the row whose key equals selectKey is
            // selected.
            this.FillDataGrid(selectKey);
          }
          else
            MessageBox.Show(Rsm.GetString("msbText3"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          break;
        case 205:
          break;
      }
      // Reached for every category, including a refused copy and category 205.
      this.FrmMain.SetSaved(false);
      this.ResumeLayout();
    }

    /// <summary>
    /// Deletes the selected item after confirmation, marks the workspace unsaved and refills the
    /// grid; a declined confirmation or refused delete returns before both.
    /// </summary>
    private void btnDelete_Click(object sender, EventArgs e)
    {
      // Without a selected cell there is nothing to delete; the Delete key can reach here through
      // FormList_KeyDown.
      if (this.dtgList.SelectedCells.Count == 0)
        return;
      // Column1 is always "number", so Columns[1] is Column2. It is named "name" in the two- and
      // three-column layouts; in the four-column layout the name sits in the fourth column and the
      // fourth selected cell is read.
      DataGridViewCell dataGridViewCell = this.dtgList.SelectedCells[1];
      if (this.dtgList.Columns[1].Name != "name")
        dataGridViewCell = this.dtgList.SelectedCells[3];
      int key = ((CmbObject) dataGridViewCell.Value).Index;
      switch (this.mIndex)
      {
        case 203:
          // CheckInterfaceDelete asks the user; only OK deletes the input interface.
          if (CheckInterfaceDelete(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[key]))
          {
            prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.DeleteIInterface(key);
            break;
          }
          return;
        case 204:
          if (CheckInterfaceDelete(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[key]))
          {
            // Ceiling fan and fan coil functions tied to the interface's fans are removed first,
            // because the fan list is read from the interface that DeleteOInterface removes.
            DeleteCeilingFanFunctions(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[key]);
            DeleteFanCoilFunctions(prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[key]);
            prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.DeleteOInterface(key);
            break;
          }
          return;
        case 206:
            int index = this.cmbList.SelectedItem.Index;
				// For local moods (8) the dimmable group entry is removed before DeleteFunction
				// runs.
				if (index == 8)
					prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.DeleteDimmableGroup(key);
          // DeleteFunction returning false ends the action without marking the workspace unsaved.
          if (prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.DeleteFunction(index, key))
          {
            break;
          }
          return;
        // Cameras, rooms and room sections ask with the item's name and are removed from their
        // list only on OK.
        case 218:
			  if (MessageBox.Show(Rsm.GetString("DELETE") + " " + prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones[key].Name, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
				  prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones.Remove(key);
			  else
				  return;
			  break;
	    case 101:
		    if (MessageBox.Show(Rsm.GetString("DELETE") + " " + prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.rooms[key].Name, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
			    WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Remove(key);
		    else
			    return;
		    break;
		case 152:
		    if (MessageBox.Show(Rsm.GetString("DELETE") + " " + prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.roomGroups[key].Name, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
		      WorkspaceContext.Current.DoipTableManager.DoipTable.roomGroups.Remove(key);
		    else
			    return;
		    break;
      }
      this.FrmMain.SetSaved(false);
      this.FillDataGrid();
    }

	/// <summary>
	/// Asks whether to delete the interface; returns true only when the user confirms with OK.
	/// </summary>
	private bool CheckInterfaceDelete(Interface interf)
    {
	    // The prompt reads DELETE, the name and "?", followed on a new line by the DELETE_RELATED
	    // note for multiple-type kinds.
	    string mForeigns = "?";
		if (IsMultipleType(interf.GetKind()))
		    mForeigns = mForeigns + " \n" + Rsm.GetString("DELETE_RELATED");
		if (TTMessageBox.Show(Rsm.GetString("DELETE") + " " + interf.Name + mForeigns, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK) return true;
		return false;
    }

    /// <summary>
    /// For a kind 203 output interface, removes each ventilation function whose key equals one of
    /// the interface's fan keys; other kinds are left untouched.
    /// </summary>
    private void DeleteCeilingFanFunctions(OutputInterface mOInterface)
    {
        if ((int)mOInterface.Kind != 203) return;
        // The enumerator runs over the interface's fans, not over ventfncs, so removing entries
        // from ventfncs does not disturb the loop.
        IEnumerator<KeyValuePair<int, TTMultiSpeedFanBase>> enumerator = mOInterface.mFans.GetEnumerator();
        while (enumerator.MoveNext())
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs.ContainsKey(enumerator.Current.Key))
                WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs.Remove(enumerator.Current.Key);
    }

    /// <summary>
    /// For a kind 205 output interface, removes the fan coil function stored under each of its fan
    /// keys.
    /// </summary>
    private void DeleteFanCoilFunctions(OutputInterface mOInterface)
    {
        if ((int)mOInterface.Kind != 205) return;
        IEnumerator<KeyValuePair<int, TTMultiSpeedFanBase>> enumerator = mOInterface.mFans.GetEnumerator();
        while (enumerator.MoveNext())
        {
            WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions.Remove(enumerator.Current.Key);
        }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Opens the editor for the item in row rowindex, chosen by the category and the combo list,
    /// then reselects that row by position.
    /// </summary>
    private void StartEdit(int rowindex)
    {
      // The name cell's CmbObject Index is the item key; for input channel rows it is the packed
      // value 16 * interface key + channel.
      int selectedKey = ((CmbObject) this.dtgList.Rows[rowindex].Cells["name"].Value).Index;
      var centralUnit = this.FrmMain.ActiveCentrale;
      switch (this.mIndex)
      {
        case 203:
          int activeItemKey = this.cmbList.SelectedItem.Index;
          // Unpacks the channel key: 643 gives channel 3 and interface key (643 - 3) / 16 = 40;
          // the editor opens on that interface with channel 3 active.
          if (activeItemKey == 214)
          {
            int corr = selectedKey%16;
            selectedKey = (selectedKey - corr)/16;
			int kind = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[selectedKey].GetKind();
            FormInputDef twoinp = new FormInputDef(kind, selectedKey, this, centralUnit);
			twoinp.SetActiveInput(corr, DefForm.INPUTFORM);
            twoinp.ShowDialog();
          }
          else if (this.cmbList.SelectedItem.Index == 213)
          {
            // Sensor zone keys do not name their interface, so every interface whose list group
            // contains 2 is searched for a sensor with the selected key.
            TTSortedList<int, InputInterface> inputinterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
            for (int index = 0; index < inputinterfaces.Count; ++index)
            {
              if (ProsoftClass.GetListGroup(inputinterfaces.Values[index].GetKind()).Contains((byte) 2))
              {
                for (int sensZonekey = 0; sensZonekey < inputinterfaces.Values[index].Sensors.Count; ++sensZonekey)
                {
                  // An editor is opened for each interface holding a matching sensor key.
                  if (inputinterfaces.Values[index].Sensors.Keys[sensZonekey] == selectedKey)
                  {
			          FormInputDef twoinp = new FormInputDef(inputinterfaces.Values[index].GetKind(), inputinterfaces.Keys[index], this, centralUnit);
					  twoinp.SetActiveInput(inputinterfaces.Values[index].Sensors.Values[sensZonekey], DefForm.SENSORZONEFORM);
			          twoinp.ShowDialog();
			        }
                }
              }
            }
          }
          else if (this.cmbList.SelectedItem.Index == 212)
          {
            // Audio zones are found the same way, among interfaces whose list group contains 4.
            TTSortedList<int, InputInterface> inputinterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
            for (int index = 0; index < inputinterfaces.Count; ++index)
            {
              if (ProsoftClass.GetListGroup(inputinterfaces.Values[index].GetKind()).Contains((byte) 4))
              {
                for (int audZonekey = 0; audZonekey < inputinterfaces.Values[index].mAudZones.Count; ++audZonekey)
                {
                  if (inputinterfaces.Values[index].mAudZones.Keys[audZonekey] == selectedKey)
                  {
			          FormInputDef twoinp = new FormInputDef(inputinterfaces.Values[index].GetKind(), inputinterfaces.Keys[index], this, centralUnit);
					  twoinp.SetActiveInput(inputinterfaces.Values[index].mAudZones.Values[audZonekey], DefForm.AUDIOZONEFORM);
			          twoinp.ShowDialog();
			        }
                }
              }
            }
          }
          else
          {
            int key = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[selectedKey].GetKind();
			// Kind 261 interfaces are edited through the main form's voice assistance action
			// instead of the interface editor, and the list closes.
			if (key == 261)
			{
				FrmMain.tsbVoiceAssistance_click(null, EventArgs.Empty);
			    Close();
			}
			else
			{
				FormInputDef frminputdef = new FormInputDef(key, selectedKey, this, centralUnit);
	            frminputdef.ShowDialog();
			}
          }
          break;
        // Relay, dimmer, motor and fan rows hold numbers across the central unit; each is mapped
        // back to the key of the output interface that holds it, and that interface's editor
        // opens.
        case 204:
          int localPosition = 0;
          int activeFncKey = this.cmbList.SelectedItem.Index;
          OutputInterface mOinterface = null;
          int interfaceKey = 0;
          switch (activeFncKey)
          {
            case 208:
              // GetBusaddrFromRelais returns the bus address of the interface holding the relay;
              // its hash code is the interface's key in ointerfaces.
              interfaceKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetBusaddrFromRelais(selectedKey, centralUnit.Nr).GetHashCode();
              mOinterface = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[interfaceKey];
              localPosition = selectedKey - mOinterface.mRelStart;
              break;
            case 209:
              interfaceKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetBusaddrFromDimmer(selectedKey, centralUnit.Nr).GetHashCode();
              mOinterface = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[interfaceKey];
              localPosition = selectedKey - mOinterface.mDimStart;
              break;
            case 210:
              interfaceKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetBusaddrFromMotor(selectedKey, centralUnit.Nr).GetHashCode();
              mOinterface = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[interfaceKey];
              localPosition = selectedKey - mOinterface.mMotStart;
              break;
            case 219:
            case 222:
				// Fan rows hold the fan key; the owning interface is found by fan key and
				// function.
				interfaceKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetBusAddressFromMultiSpeedFan(selectedKey, (Functions)activeFncKey).GetHashCode();
				mOinterface = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[interfaceKey];
                localPosition = mOinterface.mFans.IndexOfKey(selectedKey);
                break;
            // Rows of the output interface list already hold the interface key.
            default:
              interfaceKey = selectedKey;
              mOinterface = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[interfaceKey];
              localPosition = 0;
              break;
          }
          FormOutputDef frmoutputdef = new FormOutputDef(mOinterface.GetKind(), interfaceKey, this, centralUnit);
          frmoutputdef.ShowDialog();
          break;
        case 206:
          try
          {
              // The function entry is looked up by key in the list for the current function; when
              // none matches, the method returns before reselecting the row.
              var selectedItem =
                  prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetFunctionList(
                      (byte)cmbList.SelectedItem.Index).FirstOrDefault(x => x.Key == selectedKey);
              if (selectedItem.Value == null) return;
              // The edit handler receives the function, load and central unit of the entry rather
              // than the row key.
              FunctionSelectorButtonHandler.Handle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, this, selectedItem.Value.Fnc, selectedItem.Value.Load, selectedItem.Value.Centrale);
          } catch(NotSupportedException ex)
          {
              MessageBox.Show("Error, function not supported");
          }

          break;
        case 218:
          FormIPCamera ipCamera = new FormIPCamera(this, (short)selectedKey);
          ipCamera.ShowDialog();
          break;
        case 101:
          FormRoom pFrmRoom = new FormRoom(this, FrmMain.ShortNames, Rsm, RsmPS, selectedKey);
          pFrmRoom.ShowDialog();
          break;
        case 152:
          FormRoomGroup pFrmRoomGroup = new FormRoomGroup(this, FrmMain.ShortNames, Rsm, RsmPS, selectedKey);
          pFrmRoomGroup.ShowDialog();
          break;
      }
      // Editors may refill the grid, so the row is reselected by position; when the grid has fewer
      // rows than rowindex + 1, every row stays deselected.
      for (int pos = 0; pos < dtgList.Rows.Count; pos++)
      {
          dtgList.Rows[pos].Selected = false;
          if (pos == rowindex)
          {
              dtgList.Rows[pos].Selected = true;
              // Same scrolling rule as FillDataGrid(int): a row beyond row 10 is shown five rows
              // from the top.
              if (pos > 10)
                  dtgList.FirstDisplayedScrollingRowIndex = pos - 5;
              else
                  dtgList.FirstDisplayedScrollingRowIndex = 0;
              return;
          }
      }
    }

	/// <summary>
	/// True for the interface kinds that make CheckInterfaceDelete add the DELETE_RELATED note. The
	/// list includes each kind that btnCopie_Click copies as a block of more than one interface.
	/// </summary>
	public bool IsMultipleType(int type)
		{
			switch (type)
			{
                case 22:
                case 27:
                case 30:
                case 31:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 249:
                case 250:
                case 253:
					return true;
			}
		  return false;
	}

	/// <summary>
	/// Sets the column layout for two, three or four columns (aantal), naming the columns that
	/// cells and the comparer look up by name.
	/// </summary>
	private void SetupDataGrid(int aantal)
    {
      // Four columns: number, room, icon and name, with room and icon swapped when sortorder is 2,
      // the order SortDataGrid follows when adding values.
      if (aantal == 4)
      {
        this.Column3.Visible = true;
        this.Column4.Visible = true;
		if (ClsGlb.sortorder == 2)
		{
			this.Column2.Name = "icon";
			this.Column3.Name = "room";
			this.Column2.HeaderText = Rsm.GetString("Icon");
			this.Column3.HeaderText = Rsm.GetString("Room");
		} else
		{
			this.Column2.Name = "room";
			this.Column3.Name = "icon";
			this.Column2.HeaderText = Rsm.GetString("Room");
			this.Column3.HeaderText = Rsm.GetString("Icon");
		}
		this.Column4.Name = "name";
		this.Column4.HeaderText = Rsm.GetString("Name");
        this.Column2.FillWeight = 20f;
        this.Column4.FillWeight = 40f;
      }
      else if (aantal == 3)
      {
          // Three columns for rooms: number, name and the room section, whose column is named
          // "room".
          this.Column3.Visible = true;
          this.Column4.Visible = false;
          this.Column2.Name = "name";
          this.Column3.Name = "room";
          this.Column2.HeaderText = Rsm.GetString("Name");
          this.Column3.HeaderText = Rsm.GetString("ROOMSECTIONS");
          this.Column2.FillWeight = 20f;
          this.Column3.FillWeight = 40f;
      } else
      {
        // Hidden columns keep their last names, which is why RowComparer checks Visible as well as
        // whether a column exists.
        this.Column3.Visible = false;
        this.Column4.Visible = false;
        this.Column2.Visible = true;
        this.Column2.Name = "name";
        this.Column2.HeaderText = Rsm.GetString("Name");
        this.Column2.FillWeight = 80f;
      }
      this.Column1.HeaderText = Rsm.GetString("Number");
    }

    /// <summary>
    /// Builds one row per entry of a room or room-section list that has a non-blank name, with a
    /// short name and the room section text.
    /// </summary>
    private List<SortItem> FillDataGridRooms<V>(TTSortedList<int, V> OList, string shortname) where V : TTObject
    {
      List<SortItem> sortItemList = new List<SortItem>();
      int currentCentrale = FrmMain.ActiveCentrale.Nr;
      for (int key = 0; key < OList.Count; ++key)
      {
        TTObject ttObject = (TTObject) OList.Values[key];
        if (!ttObject.Name.Trim().Equals(""))
        {
          string keyText = OList.Keys[key].ToString();
          // The short name is the abbreviation and the key padded to two digits: key 7 gives "abbr
          // 07".
          string rowShortName = shortname + " " + keyText.PadLeft(2, '0');
          CmbObject name = new CmbObject(OList.Keys[key], ttObject.Name);
          // The section text is stored with id 1 for every row, so sorting by this column compares
          // the text only.
          CmbObject room = new CmbObject(1, prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.GetRoomSectionName(ttObject));
          // The section goes into the icon slot; SortDataGrid adds it as the third value of a room
          // row.
          sortItemList.Add(new SortItem(rowShortName, null, room, name));
        }
      }
      return sortItemList;
    }
		/// <summary>
		/// Overload that lists devices of the active central unit only.
		/// </summary>
		private List<SortItem> FillDataGridRows<V>(TTDeviceList<int, V> OList, string shortname, bool ShowCentrale) where V : TTDevice
		{
			return FillDataGridRows(OList, shortname, ShowCentrale, false);
		}
    /// <summary>
    /// Builds rows for a device list. A device is listed when ShowAllCentralUnits is set, when its
    /// Centrale is 0 or less, or when it belongs to the active central unit.
    /// </summary>
    private List<SortItem> FillDataGridRows<V>(TTDeviceList<int, V> OList, string shortname, bool ShowCentrale, bool ShowAllCentralUnits) where V : TTDevice
		{
      List<SortItem> sortItemList = new List<SortItem>();
      int currentCentrale = FrmMain.ActiveCentrale.Nr;
      for (int key = 0; key < OList.Count; ++key)
      {
	      if (ShowAllCentralUnits || OList.Values[key].Centrale <= 0 || OList.Values[key].Centrale == currentCentrale)
	      {
		      // Single-room devices get room and icon cells; all other devices only a short name
		      // and a name.
		      if (OList.Values[key].IsSingleRoomDevice())
			      AddDeviceToSortList(sortItemList, OList.Values[key] as TTScreenDevice, OList.Keys[key], ShowCentrale, shortname, OList.Values[key]);
		      else
			      AddDeviceToSortList(sortItemList, OList.Values[key], OList.Keys[key], ShowCentrale, shortname);
	      }
      }
      return sortItemList;
    }
	  /// <summary>
	  /// Adds a row with room and icon cells for a single-room device, numbered by the low 16 bits
	  /// of its key.
	  /// </summary>
	  private void AddDeviceToSortList<V>(List<SortItem> sortlist, TTScreenDevice dev, int key, bool ShowCentrale, string shortname , V dataOpbject) where V : TTDevice
	  {
			string text = "";
			if (ShowCentrale)
				text = CentralUnit.GetCentralUnitName(dev.Centrale) + " ";
			// Key 65541 gives 65541 & 65535 = 5, padded to "05".
			text += (key & 65535).ToString();
      // Padding is applied before the abbreviation is added, so the prefix is not counted; with a
      // central unit name the text is already longer than two characters.
      text = text.PadLeft(2, '0');
	    text = shortname + " " + text;
			int centraleKey = dev.Room;
			// A room id missing from the rooms table is reset to 0 on the device itself, changing
			// the stored data, before the cell is built.
			if (!WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.ContainsKey(centraleKey))
			{
				dev.Room = 0;
				centraleKey = 0;
			}
			CmbObject room = new CmbObject(dev.Room, WorkspaceContext.Current.DoipTableManager.DoipTable.GetRoomName(dev.Room));
			CmbObject icon = new CmbObject(dev.Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.GetIconName(dev.Icon));
			CmbObject name = new CmbObject(key, dev.Name);
			sortlist.Add(new SortItem(text, room, icon, name));
		}

		/// <summary>
		/// Adds a short name and name row, numbered by the device's Load and prefixed with the
		/// active central unit's name when requested.
		/// </summary>
		private void AddDeviceToSortList(List<SortItem> sortlist, TTDevice dev, int key, bool ShowCentrale, string shortname)
    {
      string text = "";
			if (ShowCentrale)
          text = CentralUnit.GetCentralUnitName(FrmMain.ActiveCentrale.Nr) + " ";
      text += dev.Load.ToString();
      text = text.PadLeft(2, '0');
      sortlist.Add(new SortItem(shortname + " " + text, new CmbObject(key, dev.Name)));
    }

    /// <summary>
    /// Detaches from the port's reports, writes the settings (which hold the shared sort order) and
    /// refills the main form's list when it is shown.
    /// </summary>
    private void FormList_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            // The handler is removed only when this form is still registered, and any failure of
            // the port is swallowed so closing goes on.
            if (mPort != null && mPort.HasExtReportListener(this))
                mPort.ExtReport -= mPort_ExtReport;
        } catch (Exception ex) {}
      // No Dispose here (whoever showed the list disposes it): under Mono a modal list disposed while it closes leaves its loop only on a quit message, which a DoEvents run meanwhile can take
	  try
	  {
		  // A failure to write the settings is shown to the user but does not stop the form from
		  // closing.
		  ClsGlb.WriteSettings();
	  }
	  catch (Exception ex)
	  {
		MessageBox.Show(ex.Message, "ERROR Writing Settings");
	  }
	  // The main form's list is refilled so it reflects changes made here.
	  if (this.FrmMain.HList)
        this.FrmMain.FillHList();
      this.Close();
    }

    /// <summary>
    /// Runs on a worker thread after each selection change: makes sure the port is known and
    /// subscribed, then opens the function log and asks the port for the current state of the
    /// selected item.
    /// </summary>
    public void UpdateTestOnline()
    {
      // A port found only now has no log opened by this form, so mLog is reset to -1.
      if (this.mPort == null)
      {
        Console.WriteLine("UpdateTestOnline, mPort was null");
        mLog = -1;
        try
        {
			mPort = this.FrmMain.mConnector.GetConnectionForKey(FrmMain.ActiveCentrale.Nr).TdsPort;
        } catch (Exception ex)
        {}
      }
      if (mPort != null)
      {
          if (!(mPort.HasExtReportListener(this)))
          {
              mPort.ExtReport +=
                  new ExtReportEventHandler(mPort_ExtReport);
          }
      }
      // mFnc -1 means no row is selected, and only the panel is hidden.
      if (mFnc == -1)
      {
        this.SetTestOnlineOptions(false, 0, 0);
      }
      else
      {
        // Central unit passed with the request: a general mood's own unit, the active unit for
        // relays, dimmers and inputs, and 0 for the other functions.
        int centrale = 0;
        switch (mFnc)
        {
          case (byte)Functions.GENERALMOOD:
			TTGeneralMood gmd = ((TTGeneralMood)prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods[mLd]);
            centrale = gmd.Centrale;
            break;
			case 208:
			case 209:
			case 214:
				centrale = FrmMain.ActiveCentrale.Nr;
				break;
        }
        // Only the list keys below have a live state to ask for; any other list hides the panel.
        switch (mFnc)
        {
          case 3:
          case 8:
          case 9:
          case (byte)Functions.GENERALMOOD:
          case 15:
          case 54:
          case 60:
          case (byte)Functions.STEP:
          case 208:
          case 209:
          case 214:
			  case (byte)Functions.RGBDIMMER:
            // List keys are translated into the port's function number and load, such as 209 to
            // function 2.
            int outputFnc = GetOutputFnc(mFnc);
            int outputLd = GetOutputLd(outputFnc, mLd);
            // Without a connected port the request is skipped and the panel stays hidden.
            if (this.mPort != null && mPort.ConnectionStatus == ConnectionStatus.Connected)
            {
                    int logerr = 0;
                    // Only one function log is kept open on the port. The first selection opens
                    // outputFnc with 255. A different function first closes the previous log with 0 and
                    // then opens the new one. The same function sends nothing. mLog remembers the
                    // open log, -1 for none.
                    if (mLog == -1)
                        logerr = mPort.SendFunctionLog(outputFnc, 255);
                    else if (mLog != outputFnc)
                    {
                        mPort.SendFunctionLog(mLog, 0);
                        logerr = mPort.SendFunctionLog(outputFnc, 255);
                    } 
                    // Only a successful log command is remembered; on failure the panel is hidden
                    // and no state request is sent.
                    if (logerr == 0)
                        mLog = outputFnc;
                    else
                    {
                        this.SetTestOnlineOptions(false, 0, 0);
                        return;
                    }
                      // The state arrives later as a report through mPort_ExtReport; a return of
                      // -1 or -2 hides the panel.
                      int getreturn = mPort.SendFunctionGet((byte)centrale, (byte)outputFnc, outputLd);
                    if (getreturn == -2 || getreturn == -1)
                        this.SetTestOnlineOptions(false, 0, 0);
                   
               } else
            {
                try
                {
                    grbTestOnline.Visible = false;
                } catch (Exception eTestonlineVisible)
                {
                }

            }
            break;
          default:
            this.SetTestOnlineOptions(false, 0, 0);
            break;
        }
      }
    }

    private void SetTestOnlineOptions(bool visible, int fnc, int key)
    {
      // Called from the UpdateTestOnline worker and from UpdateGUI. BeginInvoke reposts the call
      // on the UI thread without making the caller wait, and the rest of the method then runs
      // there. A worker that ends after the form is closed (its window gone) has nothing to show.
      if (this.InvokeRequired)
      {
        UpdateTOHandler delegatesetopt = new UpdateTOHandler(SetTestOnlineOptions);
        if (this.IsHandleCreated) this.BeginInvoke(delegatesetopt, new object[]{visible, fnc, key});
        return;
      }
        // A port that was not found earlier is looked up again, and this form is registered for
        // its reports.
        if (mPort == null)
        {
            try
            {
                mPort = FrmMain.mConnector.GetConnectionForKey(FrmMain.ActiveCentrale.Nr).TdsPort;
            } catch (Exception ex) {}
        }
        if (mPort != null)
        {
            if (!(mPort.HasExtReportListener(this)))
            {
                mPort.ExtReport +=
                    new ExtReportEventHandler(mPort_ExtReport);
            }
        }
        // The panel is shown only when a log is open and this form listens for reports; otherwise
        // it is hidden whatever visible says.
        if (!(mLog != -1 && mPort != null) || !(mPort.HasExtReportListener(this)))
        {
            this.grbTestOnline.Visible = false;
        }
        else
        {
        this.grbTestOnline.Visible = visible;
        // fnc is the list key from GetListFnc, which decides which level controls apply.
        switch (fnc)
        {

          // For these keys only the state text is shown, without level controls.
          case 52:
          case 60:
          case 214:
            this.dudLevel.Visible = false;
            this.btnLevel.Visible = false;
            break;
          // General moods show the level choice but disabled.
          case 10:
            this.dudLevel.Visible = true;
            this.dudLevel.Enabled = false;
            break;
          // For local moods the level can be changed only when the mood's mToggle is set;
          // otherwise it is fixed on the first choice.
          case 8:
            if (dtgList.SelectedRows.Count > 0)
            {
			    var lmd = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods[key];
                if (lmd.mToggle)
                {
                  this.dudLevel.Enabled = true;
                }
                else
                {
                  this.dudLevel.Enabled = false;
                  this.dudLevel.BackColor = SystemColors.Window;
                  this.dudLevel.SelectedIndex = 0;
                }
            }
            break;
          // All other functions show enabled level controls.
          default:
            this.dudLevel.Visible = true;
            this.dudLevel.Enabled = true;
            this.btnLevel.Visible = true;
            break;
        }
        }
        // Applied on every UI-thread path, including the hidden-panel one.
        this.dudLevel.BackColor = SystemColors.Window;
    }

    /// <summary>
    /// Turns a list key into the load the port uses for function fnc.
    /// </summary>
    private int GetOutputLd(int fnc, int ld)
    {
      // Relays and dimmers already use their number across the central unit.
      if (fnc == 1 || fnc == 2)
      {
        return ld;
      } else if (fnc == 52)
      {
        // Input channel keys are unpacked to the input number: key 643 on an interface with
        // InpStart 32 gives 32 + 3 = 35.
        TTSortedList<int, InputInterface> inputinterfaces = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
        int corr = ld % 16;
        int block = (ld - corr) / 16;
        int startnr = inputinterfaces[block].InpStart;
        return startnr + corr;
      } else if (fnc == 6)
      {
        // Motor list keys are used as they are; other motor keys keep their low 16 bits.
        if (mKind == 210)
        {
            return ld;
        } else
        {
            return (ld & 65535);
        }
      }
        return ld;
    }

    /// <summary>
    /// Maps list keys to port function numbers: 208 to 1, 209 to 2, 210 to 6, 214 to 52; other keys
    /// are the same in both.
    /// </summary>
    private int GetOutputFnc(int listfnc)
    {
      switch (listfnc)
      {
        case 208:
          return 1;
        case 209:
          return 2;
        case 210:
          return 6;
        case 214:
          return 52;
        default:
          return listfnc;
      }
    }

    /// <summary>
    /// Reverse of GetOutputFnc for reports. Function 6 maps back to 210 only while the motor list
    /// is shown, so motor functions of other lists keep 6.
    /// </summary>
    private int GetListFnc(int outpfnc)
    {
      switch (outpfnc)
      {
        case 1:
          return 208;
        case 2:
          return 209;
        case 6:
          if (mKind == 210)
            return 210;
          return outpfnc;
        case 52:
          return 214;
        default:
          return outpfnc;
      }
    }

    /// <summary>
    /// Port report handler; exceptions from UpdateGUI are swallowed so they do not propagate into
    /// the code that raises the event.
    /// </summary>
    private void mPort_ExtReport(int cen, int fnc, int ld, byte err, byte[] data)
    {
        try
        {
            this.UpdateGUI(cen, fnc, ld, err, data);
        } catch (Exception eReport) {}
    }

    /// <summary>
    /// Shows a port report in the test panel when it belongs to the selected row of the current
    /// list.
    /// </summary>
    private void UpdateGUI(int cen, int fnc, int ld, byte err, byte[] data)
    {
      // Reports arrive on the port's thread; BeginInvoke reposts the call to the UI thread without
      // waiting, and the rest runs there.
      if (InvokeRequired)
      {
        ExtReportEventHandler del = new ExtReportEventHandler(UpdateGUI);
        this.BeginInvoke(del, new object[]{cen, fnc, ld, err, data});
        return;
      }
        int activeFncKey;
        int activeKey;

        try
        {
            // Without a selected combo entry or row, the keys become -1 and no report matches.
            activeFncKey = cmbList.SelectedItem.Index;
            activeKey = ((CmbObject)dtgList.SelectedRows[0].Cells["name"].Value).Index;
            // The row key is turned into the load the port reports, using the report's function
            // number, before the function itself is mapped back.
            activeKey = GetOutputLd(fnc, activeKey);
        }
        catch (Exception eReport2)
        {
            activeFncKey = -1;
            activeKey = -1;
        }

        // For example a dimmer report with function 2 and load 5 becomes list key 209, matching
        // row key 5 of the dimmer list.
        fnc = GetListFnc(fnc);
      // Reports of other central units are ignored; 0 is also accepted as the central unit.
      if (fnc == activeFncKey && ld == activeKey && (cen == FrmMain.ActiveCentrale.Nr || cen == 0) )
      {
        this.SetTestOnlineOptions(true,fnc,ld);
        this.lblLevelVal.Text = GetTextVal(fnc,data);
      }
      // A report with no text for its value hides the level controls.
      if (this.lblLevelVal.Text.Equals(""))
      {
          dudLevel.Visible = false;
          btnLevel.Visible = false;
      }
    }

    /// <summary>
    /// Turns the report data into text for the list key fnc; data[0] is read for every list, and
    /// for motors data[1] as well.
    /// </summary>
    private string GetTextVal(int fnc, byte[] data)
    {
      string text = "";
      int val = 0;
      switch (fnc)
      {
        // Dimmers: 0 shows OFF, 100 shows ON, anything else the percentage, such as 42 as "42%".
        case 209:
          val = data[0];
          if (val == 0)
            text = this.Rsm.GetString("OFF");
          else if (val == 100)
            text = this.Rsm.GetString("ON");
          else
            text = val.ToString() + "%";
          break;
        // Motors: data[0] 1 means up, data[1] 0 means stopped, so {1, 0} gives "Up-Stopped" and
        // {0, 5} gives "Down-Running".
        case 6:
        case 210:
          bool up = false;
          if (data[0] == 1)
            up = true;
          val = data[1];
          if (val == 0)
          {
            if (up)
              text = "Up-Stopped";
            else
              text = "Down-Stopped";
          } else
          {
            if (up)
              text = "Up-Running";
            else
              text = "Down-Running";
          }
          break;
        // Inputs: 1 is shown as Pressed, 2 and 9 as Closed, any other value as Open.
        case 214:
          val = data[0];
          switch (val)
          {
            case 1:
              text = "Pressed";
              break;
            case 2:
            case 9:
              text = "Closed";
              break;
            default:
              text = "Open";
              break;
          }
          break;
        // Other functions: 0 shows OFF and 255 ON; any other value gives an empty text, which
        // makes UpdateGUI hide the level controls.
        default:
          val = data[0];
          if (val == 0)
            text = this.Rsm.GetString("OFF");
          else if (val == 255)
            text = this.Rsm.GetString("ON");
          break;
      }
      return text;
    }

    private void FilldudLevel()
    {
      // Mono's Items.Clear keeps the old selection, and setting SelectedIndex then reads it from the
      // new items and throws, so the grid below is never refilled; the selection is dropped first.
      this.dudLevel.SelectedIndex = -1;
      this.dudLevel.Items.Clear();
	    // Each choice's CmbObject Index is the byte btnLevel_Click sends.
	    switch (this.cmbList.SelectedItem.Index)
	    {
		    // Dimmers get 101 choices from 100% down to 1%, then OFF with value 0, so the first
		    // choice is 100%.
		    case 209:
		      for (int index = 100; index > 0; --index)
		        this.dudLevel.Items.Add(new CmbObject(index, index.ToString() + "%"));
		      this.dudLevel.Items.Add(new CmbObject(0, this.Rsm.GetString("OFF")));
		      break;
		    // Motors send 1 for up, 2 for down and 3 for off.
		    case 6:
		    case 210:
		      this.dudLevel.Items.Add(new CmbObject(1, "UP"));
		      this.dudLevel.Items.Add(new CmbObject(2, "DOWN"));
		      this.dudLevel.Items.Add(new CmbObject(3, this.Rsm.GetString("OFF")));
		      break;
		    // General moods can only be switched on.
		    case 10:
		      this.dudLevel.Items.Add(new CmbObject(byte.MaxValue, this.Rsm.GetString("ON")));
		      break;
		    default:
		      this.dudLevel.Items.Add(new CmbObject(byte.MaxValue, this.Rsm.GetString("ON")));
		      this.dudLevel.Items.Add(new CmbObject(0, this.Rsm.GetString("OFF")));
		      break;
	    }
	    this.dudLevel.Text = "";
      // The first choice is selected so btnLevel_Click always finds a SelectedItem.
      this.dudLevel.SelectedIndex = 0;
    }

    /// <summary>
    /// Sends the chosen level for the selected row to the port.
    /// </summary>
    private void btnLevel_Click(object sender, EventArgs e)
    {
      // Without a selected row there is nothing to set.
      if (this.dtgList.SelectedRows.Count == 0)
        return;
      int centrale = 0;
      int num = ((CmbObject) this.dtgList.SelectedRows[0].Cells["name"].Value).Index;
      // Same central unit rule as UpdateTestOnline, taken from mFnc: active unit for device lists,
      // the mood's own unit for general moods, 0 otherwise.
      switch (this.mFnc)
      {
        case 6:
        case 208:
        case 209:
        case 210:
        case 214:
			  centrale = FrmMain.ActiveCentrale.Nr;
          break;
        case 10:
            var generalmood = prosoft.WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods[num];
            centrale = ((TTDevice) generalmood).Centrale;
            break;
      }
      // The list key and row key are turned into the port's function and load, the same mapping
      // the state request uses.
      int fnc = this.GetOutputFnc(this.cmbList.SelectedItem.Index);
      num = this.GetOutputLd(fnc, num);
      // The level travels as a single byte: 255 for ON, 0 for OFF, 1 to 100 for dimmer
      // percentages.
      int data = ((CmbObject) this.dudLevel.SelectedItem).Index;
      // Without a connected port the panel is hidden instead.
      if (this.mPort != null && mPort.ConnectionStatus == ConnectionStatus.Connected)
      {
          mPort.SendFunctionSet((byte) centrale, (byte) fnc, num, new byte[] {(byte) data});
      }
      else
          grbTestOnline.Visible = false;
    }

    private void FormList_Load(object sender, EventArgs e)
    {
      if (rowToSelect != null)
      rowToSelect.Selected = true;
      rowToSelect = null;
    }

    /// <summary>
    /// One grid row before sorting: the short name plus the room, icon and name cells as
    /// CmbObjects.
    /// </summary>
    private class SortItem
    {
      public CmbObject mRoom;
      public CmbObject mIcon;
      public CmbObject mName;
      public string ShortName;

      /// <summary>
      /// Room and icon may be null, as FillDataGridRooms passes a null room.
      /// </summary>
      public SortItem(string shname, CmbObject room, CmbObject icon, CmbObject name)
      {
        ShortName = shname;
        mRoom = room;
        mIcon = icon;
        mName = name;
      }

      /// <summary>
      /// Leaves room and icon null, for lists shown with number and name only.
      /// </summary>
      public SortItem(string shname, CmbObject name)
      {
        ShortName = shname;
        mRoom = null;
        mIcon = null;
        mName = name;
      }

      public int GetRoom()
      {
        return mRoom.Index;
      }

      public int GetIcon()
      {
        return mIcon.Index;
      }

      public int GetName()
      {
        return mName.Index;
      }
    }

    /// <summary>
    /// Orders grid rows by the mode in ClsGlb.sortorder, captured when the comparer is created.
    /// </summary>
    private class RowComparer : IComparer
    {
      private bool mIconRoomVisible;
      private int mOption;
      private FormList frmlist;
      private int mSortMode = 0;

      public RowComparer(bool iconRoomVisible, int opt, FormList parent)
      {
        // The mode is read once, so a comparer keeps its order even if the setting changes during
        // the sort.
        mSortMode = ClsGlb.sortorder;
        // Room and icon modes need those columns; without them the comparer falls back to number
        // order.
        if (!iconRoomVisible && (mSortMode == 2 || mSortMode == 1))
          mSortMode = 0;
        mIconRoomVisible = iconRoomVisible;
        mOption = opt;
        frmlist = parent;
      }

      /// <summary>
      /// Returns a negative value when row x goes first, positive when y does, 0 when they are
      /// equal.
      /// </summary>
      public int Compare(object x, object y)
      {
        int result = 0;
        try
        {
          DataGridViewRow rowX = (DataGridViewRow) x;
          DataGridViewRow rowY = (DataGridViewRow) y;
          // Keys come from the name cell's CmbObject Index, so number order follows the item keys,
          // not the short name text.
          int keyX = ((CmbObject) rowX.Cells["name"].Value).Index;
          int keyY = ((CmbObject) rowY.Cells["name"].Value).Index;
          // Input channel keys (list 214) are unpacked to InpStart + channel, so inputs sort by
          // their number across the central unit.
          if (mOption == 214)
          {
            int corrX = keyX % 16;
            int startX = ((Interface) WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[(keyX - corrX) / 16]).InpStart;
            keyX = startX + corrX;
            int corrY = keyY % 16;
            int startY = ((Interface) WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[(keyY - corrY) / 16]).InpStart;
            keyY = startY + corrY;
          }
          // Names, and the room text below, are compared through CmbObject.ToString.
          string nameX = rowX.Cells["name"].Value.ToString();
          string nameY = rowY.Cells["name"].Value.ToString();
          int iconX = 0;
          int iconY = 0;
          string roomX = "";
          string roomY = "";
          // Icon and room values are read only when their columns exist and are visible; otherwise
          // they stay 0 and empty and do not affect the order.
          if (mIconRoomVisible)
          {
            if (frmlist.dtgList.Columns["icon"] != null && frmlist.dtgList.Columns["icon"].Visible)
            {
              iconX = ((CmbObject) rowX.Cells["icon"].Value).Index;
              iconY = ((CmbObject) rowY.Cells["icon"].Value).Index;
            }
            if (frmlist.dtgList.Columns["room"] != null && frmlist.dtgList.Columns["room"].Visible)
            {
              roomX = rowX.Cells["room"].Value.ToString();
              roomY = rowY.Cells["room"].Value.ToString();
            }
          }
          switch (mSortMode)
          {
            // Number order by key difference: keys 12 and 7 give 5, so the row with key 7 comes
            // first.
            case 0:
              result = keyX - keyY;
              break;
            // Icon id first, then room text, then name, so rows with the same icon are grouped by
            // room.
            case 2:
              result = iconX - iconY;
              if (result == 0)
                result = string.Compare(roomX, roomY);
              if (result == 0)
                result = string.Compare(nameX, nameY);
              break;
            // Room text first, then icon id, then name.
            case 1:
              result = string.Compare(roomX, roomY);
              if (result == 0)
                result = iconX - iconY;
              if (result == 0)
                result = string.Compare(nameX, nameY);
              break;
            // Name text only; string.Compare uses the current culture's rules.
            case 3:
              result = string.Compare(nameX, nameY);
              break;
          }
        }
        catch (Exception)
        {
          result = 500;
        }
        return result;
      }
    }
  }
}
