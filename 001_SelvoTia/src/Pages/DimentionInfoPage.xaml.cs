/*
 * A Mopups popup page with no logic of its own; its content comes from compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;
using Mopups.Pages;

namespace SelvoTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DimentionInfoPage : PopupPage
    {
        public DimentionInfoPage()
        {
            // Builds the page's visual tree from the XAML.
            InitializeComponent();
        }
    }
}
