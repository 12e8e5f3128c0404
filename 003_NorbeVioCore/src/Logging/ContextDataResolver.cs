/*
 * Tells Json.NET which members to leave out: each property or field whose declared type can be
 * assigned to any type in the given list is marked ignored, and members of any other kind are
 * ignored outright.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace NorbeVio.Core.Logging
{
    public class ContextDataResolver : DefaultContractResolver
    {
        private readonly List<Type> _ignoredTypes;

        public ContextDataResolver(List<Type> ignoredTypes)
        {
            _ignoredTypes = ignoredTypes;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            Type propertyType = null;

            if (member is PropertyInfo info)
            {
                propertyType = info.PropertyType;
            }
            else if (member is FieldInfo fieldInfo)
            {
                propertyType = fieldInfo.FieldType;
            }

            if (propertyType != null)
            {
                // IsAssignableFrom also matches subclasses and implementations: with Stream in the
                // list, a FileStream property is skipped, while an object property is kept. A null
                // list ignores nothing by type.
                if (_ignoredTypes != null && _ignoredTypes.Any(t => t.IsAssignableFrom(propertyType)))
                {
                    property.Ignored = true;
                }
            }
            else
            {
                property.Ignored = true;
            }

            return property;
        }
    }
}
