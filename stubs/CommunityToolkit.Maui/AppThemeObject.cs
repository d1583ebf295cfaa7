// Stand-in for CommunityToolkit.Maui's AppThemeObject (package CommunityToolkit.Maui), written for SelvoTia.
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace CommunityToolkit.Maui;

/// <summary>
/// A value per app theme. <see cref="GetBinding"/> gives a binding on the application's theme that
/// yields <see cref="Dark"/> in the dark theme and <see cref="Light"/> otherwise, falling back to
/// <see cref="Default"/> when the chosen one is not set; it follows later theme changes.
/// </summary>
public class AppThemeObject
{
    public object Light { get; set; }

    public object Dark { get; set; }

    public object Default { get; set; }

    public BindingBase GetBinding()
    {
        // Without an application yet, the binding is on this object itself and gives the light value.
        var app = Application.Current;
        var converter = new ThemeValueConverter(this);
        return app == null
            ? new Binding(Binding.SelfPath, source: this, converter: converter)
            : new Binding(nameof(ThemeSource.Theme), source: ThemeSource.For(app), converter: converter);
    }

    object Pick(AppTheme theme) => theme == AppTheme.Dark ? Dark ?? Default : Light ?? Default;

    sealed class ThemeValueConverter(AppThemeObject values) : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            values.Pick(value is AppTheme theme ? theme : AppTheme.Unspecified);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException("A theme value can't be bound back.");
    }

    /// <summary>
    /// The application's theme as a bindable property: Application.RequestedTheme itself raises no
    /// PropertyChanged, only the RequestedThemeChanged event. One per application.
    /// </summary>
    sealed class ThemeSource : INotifyPropertyChanged
    {
        static readonly ConditionalWeakTable<Application, ThemeSource> sources = new();

        readonly Application app;

        ThemeSource(Application app)
        {
            this.app = app;
            app.RequestedThemeChanged += (_, _) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Theme)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public AppTheme Theme => app.RequestedTheme;

        public static ThemeSource For(Application app) => sources.GetValue(app, a => new ThemeSource(a));
    }
}
