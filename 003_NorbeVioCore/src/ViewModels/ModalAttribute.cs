/*
 * Class-level attribute, not inherited, with one flag, DisableSwipeOnly, that is false unless
 * given.
 */
using System;

namespace NorbeVio.Core.ViewModels
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ModalAttribute : Attribute
    {
        public ModalAttribute(bool disableSwipeOnly = false)
        {
            DisableSwipeOnly = disableSwipeOnly;
        }

        public bool DisableSwipeOnly { get; }
    }
}
