// Stand-in for the app's backend: the shapes of its seed data, stored state and the answers the app has no class for;
// what goes over the wire otherwise is the shared library's own classes (compiled in, see Server.csproj).
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.AppLogic.Models.ServerModels;

namespace SelvoTia.Server;

public class Seed
{
    public string TokenSecret { get; set; }
    public List<Country> Countries { get; set; } = [];
    public List<Mark> Marks { get; set; } = [];
    public List<CarModel> Models { get; set; } = [];
    public List<SeedModification> Modifications { get; set; } = [];
    public List<FleetTrailerModel> Trailers { get; set; } = [];
    public List<CarCarrier> CarCarriers { get; set; } = [];
    public List<Driver> Drivers { get; set; } = [];
    public List<SeedLoading> Loadings { get; set; } = [];
}

public class Country : LoadingLimits
{
    public string Code { get; set; }
    public string Name { get; set; }
    public int MaxWidth { get; set; }
}

public class Mark
{
    public int Id { get; set; }
    public string Name { get; set; }
}

public class CarModel
{
    public int Id { get; set; }
    public int MarkId { get; set; }
    public string Name { get; set; }
}

public class SeedModification
{
    public int Id { get; set; }
    public int ModelId { get; set; }
    public string Name { get; set; }
    public string Years { get; set; }
    public int Length { get; set; }
    public int Height { get; set; }
    public int Width { get; set; }
    public int Weight { get; set; }
}

/// <summary>A modification as the reference-data endpoint sends it: the seed's, with its mark and model.</summary>
public class Modification : SeedModification
{
    public int MarkId { get; set; }
    public string Mark { get; set; }
    public string Model { get; set; }
    public string FullName => $"{Mark} {Model} {Name}".Trim();
}

public class CarCarrier
{
    public int Id { get; set; }
    public string Number { get; set; }
    public bool Active { get; set; }
}

public class Driver
{
    public int Id { get; set; }
    public string Phone { get; set; }
    public Dictionary<string, string> Names { get; set; } = [];
    public string Company { get; set; }
    public string RoadTrain { get; set; }
    public string Vin { get; set; }
    public int CarCarrierId { get; set; }
    public int TrailerId { get; set; }
    public string SupportEmail { get; set; }
    public string Language { get; set; }
    /// <summary>The language of the names the driver's data is sent with.</summary>
    public string NamesLanguage { get; set; } = "en";
}

/// <summary>A loading of the seed: the route, trailer and cars it was made from.</summary>
public class SeedLoading
{
    public int Id { get; set; }
    public string Phone { get; set; }
    /// <summary>current, history or prepared (made by the dispatcher, pushed later).</summary>
    public string State { get; set; }
    public DateTime DateOfAdd { get; set; }
    public int TrailerId { get; set; }
    public List<string> Countries { get; set; } = [];
    public List<VehicleModel> Vehicles { get; set; } = [];
    /// <summary>The height the scheme came out with, where it differs from the route's maximum (cm).</summary>
    public int? NewHeight { get; set; }
}

public record PhoneRequest(string Phone);
public record LoginRequest(string Phone, string Code);
public record TokenAnswer(string Token);
public record LanguageRequest(string Language);
public record NamesRequest(string LanguageCode);
public record TrailerRequest(int TrailerId);
