namespace SharedMauiLibrary
{
    public static class Constans
    {
        /// <summary>
        /// The backend's address, a setting the host passes in the SELVOTIA_SERVER environment variable.
        /// </summary>
        public static string ServerUrl => Environment.GetEnvironmentVariable("SELVOTIA_SERVER") ?? "";

        /// <summary>
        /// The server the app talks to, shown after the version.
        /// </summary>
        public static string GetServer() =>
            Uri.TryCreate(ServerUrl, UriKind.Absolute, out var uri) ? $" ({uri.Authority})" : "";

        public const string SERBIAN_USER_MANUAL_URL = "https://manuals.example/sr";
        public const string ENGLISH_USER_MANUAL_URL = "https://manuals.example/en";
        public const string RUSSIAN_USER_MANUAL_URL = "https://manuals.example/ru";
        public const string UKRAINIAN_USER_MANUAL_URL = "https://manuals.example/uk";
        public const string ROMANIAN_USER_MANUAL_URL = "https://manuals.example/ro";
    }
}
