/*
 * Converts a bool to Visibility in reverse: true hides the element, while false shows it.
 * ConvertBack maps Visible to false and any other Visibility to true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GUISOFT.converters {
    class BoolToVisibilityConverter : IValueConverter {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) {
            // The cast throws on null or on a value that is not a bool.
            var invert = (bool)value;
            if (invert) {
                return Visibility.Hidden;
            } else {
                return Visibility.Visible;
            }
        }
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture) {
            var visible = (Visibility)value;
            if (visible == Visibility.Visible) return false;
            else return true;
        }
    }
}
