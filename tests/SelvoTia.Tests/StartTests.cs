/*
 * Checks that a phone restarted on the same data directory reopens at the first unfinished step,
 * here the phone page.
 */
using PhoneHost;

namespace SelvoTia.Tests;

public class StartTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void OpensAtTheFirstStepNotDoneAcrossRestarts()
    {
        var phone = app.NewPhone();
        Assert.StartsWith("== StartPage ==", phone.Screen());

        Assert.Contains("== PhonePage ==", phone.Do("tap Get started"));

        var again = Phone.Start(phone.DataDir);
        Assert.StartsWith("== PhonePage ==", again.Screen());
    }
}
