namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ValueConverters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Radio button converter.
    /// </summary>
    public class RadioButtonCheckedConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = parameter as string;

            if (str == null) return DependencyProperty.UnsetValue;
            if (!Enum.IsDefined(value.GetType(), value)) return DependencyProperty.UnsetValue;

            // The parameter is a single enum name, not a list. It is parsed case-sensitively
            // against the value's own type, so an unknown name throws. The result is true only for
            // the matching value, so exactly one button in a group is checked.
            var enumValue = Enum.Parse(value.GetType(), str);

            return enumValue.Equals(value);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking writes nothing back. Only the newly checked button's parameter, parsed
            // without regard to case, updates the source.
            return (bool)value ? Enum.Parse(targetType, parameter.ToString(), true) : Binding.DoNothing;
        }
        #endregion
    }
}
