using System;
using System.Runtime.CompilerServices;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// Argument checks that return the checked value.
    /// </summary>
    public static class Require
    {
        /// <summary>
        /// Returns <paramref name="value"/>, or throws ArgumentNullException when it is null.
        /// </summary>
        public static T NotNull<T>(T value, [CallerArgumentExpression(nameof(value))] string name = null)
            where T : class
        {
            return value ?? throw new ArgumentNullException(name);
        }
    }
}
