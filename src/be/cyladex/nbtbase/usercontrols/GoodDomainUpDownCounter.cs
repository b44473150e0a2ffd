using System;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// Up/down list of CmbObject values that counts: the up arrow goes to the next item (higher
    /// value), the down arrow to the previous one. Typed text is kept when it names an item:
    /// with LinkEnteredTextWithIndex the number typed is matched to an item's Index (the nearest
    /// one when none is equal), with LinkEnteredTextWithItem the text is matched to an item's
    /// text. SelectedItem takes a CmbObject by its Index, so a new object with the same key (as a
    /// bound model returns) selects the listed one.
    /// </summary>
    public class GoodDomainUpDownCounter : DomainUpDown
    {
        public bool LinkEnteredTextWithIndex { get; set; }
        public bool LinkEnteredTextWithItem { get; set; }

        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                int index = IndexOfKey(value as CmbObject);
                if (index >= 0) SelectedIndex = index;
                else base.SelectedItem = value;
            }
        }

        /// <summary>
        /// The item whose Index is level shows text instead of its own name.
        /// </summary>
        public void SetTextForLevel(int level, string text)
        {
            foreach (object item in Items)
            {
                CmbObject cmb = item as CmbObject;
                if (cmb == null || cmb.Index != level) continue;
                cmb.Name = text;
                if (item == base.SelectedItem) UpdateEditText();
            }
        }

        public override void UpButton()
        {
            if (Items.Count == 0) return;
            if (SelectedIndex < Items.Count - 1) SelectedIndex++;
            else if (Wrap) SelectedIndex = 0;
        }

        public override void DownButton()
        {
            if (Items.Count == 0) return;
            if (SelectedIndex > 0) SelectedIndex--;
            else if (SelectedIndex == -1) SelectedIndex = 0;
            else if (Wrap) SelectedIndex = Items.Count - 1;
        }

        private bool mValidating;

        /// <summary>
        /// Selecting the item writes its text back, which (under Mono) validates again; that
        /// second pass is left out.
        /// </summary>
        protected override void ValidateEditText()
        {
            if (mValidating) return;
            mValidating = true;
            try
            {
                if (UserEdit)
                {
                    int index = -1;
                    if (LinkEnteredTextWithIndex) index = IndexOfNumber(Text);
                    else if (LinkEnteredTextWithItem) index = IndexOfText(Text);
                    if (index >= 0)
                    {
                        UserEdit = false;
                        SelectedIndex = index;
                        UpdateEditText();
                    }
                }
                base.ValidateEditText();
            }
            finally
            {
                mValidating = false;
            }
        }

        private int IndexOfKey(CmbObject key)
        {
            if (key == null) return -1;
            for (int i = 0; i < Items.Count; i++)
            {
                CmbObject item = Items[i] as CmbObject;
                if (item != null && item.Index == key.Index) return i;
            }
            return -1;
        }

        private int IndexOfNumber(string text)
        {
            StringBuilder digits = new StringBuilder();
            foreach (char c in text.Trim())
            {
                if (char.IsDigit(c) || (c == '-' && digits.Length == 0)) digits.Append(c);
                else if (digits.Length > 0) break;
            }
            int value;
            if (!int.TryParse(digits.ToString(), out value)) return -1;
            int best = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                CmbObject item = Items[i] as CmbObject;
                if (item == null) continue;
                if (best == -1 || Math.Abs(item.Index - value) < Math.Abs(((CmbObject) Items[best]).Index - value))
                    best = i;
            }
            return best;
        }

        private int IndexOfText(string text)
        {
            string typed = text.Trim();
            for (int i = 0; i < Items.Count; i++)
                if (string.Equals(Items[i].ToString().Trim(), typed, StringComparison.OrdinalIgnoreCase)) return i;
            for (int i = 0; i < Items.Count; i++)
                if (typed.Length > 0 && Items[i].ToString().Trim().StartsWith(typed, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
    }
}
