/*
 * Exercises the card of the driver's loading on Home: marking it favourite, its country limits,
 * its scheme, editing its parameters, adding models and rating it. Each test signs in afresh and
 * checks both the screen and the server's debug state, where the card's loading has id 101.
 */
using PhoneHost;

namespace SelvoTia.Tests;

public class LoadingCardTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void FavouriteIsKeptAfterARestart()
    {
        var phone = app.SignIn();
        Assert.Contains("<fav_active>", phone.Do("tap fav_dissable"));
        Assert.Contains("\"favorites\":[{\"loadingId\":101", app.State());
        // Restarting on the same data directory must still show the active star.
        Assert.Contains("<fav_active>", Phone.Start(phone.DataDir).Screen());
    }

    [Fact]
    public void CountriesShowTheirLimitsAndTheLoadingsMaximaReadOnly()
    {
        var screen = app.SignIn().Do("tap Lithuania, Poland");
        Assert.Contains("4. Netherlands | [image <len_dim>] | 20.75 | [image <h_dim>] | 4.00 | [image <wid_dim>] | 1.75 | [image <weigth>] | 10.0 / 11.5 / 10.0", screen);
        // The loading's maxima appear in entries that are disabled, so they cannot be edited from
        // this page.
        Assert.Contains("[entry 1]  = 20.75 (disabled)", screen);
        Assert.Contains("[entry 6]  = 8.0 (disabled)", screen);
    }

    [Fact]
    public void SchemeShowsTheDrawingsAndTheTrailer()
    {
        var screen = app.SignIn().Do("tap Scheme");
        Assert.Contains("== ShowShemePage", screen);
        Assert.Contains("Lohr Eurolohr 1.21", screen);
        Assert.Contains("3. [FreakySvgImageView", screen);
    }

    [Fact]
    public void ModifiedCountAndHeightAreStoredWithTheOtherLimitsIntact()
    {
        var phone = app.SignIn();
        phone.Do("tap Change parameters");
        // The height of 3.95 m is stored in centimetres as 395, and step_up raises the Octavia's
        // count from the 4 shown on Home to the 5 checked below.
        phone.Do("type 2 3.95");
        phone.Do("tap step_up");
        Assert.Contains("20.75 / 3.95 / 1.50 m", phone.Do("tap Continue"));
        var state = app.State();
        // Only the height changes; the overhang of 150 cm and the axle loads keep their earlier
        // values.
        Assert.Contains("\"maxHeight\":395,\"maxOverhang\":150,\"maxTrailerAxleLoad\":8000,\"maxTruckFrontAxleLoad\":10000,\"maxTruckRearAxleLoad\":11500", state);
        Assert.Contains("\"modificationId\":16,\"count\":5", state);
    }

    [Fact]
    public void AddingAModelWarnsWithoutNetworkAndAtTheModelCap()
    {
        var phone = app.SignIn();
        phone.Do("tap Change parameters");
        // While offline, Select car warns instead of opening the picker; back online, adding Golf
        // and Polo reaches the model cap, so the next Select car warns.
        phone.Do("offline");
        Assert.Contains("[alert] Warning: No internet connection", phone.Do("tap Select car"));
        phone.Do("tap Ok");
        phone.Do("online");
        foreach (var car in new[] { "Golf", "Polo" })
            foreach (var step in new[] { "tap Select car", "tap " + car, "tap Quantity", "tap 1", "tap Add car" })
                phone.Do(step);
        Assert.Contains("[alert] Warning: You can't add more different models", phone.Do("tap Select car"));
    }

    [Fact]
    public void FeedbackOnALoadingIsStored()
    {
        var phone = app.SignIn();
        Assert.Contains("Do you like this loading?", phone.Do("tap feedback_ligth"));
        phone.Do("tap Star4");
        phone.Do("type 1 Good scheme");
        Assert.Contains("== LoadingsPage", phone.Do("tap Send"));
        Assert.Contains("\"loadingId\":101,\"rating\":4,\"text\":\"Good scheme\"", app.State());
    }
}
