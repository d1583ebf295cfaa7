using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;

namespace SharedMauiLibrary.AppLogic.Models
{
    public class Log(string source, string message, LogType type)
    {
        public DateTime Time { get; } = DateTime.Now;
        public string Source { get; } = source;
        public string Message { get; } = message;
        public LogType Type { get; } = type;

        public override string ToString() => $"{Time:dd.MM.yy HH:mm:ss} [{Type}] {Source}: {Message}";
    }

    /// <summary>
    /// One vehicle modification of the reference data: a mark's model in one body and years.
    /// </summary>
    public class ModificationModel
    {
        public int Id { get; set; }
        public string Mark { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        /// <summary>Years and size, shown under the name.</summary>
        public string Data { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int Weight { get; set; }

        public string FullName => $"{Mark} {Model} {Name}".Trim();

        /// <summary>The picked model is bound to a label as it is, so it shows its full name.</summary>
        public override string ToString() => FullName;
    }

    public class TrailerModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Vin { get; set; }
        public string Number { get; set; }
        public bool IsSelected { get; set; }
    }

    public class CountryFlagModel
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string PhoneCode { get; set; }
        public string FlagSvg { get; set; }
        public string Flag => FlagSvg;
        public string InputMask { get; set; }
    }

    /// <summary>
    /// A country of a loading's route with its limits.
    /// </summary>
    public class CountryLoadingModel : LoadingLimits
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsExtern { get; set; }
    }

    /// <summary>
    /// A car of a loading: how many of one modification.
    /// </summary>
    public class VehicleModel
    {
        public int ModificationId { get; set; }
        public int Count { get; set; }
        public string FullName { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Weight { get; set; }
    }

    /// <summary>
    /// The loading being created, as it is sent to the server.
    /// </summary>
    public class NewLoadingModel : NewLoadingDto
    {
        public int Id { get; set; }
    }
}
