namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Up-down or combo box entry for a sensor level. Built either from a raw level and a sensor
    /// type (shown as ProsoftClass.GetFloatValue decodes it), or, with isValue, from the value
    /// itself; a given text is shown as it is. Temperatures show " °C", light "Lx" and humidity
    /// "%", as TTSensor prints them.
    /// </summary>
    public class DudObject : CmbObject
    {
        private readonly float _index;
        private readonly int _type;
        private readonly bool _isValue;

        public DudObject(int index, int type) : this(index, type, false)
        {
        }

        public DudObject(float index, int type, bool isValue) : base((int)index, null)
        {
            _index = index;
            _type = type;
            _isValue = isValue;
        }

        public DudObject(int index, int type, string text) : base(index, text)
        {
            _index = index;
            _type = type;
        }

        public int GetIndex()
        {
            return (int)_index;
        }

        public float GetFloatIndex()
        {
            return _index;
        }

        public override string ToString()
        {
            if (Name != null) return Name;
            return StaticToString(_isValue ? _index : ProsoftClass.GetFloatValue((int)_index, false, _type), _type);
        }

        public static string StaticToString(float value, int type)
        {
            switch (type)
            {
                case 1:
                case 6:
                case 12:
                case 101:
                case 104:
                case 105:
                case 106:
                case 111:
                    return value + " °C";
                case 3:
                case 4:
                case 5:
                case 11:
                    return ProsoftClass.RoundLuxFloat(value) + "Lx";
                case 2:
                    return value + "%";
                default:
                    return value.ToString();
            }
        }
    }
}
