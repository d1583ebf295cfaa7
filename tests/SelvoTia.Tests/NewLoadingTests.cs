/*
 * Builds new loadings from Home: the route is picked on the map by calling the web view's
 * InvokeAction with country codes, and then models are searched, counted, removed and requested.
 * Results are checked on the flattened screen text and in the server's debug state.
 */
namespace SelvoTia.Tests;

public class NewLoadingTests(AppFixture app) : IClassFixture<AppFixture>
{
    /// <summary>
    /// Trims each screen line and joins the lines with spaces, so a row laid out over several lines
    /// can be matched as one string.
    /// </summary>
    static string Flat(string screen) => string.Join(" ", screen.Split('\n').Select(l => l.Trim()));

    [Fact]
    public void MapGivesTheRouteAndItsStrictestLimitsEditableOnTheCountryList()
    {
        var phone = app.SignIn();
        phone.Do("tap New loading");
        // Continue with no country chosen raises an alert, which must be dismissed before the map
        // is used.
        Assert.Contains("Select country", phone.Do("tap Continue"));
        phone.Do("tap Ok");

        var map = Flat(phone.Do("web InvokeAction IT,NL,DK"));
        Assert.Contains("IT - NL - DK", map);
        // The route shows the strictest limits of IT, NL and DK: 20.75 m length, 4.00 m height and
        // 1.20 m width.
        Assert.Contains("[image <len_dim>] 20.75 [image <h_dim>] 4.00 [image <wid_dim>] 1.20 1. [CountryView (tap)] | Italy", map);
        Assert.Contains("[entry 6]  = 8.0", phone.Do("tap Denmark"));
        // Lowering Denmark's height to 3.9 lowers the route's height limit, which shows after
        // going back.
        phone.Do("type 2 3.9");
        Assert.Contains("[image <h_dim>] 3.90", Flat(phone.Do("back")));
        Assert.Contains("== ComplexAddCarPage", phone.Do("tap Continue"));
    }

    [Fact]
    public void BuildsALoadingOfTwoModelsShownOnHomeAndStored()
    {
        var phone = app.SignIn();
        phone.Do("tap New loading");
        phone.Do("web InvokeAction LT,PL,DE");
        phone.Do("tap Continue");
        phone.Do("tap Select car");
        // Typing filters the model list, so Tiguan is hidden while "octav" is searched.
        var found = phone.Do("type 1 octav");
        Assert.DoesNotContain("Tiguan", found);
        phone.Do("tap Liftback");
        foreach (var step in new[] { "tap Quantity", "tap 3", "tap Add car", "tap Select car", "tap Tiguan", "tap Quantity", "tap 1", "tap Add car" })
            phone.Do(step);
        // Swiping Tiguan left deletes it, so it is added again below with a count of 1.
        Assert.DoesNotContain("Tiguan", phone.Do("swipe left Tiguan"));
        foreach (var step in new[] { "tap Select car", "tap Tiguan", "tap Quantity", "tap 1" })
            phone.Do(step);
        Assert.Contains("2. [SwipeView (swipe left: Delete)] | Volkswagen Tiguan II | [image button] <step_down> | 1", phone.Do("tap Add car"));

        var home = phone.Do("tap Continue");
        Assert.Contains("| Lithuania, Poland, Germany |", home);
        Assert.Contains("1. 3 Skoda Octavia IV Liftback", home);
        Assert.Contains("2. 1 Volkswagen Tiguan II", home);
        // The stored loading lists the Octavia Liftback as modification 16 with count 3 and the
        // Tiguan II as modification 3 with count 1.
        Assert.Contains("\"vehicles\":[{\"modificationId\":16,\"count\":3,\"fullName\":\"Skoda Octavia IV Liftback\"", app.State());
        Assert.Contains("{\"modificationId\":3,\"count\":1,", app.State());
    }

    [Fact]
    public void ModelRequestIsCheckedThenStored()
    {
        var phone = app.SignIn();
        foreach (var step in new[] { "tap New loading", "web InvokeAction LT", "tap Continue", "tap Select car", "tap Request a new model" })
            phone.Do(step);
        phone.Do("type 2 Niva");
        phone.Do("type 3 2099");
        var checkedForm = phone.Do("tap Request a new model");
        Assert.Contains("Enter the brand", checkedForm);
        Assert.Contains("The year can't be in the future", checkedForm);
        Assert.Contains("\"modelRequests\":[]", app.State());

        phone.Do("type 1 Lada");
        phone.Do("type 3 2020");
        Assert.Contains("== SelectModificationPage", phone.Do("tap Request a new model"));
        Assert.Contains("\"brand\":\"Lada\",\"model\":\"Niva\",\"year\":2020", app.State());
    }
}
