/*
 * Declares setting the locale from a CultureInfo and reading the system locale back as a
 * CultureInfo.
 */
using System.Globalization;

namespace NorbeVio.Bll.Interfaces
{
    public interface ILocalize
    {
        void SetLocale(CultureInfo cultureInfo);

        CultureInfo GetSystemLocale();
    }
}
