/*
 * Defines ILoadingViewModel, the display contract for one loading. It covers dimensions and their
 * limits, vehicles and car count, countries, favorite state, status and trailer text, new and
 * better height indicators, dates and layout sizes. It also carries commands for favorites,
 * countries, the scheme and feedback, plus an OnLanguageChanged hook. Flags is a static holder for
 * an inline SVG string constant.
 */
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.AppLogic.Models.ServerModels;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using System.Windows.Input;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models.Tables;
using SharedMauiLibrary.Services.Language;

namespace SharedMauiLibrary.ViewModels
{

    public interface ILoadingViewModel
    {
        double CountryLabelWidth { get; }
        int VehiclesListHeigth { get; }

        bool IsFavoriteButton { get; set; }
        int Id { get; set; }
        string DimentionsLabel { get; }
        string Dimentions { get; }
        ICommand AddToFavorite { get; }
        ICommand OpenCountries { get; }
        ICommand OpenSheme { get; }
        ICommand CreateFeedback { get; }
        bool IsFavorite { get; }
        int ViewHeightValue { get; }
        int CarCount { get; }
        string Countryes { get; set; }
        Color ShowShemeColor { get; }
        int MaxWidth { get; set; }
        int MaxHeight { get; set; }
        int MaxOverhang { get; set; }
        /// <summary>
        /// Write-only through the interface: implementers receive a string array that callers
        /// cannot read back here.
        /// </summary>
        string[] _svgs { set; }
        bool IsButtonEnable { get; }
        List<VehicleModel> Vehicles { get; set; }
        LoadingStatuses LoadingStatus { get; set; }
        string LoadingMessage { get; }
        string TrailerName { get; }
        bool IsNewFromAdmin { get; }
        string NewHeigthString { get; }
        bool IsNewHeigth { get; }
        bool IsBetterHeigth { get; }
        DateTime? SendToDriverDateTime { get; set; }
        DateTime DateOfAdd { get; set; }
        string CarsLabel { get; }
        string NewLabel { get; }
        bool CanSendFeedback { get; }

        void OnLanguageChanged();
    }

    public static class Flags
    {
        /// <summary>
        /// Inline 512x512 SVG made of three vertical bands, shown as a circle through
        /// border-radius:50%.
        /// </summary>
        public const string UKRAINIAN_FLAG= "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"512\" height=\"512\" viewBox=\"0 0 512 512\" style=\"border-radius:50%\"><path fill = \"#eee\" d=\"M167 0h178l25.9 252.3L345 512H167l-29.8-253.4z\"/><path fill = \"#6da544\" d=\"M0 0h167v512H0z\"/><path fill = \"#d80027\" d=\"M345 0h167v512H345z\"/></svg>";
    }
}
