/*
 * Exposes icon paths for the settings screens as static properties, each rebuilt on every read
 * through PathResolver.GetSvgPath. The flag properties pass two-letter country codes as icon
 * names, and the generic ones reuse names also found in ListItem and Menu.
 */
namespace NorbeVio.Resource.Graphics
{
    //Icons and stuff like that
    public class SettingsIcons
    {
        //Flags
        public static string FlagBelgium { get => PathResolver.GetSvgPath("be"); }
        public static string FlagDenmark { get => PathResolver.GetSvgPath("dk"); }
        public static string FlagFinland { get => PathResolver.GetSvgPath("fi"); }
        public static string FlagGermany { get => PathResolver.GetSvgPath("de"); }
        public static string FlagGreatBritain { get => PathResolver.GetSvgPath("gb"); }
        public static string FlagHungary { get => PathResolver.GetSvgPath("hu"); }
        public static string FlagItaly { get => PathResolver.GetSvgPath("it"); }
        public static string FlagNorway { get => PathResolver.GetSvgPath("no"); }
        public static string FlagSweden { get => PathResolver.GetSvgPath("se"); }
        public static string FlagSpain { get => PathResolver.GetSvgPath("es"); }
        public static string FlagCzech { get => PathResolver.GetSvgPath("cz"); }

        //Generic
        public static string LockSmall { get => PathResolver.GetSvgPath("lock_yellow"); }
        public static string LockOpenSmall { get => PathResolver.GetSvgPath("lock_open"); }
        public static string DeleteSmall { get => PathResolver.GetSvgPath("delete"); }
        public static string Participant { get => PathResolver.GetSvgPath("worker"); }
        public static string SDCard { get => PathResolver.GetSvgPath("sd_card"); }
        public static string PDA { get => PathResolver.GetSvgPath("smartphone"); }
        public static string ImportSmall { get => PathResolver.GetSvgPath("inbox_into"); }
        public static string ExportSmall { get => PathResolver.GetSvgPath("inbox_out"); }
    }
}
