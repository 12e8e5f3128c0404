/*
 * Json.NET converter that turns a JSON null into the zero value of int, long, double or bool, and
 * converts any other token value to the requested type. CanConvert admits exactly the four types
 * keyed in the default table, so the lookup in ReadJson always finds one. Nullable forms such as
 * int? are not matched.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorbeVio.Dal.Converter
{
    public class NullConverter : JsonConverter
    {
        private readonly Dictionary<Type, object> _defaultValues;

        public NullConverter()
        {
            _defaultValues = new Dictionary<Type, object>
            {
                { typeof(int), 0 },
                { typeof(long), 0L },
                { typeof(double), 0.0 },
                { typeof(bool), false },
            };
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(int) || objectType == typeof(long) || objectType == typeof(double) || objectType == typeof(bool) ;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var value = reader.Value;

            if (value != null)
            {
                // Json.NET reads JSON integers as long, so ChangeType narrows them to the target
                // type. A number beyond int range throws OverflowException.
                return Convert.ChangeType(value, objectType);
            }
            return _defaultValues[objectType];
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value);
        }

    }
}
