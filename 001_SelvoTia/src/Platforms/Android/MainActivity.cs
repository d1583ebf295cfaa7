/*
 * Launcher activity that starts on the splash theme and handles size, orientation, UI-mode and
 * layout changes itself rather than being recreated.
 */
using Android.App;
using Android.Content.PM;

namespace SelvoTia;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
public class MainActivity : MauiAppCompatActivity
{
}
