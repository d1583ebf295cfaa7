namespace SelvoTia.Pages;

/// <summary>
/// The loading schemes a calculation gave, with the trailer they are for.
/// </summary>
public partial class ShowShemePage : ContentPage
{
    public ShowShemePage(string[] svgs, string trailerName)
    {
        InitializeComponent();

        trailerLabel.Text = trailerName;
        BindableLayout.SetItemsSource(schemes, svgs);

        ((MainPage)Application.Current.MainPage).IsHide = true;
    }
}
