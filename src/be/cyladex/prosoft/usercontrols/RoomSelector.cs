/*
 * Lets the user choose which rooms are visible, using a grid of check boxes. Init builds one row
 * per room from a caller's list of visible room numbers and the full room table, with checked rows
 * first. ConfirmChanges writes the checked rooms back into that same list, so Init must run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.userControls;
using NBTTABLE;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class RoomSelector : UserControl
    {
        private List< int> mVisibleRooms;
        private TTSortedList<int, Room> mAllRooms;

        private BindingList< RoomProperty> mRoomProperties = new BindingList< RoomProperty>();

        public RoomSelector()
        {
            InitializeComponent();
            // Only the two hand-made columns should show, bound to RoomProperty.Visible and
            // RoomProperty.Name, so automatic columns are turned off.
            this.dtgRooms.AutoGenerateColumns = false;
            DataGridViewCheckBoxColumn checkBox = new DataGridViewCheckBoxColumn();
            checkBox.DataPropertyName = "Visible";
            checkBox.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.dtgRooms.Columns.Add(checkBox);

            DataGridViewTextBoxColumn text = new DataGridViewTextBoxColumn();
            text.DataPropertyName = "Name";
            text.ReadOnly = true;
            text.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dtgRooms.Columns.Add(text);
        }

        public void Init(List<int> visibleRooms, TTSortedList<int, Room> allRooms)
        {
            // This changes the caller's list. Example: visible [3, 99, 1] with rooms 0 to 3 drops
            // 99, giving rows 3 and 1 checked, then 2 unchecked. Room 0 is never added as an
            // unchecked row.
            RemoveNonExistingRooms(visibleRooms, allRooms);
            mVisibleRooms = visibleRooms;
            mAllRooms = allRooms;
            foreach (int i in visibleRooms)
            {
                if(allRooms.ContainsKey(i))
                    this.mRoomProperties.Add( 
                        new RoomProperty( true,allRooms[i].Name,i ) );
            }
            foreach (KeyValuePair< int,Room> kvp in allRooms )
            {
                if( !visibleRooms.Contains( kvp.Key ) && kvp.Key != 0)
                    this.mRoomProperties.Add(
                        new RoomProperty(false, kvp.Value.Name, kvp.Key));
            }

            this.dtgRooms.DataSource = this.mRoomProperties;
        }

        private void RemoveNonExistingRooms(List<int> toCheck, TTSortedList<int, Room> ExistingRooms)
        {
            for (int i = 0; i < toCheck.Count; i++)
            {
                if (!ExistingRooms.ContainsKey(toCheck[i]))
                {
                    toCheck.RemoveAt(i);
                    // Stepping back keeps the element that shifted into position i from being
                    // skipped.
                    i--;
                }
            }
        }

        internal void ConfirmChanges()
        {
            // Refills the list object given to Init, in grid row order, so the caller sees the
            // choice directly.
            this.mVisibleRooms.Clear();
            foreach( RoomProperty rp in this.mRoomProperties )
            {
                if(rp.Visible)
                    this.mVisibleRooms.Add( rp.GetRoomNumber() );
            }
        }

        /// <summary>
        /// A grid row. The check box column reads and writes Visible, Name is read-only, and the
        /// room number is exposed only through a method, so it does not appear as a column.
        /// </summary>
        private class RoomProperty
        {
            private int mRoomNr;
            private bool mVisible;
            public bool Visible 
            {
                get { return this.mVisible; }
                set { this.mVisible = value; }
            }
            private string mName;
            public string Name
            {
                get { return this.mName; }
            }

            internal RoomProperty(bool visible, string name, int roomNr)
            {
                this.mName = name;
                this.Visible = visible;
                this.mRoomNr = roomNr;
            }

            internal int GetRoomNumber()
            {
                return this.mRoomNr;
            }
        }

    }
}
