/*
 * Treats the bound value's text as an address, downloads its bytes synchronously through one
 * shared WebClient and wraps them in an ImageSource. A null value gives null, and any failure is
 * logged and also gives null. Conversion runs one way only.
 */
using ZendeRia.Logger;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using Xamarin.Forms;

namespace ZendeRia.Converters
{
    public class ImageConverter : IValueConverter
    {
        /// <summary>
        /// Static, so every instance and every call share this one client.
        /// </summary>
        static WebClient Client = new WebClient();
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object imageSource = null;

            try
            {
                if (value == null)
                {
                    return null;
                }

                var byteArray = Client.DownloadData(value.ToString());

                // Each time the stream factory runs, it gets a fresh MemoryStream over the same
                // downloaded bytes.
                imageSource = ImageSource.FromStream(() => new MemoryStream(byteArray));

            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }


            return imageSource;


        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
