/*
 * Thrown when a data template inflates into something other than a View or ViewCell, keeping the
 * inflated type and the calling member's name.
 */
using System;
using System.Runtime.CompilerServices;

namespace NorbeVio.Controls.XLabRepeaterView
{
    public class InvalidVisualObjectException : Exception
    {
        /// <summary>
        /// Being private, this constructor forces callers to supply the inflated type.
        /// </summary>
        private InvalidVisualObjectException()
        {
        }

        /// <summary>
        /// CallerMemberName fills name with the calling member when omitted; inflatedtype must not
        /// be null because its Name is read for the message.
        /// </summary>
        public InvalidVisualObjectException(Type inflatedtype, [CallerMemberName] string name = null)
            : base($"Invalid template inflated in {name}. Datatemplates must inflate to Xamarin.Forms.View(and subclasses) or a Xamarin.Forms.ViewCell(or subclasses).\nActual Type received: [{inflatedtype.Name}]")
        {
            InflatedType = inflatedtype;
            MemberName = name;
        }

        public Type InflatedType { get; set; }
        public string MemberName { get; set; }
    }
}
