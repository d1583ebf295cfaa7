/*
 * Draws a heart that switches between filled and outlined on tap, and exposes that state and a
 * command as bindable properties. The constructor parses the path data into the icon, installs a
 * tap recognizer and paints the initial state. Each tap flips IsActive, whose change notification
 * repaints through SetView, and then the command runs. Both properties default to two-way binding,
 * so a tap also writes IsActive back to a bound source.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Path = Microsoft.Maui.Controls.Shapes.Path;

namespace SelvoTia.VisualEvements
{
    internal class AddFavoriteIxlarenIcon : ContentView
    {
        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// SVG-style path commands, parsed once in the constructor. With Aspect set to Uniform, the
        /// shape scales to the view and keeps its proportions.
        /// </summary>
        string _heartPathData = "M19.1278 3.47799C19.6992 4.36444 19.996 5.42497 20 6.48341C20 7.09553 19.904 7.71188 19.7055 8.28922C19.4869 8.92388 19.1621 9.50122 18.7411 10.0192C18.5105 10.3017 18.2478 10.5535 17.9932 10.8135L12.1545 16.7753L11.3625 17.584C11.2683 17.6802 11.174 17.7764 11.0557 17.8481C10.6226 18.1122 10.0712 18.0201 9.71836 17.6638C9.5239 17.4673 9.3314 17.2687 9.13691 17.0701L3.17982 10.9875C2.69861 10.4962 2.20533 10.0212 1.83643 9.43154C1.25297 8.50002 0.960235 7.37401 1.00435 6.2705C1.04845 5.15883 1.4174 4.05944 2.08306 3.17295C2.853 2.14929 3.94773 1.40818 5.18887 1.12975C6.43382 0.851336 7.74711 1.02332 8.87796 1.62316C9.36921 1.88316 9.81633 2.2312 10.2073 2.63042L10.4985 2.92778C10.8901 2.528 11.2879 2.13914 11.7612 1.834C13.3112 0.834909 15.2962 0.742778 16.9483 1.531C17.8346 1.95478 18.5905 2.64473 19.1278 3.47799Z";

        public AddFavoriteIxlarenIcon()
        {
            // Assigned before SetView is called, because SetView writes this path's brushes.
            _icon = new Path
            {
                Data = (Geometry)new PathGeometryConverter().ConvertFromInvariantString(_heartPathData),
                StrokeThickness = 2.5,
                Aspect = Stretch.Uniform
            };
            Content = _icon;
            var tap = new TapGestureRecognizer();
            tap.Tapped += Icon_Tapped;
            GestureRecognizers.Add(tap);
            // Needed because the default IsActive of false raises no property change, so nothing
            // else would paint the starting outline.
            SetView();
        }

        /// <summary>
        /// Every change goes to the base, which raises PropertyChanged; only a change to IsActive
        /// repaints the icon.
        /// </summary>
        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsActive))
            {
                SetView();
            }
            else if (propertyName == nameof(ClickCommand))
            {
                System.Console.WriteLine();

            }
        }
        private void Icon_Tapped(object? sender, TappedEventArgs e)
        {
            // Toggled before the command runs, so the command, which receives this icon as its
            // parameter, already sees the new state.
            IsActive = !IsActive;
            ClickCommand?.Execute(this);
        }

        Path _icon;
        private void SetView()
        {
            // Active uses one dark colour for both fill and stroke. Inactive shows only a light
            // grey outline over a transparent fill.
            if (IsActive)
            {
                _icon.Fill = new SolidColorBrush(Color.FromArgb("#0C205C"));
                _icon.Stroke = new SolidColorBrush(Color.FromArgb("#0C205C"));
            }
            else
            {
                _icon.Fill = new SolidColorBrush(Colors.Transparent);
                _icon.Stroke = new SolidColorBrush(Color.FromArgb("#D6D6D6"));
            }
        }
        public static readonly BindableProperty ClickCommandProperty =
       BindableProperty.Create("ClickCommand", typeof(ICommand), typeof(AddFavoriteIxlarenIcon), null, BindingMode.TwoWay);
        public static readonly BindableProperty IsActiveProperty =
       BindableProperty.Create("IsActive", typeof(bool), typeof(AddFavoriteIxlarenIcon), false, BindingMode.TwoWay);
    }
}
