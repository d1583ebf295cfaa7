/*
 * Describes the sign-up form. Each text field (name, surname, company, company address, email)
 * pairs with a read-only validity flag and a settable validation message. The phone part repeats
 * the phone page's flag, code, number and mask members and adds IsPhoneValid. Commands cover
 * sign-up, the country popup and a language change.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using System.Net.Http.Headers;

namespace SharedMauiLibrary.ViewModels.Interfaces
{
    public interface ISignUpPageViewModel
    {
        string Name { get; set; }
        bool IsNameValid { get; }
        string Surname { get; set; }
        bool IsSurnameValid { get; }
        string Company { get; set; }
        bool IsCompanyValid { get; }
        string CompanyAddress { get; set; }
        bool IsCompanyAddressValid { get; }
        string Email { get; set; }
        bool IsEmailValid { get; }
        string Flag { get; set; }
        string PhoneCode { get; set; }
        string Number { get; set; }
        string InputMask { get; }
        bool IsPopupEnable { get; set; }
        bool IsValidNumber { get; set; }
        bool IsPhoneValid { get; }

        string NameValidationMessage { get; set; }
        string SurnameValidationMessage { get; set; }
        string CompanyValidationMessage { get; set; }
        string CompanyAddressValidationMessage { get; set; }
        string EmailValidationMessage { get; set; }
        string PhoneValidationMessage { get; set; }

        /// <summary>
        /// A plain MAUI Command, unlike the two async relay commands below it.
        /// </summary>
        Command ChangeLanguage { get; }

        IAsyncRelayCommand SignUpCommand { get; }
        IAsyncRelayCommand OpenPopupCommand { get; }
        SignUpLocalizationViewModel Localization { get; set; }

    }
}
