using System.Net;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;
using SharedMauiLibrary.AppLogic.Models.CourierModels;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.Services
{
    /// <summary>
    /// The driver's session: asks the server for an SMS code, signs in with it and keeps the token and
    /// phone in the device's preferences. A failed connection throws HttpRequestException.
    /// </summary>
    public class AccountService(ApiClient api, ILoadingService loadingService) : IAccountService
    {
        public const string PhoneKey = "SessionPhone";

        public event Action LoggedOut;

        public string Token => Preferences.Get(ApiClient.TokenKey, null);
        public string Phone => Preferences.Get(PhoneKey, null);

        public bool IsAuthorized() => !string.IsNullOrEmpty(Token);

        public async Task<bool> RequestCode(string phone)
        {
            try
            {
                await api.Post(ApiClient.Routes.RequestCode, new { phone });
                return true;
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }
        }

        public async Task<bool> Login(string phone, string code)
        {
            try
            {
                var answer = await api.Post<TokenAnswer>(ApiClient.Routes.Login, new { phone, code });
                Preferences.Set(ApiClient.TokenKey, answer.Token);
                Preferences.Set(PhoneKey, phone);
                return true;
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Unauthorized)
            {
                return false;
            }
        }

        /// <summary>The driver's data; null, and logged out, when the server no longer takes the session.</summary>
        public async Task<DriverModel> GetDriver()
        {
            try
            {
                return await api.Get<DriverModel>(ApiClient.Routes.Driver);
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Unauthorized)
            {
                await Logout();
                return null;
            }
        }

        /// <summary>Removes the account on the server, then ends the session.</summary>
        public async Task DeleteAccount()
        {
            await api.Delete(ApiClient.Routes.Account);
            await Logout();
        }

        /// <summary>Forgets the session and the loadings kept for it, then raises LoggedOut.</summary>
        public Task Logout()
        {
            Preferences.Remove(ApiClient.TokenKey);
            Preferences.Remove(PhoneKey);
            loadingService.ClearLoadings(true);
            LoggedOut?.Invoke();
            return Task.CompletedTask;
        }

        class TokenAnswer
        {
            public string Token { get; set; }
        }
    }
}
