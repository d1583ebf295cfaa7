using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary
{
    /// <summary>
    /// The app's service locator: MauiProgram sets both members once the app is built.
    /// </summary>
    public static class Extensions
    {
        public static IServiceProvider Provider { get; set; }
        public static ILogService LogService { get; set; }
    }
}
