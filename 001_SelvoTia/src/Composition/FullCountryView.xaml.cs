/*
 * Backs a MAUI view that shows one vehicle row: a name, a unit system, three dimensions, three
 * axle loads and a flag, each as a bindable property. Dimensions are multiplied by this view's own
 * coef when a value is set, and loads by a weightCoef shared by all views. Every numeric getter
 * rounds the stored value to two decimals. The unit must be set through MetrixUnit before the
 * dimensions, because only values set afterwards use the new coef.
 */
using Microsoft.Maui.Controls.Shapes;
using SharedMauiLibrary.AppLogic.Enums;

namespace SelvoTia.Composition;

public partial class FullCountryView : ContentView
{
	/// <summary>
	/// Per view, so a unit change rescales only this row's length, height and overhang. The factor
	/// is applied only when a value is set; values already stored keep the old factor. With the
	/// metric factor, 1650 is stored as 16.5.
	/// </summary>
	private double coef = 0.01;
	/// <summary>
	/// Static, so it is shared by every instance and no unit choice alters it; a load of 40000 is
	/// stored as 40.
	/// </summary>
	private static double weightCoef = 0.001;

	/// <summary>
	/// coef changes only through the MetrixUnit setter below, not when SetValue is called on this
	/// property directly. The default Metrix matches coef's starting value of 0.01.
	/// </summary>
	public static readonly BindableProperty MetrixUnitProperty = BindableProperty.Create(nameof(MetrixUnit), typeof(Unit), typeof(FullCountryView), Unit.Metrix, BindingMode.OneWay);

	public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(FullCountryView), "", BindingMode.OneWay);

	public static readonly BindableProperty LendthProperty = BindableProperty.Create(nameof(Lendth), typeof(double), typeof(FullCountryView), 0.0, BindingMode.OneWay, null, null, null,
		coerceValue: (b, v) => (double)v * ((FullCountryView)b).coef);

	public static readonly BindableProperty TrailerHeightProperty = BindableProperty.Create(nameof(TrailerHeight), typeof(double), typeof(FullCountryView), 0.0, BindingMode.OneWay, null, null, null,
		coerceValue: (b, v) => (double)v * ((FullCountryView)b).coef);

	public static readonly BindableProperty FrontOverhangProperty = BindableProperty.Create(nameof(FrontOverhang), typeof(double), typeof(FullCountryView), 0.0, BindingMode.OneWay, null, null, null,
		coerceValue: (b, v) => (double)v * ((FullCountryView)b).coef);

	public static readonly BindableProperty MaxTrailerAxleLoadProperty = BindableProperty.Create(nameof(MaxTrailerAxleLoad), typeof(double), typeof(FullCountryView), 0.0, BindingMode.OneWay, null, null, null,
		coerceValue: (b, v) => (double)v * weightCoef);

	public static readonly BindableProperty MaxTruckFrontAxleLoadProperty = BindableProperty.Create(nameof(MaxTruckFrontAxleLoad), typeof(double), typeof(FullCountryView), 0.0, BindingMode.OneWay, null, null, null,
		coerceValue: (b, v) => (double)v * weightCoef);

	public static readonly BindableProperty MaxTruckRearAxleLoadProperty = BindableProperty.Create(nameof(MaxTruckRearAxleLoad), typeof(double), typeof(FullCountryView), 0.0, BindingMode.OneWay, null, null, null,
		coerceValue: (b, v) => (double)v * weightCoef);

	public static readonly BindableProperty IsExternProperty = BindableProperty.Create(nameof(IsExtern), typeof(bool), typeof(FullCountryView), false, BindingMode.OneWay);

	internal Unit MetrixUnit
	{
		get => (Unit)GetValue(MetrixUnitProperty);
		set
		{ // კონვერტაცია
			// Imperial gives 100 and UnitedStates gives 1.0. Any other enum value leaves coef as
			// it was.
			switch (value)
			{
				case Unit.Metrix:
					coef = 0.01;
					break;
				case Unit.Imperial:
					coef = 100.0;
					break;
				case Unit.UnitedStates:
					coef = 1.0;
					break;
			}
			SetValue(MetrixUnitProperty, value);
		}
	}
	public string Name
	{
		get => (string)GetValue(NameProperty);
		set => SetValue(NameProperty, value);
	}

	public double Lendth
	{
		get => GetDoubleValue(LendthProperty);
		set => SetValue(LendthProperty, value);
	}

	public double TrailerHeight
	{
		get => GetDoubleValue(TrailerHeightProperty);
		set => SetValue(TrailerHeightProperty, value);
	}

	public double FrontOverhang
	{
		get => GetDoubleValue(FrontOverhangProperty);
		set => SetValue(FrontOverhangProperty, value);
	}

	public double MaxTrailerAxleLoad
	{
		get => GetDoubleValue(MaxTrailerAxleLoadProperty);
		set => SetValue(MaxTrailerAxleLoadProperty, value);
	}

	public double MaxTruckFrontAxleLoad
	{
		get => GetDoubleValue(MaxTruckFrontAxleLoadProperty);
		set => SetValue(MaxTruckFrontAxleLoadProperty, value);
	}

	public double MaxTruckRearAxleLoad
	{
		get => GetDoubleValue(MaxTruckRearAxleLoadProperty);
		set => SetValue(MaxTruckRearAxleLoadProperty, value);
	}

	/// <summary>
	/// Rounding happens only on read, so the stored value keeps full precision; 1234.5678 at coef
	/// 0.01 is stored as 12.345678 and read as 12.35.
	/// </summary>
	private double GetDoubleValue(BindableProperty property) => Math.Round((double)GetValue(property), 2);

	public bool IsExtern
	{
		get => (bool)GetValue(IsExternProperty);
		set => SetValue(IsExternProperty, value);
	}
	public FullCountryView()
	{
		// Builds the XAML-declared content.
		InitializeComponent();
	}
}
