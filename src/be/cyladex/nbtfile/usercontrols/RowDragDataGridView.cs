/*
 * Provides a data grid whose rows can be reordered by dragging, two modal dialogs that wrap a
 * color temperature selector and a tunable white selector, and a check box cell that paints itself
 * as a radio button. In the grid, a mouse press records the source row and a small drag box;
 * moving outside that box with the left button held shades the row, raises DragStarted and starts
 * a Move drag. While dragging, DragOver moves a blue line marker onto the row under the pointer,
 * and DragDrop removes the bound item from the data source, inserts it at the target index and
 * raises ItemOrderChanged. The dialogs forward their properties to the inner selector, put default
 * values in when a setting is switched on while still unset, and record UserSelectedOk only when
 * OK closes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using be.cyladex.nbtfile.screentables;
using be.cyladex.nbtfile.CustomEventArgs;
using be.cyladex.nbtbase.usercontrols;
using System.Drawing;
using System.Collections;

namespace be.cyladex.nbtfile.userControls {
    /// <summary>
    /// Drag state lives in the index fields below: MouseDown writes them and DragOver and DragDrop
    /// read them. The handlers cast rows to RowDragDataGridViewRow, so every row must be of that
    /// type.
    /// </summary>
    public class RowDragDataGridView : DataGridView {
		/// <summary>
		/// A SystemInformation.DragSize rectangle centered on the press point. Rectangle.Empty
		/// means the press was not on a row, and then MouseMove never starts a drag.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;

		/// <summary>
		/// Raised after a completed move, with the old index, the new index and the moved object.
		/// </summary>
		public EventHandler<ItemOrderChangedEventArgs> ItemOrderChanged { get; set; }
		/// <summary>
		/// Raised once the pointer leaves the drag box, just before DoDragDrop is entered.
		/// </summary>
		public EventHandler DragStarted { get; set; }

        /// <summary>
        /// Index of the pressed row, or -1 when the press hit a header or empty space. It is the
        /// index removed from the bound list on drop.
        /// </summary>
        protected int rowIndexFromMouseDown = 0;
        /// <summary>
        /// Row that currently shows the insert line. It starts at the source row, so the first
        /// DragOver clears from there.
        /// </summary>
        protected int rowIndexHighlight = 0;
        /// <summary>
        /// Index at which the moved item is inserted, worked out in DragDrop.
        /// </summary>
        protected int rowIndexOfItemUnderMouseToDrop = 0;
        /// <summary>
        /// True from the start of a drag until the drop or until the pointer leaves the grid.
        /// DragDrop does nothing while it is false.
        /// </summary>
        private bool mDragStarted = false;
        private RowDragDataGridViewRow draggingRow;

        public RowDragDataGridView():base() {
            // New rows are built from this template, which gives them the RowDragDataGridViewRow
            // type the handlers cast to.
            this.RowTemplate = new RowDragDataGridViewRow();
            this.MouseDown += new MouseEventHandler(RowDragDataGridView_MouseDown);
            this.MouseMove += new MouseEventHandler(RowDragDataGridView_MouseMove);
            this.DragOver += new DragEventHandler(RowDragDataGridView_DragOver);
            this.DragDrop += new DragEventHandler(RowDragDataGridView_DragDrop);
            this.Leave += new EventHandler(RowDragDataGridView_Leave);
            this.DragLeave += new EventHandler(RowDragDataGridView_DragLeave);
        }

        /// <summary>
        /// Once this has reset mDragStarted, DragDrop skips its move for the rest of that drag
        /// operation. The line marker and the source row shading are removed here.
        /// </summary>
        void RowDragDataGridView_DragLeave(object sender, EventArgs e) {
            if (mDragStarted) {
                mDragStarted = false;
                ((RowDragDataGridViewRow)(this.Rows[rowIndexHighlight])).ClearDraggingOver();
                ((RowDragDataGridViewRow)(this.Rows[rowIndexFromMouseDown])).SetDragRow(false);
            }
        }
 
        /// <summary>
        /// Resets the SizeAll cursor that MouseMove may have set while hovering.
        /// </summary>
        void RowDragDataGridView_Leave(object sender, EventArgs e) {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Example: with a DragSize of 4x4 and a press at (100,50), the drag box is (98,48) with
        /// size 4x4, so a move of 3 pixels starts a drag.
        /// </summary>
        private void RowDragDataGridView_MouseDown(object sender, MouseEventArgs e) {
            // HitTest returns -1 for column headers and for the empty area below the rows.
            rowIndexFromMouseDown = this.HitTest(e.X, e.Y).RowIndex;
            rowIndexHighlight = rowIndexFromMouseDown;


            // No row was hit, so an empty box keeps MouseMove from starting a drag.
            if (rowIndexFromMouseDown== -1) {
                dragBoxFromMouseDown = Rectangle.Empty;
                return;
            }

            // Remember the point where the mouse down occurred. 
            // The DragSize indicates the size that the mouse can move 
            // before a drag event should be started.                
            Size dragSize = SystemInformation.DragSize;

            // Create a rectangle using the DragSize, with the mouse position 
            // being at the center of the rectangle.
            dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                           e.Y - (dragSize.Height / 2)),
                                                           dragSize);
        }

        /// <summary>
        /// With the left button held, this may start a drag. Otherwise it only sets the hover
        /// cursor.
        /// </summary>
        private void RowDragDataGridView_MouseMove(object sender, MouseEventArgs e) {
            // If the mouse LEFT button is pressed or not.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
				// If the mouse moves outside the rectangle, start the drag.
				if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y)) {
					Rows[rowIndexFromMouseDown].Selected = false;

                    // Kept so DragDrop can remove this row's shading after the rows have been
                    // rearranged.
                    draggingRow = (RowDragDataGridViewRow)this.Rows[rowIndexFromMouseDown];
                    draggingRow.SetDragRow(true);

                    mDragStarted = true;
                    FireDragStarted();

                    // DoDragDrop blocks until the drop or a cancel, and DragOver and DragDrop run
                    // inside this call. The payload is the source index, but DragDrop reads the
                    // index from the field rather than from the data.
                    DragDropEffects dropEffect = this.DoDragDrop(rowIndexFromMouseDown, DragDropEffects.Move);
                }
            } else {
                // Hovering over a body cell of a text box column shows SizeAll as a hint that the
                // row can be dragged. Anywhere else the cursor is set back to Default.
                DataGridView.HitTestInfo hitTest = this.HitTest(e.X, e.Y);
                if (hitTest.ColumnIndex != -1 && hitTest.RowIndex != -1) {
                    if (this.Columns[hitTest.ColumnIndex] is DataGridViewTextBoxColumn) {
                        this.Cursor = Cursors.SizeAll;
                        return;
                    }
                }
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// DragEventArgs carries screen coordinates, so they are converted to client coordinates
        /// before hit testing.
        /// </summary>
        private void RowDragDataGridView_DragOver(object sender, DragEventArgs e) {
            Point clientPoint = this.PointToClient(new Point(e.X, e.Y));

            // Get the row index of the item the mouse is below. 
            int rowIndexNew = this.HitTest(clientPoint.X, clientPoint.Y).RowIndex;

            // If the highlight is changed, change the highlight
            if (rowIndexNew  != rowIndexHighlight) {
                // Over a header or empty space the marker stays on the last real row. DragDrop
                // uses that row as its fallback when the drop lands outside the rows.
                if (rowIndexNew != -1) {
                    ((RowDragDataGridViewRow)(this.Rows[rowIndexHighlight])).ClearDraggingOver();
                    ((RowDragDataGridViewRow)(this.Rows[rowIndexNew])).SetDraggingOver(rowIndexFromMouseDown);
                    rowIndexHighlight = rowIndexNew;
                }
            }

            // Move is accepted everywhere over the grid, and DragDrop only reorders when the
            // effect is Move.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Clears the markers, works out the target index and moves the item in the bound data.
        /// </summary>
        private void RowDragDataGridView_DragDrop(object sender, DragEventArgs e) {
            if (mDragStarted) {
                mDragStarted = false;
                // Shading is removed first so that it is cleared even when the drop is abandoned
                // below.
                draggingRow.SetDragRow(false);

                Point clientPoint = this.PointToClient(new Point(e.X, e.Y));

                ((RowDragDataGridViewRow)(this.Rows[rowIndexHighlight])).ClearDraggingOver();
                // Target is the row under the drop point, or -1 off the rows.
                rowIndexOfItemUnderMouseToDrop = this.HitTest(clientPoint.X, clientPoint.Y).RowIndex;

                // Because we can only move, when we start on a row. We will MOVE down.
                if (rowIndexOfItemUnderMouseToDrop == -1) {
                    // Off the rows, the drop goes to an end only if the marker was last on an end
                    // row. Example: with 5 rows, if the pointer leaves below after highlighting
                    // row 4, the target becomes 4. If the marker was on row 2, nothing moves.
                    if (rowIndexHighlight == 0)
                        rowIndexOfItemUnderMouseToDrop = 0;
                    else if (rowIndexHighlight == this.Rows.Count-1)
                        rowIndexOfItemUnderMouseToDrop = this.Rows.Count - 1;
                    else
                        return;
                }

                // Runs only when the drag effect is Move, which DragOver sets.
                if (e.Effect == DragDropEffects.Move) {
                    // Without a DataMember, DataSource is passed as is. Otherwise
                    // ListBindingHelper resolves the list named by DataMember. If that list is not
                    // an IList, the "as" cast gives null and MoveObject then matches no case.
                    if (this.DataMember == null)
                        MoveObject(DataSource);
                    else {
                        IList list = ListBindingHelper.GetList(this.DataSource, DataMember) as IList;
                        MoveObject(list);
                    }
                }
            }
        }
        /// <summary>
        /// Dispatches on the runtime type. The BindingList types are tested before IList, even
        /// though they are also lists. A source of any other type is left unchanged and no event is
        /// raised. Subclasses can override this to handle other sources.
        /// </summary>
        protected virtual void MoveObject(object p) {
            if (p is BindingList<ItemVisual>)
                MoveObject((BindingList<ItemVisual>)p);
            else if (p is BindingList<RoomVisual>)
                MoveObject((BindingList<RoomVisual>)p);
            else if (p is BindingSource)
                MoveObject((BindingSource)p);
            else if (p is IList)
                MoveObject((IList)p);
        }

        /// <summary>
        /// Remove then Insert, so the insert index counts positions after the removal. Example: in
        /// 5 items, dragging index 1 onto row 3 removes the item (leaving 4) and inserts it at 3.
        /// Dragging 3 onto 1 puts it at 1. The target row is then selected and the event is raised.
        /// </summary>
        private void MoveObject(IList bindingList) {
            object list = bindingList[rowIndexFromMouseDown];
            bindingList.RemoveAt(rowIndexFromMouseDown);
            bindingList.Insert(rowIndexOfItemUnderMouseToDrop, list);
            this.Rows[rowIndexOfItemUnderMouseToDrop].Selected = true;
            FireItemPositionChanged(rowIndexFromMouseDown, rowIndexOfItemUnderMouseToDrop, list);
        }

        /// <summary>
        /// Same steps, made through the BindingSource so that its list and its bound grid see the
        /// change.
        /// </summary>
        private void MoveObject(BindingSource bindingList) {
            object list = bindingList[rowIndexFromMouseDown];
            bindingList.RemoveAt(rowIndexFromMouseDown);
            bindingList.Insert(rowIndexOfItemUnderMouseToDrop, list);
            this.Rows[rowIndexOfItemUnderMouseToDrop].Selected = true;
            FireItemPositionChanged(rowIndexFromMouseDown, rowIndexOfItemUnderMouseToDrop, list);
        }

        /// <summary>
        /// Typed copy of the IList move, for lists of ItemVisual.
        /// </summary>
        private void MoveObject(BindingList<ItemVisual> bindingList) {
            ItemVisual item = bindingList[rowIndexFromMouseDown];
            bindingList.RemoveAt(rowIndexFromMouseDown);
            bindingList.Insert(rowIndexOfItemUnderMouseToDrop, item);
            this.Rows[rowIndexOfItemUnderMouseToDrop].Selected = true;
            FireItemPositionChanged(rowIndexFromMouseDown, rowIndexOfItemUnderMouseToDrop, item);
        }

        /// <summary>
        /// Typed copy of the IList move, for lists of RoomVisual.
        /// </summary>
        private void MoveObject(BindingList<RoomVisual> bindingList) {
            RoomVisual room = bindingList[rowIndexFromMouseDown];
            bindingList.RemoveAt(rowIndexFromMouseDown);
            bindingList.Insert(rowIndexOfItemUnderMouseToDrop, room);
            this.Rows[rowIndexOfItemUnderMouseToDrop].Selected = true;
            FireItemPositionChanged(rowIndexFromMouseDown, rowIndexOfItemUnderMouseToDrop, room);
        }

        /// <summary>
        /// The handler is copied to a local, so the null check and the call use the same delegate.
        /// </summary>
        private void FireItemPositionChanged(int previousPosition, int newPosition, object source) {
            EventHandler<ItemOrderChangedEventArgs> eve = ItemOrderChanged;
            if (eve == null) return;
            eve(this, new ItemOrderChangedEventArgs(previousPosition, newPosition, source));
        }

        private void FireDragStarted() {
            EventHandler eve = DragStarted;
            if (eve == null) return;
            eve(this, EventArgs.Empty);
        }
    }

	/// <summary>
	/// Row that adds three overlays to normal painting: a top insert line, a bottom insert line and
	/// a translucent shade marking the dragged row. Each setter repaints the whole grid.
	/// </summary>
	public class RowDragDataGridViewRow : DataGridViewRow {
        private bool mDrawTop = false;
        private bool mDrawBottom = false;
		private bool mDragRow = false;
        /// <summary>
        /// Static brush and pen shared by all rows: blue with alpha 50 for the shade, solid blue
        /// for the lines.
        /// </summary>
        private static SolidBrush DragBrush = new SolidBrush(Color.FromArgb(50, 0, 0, 255));
        private static Pen DragPen = new Pen(Color.Blue);

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow, bool isLastVisibleRow) {
            base.Paint(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow);
            // The top line is drawn one pixel above the row and the bottom line on the row's last
            // pixel row, from rowBounds.X to the x coordinate rowBounds.Width.
            if (mDrawTop)
                graphics.DrawLine(DragPen, rowBounds.X, rowBounds.Y - 1, rowBounds.Width, rowBounds.Y - 1);
            if (mDrawBottom)
                graphics.DrawLine(DragPen, rowBounds.X, rowBounds.Y + rowBounds.Height - 1, rowBounds.Width, rowBounds.Y + rowBounds.Height - 1);
			// Filled after base.Paint, so the shade lies over the cell content.
			if (mDragRow)
				graphics.FillRectangle(DragBrush, rowBounds);
		}

        /// <summary>
        /// A source below this row (higher index) draws the top line and a source above draws the
        /// bottom line, showing where the item will land. Example: source 5 over row 2 gives the
        /// top line. The grid is refreshed only when a flag changed.
        /// </summary>
        public void SetDraggingOver(int sourceIndex) {
            bool revertTop = mDrawTop;
            bool revertBottom = mDrawBottom;
            // Hovering over the source row itself shows no line.
            if (sourceIndex == this.Index) {
                ClearDraggingOver();
            } else {
                if (sourceIndex > this.Index)
                    mDrawTop = true;
                else
                    mDrawBottom = true;
                if (revertTop != mDrawTop || revertBottom != mDrawBottom)
                    this.DataGridView.Refresh();
            }
        }

        /// <summary>
        /// Refreshes only when a line was showing, which avoids a repaint on every call.
        /// </summary>
        public void ClearDraggingOver() {
            bool wasOneSet = false;
            if (mDrawBottom || mDrawTop)
                wasOneSet = true;
            mDrawTop = false;
            mDrawBottom = false;
            if (wasOneSet)
                this.DataGridView.Refresh();
        }

		/// <summary>
		/// Always refreshes, even when the flag value did not change.
		/// </summary>
		public void SetDragRow(bool val) {
			mDragRow = val;
			this.DataGridView.Refresh();
		}
    }

    /// <summary>
    /// Modal form around a ColorTemperatureSelector. The caller sets its properties, shows it, then
    /// reads UserSelectedOk and ColorTemperatureInKelvin.
    /// </summary>
    public class TemperatureColorSelectorDialog : Form {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private ColorTemperatureSelector colorTemperatureSelector;
        public byte DefaultBrightness;
        /// <summary>
        /// Put into the selector when the set flag changes while the temperature is still 0.
        /// </summary>
        public short DefaultColorTemperature { get; set; }

        public short ColorTemperatureInKelvin {
            get {
                // The selector's value is narrowed to short with an unchecked cast.
                return (short)this.colorTemperatureSelector.ColorTemperatureInKelvin;
            }
            set {
                colorTemperatureSelector.ColorTemperatureInKelvin = value;
            }
        }

        /// <summary>
        /// Set to true only by the OK button. Cancel or closing the window leaves it false.
        /// </summary>
        public bool UserSelectedOk { get; private set; }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TemperatureColorSelectorDialog() {
            InitializeComponent();
            // Subscribed after InitializeComponent, so the handler only sees changes made after
            // construction.
            colorTemperatureSelector.PropertyChanged += ColorTemperatureSelector_PropertyChanged;
        }

        /// <summary>
        /// Not all screens works in the same node/unit configurations, sometimes the maximum is higher then 5000
        /// </summary>
        public void SetMinimumMaxumKelvinRange(int minimumKelvin, int maximumKelvin) {
            colorTemperatureSelector.SetMinimumMaxumKelvinRange(minimumKelvin, maximumKelvin);
        }

        void ColorTemperatureSelector_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // 0 serves as the unset value here: when the enable flag changes and no temperature is
            // set, the default is filled in.
            if (e.PropertyName == "IsSetColorTemperatureEnabled" && colorTemperatureSelector.ColorTemperatureInKelvin == 0) 
                colorTemperatureSelector.ColorTemperatureInKelvin = DefaultColorTemperature;
        }

        /// <summary>
        /// btnOk has no DialogResult, so callers read UserSelectedOk rather than the dialog result.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e) {
            UserSelectedOk = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            // btnCancel also has DialogResult.Cancel, which by itself closes a modal dialog.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemperatureColorSelectorDialog));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.colorTemperatureSelector = new be.cyladex.nbtbase.usercontrols.ColorTemperatureSelector();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.colorTemperatureSelector, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// colorTemperatureSelector
			// 
			resources.ApplyResources(this.colorTemperatureSelector, "colorTemperatureSelector");
			this.colorTemperatureSelector.ColorTemperatureInKelvin = 0;
			this.colorTemperatureSelector.Name = "colorTemperatureSelector";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.btnCancel);
			this.flowLayoutPanel1.Controls.Add(this.btnOk);
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// TemperatureColorSelectorDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TemperatureColorSelectorDialog";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tableLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Modal form around a TunableWhiteSelector, adding brightness and several flags. The OK button
    /// is enabled only when something is set, and the form resizes itself to the selector's height.
    /// </summary>
    public class TunableWhiteConfigurationDialog : Form {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private TunableWhiteSelector colorTemperatureSelector;
        /// <summary>
        /// Replaces a brightness of 254 when brightness setting is switched on.
        /// </summary>
        public byte DefaultBrightness;
        public short DefaultColorTemperature { get; set; }

        public byte Brightness {
            get {
                return (byte)this.colorTemperatureSelector.Brightness;
            }
            set {
                // Accepts 0 to 100, and also 254 as a separate value. Any other value throws, even
                // though the message names only 0 to 100.
                if ((value < 0) || ((value > 100) && (value != 254)))
                    throw new ArgumentOutOfRangeException("Brightness", "Brightness must be between 0 and 100");

                colorTemperatureSelector.Brightness = value;
            }
        }

        public bool IsHumanCentricLightningVisible {
            get { return colorTemperatureSelector.IsHumanCentricLightningVisible; }
            set { colorTemperatureSelector.IsHumanCentricLightningVisible = value; }
        }

        public short ColorTemperatureInKelvin {
            get {
                return (short)this.colorTemperatureSelector.ColorTemperatureInKelvin;
            }
            set {
                colorTemperatureSelector.ColorTemperatureInKelvin = value;
            }
        }

        public bool IsColorTemperatureInKelvinAttachedToDaylightCurve {
            get { return this.colorTemperatureSelector.IsColorTemperatureInKelvinAttachedToDaylightCurve; }
            set { this.colorTemperatureSelector.IsColorTemperatureInKelvinAttachedToDaylightCurve = value; }
        }

        public bool IsSetColorTemperatureEnabled {
            get { return this.colorTemperatureSelector.IsSetColorTemperatureEnabled; }
            set {
                // The default is written before the flag, so the selector is never enabled while
                // holding 0.
                if (value && (this.colorTemperatureSelector.ColorTemperatureInKelvin == 0))
                    this.colorTemperatureSelector.ColorTemperatureInKelvin = this.DefaultColorTemperature;
                this.colorTemperatureSelector.IsSetColorTemperatureEnabled = value;
            }
        }

        public bool IsSetBrightnessEnabled {
            get { return this.colorTemperatureSelector.IsSetBrightnessEnabled; }
            set {
                // Same order as for temperature: 254 is swapped for DefaultBrightness before the
                // flag is enabled.
                if (value && (this.colorTemperatureSelector.Brightness == 254))
                    this.colorTemperatureSelector.Brightness = this.DefaultBrightness;
                this.colorTemperatureSelector.IsSetBrightnessEnabled = value;
            }
        }

        public bool IsBrightnessMandatory {
            get { return this.colorTemperatureSelector.IsBrightnessMandatory; }
            set { this.colorTemperatureSelector.IsBrightnessMandatory = value; }
        }

        public bool UserSelectedOk { get; private set; }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TunableWhiteConfigurationDialog() {
            InitializeComponent();
            colorTemperatureSelector.PropertyChanged += ColorTemperatureSelector_PropertyChanged;
            // Both handlers are attached after InitializeComponent, so the designer's property
            // values do not trigger them.
            this.colorTemperatureSelector.SizeChanged += new System.EventHandler(this.ColorTemperatureSelector_SizeChanged);
        }

        /// <summary>
        /// Runs this() first, so these two values override the designer defaults.
        /// </summary>
        public TunableWhiteConfigurationDialog(bool isBrightnessConfigurationVisible,bool isBrightnessConfigurationToggleMode) : this() {
            colorTemperatureSelector.IsBrightnessConfigurationVisible = isBrightnessConfigurationVisible;
            colorTemperatureSelector.IsBrightnessConfigurationToggleMode = isBrightnessConfigurationToggleMode;
        }

        /// <summary>
        /// Not all screens works in the same node/unit configurations, sometimes the maximum is higher then 5000
        /// </summary>
        public void SetMinimumMaxumKelvinRange(int minimumKelvin, int maximumKelvin) {
            colorTemperatureSelector.SetMinimumMaxumKelvinRange(minimumKelvin, maximumKelvin);
        }

        /// <summary>
        /// When brightness configuration is hidden, OK is always enabled. Otherwise at least one of
        /// the two set flags must be on. Afterwards, a value left unset (254 for brightness, 0 for
        /// temperature) is replaced by its default.
        /// </summary>
        void ColorTemperatureSelector_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if ((e.PropertyName == "IsSetBrightnessEnabled") ||
                (e.PropertyName == "IsSetColorTemperatureEnabled")) {
                if (!colorTemperatureSelector.IsBrightnessConfigurationVisible)
                    this.btnOk.Enabled = true;
                else
                    this.btnOk.Enabled =
                        colorTemperatureSelector.IsSetColorTemperatureEnabled ||
                        colorTemperatureSelector.IsSetBrightnessEnabled;
            }
            if ((e.PropertyName == "IsSetBrightnessEnabled") && colorTemperatureSelector.Brightness == 254)
                this.colorTemperatureSelector.Brightness = this.DefaultBrightness;
            if ((e.PropertyName == "IsSetColorTemperatureEnabled") && colorTemperatureSelector.ColorTemperatureInKelvin == 0)
                colorTemperatureSelector.ColorTemperatureInKelvin = DefaultColorTemperature;
        }

        private void btnOk_Click(object sender, EventArgs e) {
            UserSelectedOk = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Row 0 takes the selector's own height, and the form height is row 0 plus row 1 plus 40.
        /// Example: 200 + 35 + 40 gives 275.
        /// </summary>
        private void ColorTemperatureSelector_SizeChanged(object sender, System.EventArgs e) {
            this.tableLayoutPanel1.RowStyles[0].Height = this.colorTemperatureSelector.GetCorrectHeight();
            this.Size = new Size(this.Size.Width, (int)this.tableLayoutPanel1.RowStyles[0].Height + (int)this.tableLayoutPanel1.RowStyles[1].Height + 40  /* Buttonheih + bordersizes*/);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TunableWhiteConfigurationDialog));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.colorTemperatureSelector = new be.cyladex.nbtbase.usercontrols.TunableWhiteSelector();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.colorTemperatureSelector, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// colorTemperatureSelector
			// 
			resources.ApplyResources(this.colorTemperatureSelector, "colorTemperatureSelector");
			this.colorTemperatureSelector.Brightness = 0;
			this.colorTemperatureSelector.ColorTemperatureInKelvin = 0;
			this.colorTemperatureSelector.IsBrightnessConfigurationToggleMode = false;
			this.colorTemperatureSelector.IsBrightnessConfigurationVisible = true;
			this.colorTemperatureSelector.IsBrightnessMandatory = false;
			this.colorTemperatureSelector.IsColorTemperatureInKelvinAttachedToDaylightCurve = false;
			this.colorTemperatureSelector.IsHumanCentricLightningVisible = true;
			this.colorTemperatureSelector.IsSetBrightnessEnabled = true;
			this.colorTemperatureSelector.IsSetColorTemperatureEnabled = true;
			this.colorTemperatureSelector.Name = "colorTemperatureSelector";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.btnCancel);
			this.flowLayoutPanel1.Controls.Add(this.btnOk);
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// TunableWhiteConfigurationDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TunableWhiteConfigurationDialog";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tableLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion
    }
    /// <summary>
    /// Check box cell drawn as a radio button. Value must hold a bool, because OnContentClick
    /// unboxes it directly.
    /// </summary>
    public class DataGridViewRadioButtonCell : DataGridViewCheckBoxCell, IDataGridViewEditingCell {
        private const byte DATAGRIDVIEWCHECKBOXCELL_margin = 2;

        // Summary:
        //     Initializes a new instance of the System.Windows.Forms.DataGridViewCheckBoxCell
        //     class.
        public DataGridViewRadioButtonCell() {
        }

        // A checked radio button stays checked when it is clicked again.
        protected override void OnContentClick(DataGridViewCellEventArgs e) {
            // A checked cell stays true. Only an unchecked cell reaches the base toggle.
            if ((Boolean)this.Value) {
                this.Value = true;
            } else {
                base.OnContentClick(e);
            }
        }

        // Summary:
        //     Paints the current System.Windows.Forms.DataGridViewCheckBoxCell.
        //
        // Parameters:
        //   g:
        //     The System.Drawing.Graphics used to paint the System.Windows.Forms.DataGridViewCheckBoxCell.
        //
        //   clipBounds:
        //     A System.Drawing.Rectangle that represents the area of the System.Windows.Forms.DataGridView
        //     that needs to be repainted.
        //
        //   cellBounds:
        //     A System.Drawing.Rectangle that contains the bounds of the System.Windows.Forms.DataGridViewCell
        //     that is being painted.
        //
        //   rowIndex:
        //     The row index of the cell that is being painted.
        //
        //   elementState:
        //     A bitwise combination of System.Windows.Forms.DataGridViewElementStates values
        //     that specifies the state of the cell.
        //
        //   value:
        //     The data of the System.Windows.Forms.DataGridViewCell that is being painted.
        //
        //   formattedValue:
        //     The formatted data of the System.Windows.Forms.DataGridViewCell that is being
        //     painted.
        //
        //   errorText:
        //     An error message that is associated with the cell.
        //
        //   cellStyle:
        //     A System.Windows.Forms.DataGridViewCellStyle that contains formatting and style
        //     information about the cell.
        //
        //   advancedBorderStyle:
        //     A System.Windows.Forms.DataGridViewAdvancedBorderStyle that contains border information
        //     about the cell.
        //
        //   paintParts:
        //     One of the System.Windows.Forms.DataGridViewPaintParts values indicating the
        //     parts of the cell to paint.
        protected override void Paint(Graphics g,
            Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value,
            object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {

            // Border is painted first, and the bounds are then shrunk inside it.
            if ((paintParts & DataGridViewPaintParts.Border) != DataGridViewPaintParts.None) {
                PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

			// This code is adapted from the base DataGridViewCell class.
			Rectangle borderWidthsRect = this.BorderWidths(advancedBorderStyle);

			// Compute the size of the border(s) and padding.
			cellBounds.Offset(borderWidthsRect.X, borderWidthsRect.Y);
			// BorderWidths gives left and top in X and Y, so Right equals left plus right.
			// Example: 1 pixel on each side takes 2 off the width.
			cellBounds.Width -= borderWidthsRect.Right;
			cellBounds.Height -= borderWidthsRect.Bottom;

			bool isCellSelected = (elementState & DataGridViewElementStates.Selected) != 0;
			bool isIndeterminate = false;

			ButtonState buttonState;
			CheckState checkState;
			Point currentCellLocation = this.DataGridView.CurrentCellAddress;

			// If the value is already a CheckState then we cannot convert it to a bool, so we do not want to use the formatted value.
			if ((formattedValue != null) && formattedValue is CheckState) {
				// A CheckState value maps directly, and anything but Unchecked draws the button as
				// checked.
				checkState = (CheckState)formattedValue;
				buttonState = checkState == CheckState.Unchecked ? ButtonState.Normal : ButtonState.Checked;
				isIndeterminate = checkState == CheckState.Indeterminate;
			} else if ((formattedValue != null) && (formattedValue is bool)) {
				// A bool maps true to Checked and false to Normal. Null or any other type draws
				// unchecked.
				if ((bool)formattedValue == true) {
					checkState = CheckState.Checked;
					buttonState = ButtonState.Checked;
				} else {
					checkState = CheckState.Unchecked;
					buttonState = ButtonState.Normal;
				}
			} else {
				buttonState = ButtonState.Normal;
				checkState = CheckState.Unchecked;
			}

			// Initialization code in the base class implementation - I've removed any code
			// that doesn't pertain to what we need to do here and added some back in.
			bool cellSelected = (paintParts & DataGridViewPaintParts.SelectionBackground) != 0 && 
				(elementState & DataGridViewElementStates.Selected) != 0;
			SolidBrush cellBackground;

			// Selection color is used only when the cell is selected and selection background
			// painting was asked for.
			if (cellSelected && (paintParts & DataGridViewPaintParts.SelectionBackground) != 0) {
				cellBackground = new SolidBrush(cellStyle.SelectionBackColor);
			} else {
				cellBackground = new SolidBrush(cellStyle.BackColor);
			}

			// Filled only when the color is fully opaque, that is alpha 255.
			if ((paintParts & DataGridViewPaintParts.Background) != 0 && 
				cellBackground.Color.A == byte.MaxValue) {
				g.FillRectangle(cellBackground, cellBounds);
			}
			// This code is taken from the base implementation, which handles the padding.
			if (cellStyle.Padding != Padding.Empty) {
				// Padding is removed after the background fill, so the background covers the
				// padding while the glyph is centered inside it.
				cellBounds.Offset(cellStyle.Padding.Left, cellStyle.Padding.Top);
				cellBounds.Width -= cellStyle.Padding.Horizontal;
				cellBounds.Height -= cellStyle.Padding.Vertical;
			}
			// Paint the focus rectangle around the entire cell.
			if ((paintParts & DataGridViewPaintParts.Focus) != 0 && 
				this.DataGridView.Focused &&
				currentCellLocation.X == this.ColumnIndex && 
				currentCellLocation.Y == rowIndex) {
				// Drawn only when the grid has focus and this cell is the current cell.
				ControlPaint.DrawFocusRectangle(g, cellBounds, Color.Empty, cellBackground.Color);
			}


			// Now we start with the intialization that is adapted from the base implementation.
			Rectangle radioButtonArea = cellBounds;

			// Leaves a 2 pixel margin on each side.
			radioButtonArea.Inflate(-2, -2);
			// Side length is twice the 3D border width plus 9. Example: a border width of 2 gives
			// a 13 pixel square.
			Size radioButtonSize = new Size(
					SystemInformation.Border3DSize.Width * 2 + 9,
					SystemInformation.Border3DSize.Width * 2 + 9);
			// Nothing is drawn when the cell is too small for the glyph.
			if (radioButtonArea.Width >= radioButtonSize.Width && radioButtonArea.Height >= radioButtonSize.Height) {
				int x = 0, y = 0;
				// Centers the glyph. Example: an area 40 wide with a 13 pixel glyph gives x = left
				// + 13.
				x = radioButtonArea.Left + (radioButtonArea.Width - radioButtonSize.Width) / 2;
				y = radioButtonArea.Top + (radioButtonArea.Height - radioButtonSize.Height) / 2;
				// Only the System and Standard flat styles draw the glyph, and only when
				// ContentForeground is requested.
				if ((FlatStyle == FlatStyle.System || FlatStyle == FlatStyle.Standard) &&
					(paintParts & DataGridViewPaintParts.ContentForeground) != 0) {
					ControlPaint.DrawRadioButton(g, x, y, radioButtonSize.Width, radioButtonSize.Height, buttonState);
				}
			}

		}

	}
}
