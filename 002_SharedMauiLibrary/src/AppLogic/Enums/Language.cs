/*
 * The app's languages as enum members; their order sets each member's integer value, with English
 * as 0.
 */
namespace SharedMauiLibrary.AppLogic.Enums
{
    public enum Language
    {
        English, Czech, German, Spain, French, Italian, Lithuanian, Polish, Portugal, Romanian, Slovenian, Ukrainian, Serbian, Russian
    }
}
