/*
 * A popup page whose two button handlers move a calendar control back or forward one layout unit
 * by running its commands, each only after that command reports it can execute.
 */
using System;
using Rg.Plugins.Popup.Pages;

namespace ZendeRia.Views.Dialogs
{
    public partial class ViewScheduleDialog : PopupPage
    {
        public ViewScheduleDialog()
        {
            // InitializeComponent builds the controls declared in markup, including calendarPopup,
            // which both click handlers use.
            InitializeComponent();
        }

        private void PreviousMonthButton_Clicked(object sender, EventArgs e)
        {
            if (calendarPopup.PrevLayoutUnitCommand.CanExecute(null))
            {
                calendarPopup.PrevLayoutUnitCommand.Execute(null);
            }
        }

        private void NextMonthButton_Clicked(object sender, EventArgs e)
        {
            if (calendarPopup.NextLayoutUnitCommand.CanExecute(null))
            {
                calendarPopup.NextLayoutUnitCommand.Execute(null);
            }
        }
    }
}
