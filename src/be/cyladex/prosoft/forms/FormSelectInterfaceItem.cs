/*
 * Shows a dialog where the user picks one interface type definition, with optional filtering by
 * category checkboxes. The constructor groups the given definitions by category, shows one
 * checkbox per category only when there is more than one category, and then builds the list. Each
 * checkbox change rebuilds the whole list, showing only checked categories as ListView groups. OK
 * stays disabled until a row is selected; OK or a double-click closes with DialogResult.OK, and
 * the caller then reads the choice through GetInterfaceType.
 */
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtbase.classes;
using System;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    public partial class FormSelectInterfaceItem:
                                Form
    {
        public FormSelectInterfaceItem()
        {
            InitializeComponent();
        }

        
        /// <summary>
        /// Set only by FillCheckGroups; it stays false on the single-category path, so
        /// FillInterfaceList then shows a flat list.
        /// </summary>
        private bool UseGroups { get; set; }

        /// <summary>
        /// Holds each category's definitions in input order; items without a category are filed
        /// under emptyDefinition.
        /// </summary>
        private IDictionary<TdsInterfaceCategorieDefinition, List<TdsInterfaceTypeDefinition>> _interfaceItemDictionary;
        /// <summary>
        /// One shared instance, so every item with a null category lands under the same key.
        /// </summary>
        private TdsInterfaceCategorieDefinition emptyDefinition = new TdsInterfaceCategorieDefinition();

        public FormSelectInterfaceItem(List<TdsInterfaceTypeDefinition> data, string formHeader, string checkboxHeader)
            : this()
        {
            this.AcceptButton = this.okCancelPanel1.OKButton;
            this.CancelButton = this.okCancelPanel1.CancelButton;
            this.okCancelPanel1.OKButton.Click += new System.EventHandler(this.buttonOK_Click);
            // Re-enabled by lsbInterfaces_SelectedIndexChanged once a row is selected, so OK
            // cannot return an empty choice.
            this.okCancelPanel1.OKButton.Enabled = false;

            this.Text = formHeader;
            this.grbCategories.Text = checkboxHeader;

            // Example: three items, two in category A and one with no category, give two keys (A
            // and emptyDefinition), so checkboxes are shown.
            this._interfaceItemDictionary = data
              .GroupBy(x => (x.TdsInterfaceCategorieDefinition == null ? emptyDefinition : x.TdsInterfaceCategorieDefinition))
              .ToDictionary(x => x.Key, x => x.ToList());

            // With empty data there are zero keys, so FillCheckGroups adds no boxes and the list
            // stays empty.
            if (this._interfaceItemDictionary.Keys.Count == 1)
                RemoveCheckGroups();
            else
                FillCheckGroups(this._interfaceItemDictionary.Keys.ToList());

            FillInterfaceList();
        }

        private void AddItemToGroup(ListViewGroup group, int key, string name)
        {
            var item = new ListViewItem(name);
            item.Tag = key;
            group.Items.Add(item);
            group.ListView.Items.Add(item);
        }

        /// <summary>
        /// Each box starts checked and stores its category in Tag, which FillInterfaceList casts
        /// back to look up the dictionary entry; labels come from the category's translation
        /// resource.
        /// </summary>
        private void FillCheckGroups(List<TdsInterfaceCategorieDefinition> categriesToShow)
        {
            this.flpInterfaceTypes.Controls.Clear();
            this.UseGroups = true;
            foreach( var categoryToShow in categriesToShow)
            {
                CheckBox checkBoxGroup = new CheckBox();
                checkBoxGroup.Text = WorkspaceContext.Current.TranslationResourceService.GetResourceManager(categoryToShow.ResourceLocation).GetString(categoryToShow.TranslationId);
                checkBoxGroup.Checked = true;
                checkBoxGroup.Tag = categoryToShow;
                checkBoxGroup.AutoSize = true;
                checkBoxGroup.CheckedChanged += new EventHandler(groupCheckBox_CheckedChanged);
                this.flpInterfaceTypes.Controls.Add(checkBoxGroup);
            }
        }


        /// <summary>
        /// Clears and rebuilds everything on every call, so it can run again after any checkbox
        /// change. Group order follows checkbox order. Item text is the number, then ": ", then the
        /// translated name; TdsNumber wins over OtherNumber, and an item with neither throws.
        /// </summary>
        private void FillInterfaceList()
        {
            
            lsvInterfaces.Items.Clear();
            lsvInterfaces.Groups.Clear();
            if (UseGroups)
            {
                foreach (CheckBox checkBoxGroup in flpInterfaceTypes.Controls)
                {
                    if (checkBoxGroup.Checked == true)
                    {
                        var key = (TdsInterfaceCategorieDefinition)checkBoxGroup.Tag;
                        ListViewGroup group = new ListViewGroup(WorkspaceContext.Current.TranslationResourceService.GetResourceManager(key.ResourceLocation).GetString(key.TranslationId));
                        lsvInterfaces.Groups.Add(group);
                        foreach (TdsInterfaceTypeDefinition tdsInterfaceItem in this._interfaceItemDictionary[key])
                        {
                            ListViewItem item = null;
                            if (tdsInterfaceItem.TdsNumber != null)
                                item = new ListViewItem(tdsInterfaceItem.TdsNumber + ": " + WorkspaceContext.Current.TranslationResourceService.GetResourceManager(tdsInterfaceItem.ResourceLocation).GetString(tdsInterfaceItem.TranslationId));
                            else if (tdsInterfaceItem.OtherNumber != null)
                                item = new ListViewItem(tdsInterfaceItem.OtherNumber + ": " + WorkspaceContext.Current.TranslationResourceService.GetResourceManager(tdsInterfaceItem.ResourceLocation).GetString(tdsInterfaceItem.TranslationId));
                            else
                                throw new NotImplementedException("Un classified item, no tdsnumber or other number specified for " + tdsInterfaceItem.Alias);
                            item.Tag = tdsInterfaceItem;
                            group.Items.Add(item);
                            // Adding to the group alone does not show the item, so it is also
                            // added to the ListView's own Items.
                            group.ListView.Items.Add(item);
                        }
                    }
                }
            }
            else
            {
                // Flat mode joins all categories' lists into one ungrouped list.
                foreach (var tdsInterfaceItem in this._interfaceItemDictionary.SelectMany(x => x.Value).ToList())
                {
                    ListViewItem item = null;
                    if (tdsInterfaceItem.TdsNumber != null)
                        item = new ListViewItem(tdsInterfaceItem.TdsNumber + ": " + WorkspaceContext.Current.TranslationResourceService.GetResourceManager(tdsInterfaceItem.ResourceLocation).GetString(tdsInterfaceItem.TranslationId));
                    else if (tdsInterfaceItem.OtherNumber != null)
                        item = new ListViewItem(tdsInterfaceItem.OtherNumber + ": " + WorkspaceContext.Current.TranslationResourceService.GetResourceManager(tdsInterfaceItem.ResourceLocation).GetString(tdsInterfaceItem.TranslationId));
                    else
                        throw new NotImplementedException("Un classified item, no tdsnumber or other number specified for " + tdsInterfaceItem.Alias);
                    item.Tag = tdsInterfaceItem;
                    lsvInterfaces.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is selected; otherwise it returns the definition stored in the
        /// selected row's Tag.
        /// </summary>
        public TdsInterfaceTypeDefinition GetInterfaceType()
        {
            if (this.lsvInterfaces.SelectedItems.Count > 0 && this.lsvInterfaces.SelectedItems[0] != null)
            {
                return this.lsvInterfaces.SelectedItems[0].Tag as TdsInterfaceTypeDefinition;
            }
            else
                return null;
        }

        /// <summary>
        /// Hiding the panel and collapsing the second column gives the list the full width of the
        /// table.
        /// </summary>
        private void RemoveCheckGroups()
        {
            this.pnlCheckBoxes.Visible = false;
            // Mono keeps a hidden control in its cell, which would push the list into the empty column
            this.tblMainContent.Controls.Remove(this.pnlCheckBoxes);
            this.tblMainContent.ColumnStyles[0].SizeType = System.Windows.Forms.SizeType.Percent;
            this.tblMainContent.ColumnStyles[0].Width = 100F;
            this.tblMainContent.ColumnStyles[1].SizeType = System.Windows.Forms.SizeType.Percent;
            this.tblMainContent.ColumnStyles[1].Width = 0F;

            // Stretches the single column to roughly the list's current width.
            this.lsvInterfaces.Columns[0].Width = this.lsvInterfaces.Width - 8;

            this.Refresh();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.okCancelPanel1.OKButton.Focus();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void lsbInterfaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.okCancelPanel1.OKButton.Enabled = this.lsvInterfaces.SelectedIndices.Count > 0;
        }

        private void groupCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FillInterfaceList();
        }

        private void lsvInterfaces_SizeChanged(object sender, EventArgs e)
        {
            // Example: a width of 500 gives a 474-wide column, while a width of 300 keeps the
            // column at 360.
            if (this.lsvInterfaces.Width > 386)
                this.lsvInterfaces.Columns[0].Width = this.lsvInterfaces.Width - 26;
            else
                this.lsvInterfaces.Columns[0].Width = 360;
        }

        private void lsvInterfaces_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click that leaves no row selected does nothing, so the dialog never closes
            // with a null result.
            if (GetInterfaceType() == null)
                return;

            buttonOK_Click(this, EventArgs.Empty);
        }
    }
}
