/*
 * A popup filter dialog whose single button expands or collapses all its filter expanders
 * together, using the button's own label as the toggle state. The back button navigates back
 * through the bound view model.
 */
using System;
using ZendeRia.Resources;
using ZendeRia.ViewModels.Dialogs;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Views.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseDetailsFilterDialog : PopupPage
    {
        public CourseDetailsFilterDialog()
        {
            InitializeComponent();
            // Setting this label makes the first tap expand everything.
            Expand_CollapseButton.Text = AppResource.Expand_All;
        }

        private void ExpandOrCollapseButton_Tapped(object sender, EventArgs e)
        {
            // If the label reads Collapse_All, the expanders are open, so this tap closes them and
            // the label flips back to Expand_All.
            var isCollapse = Expand_CollapseButton.Text == AppResource.Collapse_All;
            Expand_CollapseButton.Text = isCollapse ? AppResource.Expand_All : AppResource.Collapse_All;
            ExpanderStatusMethod(!isCollapse);
        }
        private void ExpanderStatusMethod(bool value)
        {
            SessionTypeExpander.IsExpanded = value;
            StatusExpander.IsExpanded = value;
            StatusExpander.IsExpanded = value;
            LocationExpander.IsExpanded = value;
            InstructorExpander.IsExpanded = value;
        }
        protected override bool OnBackButtonPressed()
        {
            var vm = BindingContext as CourseDetailsFilterDialogViewModel;
            // Assumes BindingContext is a CourseDetailsFilterDialogViewModel.
            vm.navigationService.GoBackAsync();
            return base.OnBackButtonPressed();
        }
    }
}
