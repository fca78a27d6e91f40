namespace Enterprise.Common
{
    using System;

    /// <summary>
    /// Checks arguments and conditions, throwing when one does not hold.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Throws <see cref="ArgumentOutOfRangeException"/> when the value lies outside
        /// minimum..maximum, both included.
        /// </summary>
        public static void ArgumentInRange(int value, string name, int minimum, int maximum)
        {
            if (value < minimum || value > maximum)
            {
                throw new ArgumentOutOfRangeException(
                    name, value, string.Format("{0} must lie between {1} and {2}.", name, minimum, maximum));
            }
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> with the message when the condition is false.
        /// </summary>
        public static void CheckTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> with the message when the condition is true.
        /// </summary>
        public static void CheckFalse(bool condition, string message)
        {
            CheckTrue(!condition, message);
        }

        /// <summary>
        /// Returns the value, or throws <see cref="InvalidOperationException"/> with the message
        /// when it is null.
        /// </summary>
        public static T GetNotNull<T>(T value, string message)
            where T : class
        {
            CheckTrue(value != null, message);
            return value;
        }
    }
}
