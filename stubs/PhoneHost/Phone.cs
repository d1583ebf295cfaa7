// Stand-in for the phone's host: starts the app as the phone does, then shows its screen and carries out typed commands.
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Reflection;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Mopups.Services;
using Plugin.Firebase.CloudMessaging;

namespace PhoneHost;

public sealed class Phone
{
    public const string Help = "commands: tap <text> | type <N> <text> | pick <path> | swipe <up|down|left|right> [text] | switch <N> | back | tabs <name>"
        + " | web <InvokeLoadData|InvokeAction> [args] | push <key>=<value> ... | offline | online | theme dark|light | show | wait <ms> | quit";

    public string DataDir { get; }
    public HeadlessDispatcher Dispatcher { get; } = new();
    public FakeConnectivity Connectivity { get; } = new();
    public FakeFilePicker FilePicker { get; } = new();
    public MauiApp MauiApp { get; private set; }
    public Application App { get; private set; }
    public Window Window { get; private set; }
    /// <summary>Everything the phone printed besides screens: launcher, e-mail, alerts, errors.</summary>
    public List<string> Log { get; } = new();
    readonly List<string> _notes = new();
    readonly List<(AlertArguments Args, TaskCompletionSource<bool> Answer)> _alerts = new();
    IMauiContext _mauiContext;
    readonly HeadlessSyncContext _context;
    readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebView, WebViewSource> _loaded = new();

    Phone(string dataDir) { DataDir = Directory.CreateDirectory(dataDir).FullName; _context = new(Dispatcher); Dispatcher.Error = e => Note("[unhandled] " + Describe(e)); }

    /// <summary>Starts the app on a phone whose storage is dataDir (null: $PHONE_DATA or ./.phone); a fresh folder is a fresh install.</summary>
    public static Phone Start(string dataDir = null)
    {
        var phone = new Phone(dataDir ?? Environment.GetEnvironmentVariable("PHONE_DATA") ?? ".phone");
        phone.OnUi(phone.Boot);
        phone.Settle();
        return phone;
    }

    void Boot()
    {
        var d = Dispatcher;
        while (MopupService.Instance.PopupStack.Count > 0) MopupService.Instance.PopAsync(false); // popups of an earlier app in this process
        DispatcherProvider.SetCurrent(new HeadlessDispatcherProvider(d));
        Install(typeof(MainThread), "SetCustomImplementation", (Func<bool>)(() => !d.IsDispatchRequired), (Action<Action>)(a => d.Dispatch(a)));
        Install(typeof(Preferences), "SetDefault", new FakePreferences(Path.Combine(DataDir, "preferences.json")));
        Install(typeof(Microsoft.Maui.Networking.Connectivity), "SetCurrent", Connectivity);
        Install(typeof(AppInfo), "SetCurrent", new FakeAppInfo());
        Install(typeof(Launcher), "SetDefault", new FakeLauncher(Note));
        Install(typeof(Email), "SetDefault", new FakeEmail(Note));
        Install(typeof(FileSystem), "SetCurrent", new FakeFileSystem(DataDir));
        Install(typeof(Microsoft.Maui.Storage.FilePicker), "SetDefault", FilePicker);

        MauiApp = SelvoTia.MauiProgram.CreateMauiApp();
        App = (Application)MauiApp.Services.GetRequiredService<IApplication>();
        Window = (Window)((IApplication)App).CreateWindow(null);
        // The platform's part of Page.DisplayAlert: MAUI's AlertManager takes this delegate from the window handler's services.
        _mauiContext = new MauiContext(new ServiceCollection().AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>(
            "Microsoft.Maui.Controls.DisplayAlert", (_, _) => Alert).BuildServiceProvider());
        // No platform window exists; this handler only carries the MauiContext that supplies the
        // alert delegate.
        Window.Handler = new HeadlessNavigationHandler { MauiContext = _mauiContext };
        AttachNavigation();
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
    }

    static void Install(Type facade, string method, params object[] args) =>
        facade.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, args);

    public void Note(string line) { lock (_notes) { _notes.Add(line); Log.Add(line); } }

    /// <summary>The current screen as text.</summary>
    public string Screen() { string s = null; OnUi(() => { Dispatcher.RunPending(); s = Render().ToString(); }); return s; }

    /// <summary>Carries out one command, lets the app settle, and returns what was printed meanwhile plus the screen.</summary>
    public string Do(string command)
    {
        OnUi(() =>
        {
            try { if (Run(command.Trim()) is string reply) Note(reply); }
            catch (Exception e) { Note("! " + Describe(e)); }
        });
        Settle();
        var screen = Screen();
        lock (_notes) { var said = string.Concat(_notes.Select(n => n + "\n")); _notes.Clear(); return said + screen; }
    }

    /// <summary>Runs queued UI work until the screen stays the same for quietRounds × 50 ms, at most maxMs.</summary>
    public void Settle(int maxMs = 1500, int quietRounds = 6) => OnUi(() =>
    {
        string last = null;
        var clock = Stopwatch.StartNew();
        for (int quiet = 0; quiet < quietRounds && clock.ElapsedMilliseconds < maxMs; Thread.Sleep(Math.Min(50, maxMs)))
        {
            // Queued UI work runs only inside Settle and Screen, not on its own as on a phone's UI
            // loop, so anything the app posts between commands waits for the next command.
            int ran = Dispatcher.RunPending();
            var now = Render().ToString();
            quiet = ran == 0 && now == last ? quiet + 1 : 0;
            last = now;
        }
        Dispatcher.RunPending();
    });

    // UI work runs with the phone's synchronization context, so awaits in the app come back through the dispatcher.
    void OnUi(Action a)
    {
        var old = SynchronizationContext.Current;
        Dispatcher.UiThread = Environment.CurrentManagedThreadId;
        SynchronizationContext.SetSynchronizationContext(_context);
        try { a(); } finally { SynchronizationContext.SetSynchronizationContext(old); }
    }

    ScreenText Render()
    {
        AttachNavigation(); var screen = new ScreenText(); screen.Page(Current()); Load(screen.Web);
        if (_alerts.Count == 0) return screen;
        screen.Out.AppendLine(AlertLine(_alerts[0].Args));
        screen.Taps.Clear();
        foreach (var (text, yes) in new[] { (_alerts[0].Args.Accept, true), (_alerts[0].Args.Cancel, false) })
            if (text != null) screen.Taps.Add(new(text, () => Answer(yes)));
        return screen;
    }

    // An alert covers the screen until one of its buttons is tapped (or back = cancel).
    Task<bool> Alert(Page page, AlertArguments a)
    {
        // No dialog is drawn: the alert is kept as text over the screen, and its task stays
        // pending until a tap on one of its buttons or a back answers it.
        var answer = new TaskCompletionSource<bool>();
        _alerts.Add((a, answer));
        lock (_notes) Log.Add(AlertLine(a));
        return answer.Task;
    }

    static string AlertLine(AlertArguments a) => $"[alert] {a.Title}: {a.Message} [{string.Join("/", new[] { a.Accept, a.Cancel }.Where(b => b != null))}]";

    void Answer(bool yes) { var answer = _alerts[0].Answer; _alerts.RemoveAt(0); answer.SetResult(yes); }

    // The phone's web view: loads its source (raising Navigated, as the platform does) and runs the app's scripts by printing them.
    void Load(WebView web)
    {
        // A source counts as loaded at once and always successfully, with no page fetched;
        // Navigated fires again only when Source is set to a different object.
        if (web?.Source == null || _loaded.TryGetValue(web, out var loaded) && loaded == web.Source) return;
        if (loaded == null && web.GetType().GetEvent("EvaluateJavaScriptRequested") is EventInfo run)
        {
            // Scripts never run here: each is printed and its result is always null, where a
            // phone's web view would evaluate it and return its result.
            Func<string, Task<string>> script = s => { Note("[web view] script " + s); return Task.FromResult<string>(null); };
            run.AddEventHandler(web, Delegate.CreateDelegate(run.EventHandlerType, script.Target, script.Method));
        }
        _loaded.AddOrUpdate(web, web.Source);
        var url = (web.Source as UrlWebViewSource)?.Url;
        Note("[web view] loaded " + url);
        ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
    }

    // The top popup, else the window's page.
    Page Current() => (Page)MopupService.Instance.PopupStack.LastOrDefault() ?? Window?.Page;

    // Every page gets a handler (NavigationPages': one that acknowledges navigation, so OnNavigatedTo and friends fire).
    void AttachNavigation()
    {
        void Attach(Page p)
        {
            // These handlers draw nothing and measure every view as zero size.
            if (p.Handler == null) p.Handler = new HeadlessNavigationHandler { MauiContext = _mauiContext };
            IEnumerable<Page> children = p is NavigationPage n ? n.Navigation.NavigationStack : p is MultiPage<Page> mp ? mp.Children : [];
            foreach (var c in children.ToList()) Attach(c);
        }
        if (Window != null) Attach(Window.Page);
    }

    string Run(string command)
    {
        var parts = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = parts.ElementAtOrDefault(0)?.ToLowerInvariant() ?? "", arg = parts.ElementAtOrDefault(1)?.Trim() ?? "";
        switch (verb)
        {
            case "tap" when arg != "":
                var hits = Render().Taps.Where(t => t.Text.Contains(arg, StringComparison.OrdinalIgnoreCase)).ToList();
                if (hits.Count == 0) return $"! nothing on the screen says \"{arg}\"";
                if (hits.FirstOrDefault(t => t.Act != null) is not { } hit) return $"! \"{hits[0].Text}\" can't be tapped";
                hit.Act();
                return null;
            case "type" when Nth(Render().Entries, arg.Split(' ')[0]) is InputView entry:
                entry.Text = arg.Split(' ', 2).ElementAtOrDefault(1) ?? "";
                return null;
            case "pick" when arg != "": FilePicker.NextPath = arg; return "the file picker will answer " + Path.GetFullPath(arg);
            case "swipe" when Enum.TryParse<SwipeDirection>(arg.Split(' ')[0], true, out var dir):
                return Swipe(dir, arg.Split(' ', 2).ElementAtOrDefault(1) ?? "");
            case "switch" when Nth(Render().Switches, arg) is Switch sw: sw.IsToggled = !sw.IsToggled; return null;
            case "back": return Back();
            case "tabs" when arg != "":
                var tabbed = Window.Page as TabbedPage ?? (Window.Page as NavigationPage)?.CurrentPage as TabbedPage;
                var tab = tabbed?.Children.FirstOrDefault(c => c.Title?.Contains(arg, StringComparison.OrdinalIgnoreCase) == true);
                if (tab == null) return $"! no tab \"{arg}\"";
                if (ScreenText.TabBarHidden(tabbed)) return "! the tab bar is hidden";
                tabbed.CurrentPage = tab;
                return null;
            case "web" when arg != "": return Web(arg);
            case "push": return Push(arg);
            case "offline": Connectivity.NetworkAccess = NetworkAccess.None; return "network: none";
            case "online": Connectivity.NetworkAccess = NetworkAccess.Internet; return "network: internet";
            // Only the app's chosen theme changes; the phone's own requested theme stays light.
            case "theme" when arg is "dark" or "light": App.UserAppTheme = arg == "dark" ? AppTheme.Dark : AppTheme.Light; return null;
            case "show": return null;
            case "wait" when int.TryParse(arg, out int ms): Settle(ms, int.MaxValue); return null;
            case "type" or "switch": return $"! no {(verb == "type" ? "entry" : "switch")} {arg.Split(' ')[0]} on the screen";
            default: return Help;
        }
    }

    static T Nth<T>(List<T> list, string n) => int.TryParse(n, out int i) && i >= 1 && i <= list.Count ? list[i - 1] : default;

    // As on Android: an alert is cancelled, a popup closes; else the window's page passes it down (TabbedPage → NavigationPage → its page), and an unhandled back pops.
    string Back()
    {
        if (_alerts.Count > 0) Answer(false);
        else if (MopupService.Instance.PopupStack.Count > 0) MopupService.Instance.PopAsync();
        else if (!Window.Page.SendBackButtonPressed()) return "(nothing to go back to: the phone would close the app)";
        return null;
    }

    string Swipe(SwipeDirection dir, string text)
    {
        var target = Render().Swipes.FirstOrDefault(s => s.Text.ToString().Contains(text, StringComparison.OrdinalIgnoreCase)
            && (s.View is SwipeView || s.View.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any(g => g.Direction.HasFlag(dir))));
        if (target == null) return $"! nothing to swipe {dir.ToString().ToLower()}" + (text == "" ? "" : $" with \"{text}\"");
        if (target.View is SwipeView sv)
        {
            ((ISwipeView)sv).SwipeStarted(new SwipeViewSwipeStarted(dir));
            ((ISwipeView)sv).SwipeEnded(new SwipeViewSwipeEnded(dir, true));
            var items = dir switch { SwipeDirection.Left => sv.RightItems, SwipeDirection.Right => sv.LeftItems, SwipeDirection.Up => sv.BottomItems, _ => sv.TopItems };
            if (items?.FirstOrDefault() is SwipeItem item) ((Microsoft.Maui.ISwipeItem)item).OnInvoked();
            return null;
        }
        foreach (var g in target.View.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(g => g.Direction.HasFlag(dir)).ToList())
            g.SendSwiped(target.View, dir);
        return null;
    }

    // What map.html's script would send to the app's web view.
    string Web(string arg)
    {
        if (Render().Web is not View web) return "! no web view on the screen";
        var name = arg.Split(' ')[0];
        var args = arg.Split(' ', 2).ElementAtOrDefault(1) ?? "";
        var ints = args.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => int.TryParse(i, out int v) ? (object)v : null).ToArray();
        object[] values = ints.Length == 3 && ints.All(i => i != null) ? ints : args == "" ? [] : [args];
        var method = web.GetType().GetMethods().FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == values.Length);
        if (method == null) return $"! the web view has no {name} taking \"{args}\"";
        method.Invoke(web, values);
        return null;
    }

    // A push as the phone's push service hands it over; words without '=' continue the previous value.
    static string Push(string arg)
    {
        var data = new Dictionary<string, string>();
        string key = null;
        foreach (var word in arg.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            if (word.IndexOf('=') is int eq and > 0) data[key = word[..eq]] = word[(eq + 1)..];
            else if (key != null) data[key] += " " + word;
        CrossFirebaseCloudMessaging.Current.Deliver(new FCMNotification(data.GetValueOrDefault("title"), data.GetValueOrDefault("body"), data));
        return "[push] delivered " + string.Join(", ", data.Select(p => $"{p.Key}={p.Value}"));
    }

    static string Describe(Exception e) => e is TargetInvocationException or AggregateException && e.InnerException != null
        ? Describe(e.InnerException) : $"{e.GetType().Name}: {e.Message}";
}
