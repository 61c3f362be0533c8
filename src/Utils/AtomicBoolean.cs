using System.Threading;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// A boolean that threads can test and change in one atomic step.
    /// </summary>
    public class AtomicBoolean
    {
        private int _value;

        public bool Value
        {
            get => Volatile.Read(ref this._value) != 0;
            set => Volatile.Write(ref this._value, value ? 1 : 0);
        }

        /// <summary>
        /// Sets the value to <paramref name="update"/> if it is <paramref name="expected"/>.
        /// </summary>
        /// <returns>True if the value was changed.</returns>
        public bool CompareAndSet(bool expected, bool update)
        {
            int expectedValue = expected ? 1 : 0;
            return Interlocked.CompareExchange(ref this._value, update ? 1 : 0, expectedValue) == expectedValue;
        }
    }
}
