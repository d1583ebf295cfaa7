/*
 * Builds, in code, a page for assembling a loading from several vehicle models, with tappable
 * trailer, model and quantity rows, an add button, a list of added vehicles, and a continue
 * button. Most bindings resolve against the page's binding context, which supplies properties such
 * as Vehicles, SelectedVehicle, AddNewCarCommand and CreateLoadingCommand. Resources are looked up
 * in page or element dictionaries first and then in the application's. The model-picking tap and
 * the swipe-delete act on _vm.Vehicles directly, not through commands.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using SelvoTia.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Graphics;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.BasePages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SelvoTia.Pages;

public partial class ComplexAddCarPage : BaseComplexAddCarPage
{
    /// <summary>
    /// The loading info goes to the base constructor before the visual tree is built.
    /// </summary>
    public ComplexAddCarPage(NewLoadingDto info) : base(info)
    {
        InitializeComponent();
    }

    /// <summary>
    /// The local FindResource searches the given elements in order, then falls back to the
    /// application resources, so the InputBorder and CarLabel styles must be added to
    /// contentStackLayout before any border or label looks them up. ThemeBinding hands the
    /// extension a service provider naming the target and property, so it can return a BindingBase.
    /// When a bound value is null, each label shows its fallback text, and its trigger turns that
    /// exact text gray as a placeholder.
    /// </summary>
    private void InitializeComponent()
    {
        INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("this", this);
        if (StyleId == null)
            StyleId = "this";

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
        trailerTap.Tapped += Trailer_Tapped;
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
        vehicleTap.Tapped += Vehicle_Tapped;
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
        BindableLayout.SetItemTemplate(cars, CreateVehicleTemplate());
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

    /// <summary>
    /// Each item in Vehicles gets one SwipeView whose binding context is that Vehicle, so plain
    /// paths such as Count bind to the item.
    /// </summary>
    private DataTemplate CreateVehicleTemplate()
    {
        return new DataTemplate(() =>
        {
            var deleteItem = new SwipeItem
            {
                BackgroundColor = (Color)FindStaticResource("mainColor"),
                IconImageSource = ImageSource.FromFile("delete_button"),
                Text = "Delete"
            };
            deleteItem.Clicked += SwipeItem_Clicked;
            // "." passes the row's own Vehicle as the parameter that SwipeItem_Clicked casts and
            // removes.
            deleteItem.SetBinding(MenuItem.CommandParameterProperty, ".");

            var swipeItems = new SwipeItems { deleteItem };

            var border = new Border
            {
                Margin = new Thickness(0, 2),
                Padding = new Thickness(0),
                HeightRequest = 55
            };
            // White in the light theme, the darkLigth resource in the dark theme.
            border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, (Color)FindStaticResource("darkLigth"));

            var rowGrid = new Grid
            {
                Margin = new Thickness(15, 0),
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLines = 2,
                Style = (Style)FindStaticResource("secondMainLabel")
            };
            nameLabel.SetBinding(Label.TextProperty, nameof(Vehicle.DisplayName));
            nameLabel.SetAppThemeColor(Label.TextColorProperty, Colors.Black, Colors.White);
            rowGrid.Children.Add(nameLabel);

            // Star, 40 and Star columns hold the decrement button, the count and the increment
            // button, with the count column fixed.
            var counterGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(40)),
                    new ColumnDefinition(GridLength.Star)
                }
            };
            Grid.SetColumn(counterGrid, 1);

            var decrementButton = new ImageButton
            {
                Source = ImageSource.FromFile("step_down")
            };
            Grid.SetColumn(decrementButton, 0);
            // With source: this, the path reaches the page's BindingContext, because the row's own
            // context is the Vehicle and has no such command; the parameter "." sends that
            // Vehicle.
            decrementButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DecrementCountCommand", source: this));
            decrementButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            counterGrid.Children.Add(decrementButton);

            var count = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindStaticResource("secondMainLabel")
            };
            Grid.SetColumn(count, 1);
            count.SetBinding(Label.TextProperty, nameof(Vehicle.Count));
            counterGrid.Children.Add(count);

            var incrementButton = new ImageButton
            {
                Source = ImageSource.FromFile("step_up")
            };
            Grid.SetColumn(incrementButton, 2);
            // Same page-level lookup as the decrement button, so both buttons act on the row's
            // Vehicle through the page's commands.
            incrementButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.IncrementCountCommand", source: this));
            incrementButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            counterGrid.Children.Add(incrementButton);

            rowGrid.Children.Add(counterGrid);
            border.Content = rowGrid;

            return new SwipeView
            {
                RightItems = swipeItems,
                Content = border
            };
        });
    }

    /// <summary>
    /// Checks the page's own resources first, then the application's; if there is no current
    /// application it returns null.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;

        return Application.Current?.Resources[key];
    }

    private async void Vehicle_Tapped(object sender, TappedEventArgs e)
    {
        // A new model can only be picked while the list holds fewer than MAX_MODEL_COUNT models;
        // at the limit the warning shows instead.
        if (_vm.Vehicles.Count < ComplexAddPageViewModel.MAX_MODEL_COUNT)
            await Navigation.PushAsync(new SelectModificationPage());
        else
            await DisplayAlert(SharedAppResource.Warning, SharedAppResource.MaxDifferentCarWarning, SharedAppResource.Ok);
    }

    private async void Trailer_Tapped(object sender, TappedEventArgs e)
    {
        // The view model reloads the driver's trailer when SelectTrailerPage reports the change.
        await Navigation.PushAsync(new SelectTrailerPage());
    }

    private void SwipeItem_Clicked(object sender, EventArgs e)
    {
        // The swipe item's CommandParameter carries the row's Vehicle.
        _vm.Vehicles.Remove((sender as SwipeItem).CommandParameter as Vehicle);
    }
}
