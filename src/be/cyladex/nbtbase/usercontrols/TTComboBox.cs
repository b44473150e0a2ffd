/*
 * A combo box limited to its listed entries, whose items are CmbObject values selected and looked
 * up by their integer Index key. SelectedKey and ContainsKey scan the items linearly for a key.
 * SelectedItem sends objects with a known key through SelectedKey, so the listed instance becomes
 * selected rather than the one passed in. Every item is cast to CmbObject, so all items must be of
 * that type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtbase.usercontrols
{
    public class TTComboBox : ComboBox
    {
        public event EventHandler SelectedKeyChanged;

        public TTComboBox()
        {
            // DropDownList blocks free text, so the selection is always one of the items or none.
            DropDownStyle = ComboBoxStyle.DropDownList;
            SelectedIndexChanged += TTComboBox_SelectedIndexChanged;
        }

        void TTComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Raised on each SelectedIndexChanged, including a change to no selection.
            if (SelectedKeyChanged != null) SelectedKeyChanged(this, new EventArgs());
        }

        public new CmbObject SelectedItem
        {
            get
            {
                return (CmbObject)base.SelectedItem;
            }
            set
            {
                // A new object with a listed key (as a bound model returns) selects the listed one.
                if (value != null && ContainsKey(value.Index)) SelectedKey = value.Index;
                else base.SelectedItem = value;
            }
        }

        public new ObjectCollection Items
        {
            get {return base.Items;}
        }


        public void SelectKey(int key)
        {
            // With a single item the key is ignored: that item is selected and the box is
            // disabled.
            if (ItemCount == 1)
            {
                SelectedIndex = 0;
                Enabled = false;
            }
            else
                SelectedKey = key;
        }


        public int SelectedKey
        {
            get
            {
                // -1 stands for no selection.
                if (base.SelectedItem == null) return -1;
                return ((CmbObject)base.SelectedItem).Index;
            }
            set
            {
                // If keys repeat, the first matching item wins. Returning early when it is already
                // selected avoids reassigning it.
                foreach (CmbObject cmb in base.Items)
                {
                    if (cmb.Index == value)
                    {
                        //  Controlle that if cmb is the same instance as Selected Object, do nothing.
                        if (base.SelectedItem != null && base.SelectedItem.Equals(cmb)) return;
                        base.SelectedItem = cmb;

                        return;
                    }
                }
                // A key that is not listed clears the selection.
                if (base.SelectedItem != null)
                {
                    base.SelectedItem = null;
                }
            }
        }

        public int ItemCount
        {
            get
            {
                return base.Items.Count;
            }
        }

        public virtual void ClearItems()
        {
            base.Items.Clear();
        }

        public virtual void AddItems(CmbObject[] cmbObjects)
        {
            base.Items.AddRange(cmbObjects);
        }

        public virtual void AddItems(List<CmbObject> cmbObjects)
        {
            AddItems(cmbObjects.ToArray());
        }


        public virtual void AddItem(CmbObject cmbObject)
        {
            base.Items.Add(cmbObject);
        }

        public virtual void AddItem(int key, string name)
        {
            AddItem(new CmbObject(key, name));
        }

        public void RefreshTexts()
        {
            base.RefreshItems();
        }

        /// <summary>
        /// Returns false as soon as any item's key, cast to Functions, is in the list. It returns
        /// true when none match, and also when the box is empty.
        /// </summary>
        public bool ItemListNeedsUpdate(List<Functions> functionsToInclude)
        {

            foreach (CmbObject cmb in Items)
            {
                if (functionsToInclude.IndexOf((Functions)cmb.Index) > -1) return false;
            }
            return true;
        }


        public Boolean ContainsKey(int key)
        {
            foreach (CmbObject cmb in base.Items)
            {
                if (cmb.Index == key)
                    return true;
            }

            return false;
        }
    }
}
