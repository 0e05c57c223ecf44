using System;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Преобразование между DateTime и TimeSpan (только часы, минуты и секунды)
    /// </summary>
    public class DateTimeSpanConverter
    {
        /// <summary>
        /// Возвращает дату 01.01.2000 со временем из интервала
        /// </summary>
        /// <param name="timespan"></param>
        /// <returns></returns>
        public static DateTime FromTimeSpan(TimeSpan timespan)
        {
            // Days and milliseconds of the span are dropped. For example, 1.02:30:15 gives
            // 01.01.2000 02:30:15. A negative span gives negative components and throws
            // ArgumentOutOfRangeException.
            return new DateTime(2000, 1, 1, timespan.Hours, timespan.Minutes, timespan.Seconds);
        }

        /// <summary>
        /// Возвращает интервал из времени суток даты
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public static TimeSpan FromDateTime(DateTime datetime)
        {
            // The date and milliseconds are dropped. Only the time of day is kept.
            return new TimeSpan(datetime.Hour, datetime.Minute, datetime.Second);
        }
    }
}
