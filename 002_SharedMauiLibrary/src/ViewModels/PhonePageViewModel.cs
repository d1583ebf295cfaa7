using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Mopups.Pages;
using SharedMauiLibrary.AppLogic.Constants;
using SharedMauiLibrary.Helpers;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// Sign-in by phone: the country (flag, code, mask), the number, and the request of an SMS code.
    /// TCodePage is pushed when the server sent a code, TPopupPage lists the countries.
    /// </summary>
    public partial class PhonePageViewModel<TCodePage, TPopupPage> : PhoneNumberViewModel<TPopupPage>, IPhonePageViewModel
        where TCodePage : Page, new()
        where TPopupPage : PopupPage, new()
    {
        private readonly INavigation _navigation;

        [ObservableProperty]
        private bool isBtnEnabled;

        [ObservableProperty]
        private bool isSignUpBtn;

        public SignUpLocalizationViewModel Localization { get; set; } = Extensions.Provider.GetService<SignUpLocalizationViewModel>();

        /// <summary>
        /// The flag shown until a country is picked.
        /// </summary>
        public string DefaultFlag
        {
            get => _defaultFlag;
            init => Flag = _defaultFlag = value;
        }
        private readonly string _defaultFlag;

        /// <summary>
        /// The dialling code shown until a country is picked; it also gives the starting mask.
        /// </summary>
        public string DefaultPhoneCode
        {
            get => _defaultPhoneCode;
            init
            {
                PhoneCode = _defaultPhoneCode = value;
                InputMask = PhoneCountries.Find(value)?.InputMask;
            }
        }
        private readonly string _defaultPhoneCode;

        /// <summary>
        /// The key of the app that signs in here (the shared library serves more than one app).
        /// </summary>
        public string Key { get; init; }

        /// <summary>
        /// Raised by the sign-up link; the page opens the sign-up page.
        /// </summary>
        public event Action OpenSignUp;

        public PhonePageViewModel(INavigation navigation)
        {
            _navigation = navigation;
        }

        /// <summary>
        /// The button needs all the mask's digits.
        /// </summary>
        protected override void OnPhoneNumberChanged() =>
            IsBtnEnabled = ValidationHelper.IsCompletePhone(Number, InputMask);

        [RelayCommand]
        private async Task GetCode()
        {
            string phone = PhoneCode + ValidationHelper.Digits(Number);

            if (await Extensions.Provider.GetService<IAccountService>().RequestCode(phone))
            {
                IsSignUpBtn = false;
                await _navigation.PushAsync(new TCodePage
                {
                    BindingContext = new CodePageViewModel(phone)
                });
            }
            else
            {
                // The server does not know the number: offer the sign-up.
                IsSignUpBtn = true;
            }
        }

        [RelayCommand]
        private Task SignUp()
        {
            OpenSignUp?.Invoke();
            return Task.CompletedTask;
        }
    }
}
