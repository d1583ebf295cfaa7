/*
 * Picks a tab's text color from the selected tab index: white on the selected tab, otherwise a
 * color that depends on the app theme; conversion runs one way only.
 */
using System.Globalization;

namespace SelvoTia.Converters
{
    internal class CurrentTabToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int param = int.Parse(parameter.ToString());

            // Example: value 1 with parameter "2" takes the unselected color, while value 2 gives
            // white.
            if ((int)value != param)
                return GetTextColor();

            return Colors.White;
        }

        private Color GetTextColor()
        {
            // Only an explicitly set Dark theme matches; Unspecified or Light falls through to the
            // fixed color.
            if (Application.Current.UserAppTheme == AppTheme.Dark)
                return Colors.White;

            return Color.FromArgb("#0C205C");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
