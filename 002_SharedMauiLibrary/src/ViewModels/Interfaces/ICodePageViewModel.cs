/*
 * Describes the code-entry page: the entered Number, button enablement, and an async login command
 * taking a string.
 */
using CommunityToolkit.Mvvm.Input;

namespace SharedMauiLibrary.ViewModels.Interfaces
{
    public interface ICodePageViewModel
    {
        IAsyncRelayCommand<string> LoginCommand { get; }
        bool IsBtnEnable { get; set; }
        string Number { get; set; }
    }
}
