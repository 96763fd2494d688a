/*
 * Bindable filter option whose setters go through SetProperty, so a bound view is notified on each
 * change; visibility starts as true rather than null.
 */
using Prism.Mvvm;

namespace ZendeRia.Models.Classes.MockData
{
    public class Filter : BindableBase
    {
        private int id;
        private string title;
        private bool isChecked;
        private bool? isVisible = true;

        public int Id { get => id; set => SetProperty(ref id, value); }
        public string Title { get => title; set => SetProperty(ref title, value); }
        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }
        public bool? IsVisible { get => isVisible; set => SetProperty(ref isVisible, value); }
    }
}
