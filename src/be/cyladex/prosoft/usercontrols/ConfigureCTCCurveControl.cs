/*
 * A WinForms control that edits a color-temperature curve as a list of point rows. Assigning
 * ConfigurationItemViewModels rebuilds one row control per view model in flowLayoutPanel1.
 * GetConfigurationItems reads those rows back, sorts them by time and joins each point to the next
 * to form segments. The Kelvin limits are read once, when the control is built, from the current
 * workspace's dimmers and are applied to every row created after that.
 */
using be.cyladex.prosoft.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace be.cyladex.prosoft.usercontrols
{
    public class ConfigureCTCCurveControl : UserControl
    {
        public List<CurveConfigurationItemViewModel> ConfigurationItemViewModels
        {
            get
            {
                return _configurationItems;
            }
            set
            {
                // This is a reference check, so assigning the same list instance again skips the
                // rebuild, even if its contents have changed.
                if (_configurationItems == value)
                    return;
                _configurationItems = value;
                OnConfigurationItemsChanged();
            }
        }

        private bool _enableConfigureColorTemperature = false;
        /// <summary>
        /// Both limits stay null unless the workspace has at least one dimmer, and they are always
        /// set together.
        /// </summary>
        private short? _mimimumKelvin;
        private short? _maximumKelvin;
        private List<CurveConfigurationItemViewModel> _configurationItems = new List<CurveConfigurationItemViewModel>();
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowOkCancel;
        private IContainer components = null;
        public ConfigureCTCCurveControl()
        {
            InitializeComponent();
            // This runs before any view models can be assigned, so GenerateCurveSegmentControls
            // already sees the limits. They are not refreshed if the workspace changes later.
            SetMinimumAndMaxiumKelvin();
        }
        /// <summary>
        /// Each pair of adjacent rows becomes one segment. For example, rows at 360 min/2700 K and
        /// 720 min/6500 K give one segment from 360 to 720 and from 2700 to 6500. N rows yield N-1
        /// segments, and zero or one row yields an empty list.
        /// </summary>
        public List<be.cyladex.nbtfile.doip.CurveConfiguration.SinusCurveConfigurationItem> GetConfigurationItems()
        {
            List<be.cyladex.nbtfile.doip.CurveConfiguration.SinusCurveConfigurationItem> configurationItems = new List<be.cyladex.nbtfile.doip.CurveConfiguration.SinusCurveConfigurationItem>();
            foreach (var curveConfigurationItemControl in flowLayoutPanel1.Controls.OfType<CurveConfigurationItemControl>())
            {
                configurationItems.Add(new be.cyladex.nbtfile.doip.CurveConfiguration.SinusCurveConfigurationItem()
                {
                    StartKelvin = curveConfigurationItemControl.Kelvin,
                    StartTime = (int)curveConfigurationItemControl.StartTime.TotalMinutes,
                    IsStartKelvinCoupledToMaximumKelvin = curveConfigurationItemControl.IsCoupledToMaxiumKelvin,
                    IsStartKelvinCoupledToMiniumKelvin = curveConfigurationItemControl.IsCoubledToMinimumKelvin
                });
            }

            // Sorting by minutes makes the result independent of the order the rows appear in the
            // panel.
            configurationItems = configurationItems.OrderBy(x => x.StartTime).ToList();
            for (int index = 0; index < configurationItems.Count; index++)
            {
                // The last item has no successor, so it keeps only start values.
                if (index + 1 >= configurationItems.Count)
                    break;

                configurationItems[index].StopKelvin = configurationItems[index + 1].StartKelvin;
                configurationItems[index].StopTime = configurationItems[index + 1].StartTime;
                configurationItems[index].IsStopKelvinCoupledToMaximumKelvin = configurationItems[index + 1].IsStartKelvinCoupledToMaximumKelvin;
                configurationItems[index].IsStopKelvinCoupledToMiniumKelvin = configurationItems[index + 1].IsStartKelvinCoupledToMiniumKelvin;
            }

            // The final item has no stop point, so it is not a segment and is dropped.
            if (configurationItems.Count > 0)
                configurationItems.Remove(configurationItems.Last());
            return configurationItems;
        }
        private void GenerateCurveSegmentControls()
        {
            flowLayoutPanel1.Controls.Clear();
            bool first = true;
            foreach (var viewModel in ConfigurationItemViewModels)
            {
                CurveConfigurationItemControl configurationItemControl = new CurveConfigurationItemControl();
                configurationItemControl.Kelvin = viewModel.Kelvin;
                configurationItemControl.StartTime = viewModel.StartTime;
                configurationItemControl.IsCoubledToMinimumKelvin = viewModel.IsMinimumKelvin;
                configurationItemControl.IsCoupledToMaxiumKelvin = viewModel.IsMaxiumKelvin;
                // Only the first row is labelled here. The last row is relabelled after the loop,
                // so a single row ends up showing "Stop time".
                configurationItemControl.Text = first ? "Start time" : "";
                configurationItemControl.EnableConfigureColorTemperature = _enableConfigureColorTemperature;
                // Only the minimum is tested because both limits are assigned together, so a
                // non-null minimum implies a non-null maximum.
                if (_mimimumKelvin != null)
                {
                    configurationItemControl.MinimumKelvin = _mimimumKelvin.Value;
                    configurationItemControl.MaxiumKelvin = _maximumKelvin.Value;
                }

                flowLayoutPanel1.Controls.Add(configurationItemControl);
                first = false;
            }

            var lastControl = flowLayoutPanel1.Controls.OfType<CurveConfigurationItemControl>().LastOrDefault();
            if (lastControl != null)
                lastControl.Text = "Stop time";
        }
        private void SetMinimumAndMaxiumKelvin()
        {
            if (WorkspaceContext.Current != null && WorkspaceContext.Current.DoipTableManager != null)
            {
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers.Values.Any())
                {
                    // The range takes the lowest warm-white and the highest cold-white Kelvin
                    // across all dimmers, so it spans every dimmer's capability.
                    _mimimumKelvin = WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers.Values.Select(x => x.GetWarmWhiteKelvin()).Min();
                    _maximumKelvin = WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers.Values.Select(x => x.GetColdWhiteKelvin()).Max();
                }
            }
        }
        private void OnConfigurationItemsChanged()
        {
            // Any change to the item list results in a full rebuild of the row controls.
            GenerateCurveSegmentControls();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The layout comes from resources: the row panel sits in table row 1 and flowOkCancel in
        /// row 2.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureCTCCurveControl));
            tableLayoutPanel1 = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            flowOkCancel = new FlowLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 1);
            tableLayoutPanel1.Controls.Add(flowOkCancel, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            resources.ApplyResources(flowOkCancel, "flowOkCancel");
            flowOkCancel.Name = "flowOkCancel";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "ConfigureCTCCurveControl";
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
