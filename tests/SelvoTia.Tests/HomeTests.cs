using System.Net.Http.Json;
using PhoneHost;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;

namespace SelvoTia.Tests;

public class HomeTests(AppFixture app) : IClassFixture<AppFixture>
{
    /// <summary>A fresh install signed in as the seed driver, on the language page (download: true → on Home).</summary>
    internal static Phone SignIn(AppFixture app, bool download = true)
    {
        var phone = app.NewPhone();
        foreach (var step in new[] { "tap Get started", "type 1 60000001", "tap Get code" }) phone.Do(step);
        phone.Do("type 1 " + app.LastCode("+37060000001"));
        phone.Do("tap Continue");
        if (download) phone.Do("tap Continue");
        return phone;
    }

    /// <summary>A request to the server with the session of the phone started last.</summary>
    internal static HttpResponseMessage AsDriver(AppFixture app, HttpMethod method, string route, object body = null)
    {
        var request = new HttpRequestMessage(method, route) { Content = body == null ? null : JsonContent.Create(body) };
        request.Headers.Authorization = new("Bearer", Preferences.Get(ApiClient.TokenKey, ""));
        return app.Http.Send(request);
    }

    [Fact]
    public void ShowsTheServersLoadingsTheArchiveAndALoadingAddedLater()
    {
        var phone = SignIn(app);
        var home = phone.Screen();
        foreach (var part in new[] { "Lithuania, Poland, Germany, Netherlands", "20.75 / 4.00 / 1.50 m", "Lohr Eurolohr 1.21", "1. 4 Skoda Octavia IV Liftback | 4689mm 1470mm 1345kg" })
            Assert.Contains(part, home);

        var loading = new { countries = new[] { new { code = "IT" } }, trailerId = 1, vehicles = new[] { new { modificationId = 1, count = 2 } } };
        Assert.True(AsDriver(app, HttpMethod.Post, "api/loadings", loading).IsSuccessStatusCode);
        phone.Do("tabs Settings");
        home = phone.Do("tabs Home");
        Assert.Contains("| Italy |", home);
        Assert.Contains("21.00 / 4.20 / 1.20 m", home);
        Assert.DoesNotContain("Netherlands", home);

        var archive = phone.Do("tap Archive");
        foreach (var route in new[] { "Lithuania, Poland, Germany, Netherlands", "Germany, Poland, Lithuania", "Belgium, France, Spain" })
            Assert.Contains(route, archive);
        Assert.DoesNotContain("Italy", archive);
    }
}
