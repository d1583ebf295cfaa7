/*
 * Collects a new driver's name, surname, company, company address and email, plus a phone number
 * from the base class, and sends them to the server as one sign-up request. Each field has a
 * validation message; a null or empty message means valid, and the matching Is…Valid property is
 * raised with it so bindings refresh. Text fields are checked on every change, but the phone is
 * checked only on submit or on a language change. A language change re-runs only the checks that
 * currently fail, so their messages appear in the new language. The server's accept or reject
 * answer is shown in a popup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Mopups.Pages;
using SharedMauiLibrary.AppLogic.Constants;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models.ServerModels;
using SharedMauiLibrary.Helpers;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The sign-up request of a new driver. A field is checked when it changes and all are checked
    /// on "Sign up"; a field is valid while it has no validation message. TPopupPage lists the
    /// phone countries, as on the phone page.
    /// </summary>
    public partial class SignUpPageViewModel<TPopupPage> : PhoneNumberViewModel<TPopupPage>, ISignUpPageViewModel
        where TPopupPage : PopupPage, new()
    {
        [ObservableProperty]
        private string name;

        [ObservableProperty]
        private string surname;

        [ObservableProperty]
        private string company;

        [ObservableProperty]
        private string companyAddress;

        [ObservableProperty]
        private string email;

        /// <summary>
        /// Setting this also raises IsNameValid; the other five messages below follow the same
        /// pattern for their own Is…Valid.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsNameValid))]
        private string nameValidationMessage;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSurnameValid))]
        private string surnameValidationMessage;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCompanyValid))]
        private string companyValidationMessage;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCompanyAddressValid))]
        private string companyAddressValidationMessage;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsEmailValid))]
        private string emailValidationMessage;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsPhoneValid))]
        private string phoneValidationMessage;

        public bool IsNameValid => string.IsNullOrEmpty(NameValidationMessage);
        public bool IsSurnameValid => string.IsNullOrEmpty(SurnameValidationMessage);
        public bool IsCompanyValid => string.IsNullOrEmpty(CompanyValidationMessage);
        public bool IsCompanyAddressValid => string.IsNullOrEmpty(CompanyAddressValidationMessage);
        public bool IsEmailValid => string.IsNullOrEmpty(EmailValidationMessage);
        public bool IsPhoneValid => string.IsNullOrEmpty(PhoneValidationMessage);

        /// <summary>
        /// Resolves the language service on each tap rather than holding it.
        /// </summary>
        public Command ChangeLanguage { get; } = new Command(() => Extensions.Provider.GetService<ILanguageChangeSevice>().ChangeLanguage());

        public SignUpLocalizationViewModel Localization { get; set; } = Extensions.Provider.GetService<SignUpLocalizationViewModel>();

        public SignUpPageViewModel()
        {
            // Starts on the first country of the list; Flag, PhoneCode and InputMask belong to the
            // base class.
            var country = PhoneCountries.Countries[0];
            Flag = country.FlagSvg;
            PhoneCode = country.PhoneCode;
            InputMask = country.InputMask;

            // Shown messages are read again in the new language.
            WeakReferenceMessenger.Default.Register<LanguageChangeMessage>(this, (r, m) =>
            {
                // Fields with no message are skipped, so a field never touched stays unmarked
                // after the language changes.
                if (!IsNameValid) ValidateName();
                if (!IsSurnameValid) ValidateSurname();
                if (!IsCompanyValid) ValidateCompany();
                if (!IsCompanyAddressValid) ValidateCompanyAddress();
                if (!IsEmailValid) ValidateEmail();
                if (!IsPhoneValid) ValidatePhone();
            });
        }

        /// <summary>
        /// The generated setters call these only when the value actually changes.
        /// </summary>
        partial void OnNameChanged(string value) => ValidateName();
        partial void OnSurnameChanged(string value) => ValidateSurname();
        partial void OnCompanyChanged(string value) => ValidateCompany();
        partial void OnCompanyAddressChanged(string value) => ValidateCompanyAddress();
        partial void OnEmailChanged(string value) => ValidateEmail();

        /// <summary>
        /// Whitespace counts as empty: a name of three spaces gets NameValidation.
        /// </summary>
        private void ValidateName() =>
            NameValidationMessage = string.IsNullOrWhiteSpace(Name) ? SharedAppResource.NameValidation : null;

        private void ValidateSurname() =>
            SurnameValidationMessage = string.IsNullOrWhiteSpace(Surname) ? SharedAppResource.SurnameValidation : null;

        private void ValidateCompany() =>
            CompanyValidationMessage = string.IsNullOrWhiteSpace(Company) ? SharedAppResource.CompanyValidation : null;

        private void ValidateCompanyAddress() =>
            CompanyAddressValidationMessage = string.IsNullOrWhiteSpace(CompanyAddress) ? SharedAppResource.CompanyAddressValidation : null;

        private void ValidateEmail() =>
            EmailValidationMessage = ValidationHelper.IsEmail(Email) ? null : SharedAppResource.EmailValidation;

        /// <summary>
        /// Judged against the current InputMask, so the result depends on the selected country.
        /// </summary>
        private void ValidatePhone() =>
            PhoneValidationMessage = ValidationHelper.IsCompletePhone(Number, InputMask) ? null : SharedAppResource.PhoneValidation;

        /// <summary>
        /// As on the phone page, an empty number is not marked while typing; "Sign up" asks for it.
        /// </summary>
        protected override void OnPhoneNumberChanged()
        {
            // Only clears the message and never sets one, so an incomplete number gets its message
            // from ValidatePhone alone.
            if (IsValidNumber && !string.IsNullOrEmpty(Number))
            {
                PhoneValidationMessage = null;
            }
        }

        [RelayCommand]
        private async Task SignUp()
        {
            // All six checks run before the test, so every invalid field shows its message at
            // once, not just the first one found.
            ValidateName();
            ValidateSurname();
            ValidateCompany();
            ValidateCompanyAddress();
            ValidateEmail();
            ValidatePhone();

            if (!(IsNameValid && IsSurnameValid && IsCompanyValid && IsCompanyAddressValid && IsEmailValid && IsPhoneValid))
            {
                return;
            }

            // The blank-text checks above ensure Name, Surname, Company and CompanyAddress are
            // non-null here, so Trim cannot meet null for them. The phone is PhoneCode followed
            // directly by ValidationHelper.Digits(Number), with no separator.
            bool isAccepted = await Extensions.Provider.GetService<IServerService>().SignUp(new SignUpModel
            {
                Name = Name.Trim(),
                Surname = Surname.Trim(),
                Company = Company.Trim(),
                CompanyAddress = CompanyAddress.Trim(),
                Email = Email.Trim(),
                Phone = PhoneCode + ValidationHelper.Digits(Number)
            });

            // The popup appears for both answers, and the entered fields are kept either way.
            await Extensions.Provider.GetService<IPopupService>().DisplayAlertCostom(
                SharedAppResource.SignUp,
                isAccepted ? SharedAppResource.SignUpAccepted : SharedAppResource.SignUpRejected,
                SharedAppResource.Ok);
        }
    }
}
