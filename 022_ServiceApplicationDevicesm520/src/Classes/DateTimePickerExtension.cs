/*
 * Extension methods that use a DateTimePicker as a duration editor: a count of seconds or minutes
 * is stored as a time of day counted from midnight of 1 January 2000. The same count is read back
 * from the hour, minute and second fields only.
 */
using System;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m520.Classes
{
    public static class DateTimePickerExtension
    {
        public static bool SetSecondsTotal( this DateTimePicker control, uint value )
        {
            return SetSecondsInternal( control, value );
        }

        public static bool SetMinutesTotal( this DateTimePicker control, uint value )
        {
            return SetSecondsInternal( control, value * 60 );
        }

        /// <summary>
        /// If the result falls outside the picker's MinDate..MaxDate, the method returns false and
        /// leaves the picker unchanged.
        /// </summary>
        private static bool SetSecondsInternal( DateTimePicker control, uint seconds )
        {
            DateTime value = new DateTime( 2000, 1, 1, 0, 0, 0 );
            // Counts of a day or more roll into the date part. For example, 90000 s becomes 2
            // January 01:00, which the getters read back as 3600 s.
            value = value.AddSeconds( seconds );
            if ( control.MinDate > value || control.MaxDate < value ) {
                return false;
            }
            control.Value = value;
            return true;
        }

        public static uint GetSecondsTotal( this DateTimePicker control )
        {
            uint result;
            result = ( uint )( control.Value.Second + control.Value.Minute * 60 + control.Value.Hour * 3600 );
            return result;
        }

        public static uint GetMinutesTotal( this DateTimePicker control )
        {
            uint result;
            // Seconds are dropped, so 01:30:45 gives 90.
            result = ( uint )( control.Value.Minute + control.Value.Hour * 60 );
            return result;
        }
    }
}
