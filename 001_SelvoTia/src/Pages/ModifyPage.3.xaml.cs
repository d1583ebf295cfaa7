using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoTia.Pages;

public partial class ModifyPage : ContentPage {

    private sealed partial class VehicleTemplateLoader {

        internal object LoadDataTemplate() {
            var swipeView = new SwipeView();
            var nameScope = new NameScope();
            // Each row gets its own name scope, so the name "count" resolves to this row's label
            // and does not clash with other rows.
            NameScope.SetNameScope(swipeView, nameScope);

            var countLabel = new Label();
            ((INameScope)nameScope).RegisterName("count", countLabel);
            // Set StyleId to the registered name only when nothing has set it already.
            if (countLabel.StyleId == null) {
                countLabel.StyleId = "count";
            }

            var deleteItem = new SwipeItem();
            deleteItem.Clicked += root.SwipeItem_Clicked;
            // The whole row item is passed as the parameter, so the click handler knows which
            // vehicle to delete.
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
            // White in the light theme and the "darkLigth" resource in the dark theme, following
            // app theme changes.
            border.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, (Color)FindResource("darkLigth"));

            // The name takes the remaining width and the counter only as much as it needs.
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

            // The count gets a fixed 40-unit middle column, and the two buttons split the leftover
            // width equally.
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
            // BindingContext of the page element named "this". The parameter tells the command
            // which vehicle to change.
            decrementButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DecrementCountCommand", source: root.FindByName("this")));
            decrementButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            decrementButton.Source = ImageSource.FromFile("step_down");
            counterGrid.Children.Add(decrementButton);

            Grid.SetColumn(countLabel, 1);
            countLabel.HorizontalTextAlignment = TextAlignment.Center;
            countLabel.Style = (Style)FindResource("secondMainLabel");
            countLabel.SetBinding(Label.TextProperty, new Binding("Count"));
            countLabel.VerticalTextAlignment = TextAlignment.Center;
            counterGrid.Children.Add(countLabel);

            var incrementButton = new ImageButton();
            Grid.SetColumn(incrementButton, 2);
            incrementButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.IncrementCountCommand", source: root.FindByName("this")));
            incrementButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            incrementButton.Source = ImageSource.FromFile("step_up");
            counterGrid.Children.Add(incrementButton);

            rowGrid.Children.Add(counterGrid);
            border.Content = rowGrid;
            swipeView.Content = border;
            return swipeView;
        }

        /// <summary>
        /// Page resources take precedence over application resources for the same key. Returns null
        /// when neither holds the key.
        /// </summary>
        private object FindResource(string key) {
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
