/*
 * Wraps a single value of any type in an EventArgs, so an event can hand its handlers a typed
 * payload through Data.
 */
namespace PaintDotNet
{
    public class EventArgs<T>
        : System.EventArgs
    {
        private readonly T data;

        public T Data
        {
            get 
            {
                return this.data;
            }
        }

        public EventArgs(T data)
        {
            this.data = data;
        }
    }
}
