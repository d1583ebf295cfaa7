/*
 * Implements the popup service with Mopups: each method builds a popup page and pushes it onto the
 * Mopups stack with animation.
 */
using SelvoTia.Composition.Popups;
using Mopups.Services;
using SharedMauiLibrary.Services.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SelvoTia.Services
{
    public class IxlarenPopupExtentions : IPopupService
    {
        public static async Task DisplayAlertIxlaren(string title, string message = null, string ok = "Ok")
        {

            await MopupService.Instance.PushAsync(new MessagePopup(title, message, ok), true);
        }

        public async Task DisplayAlertCostom(string title, string message = null, string ok = "Ok")
        {
            await DisplayAlertIxlaren(title, message, ok);
        }

        public async Task DisplayListPopup(SharedMauiLibrary.ViewModels.ComplexAddPageViewModel vm, string title, string[] items, string ok)
        {
            var page = new ListPopup(title, items, ok);
            // The selected item string is parsed as an integer. Text that does not parse leaves
            // SelectedCarCount unchanged.
            page.ItemSelected += (item) =>
            {
                if (int.TryParse(item, out int count))
                {
                    vm.SelectedCarCount = count;
                }
            };
            await MopupService.Instance.PushAsync(page, true);

        }

        public async Task<bool> DisplayYesNOPopup(string title, string message, string no = "No", string yes = "Yes")
        {
            CancellationTokenSource cts = new CancellationTokenSource();

            YesNoPopup page = new YesNoPopup(title, message, yes, no);
            // The popup holds the token source. The delay below ends when that source is cancelled
            // or after 1,000,000 ms (about 16.7 minutes), and the exception from cancelling is
            // swallowed.
            page.CancellationTokenSource = cts;
            await MopupService.Instance.PushAsync(page, true);
            try
            {
                await Task.Delay(1000000, cts.Token);
            }
            catch (Exception)
            {
            }


            // Read after the wait, so it is whatever the popup has set by then.
            return page.Answer;
        }

        public async Task SelectLanguage()
        {
            await MopupService.Instance.PushAsync(new SelectLanguagePopup(), true);
        }
    }
}
