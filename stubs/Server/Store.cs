// Stand-in for the app's backend: everything it keeps, in memory, and the plain work of each request.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.AppLogic.Models.CourierModels;
using SharedMauiLibrary.AppLogic.Models.ServerModels;

namespace SelvoTia.Server;

/// <summary>One driver's account and what the server keeps for it.</summary>
public class DriverState
{
    /// <summary>
    /// Keeps accounts, issued codes, sign-ups, feedback and loadings in memory, filled at
    /// construction from the seed, with changes to shared state made under one lock. The
    /// constructor joins each seed modification with its model and mark, and runs each seed loading
    /// through Calculate, placing it as current, history or prepared. A session starts with
    /// IssueCode, then Login, which consumes the code and returns the base64 phone joined by a dot
    /// to its HMAC signature. ByToken checks that signature and looks up the account. Create and
    /// Modify also go through Calculate, and AdminLoading moves a prepared loading to delivered
    /// when it is first asked for.
    /// </summary>
    public Driver Driver { get; set; }
    public LoadingDto Current { get; set; }
    public List<LoadingDto> History { get; } = [];
    /// <summary>Loadings the dispatcher prepared; they reach the device when it asks for them by id.</summary>
    public List<LoadingDto> Prepared { get; } = [];
    public List<LoadingDto> Delivered { get; } = [];
    public List<FavoriteLoadingModel> Favorites { get; set; } = [];

    public IEnumerable<LoadingDto> All() =>
        (Current == null ? [] : new[] { Current }).Concat(History).Concat(Delivered);
}

public class Store
{
    public const string ROAD_TRAIN = "Road train";

    readonly object _lock = new();
    readonly Seed _seed;
    readonly byte[] _secret;
    readonly Dictionary<string, DriverState> _drivers = [];
    readonly Dictionary<string, string> _codes = [];
    readonly List<object> _feedback = [];
    readonly List<object> _modelRequests = [];
    readonly List<SignUpModel> _signUps = [];
    int _nextLoadingId;

    public List<Modification> Modifications { get; }
    public List<Country> Countries => _seed.Countries;
    public List<Mark> Marks => _seed.Marks;
    public List<FleetTrailerModel> Trailers => _seed.Trailers;

    public Store(Seed seed)
    {
        _seed = seed;
        _secret = Encoding.UTF8.GetBytes(seed.TokenSecret);
        Modifications = seed.Modifications.Select(m =>
        {
            var model = seed.Models.First(x => x.Id == m.ModelId);
            return new Modification
            {
                Id = m.Id, ModelId = m.ModelId, MarkId = model.MarkId, Mark = seed.Marks.First(x => x.Id == model.MarkId).Name,
                Model = model.Name, Name = m.Name, Years = m.Years,
                Length = m.Length, Height = m.Height, Width = m.Width, Weight = m.Weight
            };
        }).ToList();

        foreach (var driver in seed.Drivers)
            _drivers[driver.Phone] = new DriverState { Driver = driver };

        foreach (var l in seed.Loadings)
        {
            var request = new NewLoadingDto
            {
                Countries = l.Countries.Select(c => new CountryLoadingModel { Code = c }).ToArray(),
                TrailerId = l.TrailerId,
                Vehicles = l.Vehicles
            };
            var (loading, error) = Calculate(request, l.Id);
            if (error != null) throw new InvalidDataException($"seed loading {l.Id}: {error}");
            loading.DateOfAdd = l.DateOfAdd;
            loading.NewHeight = l.NewHeight;
            var state = _drivers[l.Phone];
            switch (l.State)
            {
                case "current": state.Current = loading; break;
                case "history": state.History.Add(loading); break;
                case "prepared": loading.IsFromAdmin = true; state.Prepared.Add(loading); break;
                default: throw new InvalidDataException($"seed loading {l.Id}: state {l.State}");
            }
        }
        _nextLoadingId = seed.Loadings.Select(l => l.Id).DefaultIfEmpty(0).Max() + 1;
    }

    public static string NormalizePhone(string phone) =>
        phone == null ? "" : "+" + new string(phone.Where(char.IsDigit).ToArray());

    // ---------- account ----------

    /// <summary>Issues a code for a known phone and prints it in place of the SMS; false for an unknown one.</summary>
    public bool IssueCode(string phone)
    {
        phone = NormalizePhone(phone);
        lock (_lock)
        {
            if (!_drivers.ContainsKey(phone)) return false;
            var code = RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");
            _codes[phone] = code;
            Console.WriteLine($"[sms] code {code} for {phone}");
            return true;
        }
    }

    /// <summary>The session token for the phone when the code is the one issued to it (used up), else null.</summary>
    public string Login(string phone, string code)
    {
        phone = NormalizePhone(phone);
        lock (_lock)
        {
            if (!_drivers.ContainsKey(phone) || !_codes.TryGetValue(phone, out var issued) || issued != code?.Trim())
                return null;
            _codes.Remove(phone);
            return $"{Convert.ToBase64String(Encoding.UTF8.GetBytes(phone))}.{Sign(phone)}";
        }
    }

    string Sign(string phone) => Convert.ToHexString(HMACSHA256.HashData(_secret, Encoding.UTF8.GetBytes(phone)));

    /// <summary>The account a token was issued for; the token is signed, so it outlives a restart of the server.</summary>
    public DriverState ByToken(string token)
    {
        var parts = token?.Split('.');
        if (parts is not { Length: 2 }) return null;
        string phone;
        try { phone = Encoding.UTF8.GetString(Convert.FromBase64String(parts[0])); }
        catch (FormatException) { return null; }
        if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(Sign(phone)), Encoding.ASCII.GetBytes(parts[1])))
            return null;
        lock (_lock) return _drivers.GetValueOrDefault(phone);
    }

    public void DeleteAccount(DriverState state)
    {
        lock (_lock) _drivers.Remove(state.Driver.Phone);
        Console.WriteLine($"[account] deleted {state.Driver.Phone}");
    }

    /// <summary>Checks a sign-up request and keeps it; the field errors when it is not valid.</summary>
    public (Dictionary<string, string> Errors, HttpStatusCode Status) SignUp(SignUpModel r)
    {
        var errors = new Dictionary<string, string>();
        if (string.IsNullOrWhiteSpace(r.Name)) errors["name"] = "required";
        if (string.IsNullOrWhiteSpace(r.Surname)) errors["surname"] = "required";
        if (string.IsNullOrWhiteSpace(r.Company)) errors["company"] = "required";
        if (string.IsNullOrWhiteSpace(r.CompanyAddress)) errors["companyAddress"] = "required";
        if (r.Email == null || !Regex.IsMatch(r.Email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) errors["email"] = "not an e-mail address";
        var phone = NormalizePhone(r.Phone);
        if (!Regex.IsMatch(phone, @"^\+\d{8,15}$")) errors["phone"] = "not a phone number";
        if (errors.Count > 0) return (errors, HttpStatusCode.BadRequest);
        lock (_lock)
        {
            if (_drivers.ContainsKey(phone) || _signUps.Any(s => s.Phone == phone))
                return (new() { ["phone"] = "already registered" }, HttpStatusCode.Conflict);
            r.Phone = phone;
            _signUps.Add(r);
        }
        Console.WriteLine($"[signup] {r.Name} {r.Surname}, {r.Company}, {phone}");
        return (null, HttpStatusCode.OK);
    }

    // ---------- driver ----------

    public DriverModel DriverData(DriverState state)
    {
        lock (_lock)
        {
            var d = state.Driver;
            return new DriverModel
            {
                Id = d.Id,
                Name = d.Names.GetValueOrDefault(d.NamesLanguage) ?? d.Names.GetValueOrDefault("en") ?? d.Names.Values.FirstOrDefault(),
                Phone = d.Phone,
                Company = d.Company,
                RoadTrain = d.RoadTrain,
                Vin = d.Vin,
                CarCarrierId = d.CarCarrierId,
                CarCarrierNumber = _seed.CarCarriers.FirstOrDefault(c => c.Id == d.CarCarrierId)?.Number,
                TrailerId = d.TrailerId,
                TrailerName = Trailers.FirstOrDefault(t => t.Id == d.TrailerId)?.Name ?? ROAD_TRAIN,
                SupportEmail = d.SupportEmail
            };
        }
    }

    public void SetLanguage(DriverState state, string language)
    {
        lock (_lock) state.Driver.Language = language;
    }

    public void SetNamesLanguage(DriverState state, string code)
    {
        lock (_lock) state.Driver.NamesLanguage = code?.Trim().ToLowerInvariant();
    }

    public bool SetTrailer(DriverState state, int trailerId)
    {
        lock (_lock)
        {
            if (Trailers.All(t => t.Id != trailerId)) return false;
            state.Driver.TrailerId = trailerId;
            return true;
        }
    }

    public bool? IsCarCarrierActive(int id) => _seed.CarCarriers.FirstOrDefault(c => c.Id == id)?.Active;

    // ---------- loadings ----------

    public LoadingsAnswer Loadings(DriverState state)
    {
        lock (_lock)
            return new LoadingsAnswer
            {
                Current = state.Current,
                History = state.History.OrderByDescending(l => l.DateOfAdd).ToList(),
                Admin = state.Delivered.Select(l => l.Id).ToList()
            };
    }

    /// <summary>Stores a loading sent by the device as the driver's current one; the former current goes to history.</summary>
    public (LoadingDto Loading, string Error) Create(DriverState state, NewLoadingDto request)
    {
        lock (_lock)
        {
            var (loading, error) = Calculate(request, _nextLoadingId);
            if (error != null) return (null, error);
            _nextLoadingId++;
            if (state.Current != null) state.History.Insert(0, state.Current);
            state.Current = loading;
            return (loading, null);
        }
    }

    /// <summary>Recalculates one of the driver's loadings with changed limits and cars.</summary>
    public (LoadingDto Loading, string Error) Modify(DriverState state, int id, LoadingRefreshDto change)
    {
        lock (_lock)
        {
            var old = state.All().FirstOrDefault(l => l.Id == id);
            if (old == null) return (null, null);
            var (loading, error) = Calculate(new NewLoadingDto
            {
                Countries = old.Countries, TrailerId = old.TrailerId, TrailerName = old.TrailerName, Vehicles = change.Vehicles
            }.WithLimitsOf(change), id);
            if (error != null) return (null, error);
            loading.DateOfAdd = old.DateOfAdd;
            loading.SendToDriverDateTime = old.SendToDriverDateTime;
            loading.IsFromAdmin = old.IsFromAdmin;
            loading.HasFeedback = old.HasFeedback;
            if (state.Current == old) state.Current = loading;
            Replace(state.History, old, loading);
            Replace(state.Delivered, old, loading);
            return (loading, null);
        }
    }

    static void Replace(List<LoadingDto> list, LoadingDto old, LoadingDto loading)
    {
        var i = list.IndexOf(old);
        if (i >= 0) list[i] = loading;
    }

    /// <summary>A loading the dispatcher prepared for the driver; it counts as delivered from then on.</summary>
    public LoadingDto AdminLoading(DriverState state, int id)
    {
        lock (_lock)
        {
            var loading = state.Delivered.FirstOrDefault(l => l.Id == id);
            if (loading != null) return loading;
            loading = state.Prepared.FirstOrDefault(l => l.Id == id);
            if (loading == null) return null;
            state.Prepared.Remove(loading);
            loading.SendToDriverDateTime = DateTime.Now;
            state.Delivered.Add(loading);
            return loading;
        }
    }

    public List<LoadingDto> Favorites(DriverState state)
    {
        lock (_lock)
            return state.Favorites.Select(f => state.All().FirstOrDefault(l => l.Id == f.LoadingId))
                .Where(l => l != null).ToList();
    }

    public void SetFavorites(DriverState state, List<FavoriteLoadingModel> favorites)
    {
        lock (_lock) state.Favorites = favorites ?? [];
    }

    /// <summary>
    /// The plain stand-in of the backend's calculation: the route's countries with their limits, the
    /// loading's limits (those asked for, else the route's strictest), the cars from the reference
    /// data, and a scheme per car row (a rectangle per car, with its name).
    /// </summary>
    (LoadingDto, string) Calculate(NewLoadingDto r, int id)
    {
        if (r.Countries == null || r.Countries.Length == 0) return (null, "the route has no country");
        var route = new List<(Country Country, bool IsExtern)>();
        foreach (var c in r.Countries)
        {
            var country = Countries.FirstOrDefault(x => string.Equals(x.Code, c.Code, StringComparison.OrdinalIgnoreCase));
            if (country == null) return (null, $"unknown country {c.Code}");
            route.Add((country, c.IsExtern));
        }
        var vehicles = new List<VehicleModel>();
        foreach (var v in r.Vehicles ?? [])
        {
            var m = Modifications.FirstOrDefault(x => x.Id == v.ModificationId);
            if (m == null) return (null, $"unknown modification {v.ModificationId}");
            if (v.Count <= 0) return (null, $"count of {m.FullName} is {v.Count}");
            vehicles.Add(new VehicleModel { ModificationId = m.Id, Count = v.Count, FullName = m.FullName, Length = m.Length, Height = m.Height, Weight = m.Weight });
        }
        if (vehicles.Count == 0) return (null, "the loading has no car");

        int Limit(int asked, Func<Country, int> limit) => asked > 0 ? asked : route.Min(x => limit(x.Country));
        var trailer = Trailers.FirstOrDefault(t => t.Id == r.TrailerId);
        var loading = new LoadingDto
        {
            Id = id,
            ServerId = id,
            DateOfAdd = DateTime.Now,
            Countries = route.Select(x => new CountryLoadingModel { Code = x.Country.Code, Name = x.Country.Name, IsExtern = x.IsExtern }
                .WithLimitsOf(x.Country)).ToArray(),
            MaxLength = Limit(r.MaxLength, c => c.MaxLength),
            MaxWidth = route.Min(x => x.Country.MaxWidth),
            MaxHeight = Limit(r.MaxHeight, c => c.MaxHeight),
            MaxOverhang = Limit(r.MaxOverhang, c => c.MaxOverhang),
            MaxTrailerAxleLoad = Limit(r.MaxTrailerAxleLoad, c => c.MaxTrailerAxleLoad),
            MaxTruckFrontAxleLoad = Limit(r.MaxTruckFrontAxleLoad, c => c.MaxTruckFrontAxleLoad),
            MaxTruckRearAxleLoad = Limit(r.MaxTruckRearAxleLoad, c => c.MaxTruckRearAxleLoad),
            TrailerId = trailer?.Id ?? 0,
            TrailerName = trailer?.Name ?? (string.IsNullOrWhiteSpace(r.TrailerName) ? ROAD_TRAIN : r.TrailerName),
            Vehicles = vehicles,
            Svgs = vehicles.Select(RowSvg).ToArray(),
            Status = LoadingStatuses.Calculated
        };
        return (loading, null);
    }

    /// <summary>One car row of a scheme: its cars side by side, 1 px per cm, each named.</summary>
    static string RowSvg(VehicleModel v)
    {
        int w = v.Length / 10, h = v.Height / 10, gap = 10;
        int width = v.Count * (w + gap) + gap, height = h + 50;
        var sb = new StringBuilder();
        sb.Append($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{width}\" height=\"{height}\" viewBox=\"0 0 {width} {height}\">");
        sb.Append($"<text x=\"{gap}\" y=\"20\" font-size=\"16\">{v.Count} x {WebUtility.HtmlEncode(v.FullName)}</text>");
        for (int i = 0; i < v.Count; i++)
        {
            int x = gap + i * (w + gap);
            sb.Append($"<rect x=\"{x}\" y=\"40\" width=\"{w}\" height=\"{h}\" fill=\"#e8eef6\" stroke=\"#1f3b5c\" stroke-width=\"2\"/>");
            sb.Append($"<text x=\"{x + w / 2}\" y=\"{40 + h / 2}\" font-size=\"14\" text-anchor=\"middle\">{WebUtility.HtmlEncode(v.FullName)}</text>");
        }
        sb.Append("</svg>");
        return sb.ToString();
    }

    /// <summary>A modification's side view: its length and height, 1 px per cm, with its name.</summary>
    public static string ModificationSvg(Modification m)
    {
        int w = m.Length / 10, h = m.Height / 10;
        return $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{w + 20}\" height=\"{h + 50}\" viewBox=\"0 0 {w + 20} {h + 50}\">" +
               $"<text x=\"10\" y=\"20\" font-size=\"16\">{WebUtility.HtmlEncode(m.FullName)} {m.Length}x{m.Height} mm</text>" +
               $"<rect x=\"10\" y=\"40\" width=\"{w}\" height=\"{h}\" fill=\"#e8eef6\" stroke=\"#1f3b5c\" stroke-width=\"2\"/></svg>";
    }

    // ---------- feedback, model requests ----------

    public void AddFeedback(DriverState state, FeedbackModel f)
    {
        lock (_lock)
        {
            var loading = f.LoadingId == null ? null : state.All().FirstOrDefault(l => l.Id == f.LoadingId);
            if (loading != null) loading.HasFeedback = true;
            _feedback.Add(new
            {
                phone = state.Driver.Phone, time = DateTime.Now, f.LoadingId, f.Rating, f.Text, f.FileName,
                fileBytes = f.FileBase64 == null ? 0 : Convert.FromBase64String(f.FileBase64).Length
            });
        }
        Console.WriteLine($"[feedback] {state.Driver.Phone}: {f.Rating} stars, loading {f.LoadingId?.ToString() ?? "-"}, file {f.FileName ?? "-"}");
    }

    public void AddModelRequest(DriverState state, SendModelRequestModel r)
    {
        lock (_lock) _modelRequests.Add(new { phone = state.Driver.Phone, time = DateTime.Now, r.Brand, r.Model, r.Year, r.Comment });
        Console.WriteLine($"[model request] {r.Brand} {r.Model} {r.Year}");
    }

    // ---------- debug ----------

    public object State()
    {
        lock (_lock)
            return new
            {
                feedback = _feedback.ToList(),
                modelRequests = _modelRequests.ToList(),
                signUps = _signUps.ToList(),
                drivers = _drivers.Values.Select(s => new
                {
                    phone = s.Driver.Phone,
                    language = s.Driver.Language,
                    namesLanguage = s.Driver.NamesLanguage,
                    trailerId = s.Driver.TrailerId,
                    trailer = Trailers.FirstOrDefault(t => t.Id == s.Driver.TrailerId)?.Name,
                    favorites = s.Favorites.ToList(),
                    current = s.Current,
                    history = s.History.ToList(),
                    delivered = s.Delivered.ToList(),
                    prepared = s.Prepared.Select(l => l.Id).ToList()
                }).ToList()
            };
    }

    public static Seed LoadSeed(string path)
    {
        var options = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip };
        return JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), options);
    }
}
