// Stand-in for Xamarin.Forms: Internals helpers and platform-specific configuration.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.Internals
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (var item in enumeration) action(item);
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class iOS { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(Page), false);
    }
}
