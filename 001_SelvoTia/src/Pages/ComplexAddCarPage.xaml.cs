using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using SelvoTia.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Graphics;
using SharedMauiLibrary.BasePages;
using SharedMauiLibrary.Messagings;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;

public partial class ComplexAddCarPage : BaseComplexAddCarPage
{
    /// <summary>
    /// Every control and binding is created in InitializeComponent, so it must run before the page
    /// is shown.
    /// </summary>
    public ComplexAddCarPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Builds the page in code: theme-bound status bar, trailer, vehicle and quantity pickers, add
    /// button, a bound list of cars and a continue button.
    /// </summary>
    [MemberNotNull("this")]
    private void InitializeComponent()
    {
        INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("this", this);
        if (StyleId == null)
            StyleId = "this";
        @this = this;

        object FindResource(string key, params VisualElement[] path)
        {
            foreach (var element in path)
            {
                if (element.Resources.TryGetValue(key, out var value))
                    return value;
            }
            return Application.Current.Resources[key];
        }

        BindingBase ThemeBinding(AppThemeBindingExtension extension, object target, object targetProperty)
        {
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget),
                new SimpleValueTargetProvider(new[] { target }, targetProperty, new INameScope[] { nameScope }, false));
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(serviceProvider);
        }

        Title = SharedAppResource.CarsTitle;
        NavigationPage.SetBackButtonTitle(this, "");
        Style = (Style)FindResource("BasePage", this);

        var statusBarBehavior = new StatusBarBehavior();
        statusBarBehavior.SetBinding(StatusBarBehavior.StatusBarColorProperty, ThemeBinding(new AppThemeBindingExtension
        {
            Light = FindResource("minorColor", this),
            Dark = FindResource("darkLigth", this)
        }, statusBarBehavior, StatusBarBehavior.StatusBarColorProperty));
        statusBarBehavior.StatusBarStyle = StatusBarStyle.LightContent;
        Behaviors.Add(statusBarBehavior);

        var scrollLoad = new ScrollView();

        var grid = new Grid();
        grid.Style = (Style)FindResource("PageGrid", this);
        grid.Margin = new Thickness(16, 20, 16, 0);
        grid.RowDefinitions = new RowDefinitionCollection(
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Star),
            new RowDefinition(GridLength.Auto));
        grid.RowSpacing = 10;

        var contentStackLayout = new VerticalStackLayout { Spacing = 20 };

        var inputBorderStyle = new Style(typeof(Border));
        inputBorderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = new SolidColorBrush(Color.FromArgb("#60FFFFFF")) });
        inputBorderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1.5 });
        inputBorderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 55d });
        contentStackLayout.Resources.Add("InputBorder", inputBorderStyle);

        var carLabelStyle = new Style(typeof(Label));
        carLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "InterRegular" });
        carLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
        var carLabelTextColorSetter = new Setter { Property = Label.TextColorProperty };
        carLabelTextColorSetter.Value = ThemeBinding(new AppThemeBindingExtension
        {
            Light = "Black",
            Dark = "White",
            Default = "Black"
        }, carLabelTextColorSetter, Label.TextColorProperty);
        carLabelStyle.Setters.Add(carLabelTextColorSetter);
        carLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        contentStackLayout.Resources.Add("CarLabel", carLabelStyle);

        var trailerBorder = new Border { Style = (Style)FindResource("InputBorder", contentStackLayout, this) };
        var trailerTypeGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(30)))
        };
        var trailerTap = new TapGestureRecognizer();
        trailerTap.Tapped += TapGestureRecognizer_Tapped_1;
        trailerTypeGrid.GestureRecognizers.Add(trailerTap);

        var trailerLabel = new Label { Style = (Style)FindResource("CarLabel", contentStackLayout, this) };
        trailerLabel.SetBinding(Label.TextProperty, new Binding("TrailerName") { TargetNullValue = SharedAppResource.RoadTrain });
        var trailerTrigger = new Trigger(typeof(Label)) { Property = Label.TextProperty, Value = SharedAppResource.RoadTrain };
        trailerTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.Gray });
        trailerLabel.Triggers.Add(trailerTrigger);
        trailerTypeGrid.Children.Add(trailerLabel);

        var trailerImage = new Image { Style = (Style)FindResource("DropDownArrowBase", contentStackLayout, this) };
        Grid.SetColumn(trailerImage, 1);
        trailerTypeGrid.Children.Add(trailerImage);
        trailerBorder.Content = trailerTypeGrid;
        contentStackLayout.Children.Add(trailerBorder);

        var vehicleBorder = new Border { Style = (Style)FindResource("InputBorder", contentStackLayout, this) };
        var vehicleTypeGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(30)))
        };
        var vehicleTap = new TapGestureRecognizer();
        vehicleTap.Tapped += TapGestureRecognizer_Tapped;
        vehicleTypeGrid.GestureRecognizers.Add(vehicleTap);

        var vehicleNameLabel = new Label { Style = (Style)FindResource("CarLabel", contentStackLayout, this) };
        vehicleNameLabel.SetBinding(Label.TextProperty, new Binding("SelectedVehicle") { TargetNullValue = SharedAppResource.SelectCar });
        var vehicleTrigger = new Trigger(typeof(Label)) { Property = Label.TextProperty, Value = SharedAppResource.SelectCar };
        vehicleTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.Gray });
        vehicleNameLabel.Triggers.Add(vehicleTrigger);
        vehicleTypeGrid.Children.Add(vehicleNameLabel);

        var vehicleImage = new Image { Style = (Style)FindResource("DropDownArrowBase", contentStackLayout, this) };
        Grid.SetColumn(vehicleImage, 1);
        vehicleTypeGrid.Children.Add(vehicleImage);
        vehicleBorder.Content = vehicleTypeGrid;
        contentStackLayout.Children.Add(vehicleBorder);

        var quantityBorder = new Border { Style = (Style)FindResource("InputBorder", contentStackLayout, this) };
        var quantityLabelGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(30)))
        };
        var quantityTap = new TapGestureRecognizer();
        quantityTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenCountPopupCommand"));
        quantityLabelGrid.GestureRecognizers.Add(quantityTap);

        var quantityText = new Label { Style = (Style)FindResource("CarLabel", contentStackLayout, this) };
        quantityText.SetBinding(Label.TextProperty, new Binding("SelectedCarCount") { TargetNullValue = SharedAppResource.Quantity });
        var quantityTrigger = new Trigger(typeof(Label)) { Property = Label.TextProperty, Value = SharedAppResource.Quantity };
        quantityTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.Gray });
        quantityText.Triggers.Add(quantityTrigger);
        quantityLabelGrid.Children.Add(quantityText);

        var quantityDropArrow = new Image { Style = (Style)FindResource("DropDownArrowBase", contentStackLayout, this) };
        Grid.SetColumn(quantityDropArrow, 1);
        quantityLabelGrid.Children.Add(quantityDropArrow);
        quantityBorder.Content = quantityLabelGrid;
        contentStackLayout.Children.Add(quantityBorder);

        var addCarButton = new Button { Margin = new Thickness(0) };
        addCarButton.SetBinding(Button.CommandProperty, new Binding("AddNewCarCommand"));
        addCarButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsCanAddCar"));
        addCarButton.Text = SharedAppResource.AddCarButton;
        addCarButton.BorderColor = (Color)FindResource("mainColor", contentStackLayout, this);
        addCarButton.BorderWidth = 1;
        addCarButton.TextColor = (Color)FindResource("mainColor", contentStackLayout, this);
        addCarButton.BackgroundColor = Colors.Transparent;
        var disabledTrigger = new Trigger(typeof(Button)) { Property = VisualElement.IsEnabledProperty, Value = false };
        disabledTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        disabledTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromArgb("#E39390") });
        disabledTrigger.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Color.FromArgb("#E39390") });
        addCarButton.Triggers.Add(disabledTrigger);
        contentStackLayout.Children.Add(addCarButton);

        var addedCarLabel = new Label
        {
            FontFamily = "InterMedium",
            HorizontalOptions = LayoutOptions.StartAndExpand,
            HorizontalTextAlignment = TextAlignment.Start
        };
        addedCarLabel.Style = (Style)FindResource("commonLabel", contentStackLayout, this);
        addedCarLabel.Text = SharedAppResource.AddedCars;
        addedCarLabel.SetBinding(Label.TextColorProperty, ThemeBinding(new AppThemeBindingExtension
        {
            Light = FindResource("minorColor", contentStackLayout, this),
            Dark = "#60ffffff",
            Default = FindResource("minorColor", contentStackLayout, this)
        }, addedCarLabel, Label.TextColorProperty));
        addedCarLabel.TextTransform = TextTransform.Uppercase;
        contentStackLayout.Children.Add(addedCarLabel);
        grid.Children.Add(contentStackLayout);

        var cars = new VerticalStackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
        Grid.SetRow(cars, 1);
        cars.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Vehicles"));
        var carTemplate = new DataTemplate();
        var carTemplateLoader = new ce
        {
            root = this,
            parentValues = new object[] { carTemplate, cars, grid, scrollLoad, this }
        };
        carTemplate.LoadTemplate = carTemplateLoader.LoadDataTemplate;
        BindableLayout.SetItemTemplate(cars, carTemplate);
        grid.Children.Add(cars);

        var continueButton = new Button { Margin = new Thickness(0, 10, 0, 30) };
        Grid.SetRow(continueButton, 2);
        continueButton.SetBinding(Button.CommandProperty, new Binding("CreateLoadingCommand"));
        continueButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanLoad"));
        continueButton.Text = AppResource.Continue;
        grid.Children.Add(continueButton);

        scrollLoad.Content = grid;
        Content = scrollLoad;
    }
}
