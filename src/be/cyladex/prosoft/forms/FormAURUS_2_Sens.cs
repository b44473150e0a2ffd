/*
 * A dialog lets the user choose between an internal light sensor and another sensor for an input
 * interface. The full constructor looks in the working set for a sensor whose key is listed in the
 * interface's Sensors and whose type matches. If the internal option is chosen on OK and no such
 * sensor exists, one is built and added to both collections. The working set is then handed to the
 * workspace's DoipTable. Callers read GetResult and AurusLightSensor after the dialog closes.
 */
#region

using System;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;

#endregion

namespace be.cyladex.prosoft.forms
{
    public partial class FormAURUS_2_Sens : Form
    {
        public enum SENSOR_SELECTION
        {
            INTERNAL,
            OTHER
        }

        private InputInterface _aurus2SensInterface;
        private int _sensorIndex;
        private int _sensorType;
        private TTDeviceList<int, TTSensor> _sensorsListWorkingSet;
        public TTSensor AurusLightSensor { get; private set; }

        public FormAURUS_2_Sens()
        {
            InitializeComponent();
            AcceptButton = okCancelPanel1.OKButton;
            okCancelPanel1.OKButton.Click += OKButton_Click;
        }

        public FormAURUS_2_Sens(
            InputInterface aurus2Sens,
            int lightSensorIndex,
            int lightSensorType, TTDeviceList<int, TTSensor> sensorsListWorkingSet)
            : this()
        {
            _aurus2SensInterface = aurus2Sens;
            _sensorIndex = lightSensorIndex;
            _sensorType = lightSensorType;
            _sensorsListWorkingSet = sensorsListWorkingSet;


            // Stays null when nothing matches, which is what makes OK create a sensor.
            AurusLightSensor = sensorsListWorkingSet
                .Where(x => aurus2Sens.Sensors.Any(y => x.Key == y.Key)
                            && x.Value.GetSensType() == lightSensorType)
                .Select(x => x.Value)
                .FirstOrDefault();
        }

        private void CreateInternalLightSensor()
        {
            // The id is the interface's SensStart plus the index, e.g. 16 + 2 = 18, and is
            // narrowed to short below.
            int sensId = (_aurus2SensInterface.SensStart + _sensorIndex);


            TTSensor t = new TTSensor(
                WorkspaceContext
                       .Current
                       .TranslationResourceService
                       .GetResourceManager("be.cyladex.resources.Resources.InputDefForm")
                       .GetString("Sensor") + " " + sensId,
                _aurus2SensInterface.Address.CentralUnit,
                (short)sensId);
            t.SetType(_sensorType);
            t.SetSensMinTemp((short)t.GetSensPresetMin(Presets.NIGHT));
            t.SetSensMaxTemp((short)t.GetSensPresetMax(Presets.NIGHT));
            // The sensor's hash code is the key in both collections, linking the working-set entry
            // to its slot index in the interface.
            _sensorsListWorkingSet.Add(t.GetHashCode(), t);
            _aurus2SensInterface.Sensors.Add(t.GetHashCode(), _sensorIndex);

            AurusLightSensor = t;

            WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors = _sensorsListWorkingSet;
        }

        public SENSOR_SELECTION GetResult()
        {
            // When neither option is checked, this reports OTHER.
            if (rdbInternalSensor.Checked) return SENSOR_SELECTION.INTERNAL;
            
            return SENSOR_SELECTION.OTHER;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // A matching existing sensor is reused rather than duplicated.
            if (rdbInternalSensor.Checked && AurusLightSensor == null) CreateInternalLightSensor();
            Close();
        }
    }
}
