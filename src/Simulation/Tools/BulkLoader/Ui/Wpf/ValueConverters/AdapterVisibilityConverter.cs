namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ValueConverters
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Data;
    using BulkLoader.Activities;

    /// <summary>
    /// Adapter name visibility converter.
    /// </summary>
    class AdapterVisibilityConverter : IValueConverter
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
            // The parameter is a '-'-separated list of TypeOfLoadingEnum names, such as "N-RF".
            // The result is a bool: false when the bound value is listed and true otherwise. A
            // null parameter or an undefined value gives UnsetValue.
            string str = parameter as string;

            if (str == null) return DependencyProperty.UnsetValue;
            if (!Enum.IsDefined(value.GetType(), value)) return DependencyProperty.UnsetValue;

            string[] pars = str.Split('-');
            List<EnumNormalization.TypeOfLoadingEnum> checkValueList = new List<EnumNormalization.TypeOfLoadingEnum>();
            foreach (var par in pars)
            {
                // Names are parsed against the bound value's own enum type, case-sensitively, so a
                // name that is not a member throws.
                checkValueList.Add((EnumNormalization.TypeOfLoadingEnum)(Enum.Parse(value.GetType(), par)));
            }

            // Every branch, including default, reduces to the same test. Example: parameter "N-RF"
            // with value RF gives false, and with value HV gives true.
            switch ((EnumNormalization.TypeOfLoadingEnum)value)
            {
                case EnumNormalization.TypeOfLoadingEnum.N:
                    if (checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.N))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case EnumNormalization.TypeOfLoadingEnum.RF:
                    if (checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.RF))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case EnumNormalization.TypeOfLoadingEnum.NetworkDevice:
                    if (checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.NetworkDevice))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case EnumNormalization.TypeOfLoadingEnum.HV:
                    if (checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.HV))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                case EnumNormalization.TypeOfLoadingEnum.IntervalData:
                    if (checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.IntervalData))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                default:
                    if (checkValueList.Contains((EnumNormalization.TypeOfLoadingEnum)value))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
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
            // Only a true target writes back. It parses the whole parameter as one name of
            // targetType, ignoring case. False returns Binding.DoNothing, so the source is left
            // unchanged.
            return (bool)value ? Enum.Parse(targetType, parameter.ToString(), true) : Binding.DoNothing;
        }
        #endregion
    }
}
