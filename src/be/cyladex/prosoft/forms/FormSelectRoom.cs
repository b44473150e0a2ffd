/*
 * Wraps a room selector in a dialog. The constructor passes the visible room ids and the full room
 * table to its Init method. OK calls ConfirmChanges before closing, while Cancel closes without
 * it, so the selector's edits are kept only through OK.
 */
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using NBTTABLE;
using System;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    public partial class FormSelectRoom:
                                   Form
    {
        public FormSelectRoom()
        {
            InitializeComponent();
        }

        public FormSelectRoom(List<int> visibleRooms, TTSortedList<int, Room> allRooms)
           :  this()
        {
           
            this.roomSelector1.Init(visibleRooms, allRooms);

            this.AcceptButton = this.okCancelPanel1.OKButton;
            this.CancelButton = this.okCancelPanel1.CancelButton;
            this.okCancelPanel1.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            this.okCancelPanel1.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Must run before Close so the selector's pending changes are applied while the form
            // is still alive.
            this.roomSelector1.ConfirmChanges();
            this.Close();
        }
    }
}
