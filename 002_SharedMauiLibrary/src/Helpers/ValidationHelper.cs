using System.Net.Mail;

namespace SharedMauiLibrary.Helpers
{
    /// <summary>
    /// Checks of what the user types on the sign-in and sign-up pages.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// The character of an input mask that stands for one digit (as in MaskedBehavior).
        /// </summary>
        public const char MASK_DIGIT = 'X';

        /// <summary>
        /// The digits of a masked number, without the mask's spaces.
        /// </summary>
        public static string Digits(string number) =>
            new string((number ?? "").Where(char.IsDigit).ToArray());

        /// <summary>
        /// True when the number has as many digits as the mask has places.
        /// </summary>
        public static bool IsCompletePhone(string number, string mask) =>
            !string.IsNullOrEmpty(mask) && Digits(number).Length == mask.Count(c => c == MASK_DIGIT);

        public static bool IsEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            // MailAddress also accepts "Name <a@b.c>"; only a bare address with a dotted domain is taken.
            return MailAddress.TryCreate(email.Trim(), out var address)
                && address.Address == email.Trim()
                && address.Host.Contains('.');
        }
    }
}
