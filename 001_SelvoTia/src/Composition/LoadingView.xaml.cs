/*
 * Shows a loading card whose controls bind by property-path strings to the inherited
 * BindingContext: a car-count box, country, dimension and trailer text, a favorite button, a list
 * of vehicle rows, and a footer with scheme, feedback, label, send-date and height items. The
 * constructor builds the card in code, reading styles and colors from application resources. The
 * vehicle list uses CreateVehicleRow as its item template. Setting SearchType, Type or Module to a
 * new value runs ShowVehicleRow, which swaps the whole card for one standalone vehicle row; only
 * the constructor builds the card.
 */
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using SharedMauiLibrary;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Constants.Enums;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Composition;

[XamlFilePath("Composition/LoadingView.xaml")]
public partial class LoadingView : ContentView
{
	#region Static
	/// <summary>
	/// The change callback runs only when the stored value actually changes, so setting the default
	/// enum value on a fresh view leaves the card in place.
	/// </summary>
	public static readonly BindableProperty SearchTypeProperty =
		BindableProperty.Create(nameof(SearchType), typeof(SearchTypeEnum), typeof(LoadingView), propertyChanged: OnSearchTypeChanged);
	/// <summary>
	/// All three property callbacks do the same thing: they replace Content with a vehicle row,
	/// whatever the old and new values are.
	/// </summary>
	private static void OnSearchTypeChanged(BindableObject bindable, object oldValue, object newValue)
	{
		(bindable as LoadingView).ShowVehicleRow();
	}


	public static readonly BindableProperty TypeProperty =
		BindableProperty.Create("Type", typeof(TypeEnum), typeof(LoadingView), propertyChanged: OnTypeChanged);
	private static void OnTypeChanged(BindableObject bindable, object? oldValue, object newValue)
	{
		(bindable as LoadingView).ShowVehicleRow();
	}


	/// <summary>
	/// Module defaults to 0, so assigning 0 triggers no callback and keeps the card.
	/// </summary>
	public static readonly BindableProperty ModuleProperty = BindableProperty.Create(nameof(Module), typeof(int), typeof(LoadingView), propertyChanged: OnModuleChanged);
	private static void OnModuleChanged(BindableObject bindable, object? oldValue, object? newValue)
	{
		(bindable as LoadingView).ShowVehicleRow();
	}
	#endregion

	public int Module
	{
		get { return (int)GetValue(ModuleProperty); }
		set { SetValue(ModuleProperty, value); }
	}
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

	/// <summary>
	/// Builds a new grid on each call and discards the current Content. The row's paths (Count,
	/// FullName, Length, Height, Weight) then resolve against this view's own BindingContext, not
	/// against a list item.
	/// </summary>
	private void ShowVehicleRow()
	{
		Content = CreateVehicleRow();
	}

	/// <summary>
	/// One vehicle row: count and name on the left, length, height and weight on the right. It is
	/// also the item template of the card's vehicle list.
	/// </summary>
	private static Grid CreateVehicleRow()
	{
		// The vertical margin spaces rows apart when they are stacked in the vehicle list.
		var grid = new Grid { Margin = new Thickness(0, 5), Padding = new Thickness(0), VerticalOptions = LayoutOptions.Center };

		// Two equal star columns split the width in half, so long names are cut by the left
		// label's tail truncation rather than pushing the details.
		grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
		grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

		// Count and name (left)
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


		// Minor color in the light theme, white in the dark theme.
		countLabel.SetAppThemeColor(Label.TextColorProperty, (Color)App.Current.Resources["minorColor"], Colors.White);

		var countText = new FormattedString();
		var countSpan = new Span();
		countSpan.SetBinding(Span.TextProperty, "Count");
		countText.Spans.Add(countSpan);
		// A literal space separates the bound count and name, e.g. Count 2 and FullName "Van" give
		// "2 Van".
		countText.Spans.Add(new Span { Text = " " });
		var nameSpan = new Span();
		nameSpan.SetBinding(Span.TextProperty, "FullName");
		countText.Spans.Add(nameSpan);
		countLabel.FormattedText = countText;

		grid.Children.Add(countLabel);

		// Length, height and weight (right)
		var detailsLabel = new Label
		{
			FontSize = 12,
			HorizontalTextAlignment = TextAlignment.End,
			Style = (Style)App.Current.Resources["commonLabel"],
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(detailsLabel, 1);

		var detailsText = new FormattedString();
		var lengthSpan = new Span();
		lengthSpan.SetBinding(Span.TextProperty, "Length");
		detailsText.Spans.Add(lengthSpan);
		// Unit text comes from localized resources and follows each number without a space; spaces
		// appear only between groups. Length 4500, Height 1500 and Weight 1200 read as 4500, unit,
		// space, 1500, unit, space, 1200, weight unit.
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
		detailsLabel.FormattedText = detailsText;

		grid.Children.Add(detailsLabel);

		return grid;
	}

    /// <summary>
    /// Each path is taken with nameof from ILoadingViewModel, so renaming a member there changes
    /// the path here; TwoWay entries write target changes back to the source.
    /// </summary>
    private static readonly BindingBase CarCountBinding = new Binding(nameof(ILoadingViewModel.CarCount));
    private static readonly BindingBase CarsLabelBinding = new Binding(nameof(ILoadingViewModel.CarsLabel));
    private static readonly BindingBase OpenCountriesBinding = new Binding(nameof(ILoadingViewModel.OpenCountries));
    private static readonly BindingBase CountryLabelWidthBinding = new Binding(nameof(ILoadingViewModel.CountryLabelWidth));
    private static readonly BindingBase CountryesBinding = new Binding(nameof(ILoadingViewModel.Countryes), BindingMode.TwoWay);
    private static readonly BindingBase DimentionsBinding = new Binding(nameof(ILoadingViewModel.Dimentions));
    private static readonly BindingBase TrailerNameBinding = new Binding(nameof(ILoadingViewModel.TrailerName));
    private static readonly BindingBase AddToFavoriteBinding = new Binding(nameof(ILoadingViewModel.AddToFavorite));
    private static readonly BindingBase IsFavoriteButtonBinding = new Binding(nameof(ILoadingViewModel.IsFavoriteButton), BindingMode.TwoWay);
    private static readonly BindingBase VehiclesBinding = new Binding(nameof(ILoadingViewModel.Vehicles), BindingMode.TwoWay);
    private static readonly BindingBase OpenShemeBinding = new Binding(nameof(ILoadingViewModel.OpenSheme));
    private static readonly BindingBase IsButtonEnableBinding = new Binding(nameof(ILoadingViewModel.IsButtonEnable));
    private static readonly BindingBase LoadingMessageBinding = new Binding(nameof(ILoadingViewModel.LoadingMessage));
    private static readonly BindingBase CreateFeedbackBinding = new Binding(nameof(ILoadingViewModel.CreateFeedback));
    private static readonly BindingBase CanSendFeedbackBinding = new Binding(nameof(ILoadingViewModel.CanSendFeedback));
    private static readonly BindingBase NewLabelBinding = new Binding(nameof(ILoadingViewModel.NewLabel));
    private static readonly BindingBase IsNewFromAdminBinding = new Binding(nameof(ILoadingViewModel.IsNewFromAdmin));
    private static readonly BindingBase IsFavoriteBinding = new Binding(nameof(ILoadingViewModel.IsFavorite));
    private static readonly BindingBase SendToDriverDateTimeBinding = new Binding(nameof(ILoadingViewModel.SendToDriverDateTime), BindingMode.TwoWay);
    private static readonly BindingBase IsNewHeigthBinding = new Binding(nameof(ILoadingViewModel.IsNewHeigth));
    private static readonly BindingBase NewHeigthStringBinding = new Binding(nameof(ILoadingViewModel.NewHeigthString));

	/// <summary>
	/// Layout is built in code by InitializeComponent: the loading card. Setting SearchType, Type
	/// or Module replaces it with a single vehicle row.
	/// </summary>
	public LoadingView()
	{
		// Content must exist before any bindable property is set, because a later change replaces
		// it.
		InitializeComponent();
	}

    /// <summary>
    /// Builds a Border holding a stack: header grid (auto, star, auto columns), separator, bindable
    /// vehicle list, modify button and a 1:3:1 footer. Favorite icon and label colors switch
    /// through data triggers on IsFavorite and IsBetterHeigth; the scheme button's text color
    /// follows IsEnabled. The send-date label shows only when IsFavorite is false, via the inverted
    /// converter. The feedback button and the label bound to NewLabel share footer column 2, and
    /// the send-date label and the height row share column 0.
    /// </summary>
    private void InitializeComponent()
    {
        var invertedBoolConverter = new InvertedBoolConverter();

        var card = new Border { Margin = new Thickness(0, 5) };
        card.Resources.Add("InvertedBoolConverter", invertedBoolConverter);

        var content = new StackLayout { Padding = new Thickness(0, 10, 0, 0) };

        var header = new Grid
        {
            Padding = new Thickness(0),
            ColumnSpacing = 5,
            VerticalOptions = LayoutOptions.Center,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        var carCountBorder = new Border
        {
            Padding = new Thickness(5),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(0) },
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetColumn(carCountBorder, 0);
        carCountBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, Resource<Color>("minorColor"), Resource<Color>("dark1"));

        var carCountStack = new StackLayout
        {
            Margin = new Thickness(10, 0),
            Padding = new Thickness(0),
            Orientation = StackOrientation.Vertical,
            Spacing = 0
        };

        var carCountLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            Style = Resource<Style>("mainLabel"),
            TextColor = Colors.White
        };
        carCountLabel.SetBinding(Label.TextProperty, "CarCount");
        carCountStack.Children.Add(carCountLabel);

        var carsLabel = new Label
        {
            FontFamily = "InterRegular",
            FontSize = 12,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White
        };
        carsLabel.SetBinding(Label.TextProperty, "CarsLabel");
        carCountStack.Children.Add(carsLabel);

        carCountBorder.Content = carCountStack;
        header.Children.Add(carCountBorder);

        var details = new VerticalStackLayout
        {
            Margin = new Thickness(0),
            Spacing = 2,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetColumn(details, 1);

        var countriesLayout = new HorizontalStackLayout
        {
            Margin = new Thickness(0, 0, 20, 0),
            HorizontalOptions = LayoutOptions.Start
        };
        var countriesTap = new TapGestureRecognizer();
        countriesTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenCountries");
        countriesLayout.GestureRecognizers.Add(countriesTap);

        var countriesLabel = new Label
        {
            FontFamily = "InterSemiBold",
            FontSize = 16,
            HorizontalTextAlignment = TextAlignment.Start,
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 1,
            Style = Resource<Style>("secondMainLabel"),
            TextColor = Resource<Color>("mainColor")
        };
        countriesLabel.SetBinding(VisualElement.MaximumWidthRequestProperty, "CountryLabelWidth");
        countriesLabel.SetBinding(Label.TextProperty, "Countryes");
        countriesLayout.Children.Add(countriesLabel);

        var countriesArrow = new Microsoft.Maui.Controls.Shapes.Path
        {
            Margin = new Thickness(5, 3, 0, 0),
            Data = (Geometry)new PathGeometryConverter().ConvertFromInvariantString("M0.278616 0.307467C0.66109 -0.0909442 1.29412 -0.103864 1.69253 0.278611L6.69253 5.07861C6.88396 5.26238 6.99449 5.51469 6.9998 5.78C7.00511 6.0453 6.90475 6.30183 6.72083 6.49311L1.72084 11.6931C1.33804 12.0912 0.705 12.1036 0.306895 11.7208C-0.0912104 11.338 -0.103623 10.705 0.27917 10.3069L4.58551 5.8283L0.307471 1.72139C-0.0909404 1.33891 -0.103859 0.705878 0.278616 0.307467Z"),
            Fill = new SolidColorBrush(Resource<Color>("mainColor")),
            HeightRequest = 12,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Scale = 1,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            WidthRequest = 8
        };
        countriesArrow.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Resource<Color>("lightGray"));
        countriesLayout.Children.Add(countriesArrow);
        details.Children.Add(countriesLayout);

        var dimensionsLabel = new Label
        {
            FontFamily = "InterMedium",
            FontSize = 12
        };
        dimensionsLabel.SetBinding(Label.TextProperty, "Dimentions");
        dimensionsLabel.SetAppThemeColor(Label.TextColorProperty, Resource<Color>("minorColor"), Colors.White);
        details.Children.Add(dimensionsLabel);

        var trailerLabel = new Label
        {
            FontFamily = "InterMedium",
            FontSize = 12
        };
        trailerLabel.SetBinding(Label.TextProperty, "TrailerName");
        trailerLabel.SetAppThemeColor(Label.TextColorProperty, Resource<Color>("minorColor"), Colors.White);
        details.Children.Add(trailerLabel);

        header.Children.Add(details);

        var favoriteButton = new ImageButton
        {
            HeightRequest = 24,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            WidthRequest = 24
        };
        Grid.SetColumn(favoriteButton, 2);
        favoriteButton.SetBinding(ImageButton.CommandProperty, "AddToFavorite");
        favoriteButton.SetBinding(VisualElement.IsVisibleProperty, "IsFavoriteButton");

        var favoriteActiveTrigger = new DataTrigger(typeof(ImageButton))
        {
            Binding = new Binding("IsFavorite"),
            Value = true
        };
        favoriteActiveTrigger.Setters.Add(new Setter
        {
            Property = ImageButton.SourceProperty,
            Value = new AppThemeObject
            {
                Light = ImageSource.FromFile("fav_active"),
                Dark = ImageSource.FromFile("fav_dark"),
                Default = ImageSource.FromFile("fav_active")
            }.GetBinding()
        });
        favoriteButton.Triggers.Add(favoriteActiveTrigger);

        var favoriteInactiveTrigger = new DataTrigger(typeof(ImageButton))
        {
            Binding = new Binding("IsFavorite"),
            Value = false
        };
        favoriteInactiveTrigger.Setters.Add(new Setter
        {
            Property = ImageButton.SourceProperty,
            Value = ImageSource.FromFile("fav_dissable")
        });
        favoriteButton.Triggers.Add(favoriteInactiveTrigger);

        header.Children.Add(favoriteButton);
        content.Children.Add(header);

        var separator = new BoxView
        {
            Margin = new Thickness(0, 7, 0, 0),
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        separator.SetAppThemeColor(VisualElement.BackgroundColorProperty, Resource<Color>("lightGray"), Colors.White);
        content.Children.Add(separator);

        var vehiclesLayout = new VerticalStackLayout { Margin = new Thickness(0, 7, 0, 0) };
        vehiclesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Vehicles");
        BindableLayout.SetItemTemplate(vehiclesLayout, new DataTemplate(CreateVehicleRow));
        content.Children.Add(vehiclesLayout);

        var modifyButton = new Button { HorizontalOptions = LayoutOptions.Start, Style = Resource<Style>("SmallAutoButton"), Text = SharedAppResource.ChangeParameters };
        modifyButton.SetBinding(Button.CommandProperty, "Modify");
        content.Children.Add(modifyButton);

        var footer = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                new ColumnDefinition(GridLength.Star)
            }
        };

        var schemeButton = new Button
        {
            Margin = new Thickness(0, 5, 0, 10),
            Padding = new Thickness(16, 0),
            BackgroundColor = Colors.Transparent,
            HorizontalOptions = LayoutOptions.Center,
            MinimumWidthRequest = 121,
            Style = Resource<Style>("SmallAutoButton")
        };
        Grid.SetColumn(schemeButton, 1);
        schemeButton.SetBinding(Button.CommandProperty, "OpenSheme");
        schemeButton.SetBinding(VisualElement.IsEnabledProperty, "IsButtonEnable");
        schemeButton.SetBinding(Button.TextProperty, "LoadingMessage");

        var disabledTrigger = new Trigger(typeof(Button))
        {
            Property = VisualElement.IsEnabledProperty,
            Value = false
        };
        disabledTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Colors.Gray });
        schemeButton.Triggers.Add(disabledTrigger);

        var enabledTrigger = new Trigger(typeof(Button))
        {
            Property = VisualElement.IsEnabledProperty,
            Value = true
        };
        enabledTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Colors.Red });
        schemeButton.Triggers.Add(enabledTrigger);

        footer.Children.Add(schemeButton);

        var feedbackButton = new ImageButton
        {
            Margin = new Thickness(0, 0, 0, -5),
            HorizontalOptions = LayoutOptions.End,
            Padding = new Thickness(0),
            WidthRequest = 24
        };
        Grid.SetColumn(feedbackButton, 2);
        feedbackButton.SetBinding(ImageButton.CommandProperty, "CreateFeedback");
        feedbackButton.SetBinding(VisualElement.IsVisibleProperty, "CanSendFeedback");
        feedbackButton.SetAppTheme<ImageSource>(ImageButton.SourceProperty, ImageSource.FromFile("feedback_ligth"), ImageSource.FromFile("feedback"));
        footer.Children.Add(feedbackButton);

        var newLabel = new Label
        {
            Padding = new Thickness(5),
            FontSize = 12,
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = Resource<Style>("commonLabel"),
            TextColor = Colors.White,
            HeightRequest = 26,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetColumn(newLabel, 2);
        newLabel.SetBinding(Label.TextProperty, "NewLabel");
        newLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNewFromAdmin");
        newLabel.SetAppThemeColor(VisualElement.BackgroundColorProperty, Resource<Color>("minorColor"), Resource<Color>("dark1"));
        footer.Children.Add(newLabel);

        var sentDateLabel = new Label
        {
            Margin = new Thickness(0),
            FontSize = 12,
            HorizontalOptions = LayoutOptions.Start,
            Style = Resource<Style>("commonLabel")
        };
        sentDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavorite", converter: invertedBoolConverter));
        sentDateLabel.SetBinding(Label.TextProperty, new Binding("SendToDriverDateTime", stringFormat: "{0:dd.MM.yy HH:mm}"));
        footer.Children.Add(sentDateLabel);

        var heightLayout = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Start,
            Spacing = 0
        };
        heightLayout.SetBinding(VisualElement.IsVisibleProperty, "IsNewHeigth");

        var heightIcon = new Image
        {
            HeightRequest = 15,
            Source = ImageSource.FromFile("h_dim.png")
        };
        heightLayout.Children.Add(heightIcon);

        var newHeightLabel = new Label
        {
            Margin = new Thickness(2, 10),
            FontSize = 14,
            Style = Resource<Style>("commonLabel"),
            TextColor = Colors.Green,
            VerticalOptions = LayoutOptions.Center
        };
        newHeightLabel.SetBinding(Label.TextProperty, "NewHeigthString");

        var worseHeightTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding("IsBetterHeigth"),
            Value = false
        };
        worseHeightTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#FFCD00") });
        newHeightLabel.Triggers.Add(worseHeightTrigger);

        heightLayout.Children.Add(newHeightLabel);
        footer.Children.Add(heightLayout);

        content.Children.Add(footer);

        card.Content = content;
        Content = card;
    }

    /// <summary>
    /// Returns the application resource only when an application exists, the key is found and the
    /// value has type T; otherwise default, e.g. null for a Color or Style, so a missing key leaves
    /// the control's own value unset instead of throwing.
    /// </summary>
    private static T Resource<T>(string key)
    {
        if (Application.Current != null
            && Application.Current.Resources.TryGetValue(key, out var value)
            && value is T typed)
        {
            return typed;
        }

        return default;
    }
}
