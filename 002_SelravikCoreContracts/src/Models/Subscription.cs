/*
 * Turns a callback into a handle: Dispose invokes the stored callback once for each call made to
 * it.
 */
namespace Selravik.Core.Contracts.Models
{
    public class Subscription : ISubscription
    {
        private readonly Action dispose;

        public Subscription(Action dispose)
        {
            this.dispose = dispose;
        }

        public void Dispose()
        {
            this.dispose();
        }
    }
}
