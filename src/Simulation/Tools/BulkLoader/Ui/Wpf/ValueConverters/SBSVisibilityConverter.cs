/*
 * Turns a bound loading type into a Visibility by checking it against a dash-separated list of
 * loading type names passed as the converter parameter. The names are parsed into values of the
 * bound value's enum type. A missing parameter or an undefined value yields UnsetValue. Converting
 * back is not supported.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.ValueConverters
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Data;

    using BulkLoader.Activities;
    public class SBSVisibilityConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = parameter as string;

            if (str == null) return DependencyProperty.UnsetValue;
            // Enum.IsDefined rejects numeric values that have no named member, such as an integer
            // cast to the enum.
            if (!Enum.IsDefined(value.GetType(), value)) return DependencyProperty.UnsetValue;

            // Example: parameter "RF-HV" yields [RF, HV]. Enum.Parse here is case-sensitive and
            // throws on a name it does not know.
            string[] pars = str.Split('-');
            List<EnumNormalization.TypeOfLoadingEnum> checkValueList = new List<EnumNormalization.TypeOfLoadingEnum>();
            foreach (var par in pars)
            {
                checkValueList.Add((EnumNormalization.TypeOfLoadingEnum)(Enum.Parse(value.GetType(), par)));
            }

            switch ((EnumNormalization.TypeOfLoadingEnum)value)
            {
                case EnumNormalization.TypeOfLoadingEnum.N:
                case EnumNormalization.TypeOfLoadingEnum.RF:
                case EnumNormalization.TypeOfLoadingEnum.HV:
                    // For N, RF and HV, as in the default branch, the value is visible only when
                    // its own name is listed.
                    if (checkValueList.Contains((EnumNormalization.TypeOfLoadingEnum)value))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                    

                // NetworkDevice is also visible when RF is listed, so a parameter of "RF" shows
                // both RF and NetworkDevice.
                case EnumNormalization.TypeOfLoadingEnum.NetworkDevice:
                    if (checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.RF) || checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.NetworkDevice))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                    

                case EnumNormalization.TypeOfLoadingEnum.IntervalData:
                    if (checkValueList.Contains(EnumNormalization.TypeOfLoadingEnum.IntervalData))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                    

                default:
                    if (checkValueList.Contains((EnumNormalization.TypeOfLoadingEnum)value))
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The converter is one-way only; a binding that writes back through it gets
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
