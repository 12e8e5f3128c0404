/*
 * Maps the culture codes defined in Language to flag icons and to a supported-language check, and
 * climbs a CultureInfo's parent chain to find its topmost culture below the invariant one.
 */
using System.Globalization;
using NorbeVio.Resource.Graphics;

using static NorbeVio.Bll.Menu.Language;

namespace NorbeVio.Bll.Menu
{
    public class LanguageUtility
    {
        /// <summary>
        /// Matching is an exact, case-sensitive string comparison, so sv-se or sv returns null;
        /// French and Dutch both use the Belgian flag.
        /// </summary>
        public static string GetIcon(string language)
        {
            switch (language)
            {
                case Norwegian: return SettingsIcons.FlagNorway;
                case Swedish: return SettingsIcons.FlagSweden;
                case Danish: return SettingsIcons.FlagDenmark;
                case German: return SettingsIcons.FlagGermany;
                case English: return SettingsIcons.FlagGreatBritain;
                case French: return SettingsIcons.FlagBelgium;
                case Dutch: return SettingsIcons.FlagBelgium;
                case Finnish: return SettingsIcons.FlagFinland;
                case Italian: return SettingsIcons.FlagItaly;
                case Hungarian: return SettingsIcons.FlagHungary;
                case Spanish: return SettingsIcons.FlagSpain;
                case Czech: return SettingsIcons.FlagCzech;

                default: return null;
            }
        }

        /// <summary>
        /// Accepts the same twelve codes that GetIcon maps; any other string, null included, falls
        /// to default and gives false.
        /// </summary>
        public static bool IsSupported(string language)
        {
            switch (language)
            {
                case Norwegian:
                case Swedish:
                case Danish:
                case German:
                case English:
                case French:
                case Dutch:
                case Finnish:
                case Italian:
                case Hungarian:
                case Spanish:
                case Czech:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Recurses up the Parent chain until the parent is the invariant culture. For sv-SE the
        /// parent sv is not invariant, so it recurses on sv, whose parent is, and returns sv.
        /// </summary>
        public static string GetRootParentCultureName(CultureInfo cultureInfo)
        {
            if (GetParentCultureName(cultureInfo) == CultureInfo.InvariantCulture.Name)
                return cultureInfo.Name;

            return GetRootParentCultureName(cultureInfo.Parent);
        }

        public static string GetParentCultureName(CultureInfo cultureInfo)
        {
            return cultureInfo.Parent.Name;
        }
    }
}
