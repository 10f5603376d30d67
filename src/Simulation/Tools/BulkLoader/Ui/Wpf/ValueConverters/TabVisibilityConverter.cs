namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ValueConverters
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Data;

    using BulkLoader.Activities;

    /// <summary>
    /// Tab Visibility converter.
    /// </summary>
    internal class TabVisibilityConverter : IValueConverter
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
            // Works over TypeOfAdapterEnum. The parameter is a '-'-separated list of adapter
            // names, and the result is a bool that is true when the bound adapter is listed. A
            // null parameter or an undefined value gives UnsetValue.
            string str = parameter as string;

            if (str == null) return DependencyProperty.UnsetValue;
            if (!Enum.IsDefined(value.GetType(), value)) return DependencyProperty.UnsetValue;
            string[] pars = str.Split('-');
            List<EnumNormalization.TypeOfAdapterEnum> checkValueList = new List<EnumNormalization.TypeOfAdapterEnum>();
            foreach (var par in pars)
            {
                // Each name is parsed case-sensitively against the bound value's type, so a name
                // that is not a member throws.
                checkValueList.Add((EnumNormalization.TypeOfAdapterEnum)(Enum.Parse(value.GetType(), par)));
            }

            switch ((EnumNormalization.TypeOfAdapterEnum)value)
            {
                // All matches only when "All" itself is listed; here it does not stand for every
                // adapter. Example: parameter "CC-SBS" with value All gives false.
                case EnumNormalization.TypeOfAdapterEnum.All:
                    if (checkValueList.Contains((EnumNormalization.TypeOfAdapterEnum)value))
                        return true;                  
                    return false;

                case EnumNormalization.TypeOfAdapterEnum.CC:
                    if (checkValueList.Contains(EnumNormalization.TypeOfAdapterEnum.CC))
                        return true;
                    return false;

                case EnumNormalization.TypeOfAdapterEnum.SBS:
                    if (checkValueList.Contains(EnumNormalization.TypeOfAdapterEnum.SBS))
                        return true;
                    return false;

                case EnumNormalization.TypeOfAdapterEnum.M2M:
                    if (checkValueList.Contains(EnumNormalization.TypeOfAdapterEnum.M2M))
                        return true;
                    return false;

                default:
                    if (checkValueList.Contains((EnumNormalization.TypeOfAdapterEnum)value))
                        return true;
                    else
                        return false;
            }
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
            // Only a true target writes back. The whole parameter is parsed as one adapter name,
            // ignoring case. False leaves the source untouched.
            return (bool)value ? Enum.Parse(targetType, parameter.ToString(), true) : Binding.DoNothing;
        }

        #endregion
    }
}
