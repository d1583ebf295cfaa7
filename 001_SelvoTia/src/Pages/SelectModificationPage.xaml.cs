/*
 * Lists modifications from a new view model, reloads them each time the page appears, and on a tap
 * broadcasts the chosen item as a SelectCarMessage before returning to the previous page.
 */
using CommunityToolkit.Mvvm.Messaging;
using SelvoTia.Pages;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;

public partial class SelectModificationPage : ContentPage
{
	private NewModificationsPageViewModel _vm;
	public SelectModificationPage()
	{
		InitializeComponent();
		BindingContext = _vm = new NewModificationsPageViewModel();
		// When the view model raises ScrollToStart, the list jumps to its first item without
		// animation; nothing happens on an empty list.
		_vm.ScrollToStart += () =>
		{
			var firstModification = _vm.Modifications.FirstOrDefault();
			if (firstModification != null)
			{
				modificationsList.ScrollTo(firstModification, ScrollToPosition.Start, false);
			}
		};
	}

	protected override void OnAppearing()
	{
		// Loading is started on a worker task and not awaited, so the page finishes appearing
		// before the modifications arrive.
		Task.Run(async () =>
		{
			await _vm.LoadModifications();
		});
        base.OnAppearing();
	}
    private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
	{
		// The item is read before the selection is cleared, because clearing it first would leave
		// nothing to send.
		var vehicle = (sender as ListView).SelectedItem as ModificationModel;
		(sender as ListView).SelectedItem = null;
		WeakReferenceMessenger.Default.Send(new SelectCarMessage(vehicle));
		await Navigation.PopAsync();
	}

	private async void Button_Clicked(object sender, EventArgs e)
	{
		await Navigation.PushAsync(new RequestModelPage());
	}
}
