/*
 * Code-behind for a popup page whose two image-button handlers move calendarPopup backward or
 * forward by running its previous and next layout-unit commands.
 */
using System;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CalendarDialog()
        {
            InitializeComponent();
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // CanExecute is checked first, so a click does nothing when the command reports that
            // it cannot run.
            if (calendarPopup.PrevLayoutUnitCommand.CanExecute(null))
            {
                calendarPopup.PrevLayoutUnitCommand.Execute(null);
            }
        }

        /// <summary>
        /// Mirrors the handler above for the forward direction.
        /// </summary>
        private void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            if (calendarPopup.NextLayoutUnitCommand.CanExecute(null))
            {
                calendarPopup.NextLayoutUnitCommand.Execute(null);
            }
        }
    }
}
