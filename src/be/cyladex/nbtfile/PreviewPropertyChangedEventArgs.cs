using System.ComponentModel;

namespace be.cyladex.nbtfile
{
    /// <summary>Raised before a property changes, with the value it has and the value it gets.</summary>
    public class PreviewPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public PreviewPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }
}
