/*
 * Raises PropertyChanged for subclasses and compares values with object.Equals, which counts two
 * nulls as equal and one null as unequal.
 */
using System.ComponentModel;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Base for bindable models: raises PropertyChanged.
    /// </summary>
    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first keeps an unsubscribe on another thread from leaving it
            // null between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected static bool ObjectsAreEquals(object a, object b)
        {
            return Equals(a, b);
        }
    }
}
