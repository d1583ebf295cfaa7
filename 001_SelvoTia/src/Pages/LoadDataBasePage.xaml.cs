/*
 * Shows a waiting screen while reference data downloads, then moves on to the next page. The
 * constructor subscribes to messenger messages, checks the IsDbDowland flag and starts the
 * download. Progress messages change the label text, and each DataReceivedMessage re-checks the
 * flag before navigating.
 */
using CommunityToolkit.Mvvm.Messaging;
using SelvoTia.VisualEvements;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SettingsData = SharedMauiLibrary.SettingsData;

namespace SelvoTia.Pages;

public partial class LoadDataBasePage : ContentPage
{
	public LoadDataBasePage()
	{
		InitializeComponent();
		// Subscribing before the download starts means early messages are not missed.
		this.HandleReceivedMessages();
		// If the flag is already set, the page leaves without waiting for any message.
		this.CloseIfDictionariesLoaded();
		
		Extensions.Provider.GetService<IServerService>().DownloadDirectories();
	}

	private void CloseIfDictionariesLoaded()
	{
		if (SettingsData.AppData.IsDbDowland)
		{
			this.Dispatcher.Dispatch(async () =>
			{
				WeakReferenceMessenger.Default.Unregister<DataReceivedMessage>(this);
				SettingsData.AppData.IsDbDowland = true;
				Extensions.Provider.GetService<INavigationService>().NextPage();
			});
		}
	}

	protected override bool OnBackButtonPressed()
	{
		// Returning true consumes the back press, so the page cannot be left early.
		return true;
	}

	private void HandleReceivedMessages()
	{
		WeakReferenceMessenger.Default.Register<InsertingMarksStartMessage>(this, (s, m) =>
		{
			this.Dispatcher.Dispatch(() =>
			{
				this.WaitMessageLabel.Text = SharedAppResource.DownlandMarks;
			});
		});
		WeakReferenceMessenger.Default.Register<InsertingModelsStartMessage>(this, (s, m) =>
		{
			this.Dispatcher.Dispatch(() =>
			{
				this.WaitMessageLabel.Text = SharedAppResource.DownlandModels;
			});
		});
		WeakReferenceMessenger.Default.Register<InsertingCountriesStartMessage>(this, (s, m) =>
		{
			this.Dispatcher.Dispatch(() =>
			{
				this.WaitMessageLabel.Text = SharedAppResource.DownlandCountries;
			});
		});
		// Nothing happens until IsDbDowland is set.
		WeakReferenceMessenger.Default.Register<DataReceivedMessage>(this, (s, m) =>
		{
			this.CloseIfDictionariesLoaded();
		});
	}
}
