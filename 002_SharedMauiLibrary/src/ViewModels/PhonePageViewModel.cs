using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Mopups.Pages;
using Mopups.Services;
using SharedMauiLibrary.AppLogic.Constants;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Helpers;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// Sign-in by phone: the country (flag, code, mask), the number, and the request of an SMS code.
    /// TCodePage is pushed when the server sent a code, TPopupPage lists the countries.
    /// </summary>
    public partial class PhonePageViewModel<TCodePage, TPopupPage> : ObservableObject, IPhonePageViewModel
        where TCodePage : Page, new()
        where TPopupPage : PopupPage, new()
    {
        private readonly INavigation _navigation;

        [ObservableProperty]
        private string flag;

        [ObservableProperty]
        private string phoneCode;

        [ObservableProperty]
        private string number;

        private string _inputMask;
        public string InputMask
        {
            get => _inputMask;
            private set => SetProperty(ref _inputMask, value);
        }

        [ObservableProperty]
        private bool isBtnEnabled;

        [ObservableProperty]
        private bool isPopupEnable = true;

        [ObservableProperty]
        private bool isValidNumber = true;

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

            WeakReferenceMessenger.Default.Register<SelectPhoneCountryMessage>(this, (r, m) =>
            {
                Flag = m.FlagSvg;
                PhoneCode = m.PhoneCode;
                InputMask = PhoneCountries.Find(m.PhoneCode)?.InputMask;
                Validate();
            });
        }

        partial void OnNumberChanged(string value) => Validate();

        /// <summary>
        /// An empty number is not marked as wrong; the button needs all the mask's digits.
        /// </summary>
        private void Validate()
        {
            bool isComplete = ValidationHelper.IsCompletePhone(Number, InputMask);
            IsValidNumber = string.IsNullOrEmpty(Number) || isComplete;
            IsBtnEnabled = isComplete;
        }

        [RelayCommand]
        private async Task OpenPopup()
        {
            if (!IsPopupEnable)
            {
                return;
            }

            IsPopupEnable = false;
            await MopupService.Instance.PushAsync(new TPopupPage
            {
                BindingContext = new PopupCountryListViewModel(PhoneCountries.Countries)
            });
            IsPopupEnable = true;
        }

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
