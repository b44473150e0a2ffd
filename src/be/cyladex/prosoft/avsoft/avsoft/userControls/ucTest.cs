/*
 * Builds a user control with four auto-sized buttons in a flow panel and turns each click into one
 * of four events, each of which passes the control itself. Every click first runs the virtual
 * PrepareCommunicator hook and only then raises its event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.prosoft.avsoft.avsoft.communication;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    /// <summary>
    /// Handlers receive the control itself, so they can reach its Communicator.
    /// </summary>
    public delegate void SerialTesterClickEventHandler(ucTest sender);

    /// <summary>
    /// Row of buttons with which FrmRecord records, tests, deletes and batch-records the selected
    /// code through the tester's Communicator; the subclasses add what their medium needs.
    /// </summary>
    public class ucTest : UserControl {
        public event SerialTesterClickEventHandler ButtonRecord_Clicked;
        public event SerialTesterClickEventHandler ButtonTest_Clicked;
        public event SerialTesterClickEventHandler ButtonDelete_Clicked;
        public event SerialTesterClickEventHandler ButtonBatchRecord_Clicked;

        protected FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
        protected Button btnRecord = new Button();
        protected Button btnBatchRecord = new Button();
        protected Button btnTest = new Button();
        protected Button btnDelete = new Button();

        /// <summary>
        /// The property is hidden from designer serialization, so the designer never writes it. It
        /// stays null until code assigns it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SerialCommunicator Communicator { get; set; }

        /// <summary>
        /// Buttons appear in the order Record, Record all, Test, Delete. Buttons a subclass adds
        /// through AddButton in its own constructor come after them.
        /// </summary>
        public ucTest() {
            pnlButtons.Dock = DockStyle.Fill;
            pnlButtons.AutoSize = true;
            AddButton(btnRecord, "Record", (s, e) => Raise(ButtonRecord_Clicked));
            AddButton(btnBatchRecord, "Record all", (s, e) => Raise(ButtonBatchRecord_Clicked));
            AddButton(btnTest, "Test", (s, e) => Raise(ButtonTest_Clicked));
            AddButton(btnDelete, "Delete", (s, e) => Raise(ButtonDelete_Clicked));
            Controls.Add(pnlButtons);
        }

        protected void AddButton(Control control, string text, EventHandler click) {
            control.Text = text;
            control.AutoSize = true;
            // A null click handler is allowed for added controls that need no click action.
            if (click != null) control.Click += click;
            pnlButtons.Controls.Add(control);
        }

        private void Raise(SerialTesterClickEventHandler handler) {
            // PrepareCommunicator runs even when nothing is subscribed to the event.
            PrepareCommunicator();
            if (handler != null) handler(this);
        }

        /// <summary>
        /// Hands the communicator what the tester's own controls hold, before a button's action.
        /// </summary>
        protected virtual void PrepareCommunicator() {
        }

        public virtual void SetButtonsEnabled(bool record, bool test, bool delete) {
            btnRecord.Enabled = record;
            // Record all follows the record flag, so this method enables or disables both
            // recording buttons together.
            btnBatchRecord.Enabled = record;
            btnTest.Enabled = test;
            btnDelete.Enabled = delete;
        }
    }
}
