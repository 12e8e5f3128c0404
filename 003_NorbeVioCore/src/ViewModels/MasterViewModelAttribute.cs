/*
 * Class-level marker attribute with no data, not inherited; only its presence counts.
 */
using System;

namespace NorbeVio.Core.ViewModels
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MasterViewModelAttribute : Attribute
    {
        public MasterViewModelAttribute()
        {
        }
    }
}
