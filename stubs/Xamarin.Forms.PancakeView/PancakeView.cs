// Stand-in for Xamarin.Forms.PancakeView: a ContentView whose corners, border and shadow are held values.
using System;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        /// <summary>
        /// These are plain properties, unlike the library's bindable ones.
        /// </summary>
        public CornerRadius CornerRadius { get; set; }
        public Border Border { get; set; }
        public DropShadow Shadow { get; set; }
    }

    public class Border
    {
        public Color Color { get; set; }
        public int Thickness { get; set; }
    }

    public class DropShadow
    {
        public Color Color { get; set; }
        public Point Offset { get; set; }
    }

    public class ShadowMarkup : IMarkupExtension
    {
        public Color Color { get; set; }
        public Point Offset { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider) => new DropShadow { Color = Color, Offset = Offset };
    }
}
