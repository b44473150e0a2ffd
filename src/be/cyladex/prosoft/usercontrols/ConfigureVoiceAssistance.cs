/*
 * Lets the user give spoken names to functions grouped by room. dgrRooms lists the rooms from
 * itemVoiceRoomItemViewModelBindingSource, and dgrItems shows the functions of the room selected
 * there. SetRoomItems fills both grids and subscribes to each function's PropertyChanged, so a
 * changed VoiceFriendlyName is copied into its VoiceTable.Function model and the main form is
 * marked unsaved; mainForm must therefore be set before any name changes. The checkbox column
 * switches a name cell between editable and grey read-only, and leaving a row brings the checkbox
 * and the name back in line. Clicking a tagged column header re-sorts the selected room's
 * functions, alternating direction per column.
 */
using be.cyladex.prosoft.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace be.cyladex.prosoft.usercontrols
{
    public class ConfigureVoiceAssistance : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Used only by Item_PropertyChanged, which calls SetSaved on it without a null check, so
        /// it has to be assigned before any voice name is changed.
        /// </summary>
        public forms.FormMain mainForm { get; set; }
        /// <summary>
        /// Index of the dgrItems column bound to VoiceFriendlyName, found by the constructor from
        /// its DataPropertyName; it keeps the default 0 if no column matches.
        /// </summary>
        private readonly int indexVoiceFriendlyColunm;

        /// <summary>
        /// A pair whose items can be swapped in place. Each sortable column owns one, holding the
        /// sort to run on the next click in Item1 and the opposite sort in Item2.
        /// </summary>
        private class MutableTuple<T1, T2>
        {
            public MutableTuple(T1 item1, T2 item2)
            {
                Item1 = item1;
                Item2 = item2;
            }

            public T1 Item1 { get; set; }
            public T2 Item2 { get; set; }
        }

        #region Sorting  
        /// <summary>
        /// Runs Item1 on the room, replacing its FuntionsForRooms with a newly sorted list, then
        /// swaps Item1 and Item2 so the next click on the same column sorts the other way. Example:
        /// the category pair starts as (descending, ascending), so clicks one, two and three sort
        /// descending, ascending and descending.
        /// </summary>
        private Action<ItemVoiceRoomItemViewModel, MutableTuple<Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>>> sortExecution =
            (x, y) =>
            {
                x.FuntionsForRooms = y.Item1(x);
                var temp = y.Item1;
                y.Item1 = y.Item2;
                y.Item2 = temp;
            };


        /// <summary>
        /// Each sort builds a new BindingList from an ordered copy rather than reordering the
        /// existing list; OrderBy is stable, so functions with equal keys keep their current
        /// relative order.
        /// </summary>
        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByAscendingCategoryType =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderBy(y => y.CategoryType).ToList());

        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByDescendingCategoryType =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderByDescending(y => y.CategoryType).ToList());

        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByAscendingDefaultname =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderBy(y => y.DefaultName).ToList());

        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByDescendingDefaultName =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderByDescending(y => y.DefaultName).ToList());

        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByAscendingFunctionType =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderBy(y => y.FunctionType).ToList());

        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByDescendingFunctionType =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderByDescending(y => y.FunctionType).ToList());

        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByAscendingVoiceFriendlyName =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderBy(y => y.VoiceFriendlyName).ToList());

        private Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>> sortByDescendingVoiceFriendlyName =
            x => new System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>(x.FuntionsForRooms.OrderByDescending(y => y.VoiceFriendlyName).ToList());
        #endregion
           
        /// <summary>
        /// Locates the voice-name column by its bound property rather than by position, then places
        /// the sort delegates on the column Tags and hooks the header click.
        /// </summary>
        public ConfigureVoiceAssistance()
        {
            InitializeComponent();
            
            for (int i = 0; i < dgrItems.Columns.Count; i++)
            {
                if (dgrItems.Columns[i].DataPropertyName == "VoiceFriendlyName")
                {
                    indexVoiceFriendlyColunm = i;
                    break;
                }
            }

            this.SetSortingOnColumns();
            // The click handler only sorts columns that have a Tag, and SetSortingOnColumns just
            // above is what gives four of them one.
            this.dgrItems.ColumnHeaderMouseClick += this.DgrItems_ColumnHeaderMouseClick;
            // Under Mono the rows of the newly selected room come after dgrRooms' SelectionChanged.
            this.dgrItems.DataBindingComplete += (s, e) => this.dgrRooms_SelectionChanged(s, e);
        }

        /// <summary>
        /// Makes a function's name cell editable or read-only and colours it to match: enabled
        /// cells take their column's default colours with black selected text, disabled cells are
        /// dark grey on light grey. dgrItems_CellPainting picks the background from ReadOnly, so
        /// the two stay consistent only if ReadOnly is set through here.
        /// </summary>
        private void EnableCell(System.Windows.Forms.DataGridViewCell dc, bool enabled)
        {
            dc.ReadOnly = !enabled;
            if (enabled)
            {
                dc.Style.BackColor = dc.OwningColumn.DefaultCellStyle.BackColor;
                dc.Style.ForeColor = dc.OwningColumn.DefaultCellStyle.ForeColor;
                dc.Style.SelectionForeColor = System.Drawing.Color.Black;
            }
            else
            {
                dc.Style.BackColor = System.Drawing.Color.LightGray;
                dc.Style.ForeColor = System.Drawing.Color.DarkGray;
            }
        }

        /// <summary>
        /// Commits text still being typed in the selected row's name cell. EditedFormattedValue
        /// holds the pending text, and when it differs from VoiceFriendlyName both the model's Name
        /// and the view model are updated. Nothing happens with no selected row. Also runs before
        /// sorting and when a room row is left, so the pending text is not lost when the rows
        /// change.
        /// </summary>
        public void OnClose()
        {
            if (this.dgrItems.SelectedRows.Count > 0 &&
                ((ItemVoiceSelectionFunctionItemViewModel)this.dgrItems.SelectedRows[0].DataBoundItem).VoiceFriendlyName != this.dgrItems.SelectedRows[0].Cells[indexVoiceFriendlyColunm].EditedFormattedValue.ToString())
            {
                var selectedFunction = this.dgrItems.SelectedRows[0].DataBoundItem as ItemVoiceSelectionFunctionItemViewModel;
                ((VoiceTable.Function)selectedFunction.Model).Name = this.dgrItems.SelectedRows[0].Cells[indexVoiceFriendlyColunm].EditedFormattedValue.ToString();
                // Setting the view model property also raises Item_PropertyChanged, which writes
                // the same Name again and marks the main form unsaved.
                selectedFunction.VoiceFriendlyName = this.dgrItems.SelectedRows[0].Cells[indexVoiceFriendlyColunm].EditedFormattedValue.ToString();
            }
        }

        /// <summary>
        /// Set by dgrRooms_RowLeave while the room grid has focus; the next DgrItems_RowLeave
        /// clears it and skips its checkbox handling that one time.
        /// </summary>
        private bool isChangingRows = false;
        /// <summary>
        /// Replaces the rooms shown, ordered by OrderIndex, and rebinds dgrItems to the functions
        /// of the selected room. Functions of every room are subscribed, not only the visible ones,
        /// so an edit in any room reaches its model.
        /// </summary>
        public void SetRoomItems(IList<ItemVoiceRoomItemViewModel> roomItems)
        {
            // Cleared first so rooms from an earlier call do not remain alongside the new ones.
            this.itemVoiceRoomItemViewModelBindingSource.Clear();
            foreach (ItemVoiceRoomItemViewModel item in roomItems.OrderBy(x => x.OrderIndex))
            {
                this.itemVoiceRoomItemViewModelBindingSource.Add(item);
            }
            // The selected room's functions, through a source made once the rooms are there and given its DataSource:
            // under Mono the list a grid's DataMember makes does not follow the selected room.
            this.dgrItems.DataSource = new System.Windows.Forms.BindingSource { DataSource = this.itemVoiceRoomItemViewModelBindingSource, DataMember = "FuntionsForRooms" };
            foreach (ItemVoiceSelectionFunctionItemViewModel funtionsForRoom in roomItems.SelectMany(x => x.FuntionsForRooms))
            {
                funtionsForRoom.PropertyChanged += this.Item_PropertyChanged;
            }

            // Only the selected room's functions are rows in dgrItems here; for those, a function
            // that already has a voice name gets its box ticked and its name cell enabled. Name
            // cells of other rooms are set by dgrRooms_SelectionChanged when those rooms are
            // shown.
            foreach (System.Windows.Forms.DataGridViewRow fr in this.dgrItems.Rows.OfType<System.Windows.Forms.DataGridViewRow>())
            {
                var checkThisRow = fr.Cells[this.isEnabledDataGridViewCheckBoxColumn.Index] as System.Windows.Forms.DataGridViewCheckBoxCell;
                var f = fr.DataBoundItem as ItemVoiceSelectionFunctionItemViewModel;
                // This only ticks; an unnamed function keeps the checkbox value bound from
                // IsEnabled, while its name cell is still disabled below.
                if (!string.IsNullOrEmpty(f.VoiceFriendlyName))
                    checkThisRow.Value = checkThisRow.TrueValue;
                EnableCell(this.dgrItems.Rows[checkThisRow.RowIndex].Cells[this.voiceFriendlyNameDataGridViewTextBoxColumn.Index], string.IsNullOrEmpty(f.VoiceFriendlyName) ? false : true);
            }
            this.dgrItems.Refresh();
            
        }

        /// <summary>
        /// Puts in the Tag of four dgrItems columns a delegate that takes a room and an executor
        /// and calls the executor with that column's own MutableTuple. Each tuple is captured by
        /// its closure, so its swapped state survives between clicks. Category type starts with
        /// descending in Item1, so its first click sorts descending; default name, function type
        /// and voice name start ascending.
        /// </summary>
        private void SetSortingOnColumns()
        {
            var kvpCT = new MutableTuple<Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>>(this.sortByDescendingCategoryType, this.sortByAscendingCategoryType);
            this.categoryTypeDataGridViewTextBoxColumn.Tag = (Action<ItemVoiceRoomItemViewModel, Action<ItemVoiceRoomItemViewModel, MutableTuple<Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>>>>)((x, y) => y(x, kvpCT));

            var kvpDefName = new MutableTuple<Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>>(this.sortByAscendingDefaultname, this.sortByDescendingDefaultName);
            this.DefaultNameColumn.Tag = (Action<ItemVoiceRoomItemViewModel, Action<ItemVoiceRoomItemViewModel, MutableTuple<Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>>>>)((x, y) => y(x, kvpDefName));

            var kvpFunctionType = new MutableTuple<Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>>(this.sortByAscendingFunctionType, this.sortByDescendingFunctionType);
            this.FunctionType.Tag = (Action<ItemVoiceRoomItemViewModel, Action<ItemVoiceRoomItemViewModel, MutableTuple<Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>>>>)((x, y) => y(x, kvpFunctionType));

            var kvpVoiceFriendlyName = new MutableTuple<Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, System.ComponentModel.BindingList<ItemVoiceSelectionFunctionItemViewModel>>>(this.sortByAscendingVoiceFriendlyName, this.sortByDescendingVoiceFriendlyName);
            this.voiceFriendlyNameDataGridViewTextBoxColumn.Tag = (Action<ItemVoiceRoomItemViewModel, Action<ItemVoiceRoomItemViewModel, MutableTuple<Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>>>>)((x, y) => y(x, kvpVoiceFriendlyName));

        }

        /// <summary>
        /// Reacts only to VoiceFriendlyName changes: copies the new name, including null when
        /// DgrItems_RowLeave clears it, into the function's VoiceTable.Function and marks the main
        /// form unsaved.
        /// </summary>
        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "VoiceFriendlyName")
                return;
            var item = sender as ItemVoiceSelectionFunctionItemViewModel;
            ((VoiceTable.Function)item.Model).Name = item.VoiceFriendlyName;
            this.mainForm.SetSaved(false);
        }

        /// <summary>
        /// Sorts the functions of the room current in dgrRooms by the clicked column. OnClose runs
        /// first because the sort replaces the room's list and with it the grid rows, which would
        /// drop an uncommitted name; ResetBindings(true) then makes the grids pick up the new list
        /// object. Clicking an untagged header, such as the checkbox column, does nothing.
        /// </summary>
        private void DgrItems_ColumnHeaderMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // With no current room there is no function list to sort.
            if (this.dgrRooms.CurrentRow == null)
                return;
            ItemVoiceRoomItemViewModel item = this.dgrRooms.CurrentRow.DataBoundItem as ItemVoiceRoomItemViewModel;
            // Get the newly clicked column  
            System.Windows.Forms.DataGridViewColumn selectedColumn = this.dgrItems.Columns[e.ColumnIndex];
            if (selectedColumn.Tag != null)
            {
                this.OnClose();
                ((Action<ItemVoiceRoomItemViewModel, Action<ItemVoiceRoomItemViewModel, MutableTuple<Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>, Func<ItemVoiceRoomItemViewModel, BindingList<ItemVoiceSelectionFunctionItemViewModel>>>>>)selectedColumn.Tag)(item, this.sortExecution);
                this.itemVoiceRoomItemViewModelBindingSource.ResetBindings(true);
            }
        }


        /// <summary>
        /// Re-applies the editable or read-only state of each name cell for the rows dgrItems now
        /// shows, since those rows change with the selected room. Also run on
        /// dgrItems.DataBindingComplete.
        /// </summary>
        private void dgrRooms_SelectionChanged(object sender, EventArgs e)
        {
            foreach (System.Windows.Forms.DataGridViewRow fr in this.dgrItems.Rows.OfType<System.Windows.Forms.DataGridViewRow>())
            {
                var checkThisRow = fr.Cells[this.isEnabledDataGridViewCheckBoxColumn.Index] as System.Windows.Forms.DataGridViewCheckBoxCell;
                var f = fr.DataBoundItem as ItemVoiceSelectionFunctionItemViewModel;
                EnableCell(this.dgrItems.Rows[checkThisRow.RowIndex].Cells[this.voiceFriendlyNameDataGridViewTextBoxColumn.Index], string.IsNullOrEmpty(f.VoiceFriendlyName) ? false : true);
            }
        }

        /// <summary>
        /// When a function's checkbox is clicked, enables or disables its name cell from
        /// EditedFormattedValue, the pending check state, because the cell's Value is not committed
        /// yet during the click. On ticking, the name cell becomes current and is prefilled with
        /// the existing name, otherwise the default name, binding word and room name, otherwise the
        /// default name alone. Example: default name Light in room Kitchen gives Light in the
        /// Kitchen.
        /// </summary>
        private void dgrItems_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            var dataGridView = sender as System.Windows.Forms.DataGridView;
            // Clicks on the column header arrive with row index -1 and have no row to act on.
            if (e.RowIndex == -1)
                return;
            if (e.ColumnIndex == isEnabledDataGridViewCheckBoxColumn.Index) //Checkbox
            {
                var actualCheckBox = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] as System.Windows.Forms.DataGridViewCheckBoxCell;
                EnableCell(dataGridView.Rows[e.RowIndex].Cells[this.voiceFriendlyNameDataGridViewTextBoxColumn.Index], (bool)actualCheckBox.EditedFormattedValue);
                if ((bool)actualCheckBox.EditedFormattedValue)
                {
                    dataGridView.CurrentCell = dataGridView.Rows[e.RowIndex].Cells[this.voiceFriendlyNameDataGridViewTextBoxColumn.Index];
                    var cell = dataGridView.Rows[e.RowIndex].Cells[this.voiceFriendlyNameDataGridViewTextBoxColumn.Index];
                    var f = dataGridView.Rows[e.RowIndex].DataBoundItem as ItemVoiceSelectionFunctionItemViewModel;
                    if (!string.IsNullOrEmpty(f.VoiceFriendlyName))
                        cell.Value = f.VoiceFriendlyName;
                    else if (f.RoomName != null)
                        cell.Value = f.DefaultName + " " + this._bindingWord +" "+ f.RoomName;
                    else
                        cell.Value = f.DefaultName;
                }
            }
        }

        /// <summary>
        /// Joins the default name and the room name in the voice name suggested when a box is
        /// ticked.
        /// </summary>
        private string _bindingWord = "in the";

        /// <summary>
        /// Paints voice-name cells itself: the background is light grey for read-only cells and
        /// white otherwise, then the default painting runs without background and selection
        /// background, so a selected row does not hide whether its name cell is disabled. The
        /// column header, with row index -1, keeps default painting.
        /// </summary>
        private void dgrItems_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == this.voiceFriendlyNameDataGridViewTextBoxColumn.Index)
            {
                if (e.RowIndex == -1)
                    return;
                if (dgrItems.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
                    e.Graphics.FillRectangle(System.Drawing.Brushes.LightGray, e.CellBounds);
                else
                    e.Graphics.FillRectangle(System.Drawing.Brushes.White, e.CellBounds);
                e.Paint(e.CellBounds, e.PaintParts &
                          ~System.Windows.Forms.DataGridViewPaintParts.Background &
                          ~System.Windows.Forms.DataGridViewPaintParts.SelectionBackground);
                e.Handled = true;
            }
        }

        /// <summary>
        /// When a function row is left, brings checkbox and name in line: a ticked row whose name
        /// is empty both pending and committed is unticked, its name cleared and its cell disabled;
        /// an unticked row has its name cleared; a ticked row whose committed value is still false
        /// is committed as true. Skipped once when isChangingRows is set.
        /// </summary>
        private void DgrItems_RowLeave(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (isChangingRows)
            {
                this.isChangingRows = false;
            }
            else
            {
                var dataGridView = sender as System.Windows.Forms.DataGridView;
                if (e.RowIndex == -1)
                    return;
                var cell = dataGridView.Rows[e.RowIndex].Cells[this.voiceFriendlyNameDataGridViewTextBoxColumn.Index];
                var actualCheckBox = dataGridView.Rows[e.RowIndex].Cells[this.isEnabledDataGridViewCheckBoxColumn.Index] as System.Windows.Forms.DataGridViewCheckBoxCell;
                // Any exception from the casts or the bound item leaves the row as it is and is
                // not reported.
                try
                {
                    var item = dataGridView.Rows[e.RowIndex].DataBoundItem as ItemVoiceSelectionFunctionItemViewModel;
                    if (string.IsNullOrEmpty((string)cell.EditedFormattedValue) && string.IsNullOrEmpty((string)cell.Value) && (bool)actualCheckBox.EditedFormattedValue)
                    {
                        actualCheckBox.Value = actualCheckBox.FalseValue;
                        // Clearing the name raises Item_PropertyChanged, which sets the model's
                        // Name to null and marks the main form unsaved.
                        item.VoiceFriendlyName = null;
                        this.EnableCell(cell, false);
                        return;
                    }
                    if (!(bool)actualCheckBox.EditedFormattedValue)
                    {
                        item.VoiceFriendlyName = null;
                        actualCheckBox.Value = actualCheckBox.FalseValue;
                    }
                    else if (!(bool)actualCheckBox.Value)
                        actualCheckBox.Value = actualCheckBox.TrueValue;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Commits a pending name through OnClose before the room changes. isChangingRows is set
        /// only when the room grid itself has focus, so the DgrItems_RowLeave that follows skips
        /// its checkbox handling once.
        /// </summary>
        private void dgrRooms_RowLeave(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (((System.Windows.Forms.DataGridView)sender).Focused)
                this.isChangingRows = true;
            this.OnClose();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox grbItemsConfiguration;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblRooms;
        private System.Windows.Forms.Label lblItems;
        private System.Windows.Forms.DataGridView dgrRooms;
        private System.Windows.Forms.DataGridView dgrItems;
        private System.Windows.Forms.BindingSource itemVoiceRoomItemViewModelBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn roomNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn categoryTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn FunctionType;
        private System.Windows.Forms.DataGridViewTextBoxColumn DefaultNameColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isEnabledDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn voiceFriendlyNameDataGridViewTextBoxColumn;

        /// <summary>
        /// Disposes the designer container, which owns the room binding source, before the base
        /// control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: labels above the room grid and the function grid, side by side in one
        /// table. dgrRooms is bound to the room binding source, both grids allow a single
        /// selection, and the dgrItems checkbox column uses the strings True and False as its
        /// TrueValue and FalseValue.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureVoiceAssistance));
            this.panel1 = new System.Windows.Forms.Panel();
            this.grbItemsConfiguration = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblRooms = new System.Windows.Forms.Label();
            this.lblItems = new System.Windows.Forms.Label();
            this.dgrRooms = new System.Windows.Forms.DataGridView();
            this.roomNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.itemVoiceRoomItemViewModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dgrItems = new System.Windows.Forms.DataGridView();
            this.categoryTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FunctionType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DefaultNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isEnabledDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.voiceFriendlyNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel1.SuspendLayout();
            this.grbItemsConfiguration.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrRooms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemVoiceRoomItemViewModelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgrItems)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grbItemsConfiguration);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // grbItemsConfiguration
            // 
            this.grbItemsConfiguration.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.grbItemsConfiguration, "grbItemsConfiguration");
            this.grbItemsConfiguration.Name = "grbItemsConfiguration";
            this.grbItemsConfiguration.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblRooms, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblItems, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgrRooms, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dgrItems, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblRooms
            // 
            resources.ApplyResources(this.lblRooms, "lblRooms");
            this.lblRooms.Name = "lblRooms";
            // 
            // lblItems
            // 
            resources.ApplyResources(this.lblItems, "lblItems");
            this.lblItems.Name = "lblItems";
            // 
            // dgrRooms
            // 
            this.dgrRooms.AllowUserToAddRows = false;
            this.dgrRooms.AllowUserToDeleteRows = false;
            this.dgrRooms.AllowUserToResizeColumns = false;
            this.dgrRooms.AllowUserToResizeRows = false;
            this.dgrRooms.AutoGenerateColumns = false;
            this.dgrRooms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrRooms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.roomNameDataGridViewTextBoxColumn});
            this.dgrRooms.DataSource = this.itemVoiceRoomItemViewModelBindingSource;
            resources.ApplyResources(this.dgrRooms, "dgrRooms");
            this.dgrRooms.MultiSelect = false;
            this.dgrRooms.Name = "dgrRooms";
            this.dgrRooms.RowHeadersVisible = false;
            this.dgrRooms.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrRooms_RowLeave);
            this.dgrRooms.SelectionChanged += new System.EventHandler(this.dgrRooms_SelectionChanged);
            // 
            // roomNameDataGridViewTextBoxColumn
            // 
            this.roomNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.roomNameDataGridViewTextBoxColumn.DataPropertyName = "RoomName";
            resources.ApplyResources(this.roomNameDataGridViewTextBoxColumn, "roomNameDataGridViewTextBoxColumn");
            this.roomNameDataGridViewTextBoxColumn.Name = "roomNameDataGridViewTextBoxColumn";
            this.roomNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // itemVoiceRoomItemViewModelBindingSource
            // 
            this.itemVoiceRoomItemViewModelBindingSource.DataSource = typeof(ItemVoiceRoomItemViewModel);
            // 
            // dgrItems
            // 
            this.dgrItems.AllowUserToAddRows = false;
            this.dgrItems.AllowUserToDeleteRows = false;
            this.dgrItems.AllowUserToResizeColumns = false;
            this.dgrItems.AllowUserToResizeRows = false;
            this.dgrItems.AutoGenerateColumns = false;
            this.dgrItems.CausesValidation = false;
            this.dgrItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.categoryTypeDataGridViewTextBoxColumn,
            this.FunctionType,
            this.DefaultNameColumn,
            this.isEnabledDataGridViewCheckBoxColumn,
            this.voiceFriendlyNameDataGridViewTextBoxColumn});
            resources.ApplyResources(this.dgrItems, "dgrItems");
            this.dgrItems.MultiSelect = false;
            this.dgrItems.Name = "dgrItems";
            this.dgrItems.RowHeadersVisible = false;
            this.dgrItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrItems.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrItems_CellContentClick);
            this.dgrItems.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgrItems_CellPainting);
            this.dgrItems.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgrItems_RowLeave);
            // 
            // categoryTypeDataGridViewTextBoxColumn
            // 
            this.categoryTypeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.categoryTypeDataGridViewTextBoxColumn.DataPropertyName = "CategoryType";
            resources.ApplyResources(this.categoryTypeDataGridViewTextBoxColumn, "categoryTypeDataGridViewTextBoxColumn");
            this.categoryTypeDataGridViewTextBoxColumn.Name = "categoryTypeDataGridViewTextBoxColumn";
            this.categoryTypeDataGridViewTextBoxColumn.ReadOnly = true;
            this.categoryTypeDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // FunctionType
            // 
            this.FunctionType.DataPropertyName = "FunctionType";
            resources.ApplyResources(this.FunctionType, "FunctionType");
            this.FunctionType.Name = "FunctionType";
            this.FunctionType.ReadOnly = true;
            // 
            // DefaultNameColumn
            // 
            this.DefaultNameColumn.DataPropertyName = "DefaultName";
            resources.ApplyResources(this.DefaultNameColumn, "DefaultNameColumn");
            this.DefaultNameColumn.Name = "DefaultNameColumn";
            this.DefaultNameColumn.ReadOnly = true;
            // 
            // isEnabledDataGridViewCheckBoxColumn
            // 
            this.isEnabledDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.isEnabledDataGridViewCheckBoxColumn.DataPropertyName = "IsEnabled";
            this.isEnabledDataGridViewCheckBoxColumn.FalseValue = "False";
            resources.ApplyResources(this.isEnabledDataGridViewCheckBoxColumn, "isEnabledDataGridViewCheckBoxColumn");
            this.isEnabledDataGridViewCheckBoxColumn.Name = "isEnabledDataGridViewCheckBoxColumn";
            this.isEnabledDataGridViewCheckBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.isEnabledDataGridViewCheckBoxColumn.TrueValue = "True";
            // 
            // voiceFriendlyNameDataGridViewTextBoxColumn
            // 
            this.voiceFriendlyNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.voiceFriendlyNameDataGridViewTextBoxColumn.DataPropertyName = "VoiceFriendlyName";
            resources.ApplyResources(this.voiceFriendlyNameDataGridViewTextBoxColumn, "voiceFriendlyNameDataGridViewTextBoxColumn");
            this.voiceFriendlyNameDataGridViewTextBoxColumn.Name = "voiceFriendlyNameDataGridViewTextBoxColumn";
            this.voiceFriendlyNameDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "RoomName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "CategoryType";
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "FunctionName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.DataPropertyName = "VoiceFriendlyName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "IsEnabled";
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.ReadOnly = true;
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ConfigureVoiceAssistance
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ConfigureVoiceAssistance";
            this.panel1.ResumeLayout(false);
            this.grbItemsConfiguration.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrRooms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemVoiceRoomItemViewModelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgrItems)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
