/*
 * Sets and reads the culture of the calling thread.
 */
using System.Globalization;
using System.Threading;
using NorbeVio.Bll.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.Localize))]
namespace NorbeVio.Droid.Dependency
{
    public class Localize : ILocalize
    {
        public void SetLocale(CultureInfo сultureInfo)
        {
            // Only the current thread changes; other threads keep their culture.
            Thread.CurrentThread.CurrentCulture = сultureInfo;
            Thread.CurrentThread.CurrentUICulture = сultureInfo;
        }

        public CultureInfo GetSystemLocale()
        {
            // Returns the calling thread's culture, so after SetLocale it reports the culture that
            // was set.
            return CultureInfo.CurrentCulture;
        }
    }
}
