/*
 * Shows a titled list of strings as a Mopups popup, raises ItemSelected with the tapped string,
 * then closes itself; the OK button only closes it.
 */
namespace SelvoTia.Composition.Popups;

public partial class ListPopup
{
    public event Action<string> ItemSelected;

    public string[] Items { get; set; }

    public ListPopup(string title, string[] items,string ok)
    {
        InitializeComponent();

        this.title.Text = title;

        okButton.Text = ok;

        Items = items;

        // Binding to the popup itself lets the XAML reach Items.
        BindingContext = this;
    }

    async void Button_Clicked(object sender, EventArgs e)
    {
        await Mopups.Services.MopupService.Instance.PopAsync(true);
    }

    async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        // The selection is cleared after reading the item, so the row does not stay highlighted.
        string item = e.Item as string;

        (sender as ListView).SelectedItem = null;

        ItemSelected.Invoke(item);

        await Mopups.Services.MopupService.Instance.PopAsync(true);
    }
}
