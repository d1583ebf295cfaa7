/*
 * Turns the selected tab index into a tab background: the fixed accent color when the bound value
 * equals this tab's number (the converter parameter), transparent otherwise; one-way only.
 */
using System.Globalization;

namespace SelvoTia.Converters
{
    internal class CurrentTabToBackGroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be an integer string such as "2", and value must be a boxed int.
            int param = int.Parse(parameter.ToString());

            if ((int)value != param)
                return Colors.Transparent;

            return Color.FromArgb("#D83933");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
