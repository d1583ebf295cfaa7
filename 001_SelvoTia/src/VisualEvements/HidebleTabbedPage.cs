/*
 * A TabbedPage with a bindable boolean IsHide, which defaults to false and binds two-way. The page
 * only stores the value and changes nothing itself when it flips.
 */
using Microsoft.Maui.Controls;
using System.Timers;

namespace SelvoTia.VisualEvements
{
    internal class HidebleTabbedPage : TabbedPage
    {
        public static readonly BindableProperty IsHideProperty = BindableProperty.CreateAttached(
         "IsHide",
         typeof(bool),
         typeof(HidebleTabbedPage),
         false, BindingMode.TwoWay);



        public bool IsHide
        {
            get => (bool)GetValue(IsHideProperty);
            set => SetValue(IsHideProperty, value);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        public HidebleTabbedPage()
        {
        }




    }
}
