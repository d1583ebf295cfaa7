/*
 * Builds, in code, a form for editing the maximum loaded dimensions and axle loads, choosing
 * vehicles with quantities, and listing the vehicles already added, all bound to the injected view
 * model. InitializeComponent creates every control and binding. Page handlers open the info popup,
 * keep the entry caret at the end, open the vehicle picker and delete list rows. Most other
 * actions go through view-model commands that are bound by name. VehicleTemplateLoader builds each
 * list row and holds the page, so the row buttons can reach the page's commands and its delete
 * handler.
 */
using CommunityToolkit.Maui.Views;
using Mopups.Services;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.ViewModels.ElemantViewModels;
using Vehicle = SharedMauiLibrary.ViewModels.ElemantViewModels.Vehicle;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using SelvoTia.Resources;
using SharedMauiLibrary.Converters;
using SharedMauiLibrary.Resources.Localization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoTia.Pages;

[XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class ModifyPage : ContentPage
{
    /// <summary>
    /// This is the same object as BindingContext, kept typed so the handlers can read and change
    /// Vehicles directly.
    /// </summary>
    private readonly ModifyPageViewModel _vm;
    public ModifyPage(ModifyPageViewModel viewModel)
	{
		InitializeComponent();
		// Bindings created in InitializeComponent have no source until this assignment. The next
		// line needs Application.Current.MainPage to be a MainPage, because the result of the
		// as-cast is dereferenced directly.
		BindingContext = _vm = viewModel;
        (Application.Current.MainPage as MainPage).IsHide = true;
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        await MopupService.Instance.PushAsync(new DimentionInfoPage());
    }


    /// <summary>
    /// Moves the caret to the end after every text change, including changes written by the two-way
    /// binding. Null text puts the caret at 0.
    /// </summary>
    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        (sender as Entry).CursorPosition = (sender as Entry).Text?.Length ?? 0;
    }

    private async void Vehicle_Tapped(object sender, TappedEventArgs e)
    {
        // The network check comes first, so with no connection only the alert is shown and the
        // picker never opens.
        if(Connectivity.NetworkAccess == NetworkAccess.None){
            await DisplayAlert(
                            SharedAppResource.Warning,
                            SharedAppResource.NoInternet,
                            SharedAppResource.Ok);
            return;
        }

        // Limits the number of distinct entries in Vehicles, not the total quantity. Once the list
        // holds MAX_MODEL_COUNT items, the warning is shown instead of the picker.
        if (_vm.Vehicles.Count < ComplexAddPageViewModel.MAX_MODEL_COUNT)
            await Navigation.PushAsync(new SelectModificationPage());
        else
        {
            await DisplayAlert(
            SharedAppResource.Warning,
            SharedAppResource.MaxDifferentCarWarning,
            SharedAppResource.Ok);
        }

    }

    private void SwipeItem_Clicked(object sender, EventArgs e)
    {
        // The row template binds CommandParameter to the row's item, so this is the vehicle in the
        // swiped row. Removing it from Vehicles updates the bound list.
        Vehicle vehicle = ((sender as SwipeItem).CommandParameter as Vehicle);
        _vm.Vehicles.Remove(vehicle);
    }

    private static object FindAppResource( string key )
    {
        // Uses the indexer, so a missing key throws instead of returning null, unlike
        // VehicleTemplateLoader.FindResource.
        return Application.Current.Resources[key];
    }

    /// <summary>
    /// Adds the converters to Resources before any control is created. Weight entries use the
    /// converter with Coefficient 1000, while dimension entries use the default converter. Each
    /// entry combines a two-way binding, a mask passed both as the converter parameter and to
    /// MaskedBehavior, and the caret handler.
    /// </summary>
    private void InitializeComponent()
    {
        Title = SharedAppResource.ChangeParameters;
        NavigationPage.SetBackButtonTitle( this, "" );
        this.SetAppThemeColor( BackgroundColorProperty, Colors.White, (Color)FindAppResource( "dark1" ) );

        var weigthConverter = new DimentionValueConverter { Coefficient = 1000 };
        var dimentionsConverter = new DimentionValueConverter();
        Resources.Add( "WeigthConverter", weigthConverter );
        Resources.Add( "DimentionsConverter", dimentionsConverter );
        Resources.Add( "InvertedBoolConverter", new InvertedBoolConverter() );

        var content = new VerticalStackLayout();

        // Габариты и нагрузки
        var dimensionsSection = new Grid
        {
            Margin = new Thickness( 0, 0 ),
            Padding = new Thickness( 16, 3 ),
            RowDefinitions =
            {
                new RowDefinition( GridLength.Auto ),
                new RowDefinition( GridLength.Star ),
                new RowDefinition( GridLength.Star )
            }
        };

        var imageStyle = new Style( typeof( Image ) )
        {
            Setters =
            {
                new Setter { Property = VisualElement.ScaleProperty, Value = 1.2 }
            }
        };
        dimensionsSection.Resources.Add( "image", imageStyle );
        dimensionsSection.Resources.Add( "dimIcon", new Style( typeof( Label ) )
        {
            Setters =
            {
                new Setter { Property = Label.FontSizeProperty, Value = 20d },
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb( "#EA0029" ) },
                new Setter { Property = Label.FontFamilyProperty, Value = "Display" }
            }
        } );
        dimensionsSection.Resources.Add( "dimLabel", new Style( typeof( Label ) )
        {
            BasedOn = (Style)FindAppResource( "commonLabel" ),
            Setters =
            {
                new Setter { Property = Label.FontSizeProperty, Value = 13d },
                new Setter { Property = Label.TextColorProperty, Value = Colors.White },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center }
            }
        } );

        var header = new HorizontalStackLayout();
        var headerLabel = new Label
        {
            FontSize = 15,
            Style = (Style)FindAppResource( "secondMainLabel" ),
            Text = SharedAppResource.OverallDimensions,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        header.Children.Add( headerLabel );

        var infoButton = new ImageButton();
        infoButton.Clicked += ImageButton_Clicked;
        infoButton.SetAppTheme<ImageSource>( ImageButton.SourceProperty, "info_dim", "info_dim_dark" );
        header.Children.Add( infoButton );
        dimensionsSection.Children.Add( header );

        var valuesGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition( GridLength.Star ),
                new ColumnDefinition( GridLength.Star )
            },
            ColumnSpacing = 5,
            HeightRequest = 50,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow( valuesGrid, 1 );

        valuesGrid.Resources.Add( new Style( typeof( Entry ) )
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness( 0 ) },
                new Setter { Property = Entry.KeyboardProperty, Value = Keyboard.Numeric },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = Entry.PlaceholderProperty, Value = "0.00" },
                new Setter { Property = Entry.FontSizeProperty, Value = 12d },
                new Setter { Property = View.MarginProperty, Value = new Thickness( 2, 0 ) },
                new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Center }
            }
        } );
        valuesGrid.Resources.Add( new Style( typeof( Border ) )
        {
            Setters =
            {
                new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
                new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
                new Setter { Property = Border.PaddingProperty, Value = new Thickness( 5, 0 ) },
                new Setter { Property = Border.StrokeProperty, Value = FindAppResource( "backgroundColor" ) }
            }
        } );
        valuesGrid.Resources.Add( new Style( typeof( Label ) )
        {
            Setters =
            {
                new Setter { Property = Label.TextProperty, Value = "/" },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = View.MarginProperty, Value = new Thickness( 0, 0, 0, 5 ) }
            }
        } );

        var borderDarkColor = (Color)FindAppResource( "darkLigth" );

        Entry CreateValueEntry( string path, IValueConverter converter, string mask, int column )
        {
            var entry = new Entry();
            Grid.SetColumn( entry, column );
            entry.SetAppThemeColor( Entry.TextColorProperty, Colors.Black, Colors.White );
            entry.SetBinding( Entry.TextProperty, new Binding( path, BindingMode.TwoWay, converter, mask ) );
            entry.TextChanged += Entry_TextChanged;
            entry.Behaviors.Add( new MaskedBehavior { Mask = mask } );
            return entry;
        }

        Label CreateSeparator( int column )
        {
            var separator = new Label();
            Grid.SetColumn( separator, column );
            separator.SetAppThemeColor( Label.TextColorProperty, Colors.Black, Colors.White );
            return separator;
        }

        Grid CreateValuesRow()
        {
            return new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition( new GridLength( 5, GridUnitType.Star ) ),
                    new ColumnDefinition( GridLength.Auto ),
                    new ColumnDefinition( new GridLength( 4, GridUnitType.Star ) ),
                    new ColumnDefinition( GridLength.Auto ),
                    new ColumnDefinition( new GridLength( 4, GridUnitType.Star ) )
                },
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        Border CreateValuesBorder( View rowContent )
        {
            var border = new Border();
            Grid.SetColumn( border, 1 );
            border.SetAppThemeColor( VisualElement.BackgroundColorProperty, Colors.White, borderDarkColor );
            border.Content = rowContent;
            return border;
        }

        // Длина / высота / свес
        var dimensionsColumn = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition( GridLength.Auto ),
                new ColumnDefinition( GridLength.Star )
            },
            ColumnSpacing = 5
        };
        dimensionsColumn.Children.Add( new Image { Source = "all_dim", Style = imageStyle } );

        var dimensionsRow = CreateValuesRow();
        dimensionsRow.Padding = new Thickness( 0 );
        var lengthEntry = CreateValueEntry( "Info.MaxLoadedLength", dimentionsConverter, "XX.XX", 0 );
        lengthEntry.Placeholder = "00.00";
        dimensionsRow.Children.Add( lengthEntry );
        dimensionsRow.Children.Add( CreateSeparator( 1 ) );
        dimensionsRow.Children.Add( CreateValueEntry( "Info.MaxLoadedHeight", dimentionsConverter, "X.XX", 2 ) );
        dimensionsRow.Children.Add( CreateSeparator( 3 ) );
        dimensionsRow.Children.Add( CreateValueEntry( "Info.MaxOverhang", dimentionsConverter, "X.XX", 4 ) );
        dimensionsColumn.Children.Add( CreateValuesBorder( dimensionsRow ) );
        valuesGrid.Children.Add( dimensionsColumn );

        // Нагрузки на оси
        var weightsColumn = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition( GridLength.Auto ),
                new ColumnDefinition( GridLength.Star )
            },
            ColumnSpacing = 5
        };
        Grid.SetColumn( weightsColumn, 1 );
        weightsColumn.Children.Add( new Image { Source = "weigth", Style = imageStyle } );

        var weightsRow = CreateValuesRow();
        weightsRow.Children.Add( CreateValueEntry( "Info.MaxTruckFrontAxleLoad", weigthConverter, "XX.X", 0 ) );
        weightsRow.Children.Add( CreateSeparator( 1 ) );
        weightsRow.Children.Add( CreateValueEntry( "Info.MaxTruckRearAxleLoad", weigthConverter, "XX.X", 2 ) );
        weightsRow.Children.Add( CreateSeparator( 3 ) );
        weightsRow.Children.Add( CreateValueEntry( "Info.MaxTrailerAxleLoad", weigthConverter, "XX.X", 4 ) );
        var weightsBorder = CreateValuesBorder( weightsRow );
        weightsBorder.Padding = new Thickness( 2 );
        weightsColumn.Children.Add( weightsBorder );
        valuesGrid.Children.Add( weightsColumn );

        dimensionsSection.Children.Add( valuesGrid );
        content.Children.Add( dimensionsSection );

        // Выбор и список ТС
        var vehiclesSection = new Grid
        {
            Margin = new Thickness( 16, 20, 16, 0 ),
            RowDefinitions =
            {
                new RowDefinition( GridLength.Auto ),
                new RowDefinition( GridLength.Star ),
                new RowDefinition( GridLength.Auto )
            }
        };

        var selectionLayout = new VerticalStackLayout { Spacing = 20 };
        var inputBorderStyle = new Style( typeof( Border ) )
        {
            Setters =
            {
                new Setter { Property = Border.StrokeProperty, Value = new SolidColorBrush( Color.FromArgb( "#D6D6D6" ) ) },
                new Setter { Property = Border.StrokeThicknessProperty, Value = 1.5 },
                new Setter { Property = VisualElement.HeightRequestProperty, Value = 55d }
            }
        };
        selectionLayout.Resources.Add( "InputBorder", inputBorderStyle );
        var carLabelStyle = new Style( typeof( Label ) )
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = "InterRegular" },
                new Setter { Property = Label.FontSizeProperty, Value = 16d },
                new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb( "#000000" ) },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
            }
        };
        selectionLayout.Resources.Add( "CarLabel", carLabelStyle );

        var vehicleBorder = new Border { Style = inputBorderStyle };
        var vehicleGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition( GridLength.Star ),
                new ColumnDefinition( new GridLength( 30 ) )
            }
        };
        var vehicleTap = new TapGestureRecognizer();
        vehicleTap.Tapped += Vehicle_Tapped;
        vehicleGrid.GestureRecognizers.Add( vehicleTap );
        var vehicleLabel = new Label { Style = carLabelStyle };
        vehicleLabel.SetBinding( Label.TextProperty, new Binding( "SelectedVehicle" ) { TargetNullValue = SharedAppResource.SelectCar } );
        vehicleLabel.Triggers.Add( new Trigger( typeof( Label ) )
        {
            Property = Label.TextProperty,
            Value = SharedAppResource.SelectCar,
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = Colors.Gray }
            }
        } );
        vehicleGrid.Children.Add( vehicleLabel );
        var vehicleArrow = new ImageButton { Source = "down_arrow" };
        Grid.SetColumn( vehicleArrow, 1 );
        vehicleGrid.Children.Add( vehicleArrow );
        vehicleBorder.Content = vehicleGrid;
        selectionLayout.Children.Add( vehicleBorder );

        var countBorder = new Border { Style = inputBorderStyle };
        var countGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition( GridLength.Star ),
                new ColumnDefinition( new GridLength( 30 ) )
            }
        };
        var countTap = new TapGestureRecognizer();
        countTap.SetBinding( TapGestureRecognizer.CommandProperty, new Binding( "OpenCountPopupCommand" ) );
        countGrid.GestureRecognizers.Add( countTap );
        var countLabel = new Label { Style = carLabelStyle };
        countLabel.SetBinding( Label.TextProperty, new Binding( "SelectedCarCount" ) { TargetNullValue = SharedAppResource.Quantity } );
        countLabel.Triggers.Add( new Trigger( typeof( Label ) )
        {
            Property = Label.TextProperty,
            Value = SharedAppResource.Quantity,
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = Colors.Gray }
            }
        } );
        countGrid.Children.Add( countLabel );
        var countArrow = new ImageButton { Source = "down_arrow" };
        Grid.SetColumn( countArrow, 1 );
        countGrid.Children.Add( countArrow );
        countBorder.Content = countGrid;
        selectionLayout.Children.Add( countBorder );

        var addCarButton = new Button { Margin = new Thickness( 0 ) };
        addCarButton.SetBinding( Button.CommandProperty, new Binding( "AddNewCarCommand" ) );
        addCarButton.SetBinding( IsEnabledProperty, new Binding( "IsCanAddCar" ) );
        addCarButton.Text = SharedAppResource.AddCarButton;
        selectionLayout.Children.Add( addCarButton );

        var addedCarsLabel = new Label
        {
            FontFamily = "InterMedium",
            HorizontalOptions = LayoutOptions.StartAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            Style = (Style)FindAppResource( "commonLabel" ),
            Text = SharedAppResource.AddedCars
        };
        addedCarsLabel.SetAppThemeColor( Label.TextColorProperty, (Color)FindAppResource( "minorColor" ), Color.FromArgb( "#60ffffff" ) );
        addedCarsLabel.TextTransform = TextTransform.Uppercase;
        selectionLayout.Children.Add( addedCarsLabel );
        vehiclesSection.Children.Add( selectionLayout );

        var vehiclesLayout = new VerticalStackLayout();
        Grid.SetRow( vehiclesLayout, 1 );
        vehiclesLayout.SetBinding( BindableLayout.ItemsSourceProperty, new Binding( "Vehicles" ) );
        vehiclesLayout.VerticalOptions = LayoutOptions.FillAndExpand;
        vehiclesLayout.Margin = new Thickness( 0, 10 );
        var vehicleTemplate = new VehicleTemplateLoader { root = this };
        BindableLayout.SetItemTemplate( vehiclesLayout, new DataTemplate( vehicleTemplate.LoadDataTemplate ) );
        vehiclesSection.Children.Add( vehiclesLayout );

        var continueButton = new Button { Margin = new Thickness( 0, 10, 0, 30 ) };
        Grid.SetRow( continueButton, 2 );
        continueButton.SetBinding( Button.CommandProperty, new Binding( "CreateLoadingCommand" ) );
        continueButton.SetBinding( IsEnabledProperty, new Binding( "CanLoad" ) );
        continueButton.Text = AppResource.Continue;
        vehiclesSection.Children.Add( continueButton );

        content.Children.Add( vehiclesSection );

        Content = content;
    }


    private sealed partial class VehicleTemplateLoader {

        /// <summary>
        /// Must be set before the template runs, because LoadDataTemplate dereferences it for the
        /// delete handler, the command bindings and the resource lookup.
        /// </summary>
        internal ModifyPage root;

        /// <summary>
        /// Runs once for each item in Vehicles and returns a swipeable row whose BindingContext is
        /// that vehicle, so every "." binding passes the vehicle itself.
        /// </summary>
        internal object LoadDataTemplate() {
            var swipeView = new SwipeView();
            var nameScope = new NameScope();
            // Gives each row its own name scope, so every row can register "count" without
            // clashing with the others.
            NameScope.SetNameScope(swipeView, nameScope);

            var countLabel = new Label();
            ((INameScope)nameScope).RegisterName("count", countLabel);
            if (countLabel.StyleId == null) {
                countLabel.StyleId = "count";
            }

            var deleteItem = new SwipeItem();
            deleteItem.Clicked += root.SwipeItem_Clicked;
            deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            deleteItem.BackgroundColor = (Color)FindResource("mainColor");
            deleteItem.IconImageSource = ImageSource.FromFile("delete_button");
            deleteItem.Text = "Delete";

            var swipeItems = new SwipeItems();
            swipeItems.Add(deleteItem);
            swipeView.RightItems = swipeItems;

            var border = new Border {
                Margin = new Thickness(0, 2),
                Padding = new Thickness(0),
                HeightRequest = 55,
            };
            border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, (Color)FindResource("darkLigth"));

            var rowGrid = new Grid {
                Margin = new Thickness(15, 0),
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)),
                VerticalOptions = LayoutOptions.Center,
            };

            var nameLabel = new Label {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLines = 2,
                Style = (Style)FindResource("secondMainLabel"),
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));
            rowGrid.Children.Add(nameLabel);

            var counterGrid = new Grid {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(40)),
                    new ColumnDefinition(GridLength.Star)),
            };
            Grid.SetColumn(counterGrid, 1);

            var decrementButton = new ImageButton();
            Grid.SetColumn(decrementButton, 0);
            // The row's BindingContext is the vehicle, so the command is read from the
            // BindingContext of the page. The parameter tells the command
            // which vehicle to change.
            decrementButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DecrementCountCommand", source: root));
            decrementButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            decrementButton.Source = ImageSource.FromFile("step_down");
            counterGrid.Children.Add(decrementButton);

            Grid.SetColumn(countLabel, 1);
            countLabel.HorizontalTextAlignment = TextAlignment.Center;
            countLabel.Style = (Style)FindResource("secondMainLabel");
            // Shows the vehicle's own Count. The step buttons change it through page commands
            // rather than handlers in this class.
            countLabel.SetBinding(Label.TextProperty, new Binding("Count"));
            countLabel.VerticalTextAlignment = TextAlignment.Center;
            counterGrid.Children.Add(countLabel);

            var incrementButton = new ImageButton();
            Grid.SetColumn(incrementButton, 2);
            incrementButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.IncrementCountCommand", source: root));
            incrementButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            incrementButton.Source = ImageSource.FromFile("step_up");
            counterGrid.Children.Add(incrementButton);

            rowGrid.Children.Add(counterGrid);
            border.Content = rowGrid;
            swipeView.Content = border;
            return swipeView;
        }

        private object FindResource(string key) {
            // Checks the page's dictionary before the application's. When neither has the key it
            // returns null, so the casts at the call sites receive null.
            if (root.Resources != null && root.Resources.TryGetValue(key, out var pageValue)) {
                return pageValue;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue)) {
                return appValue;
            }
            return null;
        }
    }
}
