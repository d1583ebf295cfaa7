/*
 * Turns each loading data object into a new loading view model, handing it the loading service
 * resolved from the shared provider.
 */
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels;
using System;
using static SharedMauiLibrary.Extensions;

namespace SelvoTia.Pages
{
    public partial class LoadingsPage
    {
        public class LoadingConverter : ILoadingViewModelConverter
        {
            public ILoadingViewModel Convert(LoadingDto dto)
            {
                // GetService yields null when no loading service is registered, and the view model
                // then receives null.
                return new ViewModels.LoadingViewModel(Provider.GetService<ILoadingService>(), dto);
            }
        }
    }
}
