/*
 * Hosts a FeedbackPageViewModel; the loading-id variant also swaps the label text, sets IsHide on
 * the main page and pops itself on a ReturnFeedbackMessage.
 */
using CommunityToolkit.Mvvm.Messaging;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels;
namespace SelvoTia.Pages;

public partial class FeedbackPage : ContentPage
{
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        (BindingContext as FeedbackPageViewModel)?.OnAppearing();
        App.UpdateStatusBarColor();
        
        base.OnNavigatedTo(args);
    }
    public FeedbackPage()
	{
        InitializeComponent();

        BindingContext = new FeedbackPageViewModel();
    }

    public FeedbackPage(int loadingId)
    {
        InitializeComponent();

        BindingContext = new FeedbackPageViewModel(loadingId);
        likeAppLabel.Text = SharedAppResource.LikeLoadingLabel;

        ((MainPage)Application.Current.MainPage).IsHide = true;
        NavigationPage.SetTitleView(this, null);

        // The messenger holds the page weakly, so this registration alone does not keep the page
        // alive.
        WeakReferenceMessenger.Default.Register<ReturnFeedbackMessage>(this, async (r, m) =>
        {
            await Navigation.PopAsync();
        });
    }
}
