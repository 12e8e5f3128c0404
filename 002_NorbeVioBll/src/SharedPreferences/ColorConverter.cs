/*
 * Serializes nullable Xamarin.Forms colors as JSON hex strings and reads them back; any exception
 * while reading yields null instead of failing deserialization.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace NorbeVio.Bll.SharedPreferences
{
    public class ColorConverter : JsonConverter<Color?>
    {
        public override Color? ReadJson(JsonReader reader, Type objectType, Color? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            try
            {
                // A JSON null leaves reader.Value null, so ToString throws and the catch returns
                // null.
                return Color.FromHex(reader.Value.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void WriteJson(JsonWriter writer, Color? value, JsonSerializer serializer)
        {
            if (value != null)
            {
                writer.WriteValue(((Color)value).ToHex());
            }
            else
            {
                writer.WriteNull();
            }
        }
    }
}
