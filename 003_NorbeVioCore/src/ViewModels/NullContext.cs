/*
 * Context type with a private constructor; ContentViewModel accepts a null context when TContext
 * is this type. Value returns a new instance on every read.
 */
namespace NorbeVio.Core.ViewModels
{
    public sealed class NullContext
    {
        private NullContext()
        {
        }

        public static NullContext Value
        {
            get
            {
                return new NullContext();
            }
        }
    }
}
