/*
 * Drives a signed-in phone on the Settings tab with text commands and checks the screen text each
 * command returns. The trailer test also reads the fixture's server state after the pick.
 */
using PhoneHost;

namespace SelvoTia.Tests;

public class SettingsTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void LogOutOnlyAfterYes()
    {
        var phone = AtSettings();
        Assert.Contains("== YesNoPopup", phone.Do("tap Log out"));
        // Tapping No must return to the settings page, so Log out is tapped again to reopen the
        // popup before Yes.
        Assert.Contains("== SettingsPage", phone.Do("tap No"));
        phone.Do("tap Log out");
        Assert.Contains("== PhonePage", phone.Do("tap Yes"));
    }

    [Fact]
    public void ThePickedTrailerIsChangedOnTheServerAndShown()
    {
        var phone = AtSettings();
        Assert.Contains("Rolfo Blizzard", phone.Do("tap Road train"));
        var settings = phone.Do("tap Rolfo Blizzard");
        Assert.Contains("== SettingsPage", settings);
        Assert.Contains("Rolfo Blizzard", settings);
        Assert.Contains("\"trailerId\":3", app.State());
    }

    /// <summary>
    /// Signs in through the fixture and opens the Settings tab, the starting screen both tests rely
    /// on.
    /// </summary>
    Phone AtSettings()
    {
        var phone = app.SignIn();
        phone.Do("tabs Settings");
        return phone;
    }
}
