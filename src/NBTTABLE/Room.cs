using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Resources;
using System.Text;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;
using be.cyladex.print.print;

namespace NBTTABLE
{
    /// <summary>
    /// Represents an Room declaration
    /// </summary>
    [Serializable]
    public class Room : TTObject, ICloneable, IPrintable
    {
        private Int32 mAudio;
        private Int32[] mSensors;
        public Int32 RequiredPages { get { return 1; } }
        /// <summary>
        /// Is the room a dummy room (used for a certain configuration)
        /// </summary>
        public Boolean IsDummyRoom { get; set; }

        /// <summary>
        /// Is the room used for alarm
        /// </summary>
        public Boolean IsAlarmRoom
        {
            get
            {
                // Any room named "alarm", in any case, counts as the alarm room.
                return (Name.ToUpper() == "ALARM");
            }
        }
        /// <summary>
        /// Room Group
        /// </summary>
        public Int32 mRoomGroup { get; set; }

        /// <summary>
        /// Create a new Ttroom object
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="AudioZone">Audio zone number</param>
        /// <param name="SensorZones">Sensor zone number</param>
        public Room(string name, int AudioZone, int[] SensorZones):base(name)
        {
            this.mAudio = AudioZone;
            // An array shorter than five is copied into five slots, the rest left zero; a longer
            // one is kept whole and shared with the caller.
            if (SensorZones.Length < 5)
            {
                this.mSensors = new Int32[5];
                Array.Copy(SensorZones, this.mSensors, SensorZones.Length);
            }
            else
                this.mSensors = SensorZones;
        }
        /// <summary>
        /// Create a new Ttroom object
        /// </summary>
        /// <param name="name">Name</param>
        public Room(String name):base(name)
        {
            this.mAudio = 0;
            this.mSensors = new Int32[5];
        }
        /// <summary>
        /// Get the audio zone number
        /// </summary>
        /// <returns></returns>
        public Int32 GetAudioZone()
        {
            return mAudio;
        }
        /// <summary>
        /// Set the audio zone
        /// </summary>
        /// <param name="audio">Audio zone</param>
        public void SetAudioZone(Int32 audio)
        {
            this.mAudio = audio;
        }

        /// <summary>
        /// Get the sensor zones as an array
        /// </summary>
        /// <returns></returns>
        public Int32[] GetSensorZones()
        {
            return mSensors;
        }
        /// <summary>
        /// Get a specific sensor zone
        /// </summary>
        /// <param name="nr">The sensor zone number</param>
        /// <returns>Returns the sensor zone object</returns>
        public Int32 GetSensorZone(Int32 nr)
        {
            // Throws for an index outside the array; no range check is made here.
            return mSensors[nr];
        }
        /// <summary>
        /// Set a sensor zone
        /// </summary>
        /// <param name="Nbr">Sensor zone number</param>
        /// <param name="Sensor">Sensor number</param>
        /// <returns></returns>
        public Boolean SetSensorZone(Int32 Nbr,Int32 Sensor)
        {
            // Only slots 0 to 4 are written; a negative Nbr still throws.
            if (Nbr > 4) return false;
            else
            {
                this.mSensors[Nbr] = Sensor;
                return true;
            }
        }

        public Room Clone()
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream();
            binaryFormatter.Serialize(memoryStream, this);
            memoryStream.Position = 0;
            return (Room)binaryFormatter.Deserialize(memoryStream);
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ResourceManager prosoftNames = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            element.AddText(Name,4,1);
            // Audio zone 0 means none, and a zone not in the table is left out.
            if(mAudio !=0 && tabel.audiozones.ContainsKey(mAudio))
                element.AddData(prosoftNames.GetString("IDS_Audiozone") + ": ", tabel.audiozones[mAudio].Name, 5, 10);

            for (int i = 0; i < 5; i++)
            {
                // Zero marks an unused sensor slot.
                if (mSensors[i] != 0)
                {
                    // A sensor number missing from the table throws here; it is then printed as no
                    // function.
                    try
                    {
                        element.AddData(prosoftNames.GetString("IDS_Sensorzone") + " " + (i + 1).ToString() + ": ", tabel.Sensors[mSensors[i]].Name, 5, 10);
                    }
                    catch (Exception)
                    {
                        element.AddData(prosoftNames.GetString("IDS_Sensorzone") + " " + (i + 1).ToString() + ": ",prosoftNames.GetString("IDS_NoFnc"), 5, 10);
                    }
                }
            }
            element.AddBlankLine();

        }
    }
}
