namespace Enterprise.Ui.Mmc.Common.Tests
{
    using System;
    using System.Globalization;
    using Enterprise.Ui.Mmc.Common.Helpers;
    using Xunit;

    public sealed class DateTimeFormatInfoHelperTests
    {
        private static DateTimeFormatInfoHelper CreateHelper(string amDesignator, string pmDesignator)
        {
            return new DateTimeFormatInfoHelper(
                new DateTimeFormatInfo { AMDesignator = amDesignator, PMDesignator = pmDesignator });
        }

        [Theory]
        [InlineData(0, 12, "am")]
        [InlineData(9, 9, "am")]
        [InlineData(12, 12, "pm")]
        [InlineData(15, 3, "pm")]
        public void TwelveHourFormatConvertsBothWays(int hours24, int hours12, string meridiem)
        {
            var helper = CreateHelper("am", "pm");

            var hoursAndMeridiem = helper.RecalculateHoursFrom24FormatToCurrentFormat(hours24);

            Assert.True(helper.MeridiemVisibility);
            Assert.Equal(1, helper.MinimumHours);
            Assert.Equal(12, helper.MaximumHours);
            Assert.Equal(hours12, hoursAndMeridiem.Hours);
            Assert.Equal(meridiem, hoursAndMeridiem.Meridiem);
            Assert.Equal(hours24, helper.RecalculateHoursFromCurrentFormatTo24Format(hoursAndMeridiem));
        }

        [Fact]
        public void EmptyDesignatorsPassHoursThrough()
        {
            var helper = CreateHelper(string.Empty, string.Empty);

            var hoursAndMeridiem = helper.RecalculateHoursFrom24FormatToCurrentFormat(15);

            Assert.False(helper.MeridiemVisibility);
            Assert.Equal(0, helper.MinimumHours);
            Assert.Equal(23, helper.MaximumHours);
            Assert.Equal(15, hoursAndMeridiem.Hours);
            Assert.Equal(string.Empty, hoursAndMeridiem.Meridiem);
            Assert.Equal(15, helper.RecalculateHoursFromCurrentFormatTo24Format(hoursAndMeridiem));
        }

        [Fact]
        public void InvalidHoursAndMeridiemAreRefused()
        {
            var helper = CreateHelper("am", "pm");

            Assert.Throws<ArgumentOutOfRangeException>(() => helper.RecalculateHoursFrom24FormatToCurrentFormat(24));
            Assert.Throws<ArgumentOutOfRangeException>(() => helper.RecalculateHoursFrom24FormatToCurrentFormat(-1));
            Assert.Throws<ArgumentOutOfRangeException>(() => new HoursAndMeridiem(13, "pm"));
            Assert.Throws<InvalidOperationException>(() => helper.ValidateMeridiem("noon"));
            helper.ValidateMeridiem("pm");
        }
    }
}
