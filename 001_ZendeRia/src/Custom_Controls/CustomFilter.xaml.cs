/*
 * A filter panel view that keeps a full copy of the bound list of Filter items and narrows the
 * bound list in place as the user types. Assigning ItemSource copies its items into
 * OriginalItemsource. The text handler then clears ItemSource and refills it from that copy,
 * either with case-insensitive title matches or with every item when the text is empty. The
 * select-all checkbox pushes SelectAll onto the visible items, and each item checkbox recomputes
 * SelectAll from them.
 */
using ZendeRia.Logger;
using ZendeRia.Models.Classes.MockData;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendeRia.Custom_Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomFilter : ContentView
    {
        public CustomFilter()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Unfiltered copy that searches refill ItemSource from. Clear and Add on ItemSource keep
        /// the same collection reference, so the property-changed callback does not run and this
        /// copy is not replaced by search results.
        /// </summary>
        public ObservableCollection<Filter> OriginalItemsource = new ObservableCollection<Filter>();
        public ObservableCollection<Filter> ItemSource
        {
            get
            {
                return (ObservableCollection<Filter>)GetValue(ItemSourceProperty);
            }
            set
            {
                SetValue(ItemSourceProperty, value);
            }
        }
        /// <summary>
        /// Runs only when a different collection is assigned. Assigning null leaves
        /// OriginalItemsource holding the previous items.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(nameof(ItemSource), typeof(ObservableCollection<Filter>), typeof(CustomFilter), propertyChanged: (bindable, oldVal, newVal) =>
        {
            var customFilter = bindable as CustomFilter;
            if (oldVal == null && newVal == null)
                return;

            if (newVal != null)
            {
                if (newVal is ObservableCollection<Filter> items)
                {
                    // Clearing first makes a new assignment replace the copy instead of appending
                    // to it.
                    customFilter.OriginalItemsource.Clear();
                    if (items.Any())
                    {
                        foreach (var filter in items)
                        {
                            customFilter.OriginalItemsource.Add(filter);
                        }
                    }
                }
            }
        });

        public string HeadingText
        {
            get
            {
                return (string)GetValue(HeadingTextProperty);
            }
            set
            {
                SetValue(HeadingTextProperty, value);
            }
        }
        public static readonly BindableProperty HeadingTextProperty = BindableProperty.Create(nameof(HeadingText), typeof(string), typeof(CustomFilter), string.Empty);

        public bool IsSelectAllCheckBoxVisible
        {
            get
            {
                return (bool)GetValue(IsSelectAllCheckBoxVisibleProperty);
            }
            set
            {
                SetValue(IsSelectAllCheckBoxVisibleProperty, value);
            }
        }
        public static readonly BindableProperty IsSelectAllCheckBoxVisibleProperty = BindableProperty.Create(nameof(IsSelectAllCheckBoxVisible), typeof(bool), typeof(CustomFilter),true);

        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(CustomFilter), false);
        public string SearchText
        {
            get
            {
                return (string)GetValue(SearchTextProperty);
            }
            set
            {
                SetValue(SearchTextProperty, value);
            }
        }
        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(nameof(SearchText), typeof(string), typeof(CustomFilter), string.Empty);

        public bool SelectAll
        {
            get
            {
                return (bool)GetValue(SelectAllProperty);
            }
            set
            {
                SetValue(SelectAllProperty, value);
            }
        }
        public static readonly BindableProperty SelectAllProperty = BindableProperty.Create(nameof(SelectAll), typeof(bool), typeof(CustomFilter), false);

        /// <summary>
        /// Only items currently in ItemSource are changed, so during a search just the matching
        /// items get the SelectAll value. If ItemSource is null, the resulting exception is caught
        /// and logged.
        /// </summary>
        private void CheckBox_CheckChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (var item in ItemSource)
                {
                    item.IsChecked = SelectAll;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        private void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
           try
            {
                // The select-all box stays hidden while a search is active and is shown again only
                // when the text is empty.
                IsSelectAllCheckBoxVisible = false;
                ItemSource.Clear();
                if (!string.IsNullOrEmpty(SearchText))
                {
                    // Both sides are lowercased, so "AB" matches a Title of "Cabin". A null Title
                    // throws inside this query, which leaves ItemSource empty after the earlier
                    // Clear; the exception is logged.
                    var filterResults = OriginalItemsource.Where(i => i.Title.ToLower().Contains(SearchText.ToLower())).ToList();
                    if (filterResults?.Any() == true)
                    {
                        foreach (var filterObj in filterResults)
                        {
                            ItemSource.Add(filterObj);
                        }
                    }
                }
                else
                {
                    // Empty search text restores the full list from the copy.
                    if (OriginalItemsource.Any())
                    {
                        foreach (var filterObj in OriginalItemsource)
                        {
                            ItemSource.Add(filterObj);
                        }
                    }
                    IsSelectAllCheckBoxVisible = true;

                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Resets the search by emptying SearchText.
            SearchText=string.Empty;
        }

        private void Item_Check_box_Checked(object sender, EventArgs e)
        {
            // Both counts are nullable, and only the visible items are counted. For example, 3
            // checked of 5 gives false and 5 of 5 gives true. An empty list gives 0 == 0, and a
            // null ItemSource gives null == null, so both of those cases set SelectAll to true.
            var selectedItems = ItemSource?.Count(x => x.IsChecked);
            var totalItems = ItemSource?.Count();
            SelectAll = selectedItems == totalItems;
        }
    }
}
