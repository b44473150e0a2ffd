/*
 * Holds the energy-balance settings: the currency and which side of the value it goes on,
 * production and consumption prices, maximum production and consumption values, and two address
 * lists that mark sensors as producers or consumers. An editor reads the sensor choices through
 * GetProducerConsumerList, which first prunes addresses whose sensor no longer exists, and writes
 * them back through SetProducerConsumerList, which rebuilds both lists from scratch. WriteToNbt
 * emits a header line, one settings line and one line per producer and consumer. ProcesLineFromNbt
 * reads such lines back and also accepts '-' address lines and a settings line without the second
 * 'o' tag. EnergySensorDescription wraps one sensor as an editable row and keeps its two flags
 * mutually exclusive.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;

using be.cyladex.nbtbase.classes;

using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.energy
{
    public class EnergyManagement : TTScreenDevice , INotifyPropertyChanged ,INbtWritable
    {
        public const string CURRENCY_PROPERTY = "Currency";													// property name - Currency
        public const string PRODUCTION_PRICE_PROPERTY = "ProductionPrice";									// property name - ProductionPrice
        public const string CONSUMPTION_PRICE_PROPERTY = "ConsumptionPrice";								// property name - ConsumptionPrice
        public const string VALUE_FIRST_PROPERTY = "ValueFirst";											// property name - ValueFirst
        public const string CURRENCY_FIRST_PROPERTY = "CurrencyFirst";										// property name - CurrencyFirst
        public const string MAX_PRODUCTION_PROPERTY = "MaxProduction";										// property name - MaxProduction
        public const string MAX_CONSUMPTION_PROPERTY = "MaxConsumption";                                    // property name - MaxConsumption          


        /// <summary>
        /// SetProducerConsumerList puts each address in at most one of these lists, but loading
        /// from a file appends without checking for duplicates.
        /// </summary>
        private List<TTAdres> mProducers = new List<TTAdres>();
        private List<TTAdres> mConsumers = new List<TTAdres>();

        /// <summary>
        /// A single stored flag backs both ValueFirst and CurrencyFirst, which are always each
        /// other's negation.
        /// </summary>
        private bool mCurrencyBeforeValue = false;
        private short mMaxProduction = 10;
        private short mMaxConsumption = 10;
        private double mProductionPrice = 0.0;
        private double mConsumptionPrice = 0.0;
        private string mCurrency = "€";

        public short MaxProduction
        {
            get { return mMaxProduction; }
            set
            {
                // Notification is raised only on a real change, so repeated assignments of the
                // same value do not refresh bound views; the other setters follow the same
                // pattern.
                if (this.mMaxProduction != value)
                {
                    this.mMaxProduction = value;
                    this.NotifyPropertyChanged(MAX_PRODUCTION_PROPERTY);
                }
            }
        }
        public short MaxConsumption
        {
            get { return mMaxConsumption; }
            set
            {
                if (this.mMaxConsumption != value)
                {
                    this.mMaxConsumption = value;
                    this.NotifyPropertyChanged(MAX_CONSUMPTION_PROPERTY);
                }
            }
        }

        public bool ValueFirst
        {
            get { return !mCurrencyBeforeValue; }
            set
            {
                // ValueFirst differs from the new value exactly when the stored flag equals it.
                // For example, with the flag false (ValueFirst true), assigning false flips the
                // flag to true. Both names are raised because the two properties always change
                // together.
                if (this.mCurrencyBeforeValue == value)
                {
                    this.mCurrencyBeforeValue = !value;
                    this.NotifyPropertyChanged(VALUE_FIRST_PROPERTY);
                    this.NotifyPropertyChanged(CURRENCY_FIRST_PROPERTY);
                }
            }
        }
        
        public bool CurrencyFirst
        {
            get { return mCurrencyBeforeValue; }
            set
            {
                if (this.mCurrencyBeforeValue != value)
                {
                    this.mCurrencyBeforeValue = value;
                    this.NotifyPropertyChanged(VALUE_FIRST_PROPERTY);
                    this.NotifyPropertyChanged(CURRENCY_FIRST_PROPERTY);
                }
            }
        }


        public double ProductionPrice
        {
            get { return mProductionPrice; }
            set
            {
                if (this.mProductionPrice != value)
                {
                    this.mProductionPrice = value;
                    this.NotifyPropertyChanged(PRODUCTION_PRICE_PROPERTY);
                }
            }
        }
        public double ConsumptionPrice
        {
            get { return mConsumptionPrice; }
            set
            {
                if (this.mConsumptionPrice != value)
                {
                    this.mConsumptionPrice = value;
                    this.NotifyPropertyChanged(CONSUMPTION_PRICE_PROPERTY);
                }
            }
        }

        public string Currency
        {
            get { return mCurrency; }
            set
            {
                if (!this.mCurrency.Equals(value))
                {
                    this.mCurrency = value;
                    this.NotifyPropertyChanged(CURRENCY_PROPERTY);
                }
            }
        }

        public EnergyManagement() : base("Energy Balance", new TTAdres(0x00, 21,1), 0, 0)
        {
        }

        /// <summary>
        /// Builds one row per sensor of type 9, marked from the stored lists. Building the rows
        /// prunes those lists as a side effect.
        /// </summary>
        public BindingList<EnergySensorDescription> GetProducerConsumerList(TTDeviceList<int, TTSensor> allSensors)
        {
            var outputList = new BindingList<EnergySensorDescription>();

            // Pruning first means addresses of removed sensors are dropped from the stored lists
            // for good, not just hidden from the output.
            RemoveInvalidSensors(allSensors, mProducers);
            RemoveInvalidSensors(allSensors, mConsumers);

            foreach (var sens in allSensors.Values)
            {
                if (sens.GetSensType() != 9)
                    continue;

                // Producer membership is checked first, so an address present in both lists shows
                // up only as a producer.
                if (mProducers.Contains(sens.mAdres))
                    outputList.Add(new EnergySensorDescription(sens, true, false));
                else if (mConsumers.Contains(sens.mAdres))
                    outputList.Add(new EnergySensorDescription(sens, false, true));
                else
                    outputList.Add(new EnergySensorDescription(sens, false, false));
            }
            return outputList;
        }

        /// <summary>
        /// Rows with neither flag set are dropped. IsConsumer is tested first, though an
        /// EnergySensorDescription never has both flags true.
        /// </summary>
        public void SetProducerConsumerList(BindingList<EnergySensorDescription> sensors)
        {
            mProducers.Clear();
            mConsumers.Clear();

            foreach(var sens in sensors)
            {
                if (sens.IsConsumer)
                    mConsumers.Add(sens.SensAdres);
                else if (sens.IsProducer)
                    mProducers.Add(sens.SensAdres);
            }
        }

        private void RemoveInvalidSensors(TTSortedList<int, TTSensor> allSensors, List<TTAdres> addresses)
        {
            for (int i = 0; i < addresses.Count; i++)
            {
                // Sensors are looked up by the key TTSensor.GetHashCode builds from the address's
                // Centrale and mNr, not by comparing addresses.
                if (!allSensors.ContainsKey(TTSensor.GetHashCode(addresses[i].Centrale, addresses[i].mNr)))
                {
                    addresses.RemoveAt(i);
                    // Stepping back keeps the element that slid into the freed slot from being
                    // skipped. For [A,B,C] with B missing: i=1 removes B, i drops to 0 and the
                    // loop raises it to 1, so C is checked next.
                    i--;
                }
            }
        }

        /// <summary>
        /// Each address is cloned so the copy's lists can be edited independently. Some settings
        /// are copied through properties and others straight into fields, which makes no difference
        /// on a fresh object without PropertyChanged subscribers.
        /// </summary>
        public override object Clone()
        {
            EnergyManagement newEM = new EnergyManagement();

            foreach (var address in mProducers)
                newEM.mProducers.Add((TTAdres)address.Clone());

            foreach (TTAdres address in mConsumers)
                newEM.mConsumers.Add((TTAdres)address.Clone());

            newEM.Currency = Currency;
            newEM.mCurrencyBeforeValue = mCurrencyBeforeValue;
            newEM.ConsumptionPrice = ConsumptionPrice;
            newEM.ProductionPrice = ProductionPrice;
            newEM.MaxConsumption = MaxConsumption;
            newEM.mMaxProduction = MaxProduction;

            return newEM;
        }

        public bool HasProducers()
        {
            return mProducers.Count > 0;
        }

        public bool HasConsumers()
        {
            return mConsumers.Count > 0;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyname)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
        #endregion

        #region INbtWritable Members

        /// <summary>
        /// Writes a header line, then one settings line with currency, flag, both prices and both
        /// limits in the order the 'o' branch of ProcesOptionLineFromNbt reads them, then an 'o;p;'
        /// line per producer and an 'o;c;' line per consumer.
        /// </summary>
        public void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {

            stwr.WriteData("F", mAdres.mFnc, mAdres.mNr, "Energy Management", this.mAdres.Centrale);

            // Prices are formatted with the invariant culture so they always use a point, matching
            // the invariant parse on reading. For example, 0.25 stays 0.25 even under a culture
            // that writes 0,25.
            string productionPriceStr = mProductionPrice.ToString(CultureInfo.InvariantCulture);
            string consumptionPriceStr = mConsumptionPrice.ToString(CultureInfo.InvariantCulture);

            stwr.WriteData("o", "o", Currency, mCurrencyBeforeValue, productionPriceStr, consumptionPriceStr, MaxProduction, MaxConsumption);

            foreach (var item in mProducers)
                stwr.WriteLine("o;p;" + item.GetNbtString());

            foreach (var item in mConsumers)
                stwr.WriteLine("o;c;" + item.GetNbtString());
        }

        public void InitFromNbt(string line, int version)
        {
        }

        /// <summary>
        /// The line is split on ';' and dispatched on its first field, and lines with any other
        /// first field are ignored. Fields are indexed without length checks, so a short line
        /// throws IndexOutOfRangeException and a non-numeric field throws FormatException.
        /// </summary>
        public void ProcesLineFromNbt(DoipTable table, string line, int version, bool fixAudioZoneLoad = false)
        {
            String[] pars = line.Split(';');

            switch (pars[0])
            {
                case "-":
                    // Fields 4, 2 and 3 become the three TTAdres constructor arguments in that
                    // order. A second field other than p or c adds nothing.
                    if (pars[1].Equals("p"))
                        mProducers.Add(new TTAdres(byte.Parse(pars[4]), byte.Parse(pars[2]), short.Parse(pars[3])));
                    else if (pars[1].Equals("c"))
                        mConsumers.Add(new TTAdres(byte.Parse(pars[4]), byte.Parse(pars[2]), short.Parse(pars[3])));
                    break;
                case "o":
                    ProcesOptionLineFromNbt(pars, version);
                    break;
            }
        }

        /// <summary>
        /// Expects pars[0] to be 'o'. A 'p' or 'c' record adds an address that TTAdres parses
        /// starting at field 2. An 'o' record is the settings line WriteToNbt produces. Anything
        /// else is read as a settings record whose values start one field earlier.
        /// </summary>
        private void ProcesOptionLineFromNbt(string[] pars, int version)
        {
            switch (pars[1])
            {
                case "p":
                    {
                        mProducers.Add(new TTAdres(pars, 2));
                        break;
                    }
                case "c":
                    {
                        mConsumers.Add(new TTAdres(pars, 2));
                        break;
                    }
                case "o":
                    {
                        // Only Currency goes through its property and notifies listeners. The
                        // other settings are written to fields and raise no change events.
                        Currency = pars[2];
                        mCurrencyBeforeValue = Boolean.Parse(pars[3]);
                        mProductionPrice = double.Parse(pars[4], CultureInfo.InvariantCulture);
                        mConsumptionPrice = double.Parse(pars[5], CultureInfo.InvariantCulture);
                        mMaxProduction = short.Parse(pars[6]);
                        mMaxConsumption = short.Parse(pars[7]);
                        break;
                    }
                default:
                    {
                        // Here pars[1] is the currency itself, and the prices are parsed with the
                        // current culture rather than the invariant one.
                        Currency = pars[1];
                        mCurrencyBeforeValue = Boolean.Parse(pars[2]);
                        mProductionPrice = Double.Parse(pars[3]);
                        mConsumptionPrice = Double.Parse(pars[4]);
                        mMaxProduction = Int16.Parse(pars[5]);
                        mMaxConsumption = Int16.Parse(pars[6]);
                        break;
                    }
            }
        }

        #endregion

        /// <summary>
        /// Returns four zero bytes; nothing in this object's state affects the result.
        /// </summary>
        internal byte[] GetRoomItemBytes()
        {
            var list = new List<byte>();
            list.Add(0x00);
            list.Add(0x00);
            list.Add(0x00);
            list.Add(0x00);

            return list.ToArray();
        }
    }

    /// <summary>
    /// Wraps one sensor as an editor row. It reads the sensor's address and name live and holds
    /// producer and consumer flags that are never both true.
    /// </summary>
    public class EnergySensorDescription : INotifyPropertyChanged
    {
        private TTSensor mSensor;
        public TTAdres SensAdres { get { return mSensor.mAdres; } }
        public string SensName { get { return mSensor.Name; } }

        private bool mIsProducer;
        private bool mIsConsumer;

        public bool IsProducer
        {
            get { return mIsProducer; }
            set
            {
                if (mIsProducer != value)
                {
                    mIsProducer = value;
                    // Turning producer on clears consumer through its setter, which raises
                    // IsConsumer and CanBeProducer; this setter then raises IsProducer and
                    // CanBeConsumer.
                    if (mIsProducer)
                        IsConsumer = false;

                    NotifyPropertyChanged(IS_PRODUCER_PROPERTY);
                    NotifyPropertyChanged(CAN_BE_CONSUMER_PROPERTY);
                }
            }
        }
        public bool IsConsumer
        {
            get { return mIsConsumer; }
            set
            {
                if (mIsConsumer != value)
                {
                    mIsConsumer = value;
                    if (mIsConsumer)
                        IsProducer = false;

                    NotifyPropertyChanged(IS_CONSUMER_PROPERTY);
                    NotifyPropertyChanged(CAN_BE_PRODUCER_PROPERTY);
                }
            }
        }

        /// <summary>
        /// Each is derived from the opposite flag, and its change notification comes from that
        /// flag's setter.
        /// </summary>
        public bool CanBeProducer { get { return !IsConsumer; } }
        public bool CanBeConsumer { get { return !IsProducer; } }

        public const string IS_CONSUMER_PROPERTY = "IsConsumer";								// property name - IsConsumer
        public const string IS_PRODUCER_PROPERTY = "IsProducer";								// property name - IsProducer
        public const string CAN_BE_PRODUCER_PROPERTY = "CanBeProducer";							// property name - CanBeProducer
        public const string CAN_BE_CONSUMER_PROPERTY = "CanBeConsumer";							// property name - CanBeConsumer
        public const string NAME_PROPERTY = "SensName";											// property name - SensName

        /// <summary>
        /// The flags go through the setters, producer first, so passing both as true leaves only
        /// IsConsumer set: IsProducer becomes true, then setting IsConsumer true clears it.
        /// </summary>
        public EnergySensorDescription(TTSensor sens, bool producer, bool consumer)
        {
            mSensor = sens;
            IsProducer = producer;
            IsConsumer = consumer;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyname)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
        #endregion
    }
}
