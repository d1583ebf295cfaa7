// Stand-in for CommunityToolkit.Maui's InvertedBoolConverter (package CommunityToolkit.Maui), written for SelvoTia.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

/// <summary>Turns true into false and anything else (false, null) into true, both ways.</summary>
public class InvertedBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
}
