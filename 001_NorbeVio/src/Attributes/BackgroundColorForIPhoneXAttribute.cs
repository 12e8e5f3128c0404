/*
 * Class-level attribute holding one background color string, set by the constructor and read-only
 * afterwards; allowed once per class and not inherited.
 */
using System;

namespace NorbeVio.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class BackgroundColorForIPhoneXAttribute : Attribute
    {
        public string BackgroundColor { get; }

        public BackgroundColorForIPhoneXAttribute(string backgroundColor)
        {
            BackgroundColor = backgroundColor;
        }
    }
}
