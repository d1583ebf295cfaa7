/*
 * Shows three integer limits as text scaled by one hundredth with two decimals. Each bindable
 * property's change callback writes only its own label. The constructor fills all three labels
 * with the zero form first.
 */
namespace SelvoTia.Composition;

/// <summary>
/// The route's strictest length, height and overhang, scaled for display as CountryView scales a
/// country's (1650 shows as 16.50).
/// </summary>
public partial class OverWallDimentionView : ContentView
{
    /// <summary>
    /// Multiplies rather than divides: 1650 * 0.01 gives 16.5, shown as "16.50".
    /// </summary>
    private const double COEF = 0.01;

    public static readonly BindableProperty MaxLendthProperty =
        BindableProperty.Create(nameof(MaxLendth), typeof(int), typeof(OverWallDimentionView), 0,
            propertyChanged: (b, o, n) => ((OverWallDimentionView)b).lengthLabel.Text = Display((int)n));

    public static readonly BindableProperty MaxHeightProperty =
        BindableProperty.Create(nameof(MaxHeight), typeof(int), typeof(OverWallDimentionView), 0,
            propertyChanged: (b, o, n) => ((OverWallDimentionView)b).heightLabel.Text = Display((int)n));

    public static readonly BindableProperty MaxOverhangProperty =
        BindableProperty.Create(nameof(MaxOverhang), typeof(int), typeof(OverWallDimentionView), 0,
            propertyChanged: (b, o, n) => ((OverWallDimentionView)b).overhangLabel.Text = Display((int)n));

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(OverWallDimentionView), Colors.White);

    public int MaxLendth
    {
        get => (int)GetValue(MaxLendthProperty);
        set => SetValue(MaxLendthProperty, value);
    }

    public int MaxHeight
    {
        get => (int)GetValue(MaxHeightProperty);
        set => SetValue(MaxHeightProperty, value);
    }

    public int MaxOverhang
    {
        get => (int)GetValue(MaxOverhangProperty);
        set => SetValue(MaxOverhangProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public OverWallDimentionView()
    {
        InitializeComponent();
        // A property set to its default of 0 raises no change callback, so without this line the
        // labels would keep whatever the XAML gave them.
        lengthLabel.Text = heightLabel.Text = overhangLabel.Text = Display(0);
    }

    /// <summary>
    /// "F2" formats with the current culture, so the separator may be a comma, as in "16,50"; a
    /// negative value such as -5 shows as "-0.05".
    /// </summary>
    private static string Display(int value) => (value * COEF).ToString("F2");
}
