namespace Enterprise.Ui.Mmc.Common.View
{
    /// <summary>
    /// What a <see cref="TimePicker"/> edits.
    /// </summary>
    public enum TimePickerMode
    {
        /// <summary>
        /// A time of day in the culture's 12 or 24-hour clock; the default.
        /// </summary>
        TimeOfDay = 0,

        /// <summary>
        /// An interval between Minimum and Maximum.
        /// </summary>
        Interval
    }
}
