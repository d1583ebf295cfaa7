/*
 * Picks Lithuanian on the language page, checks that the texts switch, and checks that the server
 * stores the choice; Continue may open either the download page or LoadingsPage.
 */
namespace SelvoTia.Tests;

public class LanguageTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void PickedLanguageChangesTheTextsAndIsStoredOnTheServer()
    {
        var phone = app.SignIn(download: false);
        Assert.Contains("English (tap)", phone.Screen());

        phone.Do("tap English");
        var screen = phone.Do("tap Lietuvių");
        Assert.Contains("Lietuvių (tap)", screen);
        Assert.Contains("Sveiki!", screen);

        Assert.Matches("LoadDataBasePage|LoadingsPage", phone.Do("tap Tęsti"));
        Assert.Contains("\"language\":\"Lithuanian\"", app.State());
    }
}
