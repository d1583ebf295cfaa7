/*
 * Holds one row's name, unit, dimensions and a flag as bindable properties for XAML binding.
 * Setting the unit changes a per-instance factor, and the three dimension properties multiply each
 * incoming value by it. Set the unit before the dimensions, since values already stored are not
 * rescaled when the unit changes later. Dimension getters round to two decimals.
 */
using SharedMauiLibrary.AppLogic.Enums;

namespace SelvoTia.Composition;

public partial class CountryView
{
    public CountryView()
    {
        InitializeComponent();
    }

    #region Props

    /// <summary>
    /// This row's own factor: the coercers read it at the moment a value is set, so a dimension is
    /// scaled by the unit last set on this row.
    /// </summary>
    private double coef = 0.01;

    public static readonly BindableProperty MetrixUnitProperty =
        BindableProperty.Create(nameof(MetrixUnit), typeof(Unit), typeof(CountryView), Unit.M);

    /// <summary>
    /// The factor changes only through this CLR setter, so assigning MetrixUnitProperty by SetValue
    /// or a binding leaves it as it was.
    /// </summary>
    internal Unit MetrixUnit
    {
        get => (Unit)GetValue(MetrixUnitProperty);
        set
        {
            // A unit without a case here keeps the previous factor.
            switch (value)
            {
                case Unit.M:
                    coef = 1 / 100.0;
                    break;
                case Unit.M2:
                    coef = 100;
                    break;
                case Unit.Cm:
                    coef = 1;
                    break;
            }

            SetValue(MetrixUnitProperty, value);
        }
    }

    public static readonly BindableProperty NameProperty =
        BindableProperty.Create(nameof(Name), typeof(string), typeof(CountryView), string.Empty);

    public string Name
    {
        get => (string)GetValue(NameProperty);
        set => SetValue(NameProperty, value);
    }

    public int CenterCord => 14;

    /// <summary>
    /// With Unit.M (factor 0.01), setting Lendth to 250 stores 2.5; with Unit.M2, 3 stores 300.
    /// </summary>
    public static readonly BindableProperty LendthProperty =
        BindableProperty.Create(nameof(Lendth), typeof(double), typeof(CountryView), 0.00,
            coerceValue: (b, v) => (double)v * ((CountryView)b).coef);

    public double Lendth
    {
        get => GetDoubleValue(LendthProperty);
        set => SetValue(LendthProperty, value);
    }

    public static readonly BindableProperty TrailerHeightProperty =
        BindableProperty.Create(nameof(TrailerHeight), typeof(double), typeof(CountryView), 0.0,
            coerceValue: (b, v) => (double)v * ((CountryView)b).coef);

    public double TrailerHeight
    {
        get => GetDoubleValue(TrailerHeightProperty);
        set => SetValue(TrailerHeightProperty, value);
    }

    /// <summary>
    /// Rounding happens only on read, so the stored value keeps full precision: 2.456 is returned
    /// as 2.46.
    /// </summary>
    private double GetDoubleValue(BindableProperty property)
    {
        return Math.Round((double)GetValue(property), 2);
    }

    public static readonly BindableProperty FrontOverhangProperty =
        BindableProperty.Create(nameof(FrontOverhang), typeof(double), typeof(CountryView), 0.0,
            coerceValue: (b, v) => (double)v * ((CountryView)b).coef);

    public double FrontOverhang
    {
        get => GetDoubleValue(FrontOverhangProperty);
        set => SetValue(FrontOverhangProperty, value);
    }

    public static readonly BindableProperty IsExternProperty =
        BindableProperty.Create(nameof(IsExtern), typeof(bool), typeof(CountryView), false);

    /// <summary>
    /// Plain flag with no coercion, default false.
    /// </summary>
    public bool IsExtern
    {
        get => (bool)GetValue(IsExternProperty);
        set => SetValue(IsExternProperty, value);
    }

    #endregion
}
