using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Composition
{
    public partial class LoadingView : ContentView
    {
        /// <summary>
        /// Builds the card in code; bindings take names relative to the BindingContext, so each
        /// bound name must exist on the assigned context.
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
            content.Children.Add(vehiclesLayout);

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

        private static T Resource<T>(string key)
        {
            if (Application.Current != null
                && Application.Current.Resources.TryGetValue(key, out var value)
                && value is T typed)
            {
                return typed;
            }

            // Missing key or wrong type yields default, null for Style or Color.
            return default;
        }
    }
}
