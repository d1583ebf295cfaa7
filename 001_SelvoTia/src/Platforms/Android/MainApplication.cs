/*
 * Android application class that builds the app through MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Runtime;

namespace SelvoTia;

[Application]
public class MainApplication(IntPtr handle, JniHandleOwnership ownership) : MauiApplication(handle, ownership)
{
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
