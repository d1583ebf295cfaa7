/*
 * Holds a fixed list of phone countries, each with a flag drawn as a 512-square SVG whose style
 * rounds it into a circle. Most flags come from small builders that fill stripes with the given
 * colours. The LV and LT entries are written out path by path. Find matches a dialling code
 * exactly against this list.
 */
using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.AppLogic.Constants
{
    /// <summary>
    /// The countries whose phone numbers the sign-in and sign-up pages take: native name, flag,
    /// dialling code and the input mask of the national number (X = one digit).
    /// </summary>
    public static class PhoneCountries
    {
        /// <summary>
        /// The builders split 512 into 171, 170 and 171 (or 256 and 256 for two stripes), so the
        /// bands meet with no gap and the middle one runs from 171 to 341.
        /// </summary>
        private const string SVG_START = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"512\" height=\"512\" viewBox=\"0 0 512 512\" style=\"border-radius:50%\">";

        /// <summary>
        /// Three horizontal stripes, top first.
        /// </summary>
        private static string Horizontal(string top, string middle, string bottom) =>
            SVG_START + $"<path fill=\"{top}\" d=\"M0 0h512v171H0z\"/><path fill=\"{middle}\" d=\"M0 171h512v170H0z\"/><path fill=\"{bottom}\" d=\"M0 341h512v171H0z\"/></svg>";

        /// <summary>
        /// Three vertical stripes, left first.
        /// </summary>
        private static string Vertical(string left, string middle, string right) =>
            SVG_START + $"<path fill=\"{left}\" d=\"M0 0h171v512H0z\"/><path fill=\"{middle}\" d=\"M171 0h170v512H171z\"/><path fill=\"{right}\" d=\"M341 0h171v512H341z\"/></svg>";

        /// <summary>
        /// Two horizontal stripes, top first.
        /// </summary>
        private static string TwoStripes(string top, string bottom) =>
            SVG_START + $"<path fill=\"{top}\" d=\"M0 0h512v256H0z\"/><path fill=\"{bottom}\" d=\"M0 256h512v256H0z\"/></svg>";

        /// <summary>
        /// The middle path is painted first as a polygon that reaches past its band. The 167-high
        /// top and bottom bands are then painted over it, leaving 178 visible between them.
        /// </summary>
        public const string LITHUANIAN_FLAG = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"512\" height=\"512\" viewBox=\"0 0 512 512\" style=\"border-radius:50%\"><path fill=\"#6da544\" d=\"m0 167 253.8-19.3L512 167v178l-254.9 32.3L0 345z\"/><path fill=\"#ffda44\" d=\"M0 0h512v167H0z\"/><path fill=\"#d80027\" d=\"M0 345h512v167H0z\"/></svg>";

        /// <summary>
        /// Find returns the first entry with an equal PhoneCode; no code repeats in this list. The
        /// mask's X count is the national digit count: "XXX XXXXX" takes 8 for +370, and "X XX XX
        /// XX XX" takes 9 for +33. The LV stripes are 205, 102 and 205 high rather than even
        /// thirds.
        /// </summary>
        public static IReadOnlyList<CountryFlagModel> Countries { get; } =
        [
            new CountryFlagModel { Name = "Lietuva", Code = "LT", PhoneCode = "+370", InputMask = "XXX XXXXX", FlagSvg = LITHUANIAN_FLAG },
            new CountryFlagModel { Name = "Latvija", Code = "LV", PhoneCode = "+371", InputMask = "XXXX XXXX", FlagSvg = SVG_START + "<path fill=\"#a2001d\" d=\"M0 0h512v205H0z\"/><path fill=\"#eee\" d=\"M0 205h512v102H0z\"/><path fill=\"#a2001d\" d=\"M0 307h512v205H0z\"/></svg>" },
            new CountryFlagModel { Name = "Eesti", Code = "EE", PhoneCode = "+372", InputMask = "XXXX XXXX", FlagSvg = Horizontal("#0052b4", "#000", "#eee") },
            new CountryFlagModel { Name = "Polska", Code = "PL", PhoneCode = "+48", InputMask = "XXX XXX XXX", FlagSvg = TwoStripes("#eee", "#d80027") },
            new CountryFlagModel { Name = "Deutschland", Code = "DE", PhoneCode = "+49", InputMask = "XXX XXXXXXXX", FlagSvg = Horizontal("#000", "#d80027", "#ffda44") },
            new CountryFlagModel { Name = "Nederland", Code = "NL", PhoneCode = "+31", InputMask = "X XXXXXXXX", FlagSvg = Horizontal("#a2001d", "#eee", "#0052b4") },
            new CountryFlagModel { Name = "France", Code = "FR", PhoneCode = "+33", InputMask = "X XX XX XX XX", FlagSvg = Vertical("#0052b4", "#eee", "#d80027") },
            new CountryFlagModel { Name = "Italia", Code = "IT", PhoneCode = "+39", InputMask = "XXX XXX XXXX", FlagSvg = Vertical("#6da544", "#eee", "#d80027") },
            new CountryFlagModel { Name = "Magyarország", Code = "HU", PhoneCode = "+36", InputMask = "XX XXX XXXX", FlagSvg = Horizontal("#d80027", "#eee", "#6da544") },
            new CountryFlagModel { Name = "România", Code = "RO", PhoneCode = "+40", InputMask = "XXX XXX XXX", FlagSvg = Vertical("#0052b4", "#ffda44", "#d80027") },
            new CountryFlagModel { Name = "България", Code = "BG", PhoneCode = "+359", InputMask = "XX XXX XXXX", FlagSvg = Horizontal("#eee", "#6da544", "#d80027") },
            new CountryFlagModel { Name = "Україна", Code = "UA", PhoneCode = "+380", InputMask = "XX XXX XX XX", FlagSvg = TwoStripes("#0052b4", "#ffda44") },
        ];

        /// <summary>
        /// The country of a dialling code; null when the list has none.
        /// </summary>
        public static CountryFlagModel Find(string phoneCode) =>
            Countries.FirstOrDefault(c => c.PhoneCode == phoneCode);
    }
}
