using SharedMauiLibrary.Interfaces;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics; // Pour Colors si besoin
using SharedMauiLibrary.Constants.Enums;

namespace SelvoTia.Composition;

public partial class LoadingView : ContentView
{
	#region Static
	static readonly BindableProperty SearchTypeProperty =
		BindableProperty.Create("Search type", typeof(SearchTypeEnum), typeof(LoadingView), propertyChanged: OnSearchTypeChanged);
	private static void OnSearchTypeChanged(BindableObject bindable, object oldValue, object newValue)
	{
		(bindable as LoadingView).ExecuteNewView2();
	}


	static readonly BindableProperty TypeProperty =
		BindableProperty.Create("Type", typeof(TypeEnum), typeof(LoadingView), propertyChanged: OnTypeChanged);
	private static void OnTypeChanged(BindableObject bindable, object? oldValue, object newValue)
	{
		(bindable as LoadingView).ExecuteNewView2();
	}


	public static readonly BindableProperty ModulePropertyStatic = BindableProperty.Create(nameof(Module), typeof(int), typeof(LoadingView), propertyChanged: OnModuleChanged);
	/// <summary>
	/// Copies the new value into Module before rebuilding.
	/// </summary>
	private static void OnModuleChanged(BindableObject bindable, object? oldValue, object? newValue)
	{
		(bindable as LoadingView).Module = (int)newValue;
		(bindable as LoadingView).ExecuteNewView2();
	}
	#endregion

	public int Module { get; set; }
	public SearchTypeEnum SearchType
	{
		get { return (SearchTypeEnum)GetValue(SearchTypeProperty); }
		set { SetValue(SearchTypeProperty, value); }
	}

    public TypeEnum Type
    {
		get { return (TypeEnum)GetValue(TypeProperty); }
		set { SetValue(TypeProperty, value); }
	}

	public LoadingView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Rebuilds the whole grid on every change of SearchType, Type or Module, so each change
	/// replaces Content with fresh labels and bindings. Nothing here reads those three values.
	/// </summary>
	private async void ExecuteNewView2()
	{
		var grid = new Grid { Margin = new Thickness(0, 5), Padding = new Thickness(0), VerticalOptions = LayoutOptions.Center };

		grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
		grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

		// ✅ LABEL COUNT (gauche)
		var countLabel = new Label
		{

			FontFamily = "InterSemiBold",
			FontSize = 12,
			HorizontalTextAlignment = TextAlignment.Start,
			LineBreakMode = LineBreakMode.TailTruncation,
			MaxLines = 1,
			Style = (Style)App.Current.Resources["commonLabel"]
		};
		Grid.SetColumn(countLabel, 0);


		// Light theme uses the app's minorColor resource and dark theme uses white. The resource
		// indexer throws if the key is missing.
		countLabel.SetAppThemeColor(Label.TextColorProperty, (Color)App.Current.Resources["minorColor"], Colors.White);

		var countText = new FormattedString();
		var countSpan = new Span();
		// Path bindings without a source resolve against the BindingContext inherited from the
		// parent, which must expose Count, FullName, Length, Height and Weight.
		countSpan.SetBinding(Span.TextProperty, "Count");
		countText.Spans.Add(countSpan);
		// A literal space keeps the count and name apart. Without it the bound texts run together.
		countText.Spans.Add(new Span { Text = " " });
		var nameSpan = new Span();
		nameSpan.SetBinding(Span.TextProperty, "FullName");
		countText.Spans.Add(nameSpan);
		countLabel.FormattedText = countText;

		grid.Children.Add(countLabel);

		// ✅ LABEL Details (droite)
		var plateLabel = new Label
		{
			FontSize = 12,
			HorizontalTextAlignment = TextAlignment.End,
			Style = (Style)App.Current.Resources["commonLabel"],
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(plateLabel, 2);

		var detailsText = new FormattedString();
		var lengthSpan = new Span();
		lengthSpan.SetBinding(Span.TextProperty, "Length");
		detailsText.Spans.Add(lengthSpan);
		// The unit spans follow each bound value directly, with separate spaces between measures,
		// giving "length unit, space, height unit, space, weight unit".
		detailsText.Spans.Add(new Span { Text = SharedAppResource.Millimeters });
		detailsText.Spans.Add(new Span { Text = " " });
		var heightSpan = new Span();
		heightSpan.SetBinding(Span.TextProperty, "Height");
		detailsText.Spans.Add(heightSpan);
		detailsText.Spans.Add(new Span { Text = SharedAppResource.Millimeters });
		detailsText.Spans.Add(new Span { Text = " " });
		var weightSpan = new Span();
		weightSpan.SetBinding(Span.TextProperty, "Weight");
		detailsText.Spans.Add(weightSpan);
		detailsText.Spans.Add(new Span { Text = SharedAppResource.Kg });
		plateLabel.FormattedText = detailsText;

		// ✅ Ajout dans le grid
		grid.Children.Add(plateLabel);

		// Assigning Content drops the previous grid and its bindings.
		Content = grid;
	}
}
