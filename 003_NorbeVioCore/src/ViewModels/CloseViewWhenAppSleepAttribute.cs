/*
 * Class-level attribute holding one boolean, Close; it is not inherited, so each subclass must
 * declare it itself.
 */
using System;

namespace NorbeVio.Core.ViewModels
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class CloseViewWhenAppSleepAttribute : Attribute
    {
        public CloseViewWhenAppSleepAttribute(bool close)
        {
            Close = close;
        }

        public bool Close { get; }
    }
}
