/*
 * Declares the single step that turns a LoadingDto into an ILoadingViewModel, the display contract
 * declared in LoadingViewModel.cs.
 */
using SharedMauiLibrary.AppLogic.Constants;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.ViewModels
{
    public interface ILoadingViewModelConverter
    {
        ILoadingViewModel Convert(LoadingDto dto);
    }
}
