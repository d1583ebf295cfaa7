/*
 * Every public call funnels through SendChecked, which builds the absolute address, adds the
 * stored token and any JSON body, and on a failed status disposes the answer and throws. The typed
 * variants then read the body as JSON with the shared options; the untyped ones only dispose the
 * answer. The token is read again for each request, so a new or removed token takes effect on the
 * next call.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SharedMauiLibrary.ApiService.ApiServiceHelpers
{
    /// <summary>
    /// The one place that knows the server: its address (<see cref="Constans.ServerUrl"/>) and its
    /// routes. Sends JSON with the session token as a bearer token; an answer that is not a success
    /// throws an HttpRequestException carrying its status code.
    /// </summary>
    public class ApiClient
    {
        /// <summary>The Preferences key of the session token, written by the account service.</summary>
        public const string TokenKey = "SessionToken";

        /// <summary>
        /// Web defaults give camelCase names and case-insensitive reading; the converter writes
        /// enums by member name, so LoadingStatuses.Calculated travels as "Calculated".
        /// </summary>
        public static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
        {
            Converters = { new JsonStringEnumConverter() }
        };

        /// <summary>
        /// The client is registered as a singleton, so this one HttpClient serves the app's
        /// lifetime; a request running past 30 seconds fails with a TaskCanceledException.
        /// </summary>
        readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Routes are relative and have no leading slash, so they are resolved under the server
        /// address after its trailing slash.
        /// </summary>
        public static class Routes
        {
            public const string RequestCode = "api/account/code";
            public const string Login = "api/account/login";
            public const string SignUp = "api/account/signup";
            public const string Account = "api/account";
            public const string Driver = "api/driver";
            public const string DriverLanguage = "api/driver/language";
            public const string DriverNames = "api/driver/names";
            public const string DriverTrailer = "api/driver/trailer";
            public const string Trailers = "api/trailers";
            public static string CarCarrierActive(int id) => $"api/carriers/{id}/active";
            public const string Marks = "api/reference/marks";
            public const string Modifications = "api/reference/modifications";
            public const string Countries = "api/reference/countries";
            /// <summary>
            /// Ids are joined with commas: [3, 7] gives "api/reference/svgs?ids=3,7", and an empty
            /// list leaves "ids=" with nothing after it.
            /// </summary>
            public static string ModificationSvgs(IEnumerable<int> ids) => $"api/reference/svgs?ids={string.Join(",", ids)}";
            public const string Loadings = "api/loadings";
            public static string Loading(int id) => $"api/loadings/{id}";
            public static string AdminLoading(int id) => $"api/loadings/admin/{id}";
            public const string Favorites = "api/favorites";
            public const string Feedback = "api/feedback";
            public const string ModelRequests = "api/model-requests";
        }

        public Task<T> Get<T>(string route) => Send<T>(HttpMethod.Get, route, null);
        public Task<T> Post<T>(string route, object body) => Send<T>(HttpMethod.Post, route, body);
        public Task Post(string route, object body) => Send(HttpMethod.Post, route, body);
        public Task<T> Put<T>(string route, object body) => Send<T>(HttpMethod.Put, route, body);
        public Task Put(string route, object body) => Send(HttpMethod.Put, route, body);
        public Task Delete(string route) => Send(HttpMethod.Delete, route, null);

        async Task<T> Send<T>(HttpMethod method, string route, object body)
        {
            using var response = await SendChecked(method, route, body);
            return await response.Content.ReadFromJsonAsync<T>(JsonOptions);
        }

        async Task Send(HttpMethod method, string route, object body)
        {
            // The checked answer is disposed at once and its body is not read.
            using var response = await SendChecked(method, route, body);
        }

        async Task<HttpResponseMessage> SendChecked(HttpMethod method, string route, object body)
        {
            // Without a trailing slash, resolving a route would replace the base's last path
            // segment, so any trailing slashes are trimmed and exactly one is added back. An empty
            // or relative setting fails TryCreate and throws before any request is sent.
            if (!Uri.TryCreate(Constans.ServerUrl.TrimEnd('/') + "/", UriKind.Absolute, out var server))
                throw new HttpRequestException("The server's address (SELVOTIA_SERVER) is not set.");

            using var request = new HttpRequestMessage(method, new Uri(server, route));
            // With no stored token, the request goes out without an Authorization header.
            var token = Preferences.Get(TokenKey, null);
            if (!string.IsNullOrEmpty(token))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // The body is serialized by its runtime type, so a NewLoadingModel passed where a
            // NewLoadingDto is expected keeps its Id.
            if (body != null)
                request.Content = JsonContent.Create(body, body.GetType(), options: JsonOptions);

            var response = await _http.SendAsync(request);
            if (!response.IsSuccessStatusCode)
            {
                var status = response.StatusCode;
                // The caller never sees the failed answer, so it is disposed here; the message
                // holds only method, route and status, as in "GET api/driver: 404 NotFound".
                response.Dispose();
                throw new HttpRequestException($"{method} {route}: {(int)status} {status}", null, status);
            }
            // On success, ownership passes to the caller, which disposes the answer with using.
            return response;
        }
    }
}
