namespace SelvoTia.Tests;

public class LanguageTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void PickedLanguageChangesTheTextsAndIsStoredOnTheServer()
    {
        var phone = app.NewPhone();
        phone.Do("tap Get started");
        phone.Do("type 1 60000001");
        phone.Do("tap Get code");
        phone.Do("type 1 " + app.LastCode("+37060000001"));
        Assert.Contains("English (tap)", phone.Do("tap Continue"));

        phone.Do("tap English");
        var screen = phone.Do("tap Lietuvių");
        Assert.Contains("Lietuvių (tap)", screen);
        Assert.Contains("Sveiki!", screen);

        Assert.Matches("LoadDataBasePage|LoadingsPage", phone.Do("tap Tęsti"));
        Assert.Contains("\"language\":\"Lithuanian\"", app.State());
    }
}
