// Stand-in for Xamarin.Forms.CircularProgressBar: a view holding its progress, stroke and colour.

namespace Xamarin.Forms.Controls
{
    public class CircularProgressBar : View
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(CircularProgressBar), 0d);

        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public float Stroke { get; set; }
        public bool Easing { get; set; }
        public Color Color { get; set; }
    }
}
