/*
 * Combines several Visibility values for a multi-binding: any Collapsed wins at once, else any
 * Hidden gives Hidden, else Visible. Values that are not Visibility are ignored.
 */
using System.Windows;
using System.Windows.Data;

namespace GUISOFT.converters {
    class CombinedVisibilityConverter : IMultiValueConverter {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Visibility retval = Visibility.Visible;
            foreach (var val in values) {
                if (val is Visibility) {
                    if ((Visibility)val == Visibility.Hidden) retval = Visibility.Hidden; else if ((Visibility)val == Visibility.Collapsed) return Visibility.Collapsed;
                }
            }
            return retval;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            // Returns one element no matter how many target types are asked for.
            return new object[] { value };
        }
    }
}
