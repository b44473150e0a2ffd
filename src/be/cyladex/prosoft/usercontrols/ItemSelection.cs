/*
 * Builds a rooms grid bound to mRooms and a functions grid bound to mFunctions, each with Up/Down
 * buttons underneath. SetRoomItems loads the caller's room objects sorted by OrderIndex and
 * subscribes to PropertyChanged on every room and on every function of every room. Choosing a room
 * row rebuilds mFunctions from that room's FuntionsForRooms. The grids edit the caller's objects
 * directly, so every change reaches the Synchronize callbacks through these subscriptions. This
 * includes check-box edits and the OrderIndex values that Move writes, as far as the items raise
 * PropertyChanged for them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.prosoft.Classes;

namespace be.cyladex.prosoft.usercontrols
{
    /// <summary>
    /// Which rooms and functions a panel shows, and in what order: the rooms on the left, the
    /// functions of the chosen room on the right, each with its flags as check boxes and Up/Down
    /// to move it. Every change of a room or function is handed to SynchronizeRoomChangesToModel
    /// or SynchronizeFunctionChangesToModel, which write it into the caller's model.
    /// </summary>
    public class ItemSelection : UserControl
    {
        /// <summary>
        /// Both tables are looked up in the assembly that holds ProsoftNames: RsmText in MainForm,
        /// RsmInt in InputDefForm.
        /// </summary>
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmInt = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        /// <summary>
        /// Read at every event, so it can be set or replaced at any time; while it is null, changes
        /// are not passed on.
        /// </summary>
        public Action<ItemSelectionRoomItemViewModel> SynchronizeRoomChangesToModel { get; set; }
        public Action<ItemSelectionFunctionItemViewModel> SynchronizeFunctionChangesToModel { get; set; }

        /// <summary>
        /// The grids keep one full row selected and have no add or delete rows, so CurrentRow.Index
        /// is always the index into the bound list that Move uses.
        /// </summary>
        private readonly DataGridView dgrRooms = NewGrid();
        private readonly DataGridView dgrFunctions = NewGrid();
        private readonly BindingList<ItemSelectionRoomItemViewModel> mRooms = new BindingList<ItemSelectionRoomItemViewModel>();
        /// <summary>
        /// Holds only the current room's functions and is rebuilt by every ShowFunctions call; the
        /// room's own FuntionsForRooms list is never reordered.
        /// </summary>
        private readonly BindingList<ItemSelectionFunctionItemViewModel> mFunctions = new BindingList<ItemSelectionFunctionItemViewModel>();

        public ItemSelection()
        {
            // AutoGenerateColumns is false, so only these columns show, and each DataPropertyName
            // must match a view-model property by its exact name.
            dgrRooms.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsVisible", HeaderText = RsmText.GetString("Visible"), Width = 50 });
            dgrRooms.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "RoomName", HeaderText = be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("Room"), ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            dgrFunctions.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsVisible", HeaderText = RsmText.GetString("Visible"), Width = 50 });
            dgrFunctions.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FunctionName", HeaderText = RsmInt.GetString("Function"), ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            dgrFunctions.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FunctionDescription", HeaderText = RsmText.GetString("Output"), ReadOnly = true, Width = 80 });
            dgrFunctions.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "CategoryType", HeaderText = RsmText.GetString("Category"), ReadOnly = true, Width = 80 });
            dgrFunctions.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsPasscodeProtected", HeaderText = RsmText.GetString("Passcode"), Width = 60 });
            dgrFunctions.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsReadOnly", HeaderText = RsmText.GetString("ReadOnly"), Width = 60 });
            dgrRooms.DataSource = mRooms;
            dgrFunctions.DataSource = mFunctions;

            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            // The second row is a fixed 34 pixels for the Up/Down panels; the grids take all the
            // remaining height.
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 34));
            layout.Controls.Add(dgrRooms, 0, 0);
            layout.Controls.Add(dgrFunctions, 1, 0);
            // The same generic Move serves rooms and functions; only the getter and setter of
            // OrderIndex differ. Up passes step -1 and Down passes step 1.
            layout.Controls.Add(MoveButtons(() => Move(mRooms, dgrRooms, -1, r => r.OrderIndex, (r, v) => r.OrderIndex = v), () => Move(mRooms, dgrRooms, 1, r => r.OrderIndex, (r, v) => r.OrderIndex = v)), 0, 1);
            layout.Controls.Add(MoveButtons(() => Move(mFunctions, dgrFunctions, -1, f => f.OrderIndex, (f, v) => f.OrderIndex = v), () => Move(mFunctions, dgrFunctions, 1, f => f.OrderIndex, (f, v) => f.OrderIndex = v)), 1, 1);
            Controls.Add(layout);
            Size = new Size(600, 300);

            dgrRooms.SelectionChanged += (s, e) => ShowFunctions();
            // A check box is written at once, not when the row is left.
            dgrRooms.CurrentCellDirtyStateChanged += (s, e) => dgrRooms.CommitEdit(DataGridViewDataErrorContexts.Commit);
            // The function grid's IsVisible, IsPasscodeProtected and IsReadOnly check boxes are
            // committed the same way, so each click reaches the callback at once.
            dgrFunctions.CurrentCellDirtyStateChanged += (s, e) => dgrFunctions.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private static DataGridView NewGrid()
        {
            return new DataGridView
            {
                Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
            };
        }

        private static FlowLayoutPanel MoveButtons(Action up, Action down)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            Button btnUp = new Button { Text = be.cyladex.prosoft.Classes.Resources.NamesRsm.GetString("UP"), AutoSize = true };
            Button btnDown = new Button { Text = be.cyladex.prosoft.Classes.Resources.NamesRsm.GetString("DOWN"), AutoSize = true };
            btnUp.Click += (s, e) => up();
            btnDown.Click += (s, e) => down();
            panel.Controls.Add(btnUp);
            panel.Controls.Add(btnDown);
            return panel;
        }

        /// <summary>
        /// Rooms and their functions are listed by OrderIndex.
        /// </summary>
        public void SetRoomItems(IList<ItemSelectionRoomItemViewModel> roomItems)
        {
            // Handlers come off the previous rooms before the list is emptied, so those rooms no
            // longer report to the callback.
            foreach (ItemSelectionRoomItemViewModel room in mRooms) room.PropertyChanged -= Room_PropertyChanged;
            mRooms.Clear();
            // OrderBy is stable: rooms with equal OrderIndex, for example two with 0, keep the
            // order they were given in.
            foreach (ItemSelectionRoomItemViewModel room in roomItems.OrderBy(x => x.OrderIndex))
            {
                room.PropertyChanged += Room_PropertyChanged;
                foreach (ItemSelectionFunctionItemViewModel function in room.FuntionsForRooms)
                {
                    // Removing before adding leaves exactly one handler on a function that was
                    // already subscribed by an earlier call with the same objects. Without this,
                    // every change would reach the callback twice.
                    function.PropertyChanged -= Function_PropertyChanged;
                    function.PropertyChanged += Function_PropertyChanged;
                }
                mRooms.Add(room);
            }
            // Refills the function grid for the current room, or for the first room if no row is
            // current yet.
            ShowFunctions();
        }

        private void ShowFunctions()
        {
            // Cleared first, so no rooms, or a room whose FuntionsForRooms is null, leave the
            // function grid empty.
            mFunctions.Clear();
            // Until a room row is current (the grid makes one current once shown) the first room
            // is the chosen one.
            ItemSelectionRoomItemViewModel room = dgrRooms.CurrentRow != null ? dgrRooms.CurrentRow.DataBoundItem as ItemSelectionRoomItemViewModel
                : mRooms.Count > 0 ? mRooms[0] : null;
            if (room == null || room.FuntionsForRooms == null) return;
            // Sorting here is what keeps Up/Down moves after the room is chosen again, because
            // Move changes only OrderIndex on the items themselves.
            foreach (ItemSelectionFunctionItemViewModel function in room.FuntionsForRooms.OrderBy(x => x.OrderIndex))
                mFunctions.Add(function);
        }

        private void Room_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Attached only to room items in SetRoomItems, so the cast holds.
            if (SynchronizeRoomChangesToModel != null) SynchronizeRoomChangesToModel((ItemSelectionRoomItemViewModel) sender);
        }

        private void Function_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (SynchronizeFunctionChangesToModel != null) SynchronizeFunctionChangesToModel((ItemSelectionFunctionItemViewModel) sender);
        }

        /// <summary>
        /// The current row swaps place and OrderIndex with its neighbour (step -1 up, 1 down).
        /// </summary>
        private static void Move<T>(BindingList<T> list, DataGridView grid, int step, Func<T, int> getOrder, Action<T, int> setOrder)
        {
            // Without a current row nothing moves; the same happens at the list edges below (Up on
            // the first row, Down on the last).
            if (grid.CurrentRow == null) return;
            int from = grid.CurrentRow.Index;
            int to = from + step;
            if (to < 0 || to >= list.Count) return;
            T a = list[from];
            T b = list[to];
            int order = getOrder(a);
            // The two may share an order number; moving still has to change it.
            setOrder(a, getOrder(b) == order ? order + step : getOrder(b));
            setOrder(b, order);
            // Setting an item in a BindingList raises ListChanged, so the grid redraws both rows.
            list[from] = b;
            list[to] = a;
            // The current cell follows the moved item to its new row and keeps the column, so
            // repeated presses keep moving the same item. In the room grid this also fires
            // SelectionChanged, which reloads the functions of that same room.
            grid.CurrentCell = grid.Rows[to].Cells[grid.CurrentCell == null ? 0 : grid.CurrentCell.ColumnIndex];
        }
    }
}
