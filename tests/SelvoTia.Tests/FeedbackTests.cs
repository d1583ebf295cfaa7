/*
 * Sends feedback from the Contact us tab: with no comment the form only warns and the server's
 * feedback list stays empty; with a comment the ten-byte file is sent along and the app returns to
 * LoadingsPage.
 */
namespace SelvoTia.Tests;

public class FeedbackTests(AppFixture app) : IClassFixture<AppFixture>
{
    [Fact]
    public void ContactUsSendsTheCommentAndFileOnlyWithAComment()
    {
        var phone = app.SignIn();
        var file = Path.Combine(phone.DataDir, "shot.png");
        File.WriteAllBytes(file, new byte[10]);
        phone.Do("tabs Contact");

        Assert.Contains("Enter a comment", phone.Do("tap Send"));
        Assert.Contains("\"feedback\":[]", app.State());

        phone.Do("type 1 Great app");
        phone.Do("pick " + file);
        Assert.Contains("shot.png", phone.Do("tap Attachment"));
        Assert.Contains("== LoadingsPage", phone.Do("tap Send"));
        Assert.Contains("\"text\":\"Great app\",\"fileName\":\"shot.png\",\"fileBytes\":10", app.State());
    }
}
