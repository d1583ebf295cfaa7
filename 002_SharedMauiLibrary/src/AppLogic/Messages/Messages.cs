/*
 * Message classes: most carry nothing and only signal that something happened. The language
 * message carries a settable code and language. The car and phone-country messages carry read-only
 * values set through primary constructors.
 */
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.AppLogic.Messages
{
    public class LanguageChangeMessage
    {
        public string LanguageCode { get; set; }
        public Language Language { get; set; }
    }

    public class ReturnFeedbackMessage { }

    public class DataReceivedMessage { }

    public class InsertingMarksStartMessage { }

    public class InsertingModelsStartMessage { }

    public class InsertingCountriesStartMessage { }

    public class ChangeTrailerMessage { }

    public class SelectCarMessage(ModificationModel modification)
    {
        public ModificationModel Modification { get; } = modification;
    }

    public class SelectPhoneCountryMessage(string flagSvg, string phoneCode)
    {
        public string FlagSvg { get; } = flagSvg;
        public string PhoneCode { get; } = phoneCode;
    }
}
