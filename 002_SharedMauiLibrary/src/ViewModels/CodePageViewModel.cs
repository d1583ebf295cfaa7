/*
 * Runs the SMS-code sign-in screen. The constructor starts a 60-second countdown, Login checks the
 * entered code through the account service, and ResendCode asks for a new code once the countdown
 * has ended. The class keeps one dispatcher timer field. StartCountdown stops any earlier timer
 * before it creates a new one, and a successful login stops the timer before moving on.
 * IsCanResendCode links the two: the tick handler sets it when the count reaches zero, and
 * ResendCode clears it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// Sign-in with the SMS code sent to Number; a new code can be asked for once the countdown ends.
    /// </summary>
    public partial class CodePageViewModel : ObservableObject, ICodePageViewModel
    {
        private const int RESEND_SECONDS = 60;

        private IDispatcherTimer _timer;
        private int _secondsLeft;

        [ObservableProperty]
        private string number;

        [ObservableProperty]
        private bool isBtnEnable = true;

        [ObservableProperty]
        private bool isCanResendCode;

        [ObservableProperty]
        private string timeLeftText;

        /// <summary>
        /// Raised after a wrong code; the page clears its entry.
        /// </summary>
        public event Action ClearCode;

        public CodePageViewModel(string number)
        {
            Number = number;
            // The code has just been sent.
            StartCountdown();
        }

        [RelayCommand]
        private async Task Login(string code)
        {
            // The button stays disabled while the request runs, so the code cannot be sent twice.
            // It is turned back on once the call returns, whether the login worked or not.
            IsBtnEnable = false;
            bool isLoggedIn = await Extensions.Provider.GetService<IAccountService>().Login(Number, code);
            IsBtnEnable = true;

            if (!isLoggedIn)
            {
                await Extensions.Provider.GetService<IPopupService>().DisplayAlertCostom(SharedAppResource.Warning, SharedAppResource.WrongCode, SharedAppResource.Ok);
                // The page clears its entry only after the alert has been closed, so the user
                // types the next code into an empty field.
                ClearCode?.Invoke();
                return;
            }

            // Stopping the timer here keeps its ticks from changing this view model after the page
            // has moved on.
            _timer?.Stop();
            Extensions.Provider.GetService<INavigationService>().NextPage();
        }

        [RelayCommand]
        private async Task ResendCode()
        {
            if (!IsCanResendCode)
            {
                return;
            }

            // This is cleared before the request is awaited, so a second tap during the call stops
            // at the check above.
            IsCanResendCode = false;
            await Extensions.Provider.GetService<IAccountService>().RequestCode(Number);
            StartCountdown();
        }

        private void StartCountdown()
        {
            // The old timer is stopped first. Without this, a resend would leave two timers each
            // taking one off _secondsLeft, and the countdown would run twice as fast.
            _timer?.Stop();
            _secondsLeft = RESEND_SECONDS;
            TimeLeftText = FormatTime(_secondsLeft);
            IsCanResendCode = false;

            _timer = Application.Current.Dispatcher.CreateTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += (s, e) =>
            {
                _secondsLeft--;
                TimeLeftText = FormatTime(_secondsLeft);
                // Starting from 60, the sixtieth tick brings the count to 0, shows "0:00", stops
                // the timer and allows a resend.
                if (_secondsLeft <= 0)
                {
                    (s as IDispatcherTimer).Stop();
                    IsCanResendCode = true;
                }
            };
            _timer.Start();
        }

        /// <summary>
        /// "m:ss": "1:00", "0:59" ... "0:00".
        /// </summary>
        private static string FormatTime(int seconds) => $"{seconds / 60}:{seconds % 60:00}";
    }
}
