using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.Models.ServerModels;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// A request for a model missing from the reference data: brand, model and year are checked
    /// when the user sends it.
    /// </summary>
    public partial class RequestModelPageViewModel : ObservableObject
    {
        private readonly IServerService _serverService = Extensions.Provider.GetService<IServerService>();

        /// <summary>
        /// Raised once the server has stored the request.
        /// </summary>
        public event Func<Task> PopPage;

        [ObservableProperty]
        private string brand;

        [ObservableProperty]
        private bool isBrandValid = true;

        [ObservableProperty]
        private string model;

        [ObservableProperty]
        private bool isModelValid = true;

        [ObservableProperty]
        private string year;

        [ObservableProperty]
        private bool isYearValid = true;

        [ObservableProperty]
        private string yearValidationWarning;

        [ObservableProperty]
        private string comment;

        [RelayCommand]
        private async Task SendRequest()
        {
            IsBrandValid = !string.IsNullOrWhiteSpace(Brand);
            IsModelValid = !string.IsNullOrWhiteSpace(Model);
            IsYearValid = ValidateYear(out int year);
            if (!IsBrandValid || !IsModelValid || !IsYearValid)
                return;

            var request = new SendModelRequestModel
            {
                Brand = Brand.Trim(),
                Model = Model.Trim(),
                Year = year,
                Comment = Comment
            };
            if (await _serverService.SendModelRequest(request) && PopPage != null)
                await PopPage();
        }

        /// <summary>
        /// The year must be a number no later than the current year; otherwise the warning says why.
        /// </summary>
        private bool ValidateYear(out int year)
        {
            if (!int.TryParse(Year, NumberStyles.None, CultureInfo.InvariantCulture, out year))
                YearValidationWarning = SharedAppResource.YearWarning;
            else if (year > DateTime.Now.Year)
                YearValidationWarning = SharedAppResource.YearFutureWarning;
            else
                YearValidationWarning = null;
            return YearValidationWarning == null;
        }
    }
}
