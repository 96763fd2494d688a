/*
 * Sets the colours of the navigation bar that hosts the app's pages. The container supplies the
 * device service when it builds this page from navigation.
 */
using Prism.AppModel;

using Prism.Services;

using Xamarin.Forms;

namespace ZendeRia.Views
{
    public class NavigationPageExtension : NavigationPage
    {
        public NavigationPageExtension(IDeviceService deviceService)
        {
            // Both branches set the same bar colours; on any other platform the NavigationPage
            // defaults stay.
            if(deviceService.RuntimePlatform == RuntimePlatform.iOS)
            {
                BarBackgroundColor = Color.FromHex("#0C1365");
                BarTextColor = Color.White;
            }
            else if(deviceService.RuntimePlatform == RuntimePlatform.Android)
            {
                BarBackgroundColor = Color.FromHex("#0C1365");
                BarTextColor = Color.White;
            }
        }


    }
}
