/*
 * A NavigationPage subclass that adds nothing; it only passes the root page to the base.
 */
using SelvoTia.Pages;
using Microsoft.Maui.Controls;
using static Microsoft.Maui.Controls.NavigationPage;

namespace SelvoTia.VisualEvements
{
    public class HidableNavPage : NavigationPage
    {
        public HidableNavPage(Page root) : base(root)
        {

        }
    }
}
