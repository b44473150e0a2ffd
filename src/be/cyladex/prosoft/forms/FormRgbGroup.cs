/*
 * Edits an RGB dimmer group in a dialog. On load it fills the grid with every named RGB dimmer in
 * the project table, sorted by room and then by name, and fills the room and icon lists. It then
 * ticks the group's current members and shows the group's name, room and icon. Both the
 * RgbDimmerGroup setter and OnLoad call OnRgbDimmerGroupChanged, which does nothing until loading
 * has finished, so the group can be assigned before or after the form is shown. OK rebuilds the
 * group from the ticked rows, adds it to the project, refreshes FrmList and marks the project
 * unsaved.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reactive.Linq;

using be.cyladex.nbtbase;
using be.cyladex.nbtfile;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.prosoft.Classes;

using NBTTABLE;



namespace be.cyladex.prosoft.forms
{
    public partial class FormRgbGroup : Form
    {
        #region Fields
        /// <summary>
        /// Set only at the end of OnLoad, once the grid and both combo boxes are filled, so the
        /// group is never applied to empty lists.
        /// </summary>
        private bool _initialized;
        private TTRgbDimmerGroup _rgbDimmerGroup;
        #endregion

        #region Properties
        public FormList FrmList { get; set; }

        public TTRgbDimmerGroup RgbDimmerGroup
        {
            get { return _rgbDimmerGroup; }
            set
            {
                // Reference comparison: assigning the same group again does not re-apply it to the
                // controls.
                if (_rgbDimmerGroup == value)
                    return;
                _rgbDimmerGroup = value;
                OnRgbDimmerGroupChanged();
            }
        }


        #endregion

        #region Constructors

        #region FormRGBGROUP

        public FormRgbGroup()
        {
            InitializeComponent();
        }

        #endregion

        #endregion

        #region Methods

        #region Private

        #region Fill...
        
        private void FillIcons()
        {
            cmbIcon.Items.Clear();
            // Only two icon entries exist, with indexes 0 and 2, so a group whose Icon has any
            // other value shows no icon selection.
            cmbIcon.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService
                                                   .GetResourceManager("be.cyladex.resources.Resources.ProsoftNames")
                                                   .GetString("ICON_None")));
            cmbIcon.Items.Add(new CmbObject(2, WorkspaceContext.Current.TranslationResourceService
                                                   .GetResourceManager("be.cyladex.resources.Resources.ProsoftNames")
                                                   .GetString("ICON_Light")));

        }

        private void FillMotorList() {
            var roomsLookUp = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            // Dimmers with a blank name are left out of the grid, so they can never be ticked or
            // added to a group by this dialog.
            WorkspaceContext.Current.DoipTableManager.GetRgbList().Where(x => !string.IsNullOrWhiteSpace(x.Name))
                .OrderBy(x => x.Room).ThenBy(x => x.Name).Select(x => new RgbSelectionItem() { IsSelected = false, Name = x.Name, Room = GetRoomName(x.Room, roomsLookUp), RgbDimmer = x })
                .ToList().ForEach(x=>rgbSelectionItemBindingSource.Add(x));
        }

        private string GetRoomName(int roomIndex, TTSortedList<int, Room> roomsLookUp)
        {
            // A room index not in the table is shown with the name of the room keyed 0.
            return roomsLookUp.ContainsKey(roomIndex) ? roomsLookUp[roomIndex].Name : roomsLookUp[0].Name;
        }

        private void FillRooms()
        {
            cmbRooms.Items.Clear();
            // A null rooms table gives an empty room list rather than an exception.
            TTSortedList<int, Room> rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms ??
                                            new TTSortedList<int, Room>();
            for (int i = 0; i < rooms.Count; i++)
                cmbRooms.Items.Add(new CmbObject(rooms.Keys[i], rooms.Values[i].Name));
        }
       #endregion

        private void OnRgbDimmerGroupChanged()
        {
            if (RgbDimmerGroup == null) return;
            if (!_initialized) return;

            // Each function set is matched to a grid row by Centrale, Load and function. Sets with
            // no matching row are skipped, and rows are only ticked here, never unticked.
            foreach (TTFncSet fncset in RgbDimmerGroup.GetAllFunctionSets())
            {
                var selectionItem = rgbSelectionItemBindingSource.List.OfType<RgbSelectionItem>()
                    .FirstOrDefault(x => x.RgbDimmer.Centrale == fncset.Centrale && x.RgbDimmer.Load == fncset.Load && x.RgbDimmer.Fnc == fncset.mFnc);
                if(selectionItem != null)
                    selectionItem.IsSelected = true;
            }

            txbName.Text = RgbDimmerGroup.Name;
            cmbRooms.SelectedItem = cmbRooms.Items.OfType<CmbObject>()
                .FirstOrDefault(x => x.Index == RgbDimmerGroup.Room);
            cmbIcon.SelectedItem = cmbIcon.Items.OfType<CmbObject>()
                .FirstOrDefault(x => x.Index == RgbDimmerGroup.Icon);
           
        }
        
        #endregion

        #region Events
         #region btn's

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // FillRooms clears the list, so the previous selection is saved and put back
            // afterwards. The room with index 0 cannot be edited.
            int restore = cmbRooms.SelectedIndex;
            if (((CmbObject) cmbRooms.SelectedItem).Index != 0)
            {
                FormRoom frm = new FormRoom(FrmList, FrmList.FrmMain.ShortNames, FrmList.Rsm, FrmList.RsmPS,
                                            ((CmbObject) cmbRooms.SelectedItem).Index);
                frm.ShowDialog();
                FillRooms();
            }
            cmbRooms.SelectedIndex = restore;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            int ibefore = cmbRooms.SelectedIndex;
            int cntBefore = cmbRooms.Items.Count;
            // The free room index is read before the dialog opens, because it is expected to
            // become the key of any room created there.
            int nxt = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();

            FormRoom frm = new FormRoom(FrmList, FrmList.FrmMain.ShortNames, FrmList.Rsm, FrmList.RsmPS, -1);
            frm.ShowDialog();
            FillRooms();

            // A new room is selected only if the list grew. Otherwise the earlier selection is
            // restored.
            if (cmbRooms.Items.Count > cntBefore)
            {
                for (int i = 0; i < cmbRooms.Items.Count; i++)
                {
                    if (((CmbObject)cmbRooms.Items[i]).Index == nxt)
                    {
                        cmbRooms.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                cmbRooms.SelectedIndex = ibefore;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Membership is rebuilt from the ticked rows, so unticking a row removes that dimmer
            // from the group.
            RgbDimmerGroup.RgbDimmers.Clear();
            rgbSelectionItemBindingSource.List.OfType<RgbSelectionItem>().Where(x=>x.IsSelected).Select(x=>x.RgbDimmer).ToList().ForEach(x=>RgbDimmerGroup.RgbDimmers.Add(x));
            
            RgbDimmerGroup.Name = txbName.Text;
            // With no selection, the group keeps its previous room or icon.
            if (cmbRooms.SelectedItem != null)
                RgbDimmerGroup.Room = ((CmbObject)cmbRooms.SelectedItem).Index;
            if (cmbIcon.SelectedItem != null)
                RgbDimmerGroup.Icon = ((CmbObject)cmbIcon.SelectedItem).Index;
           
            WorkspaceContext.Current.DoipTableManager.AddRgbGroupToProject(RgbDimmerGroup);

            FrmList.FillDataGrid(RgbDimmerGroup.GetHashCode());
            FrmList.FrmMain.SetSaved(false);

            Close();
        }

       

  

        #endregion
        #endregion

        #region Off RuleEngine

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Filling must happen before _initialized is set, because OnRgbDimmerGroupChanged
            // looks up grid rows and combo items by index.
            FillMotorList();
            FillRooms();
            FillIcons();

            _initialized = true;
            OnRgbDimmerGroupChanged();
        }

        

        #endregion


        #endregion
    }
}
