namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The texts of the sign-in and sign-up pages.
    /// </summary>
    public class SignUpLocalizationViewModel : LocalizedTextsViewModel
    {
        public string SendCodeMessage => Get(nameof(SendCodeMessage));
        public string PhoneNumber => Get(nameof(PhoneNumber));
        public string GetCode => Get(nameof(GetCode));
        public string SignUpLabel => Get(nameof(SignUpLabel));
        public string SignUp => Get(nameof(SignUp));

        // Field labels of the sign-up page.
        public string Name => Get(nameof(Name));
        public string Surname => Get(nameof(Surname));
        public string Company => Get(nameof(Company));
        public string CompanyAddress => Get(nameof(CompanyAddress));
        public string Email => Get(nameof(Email));
    }
}
