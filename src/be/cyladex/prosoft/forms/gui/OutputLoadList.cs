/*
 * A WinForms user control that holds a fixed set of load rows, shows only the first LoadCount of
 * them and keeps one active row in step with an active output. The constructor counts the rows
 * built by InitializeComponent to fix MaximumLoadCount and listens to each row's PropertyChanged.
 * A row reporting "Activated" becomes ActiveOutputLoadItem, which highlights it and copies its
 * Output into ActiveOutput. Setting ActiveOutput goes the other way and looks up the row holding
 * that output; the equality checks in both setters stop the two from calling each other without
 * end.
 */
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms.gui
{
    using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces; // past the namespace be.cyladex.prosoft.Interfaces
    /// <summary>
    /// This usercontrol can show all 16 Load Controls
    /// You can also change the number of visible items by setting LoadCount property.
    /// </summary>
    public class OutputLoadList : System.Windows.Forms.UserControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Read only in OnActiveOutputLoadItemChanged; when false, rows are neither highlighted nor
        /// reset as the active row changes.
        /// </summary>
        private bool _hightLightConrolOnFocus = true;
        private TTOutput _activeOutput;
        private OutputLoadItem _activeOutputLoadItem;
        private int _loadCount = 16;
        /// <summary>
        /// Set once in the constructor from the number of rows in Controls, which is 16 with the
        /// rows InitializeComponent creates.
        /// </summary>
        private readonly int _maximumLoadCount;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlHeader;
        private OutputLoadItem pnlLoad1;
        private OutputLoadItem pnlLoad2;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblIcon;
        private System.Windows.Forms.Label lblRoom;
        private OutputLoadItem pnlLoad3;
        private OutputLoadItem pnlLoad4;
        private OutputLoadItem pnlLoad5;
        private OutputLoadItem pnlLoad6;
        private OutputLoadItem pnlLoad7;
        private OutputLoadItem pnlLoad8;
        private OutputLoadItem pnlLoad9;
        private OutputLoadItem pnlLoad10;
        private OutputLoadItem pnlLoad11;
        private OutputLoadItem pnlLoad12;
        private OutputLoadItem pnlLoad13;
        private OutputLoadItem pnlLoad14;
        private OutputLoadItem pnlLoad15;
        private OutputLoadItem pnlLoad16;

        /// <summary>
        /// Setting the current value again still re-applies row visibility and height. A value
        /// above MaximumLoadCount throws before anything changes.
        /// </summary>
        public int LoadCount
        {
            get { return _loadCount; }
            set
            {
                if (value == _loadCount)
                {
                    ResetLoadsRows();
                    return;
                }

                if (value > MaximumLoadCount)
                    throw new IndexOutOfRangeException(string.Format("Maximum loads to configure is {0} ",
                        MaximumLoadCount));

                _loadCount = value;
                ResetLoadsRows();

                // With a single visible row, the row with LoadNumber 0 is made active, so it gets
                // highlighted and its output becomes ActiveOutput.
                if (_loadCount == 1)
                    ActiveOutputLoadItem = Controls.OfType<OutputLoadItem>().First(x => x.LoadNumber == 0);
            }
        }

        public int MaximumLoadCount
        {
            get { return _maximumLoadCount; }
        }

        public TTOutput ActiveOutput
        {
            get { return _activeOutput; }
            set
            {
                // Returning on an unchanged value ends the round trip ActiveOutput →
                // OnActiveOutputChanged → ActiveOutputLoadItem → OnActiveOutputLoadItemChanged →
                // ActiveOutput.
                if (_activeOutput == value) return;
                _activeOutput = value;
                OnActiveOutputChanged();
                FirePropertyChanged("ActiveOutput");
            }
        }

        public OutputLoadItem ActiveOutputLoadItem
        {
            get { return _activeOutputLoadItem; }
            set
            {
                // Same guard as ActiveOutput; without it the two change handlers would keep
                // re-entering each other.
                if (value == _activeOutputLoadItem) return;
                _activeOutputLoadItem = value;
                OnActiveOutputLoadItemChanged();
                FirePropertyChanged("ActiveOutputLoadItem");
            }
        }

        public bool HightLightConrolOnFocus
        {
            get { return _hightLightConrolOnFocus; }
            set { _hightLightConrolOnFocus = value; }
        }

        /// <summary>
        /// Focuses the control with an underlying Loaditem or outputItem
        /// </summary>
        public new void Focus()
        {
            // Declared with new, so only calls made through an OutputLoadList reference reach this
            // version.
            if (ActiveOutputLoadItem != null) ActiveOutputLoadItem.Focus();
            else base.Focus();
        }

        /// <summary>
        /// Returns a Loaditem with matching loadnumber
        /// </summary>
        public OutputLoadItem this[int key]
        {
            // Keys are the zero-based LoadNumber values, not the LoadLabel text; hidden rows are
            // searched too, and null comes back when nothing matches.
            get { return Controls.OfType<OutputLoadItem>().FirstOrDefault(x => x.LoadNumber == key); }
        }
        /// <summary>
        /// REturns a loaditem with matching Output
        /// </summary>
        public OutputLoadItem this[TTOutput key]
        {
            get { return Controls.OfType<OutputLoadItem>().FirstOrDefault(x => x.Output == key); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public OutputLoadList()
        {
            InitializeComponent();

            // Must run after InitializeComponent, since it counts the rows that call adds to
            // Controls.
            _maximumLoadCount = Controls.OfType<OutputLoadItem>().Count();

            foreach (var outputLoadItem in Controls.OfType<OutputLoadItem>())
                outputLoadItem.PropertyChanged += Control_PropertyChanged;
        }

        /// <summary>
        /// Runs only when the control is disposed through IDisposable: handlers are detached and
        /// each row disposed before the base dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            foreach (var outputLoadItem in Controls.OfType<OutputLoadItem>())
                outputLoadItem.PropertyChanged -= Control_PropertyChanged;
            foreach (var outputLoadItem in Controls.OfType<OutputLoadItem>())
                ((IDisposable)outputLoadItem).Dispose();
            base.Dispose();
        }


        /// <summary>
        /// The list length must equal the number of all rows, not LoadCount; rows are sorted by
        /// LoadNumber so element i goes to LoadNumber i, hidden rows included.
        /// </summary>
        public void SetOutputs(IList<TTOutput> sortedOutputs)
        {
            var loadItems = Controls.OfType<OutputLoadItem>().OrderBy(x => x.LoadNumber).ToArray();
            if (loadItems.Count() != sortedOutputs.Count)
                throw new ArgumentException(string.Format("sortedOutputs does not containt {0} elements",
                    MaximumLoadCount));

            for (int i = 0; i < loadItems.Count(); i++)
                loadItems[i].Output = sortedOutputs[i];
        }

        /// <summary>
        /// Keys are LoadNumber values; keys with no row are skipped, and rows not named keep their
        /// current Output.
        /// </summary>
        public void SetOutputs(Dictionary<int, TTOutput> outputs)
        {
            foreach (var output in outputs)
            {
                var loadItem = Controls.OfType<OutputLoadItem>().FirstOrDefault(x => x.LoadNumber == output.Key);

                if (loadItem == null)
                    continue;

                loadItem.Output = output.Value;
            }
        }

        /// <summary>
        ///     Sets the interface.
        /// </summary>
        /// <param name="ttInterface"> The Interface</param>
        public void SetTTInterface(global::be.cyladex.nbtbase.constants.Interfaces ttInterface)
        {
            foreach (var outputLoadItem in Controls.OfType<OutputLoadItem>())
                outputLoadItem.TTInterface = ttInterface;
        }

        private void ResetLoadsRows()
        {
            // Counting from 1 over rows sorted by LoadNumber means LoadCount 3 shows LoadNumber 0,
            // 1 and 2 and hides the rest.
            int counter = 1;
            foreach (var outputLoadItem in Controls.OfType<OutputLoadItem>().OrderBy(x => x.LoadNumber))
            {
                outputLoadItem.Visible = counter <= LoadCount;
                counter++;
            }

            // Height is 20 plus 25 per visible row, e.g. LoadCount 4 gives 20 + 100 = 120.
            Size = new Size(Size.Width, 20 + (25 * LoadCount));
        }

        /// <summary>
        /// Returns the current loaditems visible
        /// </summary>
        /// <returns></returns>
        public IEnumerable<OutputLoadItem> GetOuptItems()
        {
            // Because LoadNumber runs 0 to 15 without gaps, this selects exactly the rows
            // ResetLoadsRows makes visible.
            var loadItems = Controls.OfType<OutputLoadItem>().Where(temp => temp.LoadNumber < LoadCount)
                .OrderBy(temp => temp.LoadNumber).ToList();

            return loadItems;
        }

        private void Control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names from rows are ignored; a sender that is not an OutputLoadItem
            // would set the active row to null.
            if (e.PropertyName == "Activated") ActiveOutputLoadItem = sender as OutputLoadItem;
        }

        private void OnActiveOutputChanged()
        {
            // This early return is what happens when ActiveOutput was just set from
            // OnActiveOutputLoadItemChanged, since the active row already holds it.
            if (ActiveOutputLoadItem != null && ActiveOutputLoadItem.Output == ActiveOutput)
                return;

            // With one row shown, the output is written into row 0 instead of searching, and the
            // active row is left unchanged.
            if (LoadCount == 1)
            {
                var onlyLoadItem =
                    Controls.OfType<OutputLoadItem>()
                        .Where(x => x.LoadNumber == 0)
                        .First();
                onlyLoadItem.Output = ActiveOutput;
            }
            else
                ActiveOutputLoadItem = Controls.OfType<OutputLoadItem>().FirstOrDefault(x => x.Output == ActiveOutput);
        }

        private void OnActiveOutputLoadItemChanged()
        {
            foreach (var outputLoadItem in Controls.OfType<OutputLoadItem>())
            {
                if (outputLoadItem == ActiveOutputLoadItem)
                {
                    if (HightLightConrolOnFocus)
                        outputLoadItem.HighLightControl();

                    // Setting ActiveOutput here calls back into OnActiveOutputChanged, which
                    // returns at once because this row holds that output. If the active row is
                    // null, no row matches and ActiveOutput keeps its value.
                    ActiveOutput = outputLoadItem.Output;
                }

                else
                {
                    if (HightLightConrolOnFocus)
                        outputLoadItem.ResetHightLightControl();
                }
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            // With no subscribers there is nothing to notify, so the event is not raised.
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer components container is disposed here; the rows are disposed by
            // the explicit IDisposable.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header and 16 rows with LoadNumber 0 to 15 and applies layout from resources.
        /// Rows are added to Controls in reverse order, which is why other methods sort by
        /// LoadNumber instead of relying on Controls order.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OutputLoadList));
            pnlHeader = new Panel();
            lblName = new Label();
            lblIcon = new Label();
            lblRoom = new Label();
            pnlLoad1 = new OutputLoadItem();
            pnlLoad2 = new OutputLoadItem();
            pnlLoad3 = new OutputLoadItem();
            pnlLoad4 = new OutputLoadItem();
            pnlLoad5 = new OutputLoadItem();
            pnlLoad6 = new OutputLoadItem();
            pnlLoad7 = new OutputLoadItem();
            pnlLoad8 = new OutputLoadItem();
            pnlLoad9 = new OutputLoadItem();
            pnlLoad10 = new OutputLoadItem();
            pnlLoad11 = new OutputLoadItem();
            pnlLoad12 = new OutputLoadItem();
            pnlLoad13 = new OutputLoadItem();
            pnlLoad14 = new OutputLoadItem();
            pnlLoad15 = new OutputLoadItem();
            pnlLoad16 = new OutputLoadItem();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(lblName);
            pnlHeader.Controls.Add(lblIcon);
            pnlHeader.Controls.Add(lblRoom);
            resources.ApplyResources(pnlHeader, "pnlHeader");
            pnlHeader.Name = "pnlHeader";
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // lblIcon
            // 
            resources.ApplyResources(lblIcon, "lblIcon");
            lblIcon.Name = "lblIcon";
            // 
            // lblRoom
            // 
            resources.ApplyResources(lblRoom, "lblRoom");
            lblRoom.Name = "lblRoom";
            // 
            // pnlLoad1
            // 
            pnlLoad1.LoadLabel = "1";
            pnlLoad1.LoadNumber = 0;
            resources.ApplyResources(pnlLoad1, "pnlLoad1");
            pnlLoad1.Name = "pnlLoad1";
            pnlLoad1.Output = null;
            pnlLoad1.TTInterface = default(Interfaces);
            // 
            // pnlLoad2
            // 
            pnlLoad2.LoadLabel = "1";
            pnlLoad2.LoadNumber = 1;
            resources.ApplyResources(pnlLoad2, "pnlLoad2");
            pnlLoad2.Name = "pnlLoad2";
            pnlLoad2.Output = null;
            pnlLoad2.TTInterface = default(Interfaces);
            // 
            // pnlLoad3
            // 
            pnlLoad3.LoadLabel = "2";
            pnlLoad3.LoadNumber = 2;
            resources.ApplyResources(pnlLoad3, "pnlLoad3");
            pnlLoad3.Name = "pnlLoad3";
            pnlLoad3.Output = null;
            pnlLoad3.TTInterface = default(Interfaces);
            // 
            // pnlLoad4
            // 
            pnlLoad4.LoadLabel = "3";
            pnlLoad4.LoadNumber = 3;
            resources.ApplyResources(pnlLoad4, "pnlLoad4");
            pnlLoad4.Name = "pnlLoad4";
            pnlLoad4.Output = null;
            pnlLoad4.TTInterface = default(Interfaces);
            // 
            // pnlLoad5
            // 
            pnlLoad5.LoadLabel = "4";
            pnlLoad5.LoadNumber = 4;
            resources.ApplyResources(pnlLoad5, "pnlLoad5");
            pnlLoad5.Name = "pnlLoad5";
            pnlLoad5.Output = null;
            pnlLoad5.TTInterface = default(Interfaces);
            // 
            // pnlLoad6
            // 
            pnlLoad6.LoadLabel = "5";
            pnlLoad6.LoadNumber = 5;
            resources.ApplyResources(pnlLoad6, "pnlLoad6");
            pnlLoad6.Name = "pnlLoad6";
            pnlLoad6.Output = null;
            pnlLoad6.TTInterface = default(Interfaces);
            // 
            // pnlLoad7
            // 
            pnlLoad7.LoadLabel = "6";
            pnlLoad7.LoadNumber = 6;
            resources.ApplyResources(pnlLoad7, "pnlLoad7");
            pnlLoad7.Name = "pnlLoad7";
            pnlLoad7.Output = null;
            pnlLoad7.TTInterface = default(Interfaces);
            // 
            // pnlLoad8
            // 
            pnlLoad8.LoadLabel = "7";
            pnlLoad8.LoadNumber = 7;
            resources.ApplyResources(pnlLoad8, "pnlLoad8");
            pnlLoad8.Name = "pnlLoad8";
            pnlLoad8.Output = null;
            pnlLoad8.TTInterface = default(Interfaces);
            // 
            // pnlLoad9
            // 
            pnlLoad9.LoadLabel = "8";
            pnlLoad9.LoadNumber = 8;
            resources.ApplyResources(pnlLoad9, "pnlLoad9");
            pnlLoad9.Name = "pnlLoad9";
            pnlLoad9.Output = null;
            pnlLoad9.TTInterface = default(Interfaces);
            // 
            // pnlLoad10
            // 
            pnlLoad10.LoadLabel = "9";
            pnlLoad10.LoadNumber = 9;
            resources.ApplyResources(pnlLoad10, "pnlLoad10");
            pnlLoad10.Name = "pnlLoad10";
            pnlLoad10.Output = null;
            pnlLoad10.TTInterface = default(Interfaces);
            // 
            // pnlLoad11
            // 
            pnlLoad11.LoadLabel = "10";
            pnlLoad11.LoadNumber = 10;
            resources.ApplyResources(pnlLoad11, "pnlLoad11");
            pnlLoad11.Name = "pnlLoad11";
            pnlLoad11.Output = null;
            pnlLoad11.TTInterface = default(Interfaces);
            // 
            // pnlLoad12
            // 
            pnlLoad12.LoadLabel = "11";
            pnlLoad12.LoadNumber = 11;
            resources.ApplyResources(pnlLoad12, "pnlLoad12");
            pnlLoad12.Name = "pnlLoad12";
            pnlLoad12.Output = null;
            pnlLoad12.TTInterface = default(Interfaces);
            // 
            // pnlLoad13
            // 
            pnlLoad13.LoadLabel = "12";
            pnlLoad13.LoadNumber = 12;
            resources.ApplyResources(pnlLoad13, "pnlLoad13");
            pnlLoad13.Name = "pnlLoad13";
            pnlLoad13.Output = null;
            pnlLoad13.TTInterface = default(Interfaces);
            // 
            // pnlLoad14
            // 
            pnlLoad14.LoadLabel = "13";
            pnlLoad14.LoadNumber = 13;
            resources.ApplyResources(pnlLoad14, "pnlLoad14");
            pnlLoad14.Name = "pnlLoad14";
            pnlLoad14.Output = null;
            pnlLoad14.TTInterface = default(Interfaces);
            // 
            // pnlLoad15
            // 
            pnlLoad15.LoadLabel = "14";
            pnlLoad15.LoadNumber = 14;
            resources.ApplyResources(pnlLoad15, "pnlLoad15");
            pnlLoad15.Name = "pnlLoad15";
            pnlLoad15.Output = null;
            pnlLoad15.TTInterface = default(Interfaces);
            // 
            // pnlLoad16
            // 
            pnlLoad16.LoadLabel = "15";
            pnlLoad16.LoadNumber = 15;
            resources.ApplyResources(pnlLoad16, "pnlLoad16");
            pnlLoad16.Name = "pnlLoad16";
            pnlLoad16.Output = null;
            pnlLoad16.TTInterface = default(Interfaces);
            // 
            // OutputLoadList
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlLoad16);
            Controls.Add(pnlLoad15);
            Controls.Add(pnlLoad14);
            Controls.Add(pnlLoad13);
            Controls.Add(pnlLoad12);
            Controls.Add(pnlLoad11);
            Controls.Add(pnlLoad10);
            Controls.Add(pnlLoad9);
            Controls.Add(pnlLoad8);
            Controls.Add(pnlLoad7);
            Controls.Add(pnlLoad6);
            Controls.Add(pnlLoad5);
            Controls.Add(pnlLoad4);
            Controls.Add(pnlLoad3);
            Controls.Add(pnlLoad2);
            Controls.Add(pnlLoad1);
            Controls.Add(pnlHeader);
            Name = "OutputLoadList";
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
