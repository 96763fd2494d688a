// Stand-in for Plugin.InputKit: a CheckBox shown as a tappable "[x] Text" label that toggles on tap.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).Refresh());
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), null,
            propertyChanged: (b, o, n) => ((CheckBox)b).Refresh());
        public static readonly BindableProperty CheckChangedCommandProperty = BindableProperty.Create(nameof(CheckChangedCommand), typeof(ICommand), typeof(CheckBox));

        readonly Label label = new Label { Text = "[ ]" };

        public CheckBox()
        {
            label.Parent = this;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                IsChecked = !IsChecked;
                CheckChanged?.Invoke(this, EventArgs.Empty);
                if (CheckChangedCommand?.CanExecute(null) == true) CheckChangedCommand.Execute(null);
            };
            GestureRecognizers.Add(tap);
        }

        public enum CheckType { Material }

        public event EventHandler CheckChanged;

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand CheckChangedCommand { get => (ICommand)GetValue(CheckChangedCommandProperty); set => SetValue(CheckChangedCommandProperty, value); }
        /// <summary>
        /// In this stub, Type, the colors, the sizes and FontFamily are only stored and never
        /// change the label. Plugin.InputKit uses them to style the drawn box and text.
        /// </summary>
        public CheckType Type { get; set; }
        public Color Color { get; set; }
        public Color IconColor { get; set; }
        public Color BorderColor { get; set; }
        public Color TextColor { get; set; }
        public double BoxSizeRequest { get; set; }
        public double TextFontSize { get; set; }
        public string FontFamily { get; set; }

        public override IReadOnlyList<Element> LogicalChildren => new Element[] { label };

        void Refresh() => label.Text = (IsChecked ? "[x]" : "[ ]") + (string.IsNullOrEmpty(Text) ? "" : " " + Text);
    }
}
