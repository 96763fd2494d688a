// Stand-in for FFImageLoading.Forms: CachedImage, an image view whose source and caching options are held.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get; set; }
        public TimeSpan? CacheDuration { get; set; }
    }
}
