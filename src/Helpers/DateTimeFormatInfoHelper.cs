namespace Enterprise.Ui.Mmc.Common.Helpers
{
    using System;
    using System.Globalization;
    using Enterprise.Common;

    /// <summary>
    /// Helps <seealso cref="DateTimeFormatInfo"/> to calculate 
    /// different parts of DateTime showed by TimePicker control.
    /// </summary>
    public sealed class DateTimeFormatInfoHelper
    {
        /// <summary>
        /// The maximum number of seconds for the "seconds" part.
        /// The minimum is 0.
        /// </summary>
        public const int MaximumSeconds = 59;

        /// <summary>
        /// The minimum number of minutes for the "minutes" part.
        /// </summary>
        public const int MinimumMinutes = 0;

        /// <summary>
        /// The maximum number of minutes for the "minutes" part.
        /// </summary>
        public const int MaximumMinutes = 59;

        /// <summary>
        /// The minimum number of hours for the "hours" part in 24 format.
        /// </summary>
        public const int MinimumHoursIn24Format = 0;

        /// <summary>
        /// The maximum number of hours for the "hours" part in 24 format.
        /// </summary>
        public const int MaximumHoursIn24Format = 23;

        /// <summary>
        /// The minimum number of hours for the "hours" part in 12 format.
        /// </summary>
        public const int MinimumHoursIn12Format = 1;

        /// <summary>
        /// The maximum number of hours for the "hours" part in 12 format.
        /// </summary>
        public const int MaximumHoursIn12Format = 12;

        /// <summary>
        /// All designators and the 12-hour or 24-hour choice are read from this instance on every
        /// call, so results follow whatever culture it was built from.
        /// </summary>
        private readonly DateTimeFormatInfo _dateTimeFormatInfo;

        /// <summary>
        /// Initializes a new instance of the 
        /// <seealso cref="DateTimeFormatInfoHelper"/> class.
        /// </summary>
        /// <param name="dateTimeFormatInfo">The 
        /// <seealso cref="DateTimeFormatInfo"/> to help with calculates in 
        /// the TimePicker.</param>
        public DateTimeFormatInfoHelper(DateTimeFormatInfo dateTimeFormatInfo)
        {
            _dateTimeFormatInfo = dateTimeFormatInfo;
        }

        /// <summary>
        /// Gets the AM designator from the 
        /// <seealso cref="DateTimeFormatInfo"/>.
        /// </summary>
        /// <value>The AM designator.</value>
        public string AMDesignator
        {
            get
            {
                return _dateTimeFormatInfo.AMDesignator;
            }
        }

        /// <summary>
        /// Gets the PM designator from the <seealso cref="DateTimeFormatInfo"/>.
        /// </summary>
        /// <value>The PM designator.</value>
        public string PMDesignator
        {
            get
            {
                return _dateTimeFormatInfo.PMDesignator;
            }
        }

        /// <summary>
        /// Gets a value indicating whether "Meridiem part" 
        /// should be shown.
        /// </summary>
        /// <value>
        /// <c>true</c> if "Meridiem part" should be shown; otherwise, 
        /// <c>false</c>.
        /// </value>
        public bool MeridiemVisibility
        {
            get
            {
                // A culture that leaves both designators empty gets a 24-hour picker; if either
                // one is set, the picker switches to 12-hour with a meridiem part.
                return !string.IsNullOrEmpty(_dateTimeFormatInfo.AMDesignator)
                    || !string.IsNullOrEmpty(_dateTimeFormatInfo.PMDesignator);
            }
        }

        /// <summary>
        /// Gets the minimum hours depends on <seealso cref="MeridiemVisibility"/>.
        /// </summary>
        /// <value>The minimum hours.</value>
        public int MinimumHours
        {
            get
            {
                if (!MeridiemVisibility)
                {
                    return MinimumHoursIn24Format;
                }

                return MinimumHoursIn12Format;
            }
        }

        /// <summary>
        /// Gets the maximim hours depends on <seealso cref="MeridiemVisibility"/>.
        /// </summary>
        /// <value>The maximum hours.</value>
        public int MaximumHours
        {
            get
            {
                if (!MeridiemVisibility)
                {
                    return MaximumHoursIn24Format;
                }

                return MaximumHoursIn12Format;
            }
        }

        /// <summary>
        /// Recalculates hours from 24 format to format depended on 
        /// <seealso cref="MeridiemVisibility"/>.
        /// </summary>
        /// <param name="hours">The hours in 24 format.</param>
        /// <returns>Hours and meridiem according to 12 or 24 format.</returns>
        public HoursAndMeridiem RecalculateHoursFrom24FormatToCurrentFormat(int hours)
        {
            // The input must already be in 24-hour form, 0 to 23; anything else is rejected before
            // conversion.
            Guard.ArgumentInRange(hours, "hours", MinimumHoursIn24Format, MaximumHoursIn24Format);

            // With no AM or PM designator the culture is treated as 24-hour, so the hours pass
            // through unchanged with an empty meridiem.
            if (!MeridiemVisibility)
            {
                return new HoursAndMeridiem(hours, string.Empty);
            }

            // Hours 1 to 11 and 13 to 23 map by remainder: 9 becomes 9 AM, 15 becomes 3 PM, 23
            // becomes 11 PM.
            if (hours % MaximumHoursIn12Format != 0)
            {
                return new HoursAndMeridiem(
                    hours % MaximumHoursIn12Format, 
                    hours <= MaximumHoursIn12Format ? _dateTimeFormatInfo.AMDesignator : _dateTimeFormatInfo.PMDesignator);
            }

            // Only 0 and 12 reach here, and both show as 12: hour 0 is 12 AM (midnight) and hour
            // 12 is 12 PM (noon).
            return new HoursAndMeridiem(
                MaximumHoursIn12Format,
                hours == MinimumHoursIn24Format ? _dateTimeFormatInfo.AMDesignator : _dateTimeFormatInfo.PMDesignator);
        }

        /// <summary>
        /// Recalculates hours from current format to 24 format.
        /// </summary>
        /// <param name="hoursAndMeridiem">The hours and meridiem.</param>
        /// <returns>Hours in 24 format.</returns>
        public int RecalculateHoursFromCurrentFormatTo24Format(HoursAndMeridiem hoursAndMeridiem)
        {
            // In 24-hour mode the hours are already in target form, and the meridiem is ignored.
            if (!MeridiemVisibility)
            {
                return hoursAndMeridiem.Hours;
            }

            // Twelve needs special handling because adding the PM offset would give 24: 12 AM is
            // hour 0 and 12 PM stays 12.
            if (hoursAndMeridiem.Hours == MaximumHoursIn12Format)
            {
                if (hoursAndMeridiem.Meridiem == _dateTimeFormatInfo.AMDesignator)
                {
                    return MinimumHoursIn24Format;
                }

                return MaximumHoursIn12Format;
            }

            // Any meridiem other than the PM designator, including an empty or unknown one, is
            // treated as AM and adds no offset, so 3 PM gives 15 and 3 AM gives 3.
            var meridiemOffset = hoursAndMeridiem.Meridiem == _dateTimeFormatInfo.PMDesignator
                ? MaximumHoursIn12Format
                : MinimumHoursIn24Format;

            return hoursAndMeridiem.Hours + meridiemOffset;
        }

        /// <summary>
        /// Validates the meridiem.
        /// </summary>
        /// <param name="meridiem">The meridiem.</param>
        public void ValidateMeridiem(string meridiem)
        {
            // A plain equality check against the culture's designators, so a value that differs
            // only in case or spacing fails.
            Guard.CheckTrue(
                meridiem == _dateTimeFormatInfo.AMDesignator || meridiem == _dateTimeFormatInfo.PMDesignator,
                "Invalid meridiem value");
        }
    }
}
