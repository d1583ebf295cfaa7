/*
 * Delivers the same push for loading 201 twice to a restarted phone. Each time, Home is reloaded
 * by switching tabs and must list the Germany, Austria, Italy route exactly once, marked new, next
 * to the Belgium, France, Spain route.
 */
using System.Text.RegularExpressions;
using PhoneHost;
using SharedMauiLibrary.Resources.Localization;

namespace SelvoTia.Tests;

public class PushTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void APushedLoadingShowsOnceAsNewOnTheArchiveAfterARestart()
    {
        var phone = Phone.Start(app.SignIn().DataDir);
        for (int i = 0; i < 2; i++)
        {
            Assert.Contains("[push] delivered loadingId=201", phone.Do("push loadingId=201"));
            phone.Do("tabs Settings");
            var home = phone.Do("tabs Home");
            Assert.Contains("Belgium, France, Spain", home);
            Assert.Single(Regex.Matches(home, "Germany, Austria, Italy"));
            Assert.Contains($"| {SharedAppResource.NewLabel} |", home);
        }
    }
}
