/*
 * Subclass of the Xamarin.Forms Entry that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace ZendeRia.CustomRenderers
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {

        }
    }
}
