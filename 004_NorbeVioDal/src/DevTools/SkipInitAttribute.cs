/*
 * Marker attribute that holds no data and may be placed only on classes.
 */
using System;

namespace NorbeVio.Dal.DevTools
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SkipInitAttribute : Attribute
    {
        public SkipInitAttribute()
        {
        }
    }
}
