// Stand-in for the phone's host: the dispatcher, navigation handler and device services a phone gives the app.
using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace PhoneHost;

public sealed class HeadlessDispatcher : IDispatcher
{
    readonly ConcurrentQueue<Action> _queue = new();
    public int UiThread { get; set; } = Environment.CurrentManagedThreadId;   // the thread the host runs UI work on
    public Action<Exception> Error { get; set; }                             // gets what queued work throws (null = rethrow)
    public bool IsDispatchRequired => Environment.CurrentManagedThreadId != UiThread;
    /// <summary>
    /// Work sent from another thread waits in the queue until the host calls RunPending, rather
    /// than going to a running UI loop as on a phone; on the UI thread it runs at once, and the
    /// answer is always true.
    /// </summary>
    public bool Dispatch(Action action) { if (IsDispatchRequired) _queue.Enqueue(action); else action(); return true; }
    public void Post(Action action) => _queue.Enqueue(action);
    public bool DispatchDelayed(TimeSpan delay, Action action) { _ = Task.Delay(delay).ContinueWith(_ => Post(action), TaskScheduler.Default); return true; }
    public IDispatcherTimer CreateTimer() => new HeadlessTimer(this);
    public int RunPending()
    {
        int n = 0;
        for (; _queue.TryDequeue(out var a); n++)
            try { a(); } catch (Exception e) when (Error != null) { Error(e); }
        return n;
    }

    sealed class HeadlessTimer(HeadlessDispatcher owner) : IDispatcherTimer
    {
        Timer _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;
        public void Start()   // ticks are queued, so they run on the UI thread when the host runs pending work
        {
            Stop();
            Timer t = null;
            t = _timer = new Timer(_ => owner.Post(() =>
            {
                if (!ReferenceEquals(_timer, t)) return;
                Tick?.Invoke(this, EventArgs.Empty);
                if (!IsRepeating) Stop();
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }
        public void Stop() { _timer?.Dispose(); _timer = null; }
    }
}

public sealed class HeadlessDispatcherProvider(IDispatcher d) : IDispatcherProvider { public IDispatcher GetForCurrentThread() => d; }

// Awaits made on the UI thread come back through the dispatcher's queue, as on a phone.
public sealed class HeadlessSyncContext(HeadlessDispatcher d) : SynchronizationContext
{
    public override void Post(SendOrPostCallback cb, object state) => d.Post(() => cb(state));
}

// Acknowledges each navigation request at once, so NavigationPage raises OnNavigatedTo/From and its events.
public sealed class HeadlessNavigationHandler : IViewHandler
{
    public IElement VirtualView { get; private set; }
    IView IViewHandler.VirtualView => VirtualView as IView;
    public object PlatformView => null;
    public IMauiContext MauiContext { get; set; }
    public bool HasContainer { get; set; }
    public object ContainerView => null;
    public void SetMauiContext(IMauiContext c) => MauiContext = c;
    public void SetVirtualView(IElement view) => VirtualView = view;
    public void UpdateValue(string property) { }
    public void DisconnectHandler() => VirtualView = null;
    public Size GetDesiredSize(double w, double h) => Size.Zero;
    public void PlatformArrange(Rect frame) { }
    public void Invoke(string command, object args)
    {
        if (command == nameof(IStackNavigation.RequestNavigation) && args is NavigationRequest r && VirtualView is IStackNavigation nav)
            nav.NavigationFinished(r.NavigationStack);
    }
}

// Preferences kept in a JSON file: { "<shared name or empty>": { "<key>": <value> } }.
public sealed class FakePreferences(string file) : IPreferences
{
    readonly Dictionary<string, Dictionary<string, JsonElement>> _all = File.Exists(file)
        ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file)) : new();
    Dictionary<string, JsonElement> Of(string shared) => _all.TryGetValue(shared ?? "", out var d) ? d : _all[shared ?? ""] = new();
    void Save() => File.WriteAllText(file, JsonSerializer.Serialize(_all, new JsonSerializerOptions { WriteIndented = true }));
    public bool ContainsKey(string key, string sharedName = null) { lock (_all) return Of(sharedName).ContainsKey(key); }
    public void Remove(string key, string sharedName = null) { lock (_all) { Of(sharedName).Remove(key); Save(); } }
    public void Clear(string sharedName = null) { lock (_all) { Of(sharedName).Clear(); Save(); } }
    public void Set<T>(string key, T value, string sharedName = null) { lock (_all) { Of(sharedName)[key] = JsonSerializer.SerializeToElement(value); Save(); } }
    public T Get<T>(string key, T defaultValue, string sharedName = null)
    { lock (_all) return Of(sharedName).TryGetValue(key, out var v) && v.ValueKind != JsonValueKind.Null ? v.Deserialize<T>() : defaultValue; }
}

public sealed class FakeConnectivity : IConnectivity
{
    NetworkAccess _access = NetworkAccess.Internet;
    public NetworkAccess NetworkAccess
    {
        get => _access;
        set { if (_access == value) return; _access = value; ConnectivityChanged?.Invoke(this, new(value, ConnectionProfiles)); }
    }
    /// <summary>
    /// The profiles are fixed rather than read from a real network: WiFi while access is Internet,
    /// otherwise none.
    /// </summary>
    public IEnumerable<ConnectionProfile> ConnectionProfiles => _access == NetworkAccess.Internet ? [ConnectionProfile.WiFi] : [];
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
}

public sealed class FakeAppInfo : IAppInfo
{
    public string PackageName => "com.selvotia.app";
    public string Name => "SelvoTia";
    public string VersionString => "1.0";
    public Version Version => new(1, 0);
    public string BuildString => "1";
    /// <summary>
    /// Does nothing here; on a phone this opens the app's settings page.
    /// </summary>
    public void ShowSettingsUI() { }
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

public sealed class FakeLauncher(Action<string> print) : ILauncher
{
    /// <summary>
    /// Always answers true here, whereas a phone checks whether some app can handle the URI;
    /// OpenAsync opens nothing and only prints the URI.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    public Task<bool> OpenAsync(Uri uri) { print("[launcher] open " + uri); return Task.FromResult(true); }
    public Task<bool> OpenAsync(OpenFileRequest request) { print("[launcher] open file " + request.File?.FullPath); return Task.FromResult(true); }
    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}

public sealed class FakeEmail(Action<string> print) : IEmail
{
    public bool IsComposeSupported => true;
    /// <summary>
    /// Only prints the recipients, subject and body; no composer appears as it would on a phone.
    /// </summary>
    public Task ComposeAsync(EmailMessage m)
    { print($"[email] to {string.Join(", ", m?.To ?? [])} subject {m?.Subject}" + (string.IsNullOrEmpty(m?.Body) ? "" : " body " + m.Body)); return Task.CompletedTask; }
}

public sealed class FakeFileSystem(string dataDir) : IFileSystem
{
    public string AppDataDirectory { get; } = Directory.CreateDirectory(Path.Combine(dataDir, "appdata")).FullName;
    public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(dataDir, "cache")).FullName;
    // The app's packaged files are those copied beside the program.
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

public sealed class FakeFilePicker : IFilePicker
{
    public string NextPath { get; set; }   // set by the `pick` command; null = the user cancels
    /// <summary>
    /// Ignores the options, so no file-type filter applies, and hands out the queued path once: a
    /// second pick without a new path gets null, as a cancel would.
    /// </summary>
    public Task<FileResult> PickAsync(PickOptions options = null)
    { var p = NextPath; NextPath = null; return Task.FromResult(p == null ? null : new FileResult(Path.GetFullPath(p))); }
    public async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => await PickAsync(options) is FileResult r ? [r] : [];
}
