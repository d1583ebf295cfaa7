using SelvoTia.Repository;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using SharedMauiLibrary.BasePages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SelvoTia.Pages
{
    public partial class ComplexAddCarPage : BaseComplexAddCarPage
    {
        private DataTemplate CreateVehicleTemplate()
        {
            // The factory runs once per realized row, so every row gets its own swipe item,
            // handler subscription and views.
            return new DataTemplate(() =>
            {
                var deleteItem = new SwipeItem
                {
                    BackgroundColor = (Color)FindStaticResource("mainColor"),
                    IconImageSource = ImageSource.FromFile("delete_button"),
                    Text = "Delete"
                };
                deleteItem.Clicked += SwipeItem_Clicked;
                // "." hands the row's own item to the click handler, so the handler knows which
                // vehicle to delete.
                deleteItem.SetBinding(MenuItem.CommandParameterProperty, ".");

                var swipeItems = new SwipeItems { deleteItem };

                var border = new Border
                {
                    Margin = new Thickness(0, 2),
                    Padding = new Thickness(0),
                    HeightRequest = 55
                };
                // White in light theme, the resource colour in dark theme; switches with the app
                // theme without rebuilding the row.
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

                var counterGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(new GridLength(40)),
                        new ColumnDefinition(GridLength.Star)
                    }
                };
                // The counter sits in the Auto column, so the name column takes the remaining
                // width and wraps to at most two lines.
                Grid.SetColumn(counterGrid, 1);

                var decrementButton = new ImageButton
                {
                    Source = ImageSource.FromFile("step_down")
                };
                Grid.SetColumn(decrementButton, 0);
                // The row's BindingContext is the Vehicle, so the command is looked up on the
                // page's BindingContext via source: this, while the parameter "." passes the row's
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

        private object FindStaticResource(string key)
        {
            // Page-level resources win; only when the key is absent here does the lookup fall back
            // to the application dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // The application indexer throws for an unknown key rather than returning null, and a
            // null result would fail the casts at the call sites.
            return Application.Current?.Resources[key];
        }
    }
}
