using System;
using System.Globalization;
using System.IO;
using System.Net;
using ZendeRia.Logger;
using System.Reflection;
using Xamarin.Forms;

namespace ZendeRia.Converters
{
    public class ImageSourceConverter : IValueConverter
    {
        private static readonly WebClient webClient = new WebClient();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For a non-string value `as string` yields null, so an int value, for example,
            // returns null here.
            if (value == null || string.IsNullOrEmpty(value as string))
            {
                return null;
            }

            try
            {
                return GetImageStreamFromUrl((string)value);
            }

            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
                return "default_thumbnail.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static ImageSource GetImageStreamFromUrl(string url)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                {
                    url = "https://" + url.Substring("http://".Length);
                }
                var byteArray = webClient.DownloadData(url);
                return ImageSource.FromStream(() => new MemoryStream(byteArray));
            }
            catch
            {
                throw;
            }
        }


    }
}
