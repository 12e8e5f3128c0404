/*
 * Pairs an external calendar ID with an optional color, stored as hex through ColorConverter;
 * DefaultColor is magenta.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorbeVio.Bll.SharedPreferences
{
    public class ExternalCalendarInfo
    {
        public string ExternalID { get; set; }
        [JsonConverter(typeof(ColorConverter))]
        public Color? Color { get; set; }

        public static Color DefaultColor { get; } = Xamarin.Forms.Color.Magenta;
    }
}
