namespace Enterprise.Ui.Mmc.Common.Helpers
{
    using System;
    using Enterprise.Common;

    /// <summary>
    /// Represents Hours and Meridiem in format suitable for TimePicker.
    /// </summary>
    public struct HoursAndMeridiem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HoursAndMeridiem"/> struct.
        /// </summary>
        /// <param name="hours">The hours number in suitable to the meridiem format
        /// (1-12 for 12 format or 0-23 for 24 format).</param>
        /// <param name="meridiem">The meridiem. Should be empty string for 24 format.
        /// Should have content for 12 format.</param>
        public HoursAndMeridiem(int hours, string meridiem) : this()
        {
            // Validation runs before any field is assigned, so a constructed value never holds an
            // out-of-range hour. A default(HoursAndMeridiem) skips this check and has a null
            // meridiem.
            Validate(hours, meridiem);

            Hours = hours;
            Meridiem = meridiem;
        }

        /// <summary>
        /// Gets the hours number in 12 or 24 format depended on "Meridiem" part.
        /// </summary>
        /// <value>The hours.</value>
        public int Hours
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the meridiem. Empty string for 24 format.
        /// </summary>
        /// <value>The meridiem.</value>
        public string Meridiem
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format("{0} {1}", Hours, Meridiem);
        }

        private static void Validate(int hours, string meridiem)
        {
            // The meridiem decides the valid range: with none, 0 to 23; with one, 1 to 12. So a
            // pair such as (0, AM) or (13, PM) is rejected when it is built.
            if (string.IsNullOrEmpty(meridiem))
            {
                Guard.ArgumentInRange(hours, "hours", DateTimeFormatInfoHelper.MinimumHoursIn24Format, DateTimeFormatInfoHelper.MaximumHoursIn24Format);
            }
            else
            {
                Guard.ArgumentInRange(hours, "hours", DateTimeFormatInfoHelper.MinimumHoursIn12Format, DateTimeFormatInfoHelper.MaximumHoursIn12Format);
            }
        }
    }
}
