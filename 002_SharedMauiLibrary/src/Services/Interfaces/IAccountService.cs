using SharedMauiLibrary.AppLogic.Models.CourierModels;

namespace SharedMauiLibrary.Services.Interfaces
{
    /// <summary>
    /// The driver's session: signs in by phone and SMS code, keeps the token and phone in the
    /// device's preferences.
    /// </summary>
    public interface IAccountService
    {
        bool IsAuthorized();
        Task Logout();
        string Token { get; }
        string Phone { get; }
        /// <summary>Asks the server to send a code; false when the server does not know the number.</summary>
        Task<bool> RequestCode(string phone);
        /// <summary>True when the server accepted the code; the session is then kept.</summary>
        Task<bool> Login(string phone, string code);
        Task<DriverModel> GetDriver();
        Task DeleteAccount();
        event Action LoggedOut;
    }
}
