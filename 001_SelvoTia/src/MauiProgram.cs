using CommunityToolkit.Maui;
using Mopups.Hosting;
using SelvoTia.Helpers;
using SelvoTia.Services;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;
using SharedMauiLibrary.Repositories;
using SharedMauiLibrary.Services;
using SharedMauiLibrary.Services.Admin;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.Services.Language;
using SharedMauiLibrary.ViewModels;
using SkiaSharp.Views.Maui.Controls.Hosting;

namespace SelvoTia;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureMopups()
            .UseSkiaSharp()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("Inter-Regular.otf", "InterRegular");
                fonts.AddFont("Inter-Medium.otf", "InterMedium");
                fonts.AddFont("Inter-SemiBold.otf", "InterSemiBold");
            });
#if ANDROID
        builder.UseMauiCompatibility().ConfigureMauiHandlers(handlers =>
        {
            handlers.AddCompatibilityRenderer(typeof(Pages.MainPage), typeof(Platforms.Android.Renderers.HidebleTabbedPageRenderer));
            handlers.AddHandler<SharedMauiLibrary.Views.HybridWebView, Platforms.Android.Handlers.HybridWebViewHandler>();
        });
#endif

        builder.Services.AddSingleton<ApiClient>();
        builder.Services.AddSingleton<ReferenceRepository>();
        builder.Services.AddSingleton<INavigationService, NavigationSevice>();
        builder.Services.AddSingleton<IPopupService, IxlarenPopupExtentions>();
        builder.Services.AddSingleton<ILogService, LogService>();
        builder.Services.AddSingleton<IAccountService, AccountService>();
        builder.Services.AddSingleton<IServerService, ServerService>();
        builder.Services.AddSingleton<ILoadingService, LoadingService>();
        builder.Services.AddSingleton<IModificationsService, ModificationsService>();
        builder.Services.AddSingleton<INotificationService, NotificationService>();
        builder.Services.AddSingleton<ILanguageChangeSevice>(new LanguageChangeSevice { Action = ChangeLanguageHelper.ChangeLanguageAction });
        builder.Services.AddSingleton<LoacalizationStringsViewModel>();
        builder.Services.AddSingleton<SignUpLocalizationViewModel>();

        var app = builder.Build();
        Extensions.Provider = app.Services;
        Extensions.LogService = app.Services.GetService<ILogService>();
        return app;
    }
}
