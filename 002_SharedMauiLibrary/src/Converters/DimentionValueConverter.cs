using System.Globalization;

namespace SharedMauiLibrary.Converters
{
    /// <summary>
    /// Shows a whole-unit value (centimetres, kilograms) as text in units Coefficient times
    /// larger (metres with the default 100, tonnes with 1000), with "." as the decimal point the entry masks use, and reads the
    /// typed text back. A mask given as the parameter ("XX.XX") sets the digits shown, so the text fits it.
    /// </summary>
    public class DimentionValueConverter : IValueConverter
    {
        public double Coefficient { get; set; } = 100;

        /// <summary>
        /// Zero gives an empty text, so the entry shows its placeholder.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var number = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return number == 0 ? string.Empty : (number / Coefficient).ToString((parameter as string)?.Replace('X', '0') ?? "0.0#", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text that is not a number yet (empty, or being typed) leaves the value as it was.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!double.TryParse((value as string)?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                return Binding.DoNothing;

            return (int)Math.Round(number * Coefficient);
        }
    }
}
