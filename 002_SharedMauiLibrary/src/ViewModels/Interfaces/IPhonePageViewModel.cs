/*
 * Describes the phone-entry page: country flag, phone code and number with a read-only input mask,
 * validity and enablement flags, the popup, get-code and sign-up commands, and localized texts.
 */
using CommunityToolkit.Mvvm.Input;

namespace SharedMauiLibrary.ViewModels.Interfaces
{
    public interface IPhonePageViewModel
    {
        string Flag { get; set; }
        string PhoneCode { get; set; }
        string Number { get; set; }
        string InputMask { get; }
        bool IsBtnEnabled { get; set; }
        bool IsPopupEnable { get; set; }
        bool IsValidNumber { get; set; }
        bool IsSignUpBtn { get; set; }
        IAsyncRelayCommand OpenPopupCommand { get; }
        IAsyncRelayCommand GetCodeCommand { get; }
        IAsyncRelayCommand SignUpCommand { get; }
        SignUpLocalizationViewModel Localization { get; set; }
    }
}
