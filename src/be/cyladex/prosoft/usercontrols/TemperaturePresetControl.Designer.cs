using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtfile.exceptions;
using System;
using be.cyladex.prosoft.Extensions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.usercontrols
{
    using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces; // past the namespace be.cyladex.prosoft.Interfaces
    public class TemperaturePresetControl : UserControl
    {
        private bool _initializing;
        private TTSensor _currentSensor;
        private InputInterface _inputInterface;
        private GroupBox grbSensorPresets;
        private DomainUpDown txtMinTemperature;
        private Label lblMinTemp;
        private DomainUpDown txtMaxTemperature;
        private Label lblMaxTemp;
        private DomainUpDown udPresetCoolingNight;
        private Label lblCoolD;
        private Label lblCoolSB;
        private Label lblPresetD;
        private Label lblPresetN;
        private Label lblPresetSB;
        private DomainUpDown udPresetNight;
        private DomainUpDown udPresetStandby;
        private DomainUpDown udPresetDay;
        private DomainUpDown udPresetHysteris;
        private Label lblEquals;

        public TTSensor CurrentSensor
        {
            get
            {
                return _currentSensor;
            }
            set
            {
                if (_currentSensor != null)
                    _currentSensor.PropertyChanged -= CurrentSensor_PropertyChanged;

                _currentSensor = value;

                if (_currentSensor != null)
                    _currentSensor.PropertyChanged += CurrentSensor_PropertyChanged;

                InitSensorPresets();
            }
        }

        public InputInterface InputInterface
        {
            get
            {
                return _inputInterface;
            }
            set
            {
                _inputInterface = value;
                InitSensorPresets();
            }
        }

        public TdsInterfaceTypeDefinition InterfaceTypeDefinition { get; set; }

        private float DeltaTemperature { get { return WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getDeltaTempVal(); } }

        private IContainer components = null;

        public TemperaturePresetControl()
        {
            InitializeComponent();
        }

        private bool CheckPresetLimits()
        {
            if (_initializing)
                return true;

            float day;
            if (udPresetDay.SelectedItem == null)
            {
                try
                {
                    day = float.Parse(udPresetDay.Text.Split(' ', 'L', 'l')[0].Replace('.', ','));
                }
                catch (Exception)
                {
                    return true;
                }
            }
            else
                day = ((DudObject)(udPresetDay.SelectedItem)).GetFloatIndex();

            float hysteris;
            if (udPresetHysteris.SelectedItem == null)
            {
                try
                {
                    hysteris = float.Parse(udPresetHysteris.Text.Split(' ', 'L', 'l')[0].Replace('.', ','));
                }
                catch (Exception)
                {
                    return true;
                }
            }
            else
                hysteris = ((DudObject)udPresetHysteris.SelectedItem).GetFloatIndex();

            if (InputInterface.Kind == Interfaces.ITF_TT_TOUCH)
            {
                if ((day - hysteris < 16) || (day + hysteris + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getDeltaTempVal() > 32))
                {
                    TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("msbText10"));
                    InitSensorPresets();

                    return false;
                }
            }
            else if (InputInterface.Kind == Interfaces.ITF_AV_SOFT)
            {
                if ((day - hysteris < 17) || (day + hysteris + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getDeltaTempVal() > 30))
                {
                    TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("msbText12"));
                    InitSensorPresets();

                    return false;
                }
            }
            else if (InputInterface.Kind == Interfaces.ITF_HVAC)
            {
                if ((day - hysteris < CurrentSensor.mMinimum) || (day + hysteris + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getDeltaTempVal() > CurrentSensor.mMaximum))
                {
                    TTMessageBox.Show(string.Format(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("msbText100"), CurrentSensor.mMinimum, CurrentSensor.mMaximum));
                    InitSensorPresets();

                    return false;
                }
            }
            else if (InputInterface.Kind == Interfaces.ITF_IR_HVAC)
            {
                var hvac = (SerialTypeHVAC)SerialLibrary.GetSerialTypeForDevice(((IR_Cookie_HVAC)InputInterface).GetHVACDevice());
                if (((day - hysteris < hvac.MinimumTemperature) || (day + hysteris + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getDeltaTempVal() > 30)) || ((day + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getDeltaTempVal()) < 21 && WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.AutoModeEnabled))
                {
                    TTMessageBox.Show(string.Format(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("msbText16"), hvac.MinimumTemperature, 30f));
                    InitSensorPresets();

                    return false;
                }
            }

            return true;
        }

        private void FillMaximumTemperature()
        {
            txtMaxTemperature.Items.Clear();
            var stp = (float)(CurrentSensor.StepSize) / 10;

            if (InputInterface.Kind == Interfaces.ITF_HVAC)
            {
                var maxTemperature = InterfaceTypeDefinition.HVACConfiguration.MaximumTemperature;
                for (float i = maxTemperature; i >= 20; i -= stp)
                    txtMaxTemperature.Items.Add(new DudObject(i, 1, true));
            }
            else if (InputInterface.Kind == Interfaces.ITF_IR_HVAC)
            {
                var sert = SerialLibrary.GetSerialTypeForDevice(((IR_Cookie_HVAC)InputInterface).GetHVACDevice());
                var maxTemperature = ((SerialTypeHVAC)sert).MaximumTemperature;
                for (var i = maxTemperature; i >= 16; i -= stp)
                    txtMaxTemperature.Items.Add(new DudObject(i, 1, true));
            }
            else
            {
                for (var i = (float)40; i >= 20; i -= stp)
                    txtMaxTemperature.Items.Add(new DudObject(i, 1, true));
            }

            txtMaxTemperature.SelectedItem = txtMaxTemperature.Items.OfType<DudObject>().FirstOrDefault(x=>x.GetFloatIndex()==CurrentSensor.SensMaxTemp);

            if (txtMaxTemperature.SelectedItem == null && txtMaxTemperature.Items.Count > 0)
                txtMaxTemperature.SelectedItem = txtMaxTemperature.Items[0];

            txtMaxTemperature.Tag = txtMaxTemperature.SelectedItem;
            txtMaxTemperature.Text = txtMaxTemperature.SelectedItem.ToString();
        }

        private void FillMinimumTemperature()
        {
            txtMinTemperature.Items.Clear();
            var stp = (float)(CurrentSensor.StepSize) / 10;

            if (InputInterface.Kind == Interfaces.ITF_HVAC)
            {
                var minimumTemperature = InterfaceTypeDefinition.HVACConfiguration.MinimumTemperature;
                
                for (var i = (float)30; i >= minimumTemperature; i -= stp)
                    txtMinTemperature.Items.Add(new DudObject(i, 1, true));
            }
            else if (InputInterface.Kind == Interfaces.ITF_IR_HVAC)
            {
                var sert = SerialLibrary.GetSerialTypeForDevice(((IR_Cookie_HVAC)InputInterface).GetHVACDevice());
                var minimumTemperature = ((SerialTypeHVAC)sert).MinimumTemperature;
                for (var i = (float)30; i >= minimumTemperature; i -= stp)
                    txtMinTemperature.Items.Add(new DudObject(i, 1, true));
            }
            else
            {
                for (var i = (float)30; i >= 5; i -= stp)
                    txtMinTemperature.Items.Add(new DudObject(i, 1, true));
            }

            txtMinTemperature.SelectedItem = txtMinTemperature.Items.OfType<DudObject>().FirstOrDefault(x=>x.GetFloatIndex()==CurrentSensor.SensMinTemp);

            if (txtMinTemperature.SelectedItem == null)
                txtMinTemperature.SelectedItem = txtMinTemperature.Items[0];

            txtMinTemperature.Tag = txtMinTemperature.SelectedItem;
            txtMinTemperature.Text = txtMinTemperature.SelectedItem.ToString();
        }

        private void InitSensorPresets()
        {
            if (CurrentSensor == null)
                return;
            if (InputInterface == null)
                return;

            _initializing = true;

            FillMaximumTemperature();
            FillMinimumTemperature();

            udPresetDay.Tag = "DAY";
            udPresetNight.Tag = "NIGHT";

            InitPresetUpDownControl(udPresetCoolingNight, Presets.COOLNIGHT, CurrentSensor, CurrentSensor.GetCoolingNight());
            InitPresetUpDownControl(udPresetHysteris, Presets.STANDY, CurrentSensor, CurrentSensor.GetStandby());
            InitPresetUpDownControl(udPresetDay, Presets.DAY, CurrentSensor, CurrentSensor.GetDay());
            InitPresetUpDownControl(udPresetNight, Presets.NIGHT, CurrentSensor, CurrentSensor.GetNight());
            udPresetDay_Leave(null, null);
            udPresetNight_Leave(null, null);
            _initializing = false;
        }

        private void InitPresetUpDownControl(DomainUpDown dud, Presets prst, TTSensor sens, float val)
        {
            sens.InitPresetUpDownControl(dud, prst);
            dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue(val);
        }

        public void SetPresetVisibility(bool day, bool night, bool standby, bool cool)
        {
            lblPresetD.Visible = day;
            lblPresetN.Visible = night;
            lblPresetSB.Visible = standby;
            lblEquals.Visible = standby;

            lblCoolD.Visible = cool;
            udPresetCoolingNight.Visible = cool;
            lblCoolSB.Visible = cool;

            udPresetHysteris.Visible = standby;
            udPresetDay.Visible = day;
            udPresetNight.Visible = night;
            udPresetStandby.Visible = standby;
        }

        private void SynchronizeUnderlayingValueWithTextOfPreset(DomainUpDown dud)
        {
            if (CurrentSensor == null)
                return;

            if (dud.SelectedIndex == -1)
            {
                float newValue = 0;
                try
                {
                    if (!CheckPresetLimits())
                        throw new InvalidValueException();
                    string txt = dud.Text.Trim();
                    newValue = (float)NumberHelper.GetDoubleFromText(txt);
                    dud.SelectedItem = dud.Items.OfType<DudObject>().GetNearestValue(newValue);
                    if (dud.SelectedIndex == -1)
                        throw new InvalidValueException();
                }
                catch (Exception)
                {
                    InitSensorPresets();
                }
            }
        }

        public void Dispose()
        {
            if (CurrentSensor != null)
                CurrentSensor.PropertyChanged -= CurrentSensor_PropertyChanged;
            base.Dispose();
        }

        private void udPresetDay_SelectedItemChanged(object sender, EventArgs e)
        {
            if (udPresetDay.SelectedItem == null)
                return;
            if (CurrentSensor == null)
                return;

            if (!CheckPresetLimits())
            {
                InitSensorPresets();
                return;
            }

            var day = ((DudObject)udPresetDay.SelectedItem).GetFloatIndex();
            udPresetStandby.Text = (day - CurrentSensor.GetStandby()) + WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("degreeC");
            CurrentSensor.SetDay(day);

            lblCoolD.Text = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("AtCooling") + " " + (day + DeltaTemperature) + WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("degreeC");
            lblCoolSB.Text = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("AtCooling") + " " + (day + DeltaTemperature + CurrentSensor.GetStandby()) + WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("degreeC");
        }

        private void udPresetNight_SelectedItemChanged(object sender, EventArgs e)
        {
            if (udPresetNight.SelectedItem == null)
                return;

            var night = ((DudObject)udPresetNight.SelectedItem).GetFloatIndex();
            CurrentSensor.SetNight(night);
        }

        private void udPresetHysteris_SelectedItemChanged(object sender, EventArgs e)
        {
            if (!CheckPresetLimits())
            {
                InitSensorPresets();
                return;
            }

            if (udPresetHysteris.SelectedItem == null)
                return;
            if (CurrentSensor == null)
                return;

            var hysteris = ((DudObject)udPresetHysteris.SelectedItem).GetFloatIndex();
            CurrentSensor.SetStandby(hysteris);

            udPresetStandby.Text = (CurrentSensor.GetDay() - hysteris) + WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("degreeC");
            lblCoolSB.Text = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("AtCooling") + " " + (CurrentSensor.GetDay() + DeltaTemperature + hysteris) + WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.InputDefForm").GetString("degreeC");
        }

        private void udPresetCoolingNight_SelectedItemChanged(object sender, EventArgs e)
        {
            if (udPresetCoolingNight.SelectedItem == null)
                return;
            if (CurrentSensor == null)
                return;
            var coolingnight = ((DudObject)udPresetCoolingNight.SelectedItem).GetFloatIndex();
            CurrentSensor.SetCoolingNight(coolingnight);
        }

        private void udPresetDay_Leave(object sender, EventArgs e)
        {
            SynchronizeUnderlayingValueWithTextOfPreset(udPresetDay);
        }

        private void udPresetNight_Leave(object sender, EventArgs e)
        {
            SynchronizeUnderlayingValueWithTextOfPreset(udPresetNight);
        }

        private void udPresetCoolingNight_Leave(object sender, EventArgs e)
        {
            SynchronizeUnderlayingValueWithTextOfPreset(udPresetCoolingNight);
        }

        private void txtMaxTemperature_Leave(object sender, EventArgs e)
        {
            if (CurrentSensor == null)
                return;
            if (txtMaxTemperature.Tag == null)
                return;

            var txtTmp = txtMaxTemperature.Text.Replace("°C", "").Trim();
            float newTemp;
            var result = float.TryParse(txtTmp, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out newTemp);
            if (!result)
            {
                txtMaxTemperature.Text = ((DudObject)txtMaxTemperature.Tag).ToString();
                return;
            }
            if (newTemp == CurrentSensor.SensMaxTemp)
            {
                txtMaxTemperature.Text = ((DudObject)txtMaxTemperature.Tag).ToString();
                return;
            }

            var dd = txtMaxTemperature.Items.OfType<DudObject>().GetNearestValue(newTemp);

            txtMaxTemperature.SelectedItem = dd;
            CurrentSensor.SensMaxTemp = dd.GetFloatIndex();
            txtMaxTemperature.Tag = dd;
            txtMaxTemperature.Text = dd.ToString();

            InitSensorPresets();
        }

        private void txtMinTemperature_Leave(object sender, EventArgs e)
        {
            if (CurrentSensor == null)
                return;
            if (txtMinTemperature.Tag == null)
                return;

            var txtTmp = txtMinTemperature.Text.Replace("°C", "").Trim();
            float newTemp;
            var result = float.TryParse(txtTmp, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out newTemp);
            if (!result)
            {
                txtMinTemperature.Text = ((DudObject)txtMinTemperature.Tag).ToString();
                return;
            }
            if (newTemp == CurrentSensor.SensMinTemp)
            {
                txtMinTemperature.Text = ((DudObject)txtMinTemperature.Tag).ToString();
                return;
            }

            var dd = txtMinTemperature.Items.OfType<DudObject>().GetNearestValue(newTemp);

            txtMinTemperature.SelectedItem = dd;
            CurrentSensor.SensMinTemp = dd.GetFloatIndex();
            txtMinTemperature.Tag = dd;
            txtMinTemperature.Text = dd.ToString();

            InitSensorPresets();
        }

        private void CurrentSensor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StepSize")
                InitSensorPresets();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            if (disposing && _currentSensor != null)
                _currentSensor.PropertyChanged -= CurrentSensor_PropertyChanged;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(TemperaturePresetControl));
            grbSensorPresets = new GroupBox();
            txtMinTemperature = new DomainUpDown();
            lblMinTemp = new Label();
            txtMaxTemperature = new DomainUpDown();
            lblMaxTemp = new Label();
            udPresetCoolingNight = new DomainUpDown();
            lblCoolD = new Label();
            lblCoolSB = new Label();
            lblPresetD = new Label();
            lblPresetN = new Label();
            lblPresetSB = new Label();
            udPresetNight = new DomainUpDown();
            udPresetStandby = new DomainUpDown();
            udPresetDay = new DomainUpDown();
            udPresetHysteris = new DomainUpDown();
            lblEquals = new Label();
            grbSensorPresets.SuspendLayout();
            SuspendLayout();
            // 
            // grbSensorPresets
            // 
            resources.ApplyResources(grbSensorPresets, "grbSensorPresets");
            grbSensorPresets.Controls.Add(txtMinTemperature);
            grbSensorPresets.Controls.Add(lblMinTemp);
            grbSensorPresets.Controls.Add(txtMaxTemperature);
            grbSensorPresets.Controls.Add(lblMaxTemp);
            grbSensorPresets.Controls.Add(udPresetCoolingNight);
            grbSensorPresets.Controls.Add(lblCoolD);
            grbSensorPresets.Controls.Add(lblCoolSB);
            grbSensorPresets.Controls.Add(lblPresetD);
            grbSensorPresets.Controls.Add(lblPresetN);
            grbSensorPresets.Controls.Add(lblPresetSB);
            grbSensorPresets.Controls.Add(udPresetNight);
            grbSensorPresets.Controls.Add(udPresetStandby);
            grbSensorPresets.Controls.Add(udPresetDay);
            grbSensorPresets.Controls.Add(udPresetHysteris);
            grbSensorPresets.Controls.Add(lblEquals);
            grbSensorPresets.Name = "grbSensorPresets";
            grbSensorPresets.TabStop = false;
            // 
            // txtMinTemperature
            // 
            resources.ApplyResources(txtMinTemperature, "txtMinTemperature");
            txtMinTemperature.Name = "txtMinTemperature";
            txtMinTemperature.Leave += txtMinTemperature_Leave;
            // 
            // lblMinTemp
            // 
            resources.ApplyResources(lblMinTemp, "lblMinTemp");
            lblMinTemp.Name = "lblMinTemp";
            // 
            // txtMaxTemperature
            // 
            resources.ApplyResources(txtMaxTemperature, "txtMaxTemperature");
            txtMaxTemperature.Name = "txtMaxTemperature";
            txtMaxTemperature.Leave += txtMaxTemperature_Leave;
            // 
            // lblMaxTemp
            // 
            resources.ApplyResources(lblMaxTemp, "lblMaxTemp");
            lblMaxTemp.Name = "lblMaxTemp";
            // 
            // udPresetCoolingNight
            // 
            resources.ApplyResources(udPresetCoolingNight, "udPresetCoolingNight");
            udPresetCoolingNight.Name = "udPresetCoolingNight";
            udPresetCoolingNight.SelectedItemChanged += udPresetCoolingNight_SelectedItemChanged;
            udPresetCoolingNight.Leave += udPresetCoolingNight_Leave;
            // 
            // lblCoolD
            // 
            resources.ApplyResources(lblCoolD, "lblCoolD");
            lblCoolD.Name = "lblCoolD";
            // 
            // lblCoolSB
            // 
            resources.ApplyResources(lblCoolSB, "lblCoolSB");
            lblCoolSB.Name = "lblCoolSB";
            // 
            // lblPresetD
            // 
            resources.ApplyResources(lblPresetD, "lblPresetD");
            lblPresetD.Name = "lblPresetD";
            // 
            // lblPresetN
            // 
            resources.ApplyResources(lblPresetN, "lblPresetN");
            lblPresetN.Name = "lblPresetN";
            // 
            // lblPresetSB
            // 
            resources.ApplyResources(lblPresetSB, "lblPresetSB");
            lblPresetSB.Name = "lblPresetSB";
            // 
            // udPresetNight
            // 
            resources.ApplyResources(udPresetNight, "udPresetNight");
            udPresetNight.Name = "udPresetNight";
            udPresetNight.SelectedItemChanged += udPresetNight_SelectedItemChanged;
            udPresetNight.Leave += udPresetNight_Leave;
            // 
            // udPresetStandby
            // 
            udPresetStandby.BackColor = SystemColors.Window;
            resources.ApplyResources(udPresetStandby, "udPresetStandby");
            udPresetStandby.Name = "udPresetStandby";
            udPresetStandby.ReadOnly = true;
            // 
            // udPresetDay
            // 
            resources.ApplyResources(udPresetDay, "udPresetDay");
            udPresetDay.Name = "udPresetDay";
            udPresetDay.SelectedItemChanged += udPresetDay_SelectedItemChanged;
            udPresetDay.Leave += udPresetDay_Leave;
            // 
            // udPresetHysteris
            // 
            udPresetHysteris.BackColor = SystemColors.Window;
            resources.ApplyResources(udPresetHysteris, "udPresetHysteris");
            udPresetHysteris.Name = "udPresetHysteris";
            udPresetHysteris.ReadOnly = true;
            udPresetHysteris.SelectedItemChanged += udPresetHysteris_SelectedItemChanged;
            // 
            // lblEquals
            // 
            resources.ApplyResources(lblEquals, "lblEquals");
            lblEquals.Name = "lblEquals";
            // 
            // TemperaturePresetControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grbSensorPresets);
            Name = "TemperaturePresetControl";
            grbSensorPresets.ResumeLayout(false);
            grbSensorPresets.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
