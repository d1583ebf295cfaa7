/*
 * Checks the reference-data download that follows sign-in, using a phone signed in but left on the
 * language page. The first test records the wait message shown as each download part starts, then
 * compares the rows in the phone's reference.db3 with what the server's reference routes return.
 * The second makes the server unreachable partway through the download, then checks the error
 * text, the download flag left unset, the repainting loader and that the next start completes the
 * download.
 */
using System.Text.Json;
using CommunityToolkit.Mvvm.Messaging;
using SelvoTia.VisualEvements;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.SettingsData;
using SkiaSharp;
using SkiaSharp.Views.Maui.Controls;
using SQLite;

namespace SelvoTia.Tests;

public class DownloadTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void ShowsEachPartThenHomeAndStoresTheServersReferenceData()
    {
        var phone = app.SignIn(download: false);
        var labels = new List<string>();
        // Every subscription uses the labels list as its recipient, so the single
        // UnregisterAll(labels) removes all three; the label text is read inside a post to the
        // phone's dispatcher.
        void Show<T>() where T : class => WeakReferenceMessenger.Default.Register<T>(labels, (_, _) => phone.Dispatcher.Post(() =>
            labels.Add(((phone.Window.Page as NavigationPage)?.CurrentPage as ContentPage)?.FindByName<Label>("WaitMessageLabel").Text)));
        Show<InsertingMarksStartMessage>(); Show<InsertingModelsStartMessage>(); Show<InsertingCountriesStartMessage>();
        try { Assert.Contains("[tabs] Contact us | Home* | Settings", phone.Do("tap Continue")); }
        finally { WeakReferenceMessenger.Default.UnregisterAll(labels); }
        Assert.Equal([SharedAppResource.DownlandMarks, SharedAppResource.DownlandModels, SharedAppResource.DownlandCountries], labels);

        using var db = new SQLiteConnection(Path.Combine(phone.DataDir, "appdata", "reference.db3"));
        // Both sides are sorted the same way as strings, the server ids ordinally and the table
        // keys cast to text and ordered in SQL, so only the set of keys decides the comparison.
        foreach (var (table, key) in new[] { ("marks", "id"), ("modifications", "id"), ("countries", "code") })
            Assert.Equal(JsonDocument.Parse(app.AsDriver(HttpMethod.Get, "api/reference/" + table).Content.ReadAsStream())
                .RootElement.EnumerateArray().Select(e => e.GetProperty(key).ToString()).Order(StringComparer.Ordinal), db.QueryScalars<string>($"SELECT CAST({key} AS TEXT) FROM {table} ORDER BY 1"));
    }

    [Fact]
    public void UnreachableServerKeepsTheFlagTellsTheUserAndTheNextStartTriesAgain()
    {
        var phone = app.SignIn(download: false);
        var cut = new object();
        // Changing the server address once marks start to download makes the download fail after
        // it has begun; the finally block restores the fixture's address for the tests that
        // follow.
        WeakReferenceMessenger.Default.Register<InsertingMarksStartMessage>(cut, (_, _) => Environment.SetEnvironmentVariable("SELVOTIA_SERVER", "http://127.0.0.1:1"));
        try { Assert.Contains(SharedAppResource.NoInternet, phone.Do("tap Continue")); }
        finally { WeakReferenceMessenger.Default.UnregisterAll(cut); Environment.SetEnvironmentVariable("SELVOTIA_SERVER", app.ServerUrl); }
        Assert.False(AppData.IsDbDowland);
        phone.Do("tap Ok");

        var canvas = (SKCanvasView)((ContentPage)((NavigationPage)phone.Window.Page).CurrentPage).GetVisualTreeDescendants().OfType<Loader>().Single().Content;
        // Two snapshots taken around a 100 ms wait must differ, which shows the loader keeps
        // repainting while it waits.
        var before = Pixels(canvas);
        phone.Do("wait 100");
        Assert.Contains(SKColors.DarkRed, before);
        Assert.NotEqual(before, Pixels(canvas));

        // Starting a new phone on the same data directory acts as the next app start.
        Assert.Contains("Home*", PhoneHost.Phone.Start(phone.DataDir).Screen());
    }

    static SKColor[] Pixels(SKCanvasView canvas)
    {
        using var image = canvas.Snapshot();
        using var bitmap = SKBitmap.FromImage(image);
        return bitmap.Pixels;
    }
}
