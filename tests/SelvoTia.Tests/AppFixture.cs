using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Json;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;
using PhoneHost;

namespace SelvoTia.Tests;

/// <summary>
/// Starts the backend stand-in on a free loopback port for the tests of a class, and phones
/// (the app, started as stubs/PhoneHost starts it) with fresh storage against it.
/// </summary>
public sealed class AppFixture : IDisposable
{
    readonly Process _server;
    public string ServerUrl { get; }
    public HttpClient Http { get; }

    public AppFixture()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "SelvoTia.slnx"))) root = Path.GetDirectoryName(root);
        var dll = Directory.GetFiles(Path.Combine(root, "stubs/Server/bin"), "SelvoTia.Server.dll", SearchOption.AllDirectories).First();
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        ServerUrl = $"http://127.0.0.1:{port}";
        _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {ServerUrl}") { RedirectStandardOutput = true, WorkingDirectory = Path.GetDirectoryName(dll) });
        _server.OutputDataReceived += (_, e) => { if (e.Data != null) lock (ServerOutput) ServerOutput.Add(e.Data); };
        _server.BeginOutputReadLine();
        Environment.SetEnvironmentVariable("SELVOTIA_SERVER", ServerUrl);
        Http = new HttpClient { BaseAddress = new Uri(ServerUrl) };
        for (int i = 0; i < 100; i++)
        {
            try { if (Http.GetAsync("/debug/state").Result.IsSuccessStatusCode) return; } catch { }
            Thread.Sleep(100);
        }
        throw new InvalidOperationException("the server stand-in did not start");
    }

    public List<string> ServerOutput { get; } = new();

    /// <summary>The code the server printed last for this phone number.</summary>
    public string LastCode(string phone)
    {
        lock (ServerOutput)
            return ServerOutput.Last(l => l.Contains("[sms]") && l.Contains(phone)).Split(' ').SkipWhile(w => w != "code").ElementAt(1);
    }

    public string State() => Http.GetStringAsync("/debug/state").Result;

    /// <summary>A phone with a fresh install.</summary>
    public Phone NewPhone() => Phone.Start(Directory.CreateTempSubdirectory("phone").FullName);

    /// <summary>A fresh install signed in as the seed driver, on the language page (download: true → on Home).</summary>
    public Phone SignIn(bool download = true)
    {
        var phone = NewPhone();
        foreach (var step in new[] { "tap Get started", "type 1 60000001", "tap Get code" }) phone.Do(step);
        phone.Do("type 1 " + LastCode("+37060000001"));
        phone.Do("tap Continue");
        if (download) phone.Do("tap Continue");
        return phone;
    }

    /// <summary>A request to the server with the session of the phone started last.</summary>
    public HttpResponseMessage AsDriver(HttpMethod method, string route, object body = null)
    {
        var request = new HttpRequestMessage(method, route) { Content = body == null ? null : JsonContent.Create(body) };
        request.Headers.Authorization = new("Bearer", Preferences.Get(ApiClient.TokenKey, ""));
        return Http.Send(request);
    }

    public void Dispose() { _server.Kill(true); Http.Dispose(); }
}
