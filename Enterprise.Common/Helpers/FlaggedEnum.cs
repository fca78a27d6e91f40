namespace Enterprise.Common.Helpers.FlaggedEnum
{
    using System;

    /// <summary>
    /// Extensions for [Flags] enums.
    /// </summary>
    public static class FlaggedEnumExtensions
    {
        /// <summary>
        /// Returns true when every bit of the flag is set in the value.
        /// </summary>
        public static bool IsFlagSet<TEnum>(this TEnum value, TEnum flag)
            where TEnum : struct, Enum
        {
            return value.HasFlag(flag);
        }
    }
}
