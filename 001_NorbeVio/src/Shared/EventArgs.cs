/*
 * Event arguments carrying one typed value, fixed at construction.
 */
namespace NorbeVio.Shared
{
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
