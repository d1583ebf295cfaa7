using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Pages;
using Mopups.Services;
using SharedMauiLibrary.AppLogic.Constants;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Helpers;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The phone number of the phone and sign-up pages: the country (flag, code, mask) picked in
    /// TPopupPage and the number. An empty number is not marked as wrong while typing.
    /// </summary>
    public abstract partial class PhoneNumberViewModel<TPopupPage> : ObservableObject
        where TPopupPage : PopupPage, new()
    {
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
            protected set => SetProperty(ref _inputMask, value);
        }

        [ObservableProperty]
        private bool isPopupEnable = true;

        [ObservableProperty]
        private bool isValidNumber = true;

        protected PhoneNumberViewModel()
        {
            WeakReferenceMessenger.Default.Register<SelectPhoneCountryMessage>(this, (r, m) =>
            {
                Flag = m.FlagSvg;
                PhoneCode = m.PhoneCode;
                InputMask = PhoneCountries.Find(m.PhoneCode)?.InputMask;
                ValidateNumber();
            });
        }

        partial void OnNumberChanged(string value) => ValidateNumber();

        private void ValidateNumber()
        {
            IsValidNumber = string.IsNullOrEmpty(Number) || ValidationHelper.IsCompletePhone(Number, InputMask);
            OnPhoneNumberChanged();
        }

        /// <summary>
        /// The page's own checks, run after the number or the country changed (IsValidNumber is set).
        /// </summary>
        protected abstract void OnPhoneNumberChanged();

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
    }
}
