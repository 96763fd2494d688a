/*
 * Lets the user pick a single date in a dialog page and hands it back to the page that opened it.
 * OnNavigatedTo keeps the "CalendarType" value sent by the caller. When DateSelectedCommand runs,
 * it formats SelectedDate as month-first text and returns it with that same tag through
 * GoBackAsync. The caller can then tell which of its date fields the chosen value belongs to.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ZendeRia.Logger;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;


namespace ZendeRia.ViewModels.Dialogs
{
    public class CalendarDialogViewModel : PageViewModelBase
    {
        /// <summary>
        /// Starts at the current date and time, so confirming without moving the calendar returns
        /// today's date.
        /// </summary>
        private DateTime selectedDate = DateTime.Now;
        private string calendarType;
        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set { SetProperty(ref selectedDate, value); }
        }

        public CalendarDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {
        }

        DelegateCommand dateSelectedCommand;

        /// <summary>
        /// The command is created on first access and reused afterwards, so bindings always see the
        /// same instance.
        /// </summary>
        public DelegateCommand DateSelectedCommand => dateSelectedCommand ?? (dateSelectedCommand = new DelegateCommand(async () => await ExecuteDateSelectedCommand()));

        private async Task ExecuteDateSelectedCommand()
        {
            try
            {
                // The text is month first with two-digit month and day, which is the layout the
                // filter page parses back.
                var date = SelectedDate.ToString("MM/dd/yyyy");
                var parameters = new NavigationParameters
                    {
                        { "SelcetedDate", date },
                        { "CalendarType", calendarType }
                    };
                await navigationService.GoBackAsync(parameters);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }

        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                if (parameters.Any())
                {
                    // If the caller sent no parameters, calendarType stays null and is passed back
                    // as null.
                    calendarType = parameters.GetValue<string>("CalendarType");
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }
    }
}
