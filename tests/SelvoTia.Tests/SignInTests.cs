/*
 * Runs the sign-in flow on new phones from the fixture. Each test enters a number and requests a
 * code, then either confirms the code or signs up, and checks the screen text after the taps.
 */
namespace SelvoTia.Tests;

public class SignInTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void WrongCodeIsRefusedAndTheRightOneLeadsToTheLanguagePage()
    {
        var phone = app.NewPhone();
        phone.Do("tap Get started");
        phone.Do("type 1 60000001");
        Assert.Contains("== CodePage ==", phone.Do("tap Get code"));
        phone.Do("type 1 0000");
        Assert.Contains("The code is wrong", phone.Do("tap Continue"));
        // After the error is dismissed, entry 1 must be empty, so the wrong code is cleared.
        Assert.Contains("[entry 1]  = \n", phone.Do("tap Ok"));

        // The code lookup uses the typed 60000001 with the +370 prefix in front.
        phone.Do("type 1 " + app.LastCode("+37060000001"));
        Assert.Contains("== SetupCountryPage ==", phone.Do("tap Continue"));
    }

    [Fact]
    public void UnknownNumberSignsUp()
    {
        var phone = app.NewPhone();
        phone.Do("tap Get started");
        phone.Do("type 1 60000099");
        phone.Do("tap Get code");
        Assert.Contains("== SignUpPage ==", phone.Do("tap Sign up"));

        // Only field 5 gets a value, and it is invalid, so both the missing-name and bad e-mail
        // errors must show.
        phone.Do("type 5 bad");
        var screen = phone.Do("tap Sign up");
        Assert.Contains("Enter your name", screen);
        Assert.Contains("Enter a valid e-mail address", screen);

        foreach (var c in new[] { "1 Jonas", "2 Jonaitis", "3 UAB Vezejas", "4 Vilnius", "5 jonas@example.com", "6 60000099" })
            phone.Do("type " + c);
        Assert.Contains("Your request has been sent", phone.Do("tap Sign up"));
        // A sent request must leave the prefixed number in the server state.
        Assert.Contains("+37060000099", app.State());
        phone.Do("tap Ok");
    }
}
