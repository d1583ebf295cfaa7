// Stand-in for the app's backend: a minimal API on 127.0.0.1, in memory, seeded from seed.json.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5123   (or a bare port: -- 5123)
using System.Text.Json.Serialization;
using SelvoTia.Server;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Models.ServerModels;

var port = args.FirstOrDefault(a => int.TryParse(a, out _));
var seedArg = Array.IndexOf(args, "--seed");
var seedPath = seedArg >= 0 && seedArg + 1 < args.Length ? args[seedArg + 1] : Path.Combine(AppContext.BaseDirectory, "seed.json");

var builder = WebApplication.CreateBuilder(args.Where(a => a != port).ToArray());
if (port != null)
    builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
else if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5123");
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.Converters.Add(new JsonStringEnumConverter()));
builder.Services.AddSingleton(new Store(Store.LoadSeed(seedPath)));

var app = builder.Build();
var store = app.Services.GetRequiredService<Store>();

// ---------- account (no session needed) ----------
var account = app.MapGroup("/api/account");
account.MapPost("/code", (PhoneRequest r) =>
    store.IssueCode(r.Phone) ? Results.Ok(new { known = true }) : Results.NotFound(new { known = false }));
account.MapPost("/login", (LoginRequest r) =>
    store.Login(r.Phone, r.Code) is { } token ? Results.Ok(new TokenAnswer(token)) : Results.Unauthorized());
account.MapPost("/signup", (SignUpModel r) =>
{
    var (errors, status) = store.SignUp(r);
    return errors == null ? Results.Ok(new { accepted = true }) : Results.Json(new { errors }, statusCode: (int)status);
});

// ---------- everything else needs the session token ----------
var api = app.MapGroup("/api").AddEndpointFilter(async (ctx, next) =>
{
    var header = ctx.HttpContext.Request.Headers.Authorization.ToString();
    var state = header.StartsWith("Bearer ") ? store.ByToken(header["Bearer ".Length..]) : null;
    if (state == null) return Results.Unauthorized();
    ctx.HttpContext.Items[nameof(DriverState)] = state;
    return await next(ctx);
});
DriverState Me(HttpContext c) => (DriverState)c.Items[nameof(DriverState)];

api.MapDelete("/account", (HttpContext c) => { store.DeleteAccount(Me(c)); return Results.NoContent(); });

api.MapGet("/driver", (HttpContext c) => store.DriverData(Me(c)));
api.MapPut("/driver/language", (HttpContext c, LanguageRequest r) =>
{
    if (string.IsNullOrWhiteSpace(r.Language)) return Results.BadRequest();
    store.SetLanguage(Me(c), r.Language);
    return Results.NoContent();
});
api.MapPut("/driver/names", (HttpContext c, NamesRequest r) =>
{
    if (string.IsNullOrWhiteSpace(r.LanguageCode)) return Results.BadRequest();
    store.SetNamesLanguage(Me(c), r.LanguageCode);
    return Results.Ok(store.DriverData(Me(c)));
});
api.MapPut("/driver/trailer", (HttpContext c, TrailerRequest r) =>
    store.SetTrailer(Me(c), r.TrailerId) ? Results.Ok(store.DriverData(Me(c))) : Results.NotFound());
api.MapGet("/trailers", () => store.Trailers);
api.MapGet("/carriers/{id:int}/active", (int id) =>
    store.IsCarCarrierActive(id) is { } active ? Results.Ok(new { active }) : Results.NotFound());

api.MapGet("/reference/marks", () => store.Marks);
api.MapGet("/reference/modifications", () => store.Modifications);
api.MapGet("/reference/countries", () => store.Countries);
api.MapGet("/reference/svgs", (string ids) =>
{
    var wanted = (ids ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToHashSet();
    return store.Modifications.Where(m => wanted.Count == 0 || wanted.Contains(m.Id))
        .Select(m => new ModificationSvgModel { ModificationId = m.Id, Svg = Store.ModificationSvg(m) });
});

api.MapGet("/loadings", (HttpContext c) => store.Loadings(Me(c)));
api.MapPost("/loadings", (HttpContext c, NewLoadingDto r) =>
{
    var (loading, error) = store.Create(Me(c), r);
    return loading != null ? Results.Ok(loading) : Results.BadRequest(new { error });
});
api.MapPut("/loadings/{id:int}", (HttpContext c, int id, LoadingRefreshDto r) =>
{
    var (loading, error) = store.Modify(Me(c), id, r);
    return loading != null ? Results.Ok(loading) : error != null ? Results.BadRequest(new { error }) : Results.NotFound();
});
api.MapGet("/loadings/admin/{id:int}", (HttpContext c, int id) =>
    store.AdminLoading(Me(c), id) is { } loading ? Results.Ok(loading) : Results.NotFound());

api.MapGet("/favorites", (HttpContext c) => store.Favorites(Me(c)));
api.MapPut("/favorites", (HttpContext c, List<FavoriteLoadingModel> favorites) =>
{
    store.SetFavorites(Me(c), favorites);
    return Results.NoContent();
});

api.MapPost("/feedback", (HttpContext c, FeedbackModel f) =>
{
    if (f.Rating is < 0 or > 5 || string.IsNullOrWhiteSpace(f.Text)) return Results.BadRequest();
    store.AddFeedback(Me(c), f);
    return Results.NoContent();
});
api.MapPost("/model-requests", (HttpContext c, SendModelRequestModel r) =>
{
    if (string.IsNullOrWhiteSpace(r.Brand) || string.IsNullOrWhiteSpace(r.Model) || r.Year < 1900 || r.Year > DateTime.Now.Year + 1)
        return Results.BadRequest();
    store.AddModelRequest(Me(c), r);
    return Results.Ok(new { accepted = true });
});

// ---------- what the server stored, for a test or a person ----------
app.MapGet("/debug/state", () => store.State());

app.Start();
Console.WriteLine($"[server] listening on {string.Join(", ", app.Urls)}");
app.WaitForShutdown();
