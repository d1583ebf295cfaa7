/*
 * Compares Home and the archive with the server's seeded loadings, then posts a loading with the
 * driver's session and checks that Home shows it, while the archive keeps only the older routes.
 */
namespace SelvoTia.Tests;

public class HomeTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void ShowsTheServersLoadingsTheArchiveAndALoadingAddedLater()
    {
        var phone = app.SignIn();
        var home = phone.Screen();
        foreach (var part in new[] { "Lithuania, Poland, Germany, Netherlands", "20.75 / 4.00 / 1.50 m", "Lohr Eurolohr 1.21", "1. 4 Skoda Octavia IV Liftback | 4689mm 1470mm 1345kg" })
            Assert.Contains(part, home);

        var loading = new { countries = new[] { new { code = "IT" } }, trailerId = 1, vehicles = new[] { new { modificationId = 1, count = 2 } } };
        Assert.True(app.AsDriver(HttpMethod.Post, "api/loadings", loading).IsSuccessStatusCode);
        // Switching to Settings and back reloads Home, so the newly posted Italy loading is shown
        // and the Netherlands route is gone.
        phone.Do("tabs Settings");
        home = phone.Do("tabs Home");
        Assert.Contains("| Italy |", home);
        Assert.Contains("21.00 / 4.20 / 1.20 m", home);
        Assert.DoesNotContain("Netherlands", home);

        var archive = phone.Do("tap Archive");
        foreach (var route in new[] { "Lithuania, Poland, Germany, Netherlands", "Germany, Poland, Lithuania", "Belgium, France, Spain" })
            Assert.Contains(route, archive);
        Assert.DoesNotContain("Italy", archive);
        Assert.Contains("3.95 m", archive);
    }
}
