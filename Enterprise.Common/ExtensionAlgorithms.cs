namespace Enterprise.Common.ExtensionAlgorithms
{
    using System;

    /// <summary>
    /// Extensions for comparable values.
    /// </summary>
    public static class ComparableExtensions
    {
        /// <summary>
        /// Clamps the value into minimum..maximum.
        /// </summary>
        public static T GetValueInRange<T>(this T value, T minimum, T maximum)
            where T : IComparable<T>
        {
            if (value.CompareTo(minimum) < 0)
            {
                return minimum;
            }

            return value.CompareTo(maximum) > 0 ? maximum : value;
        }
    }
}
