/*
 * Reads one 24-byte event record from native memory and compares events by their text. The record
 * is six 32-bit ints. The first is skipped, and the other five point to UTF-8 strings for start,
 * end, summary, location and description.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class CalendarEvent
    {
        public String startDate;
        public String endDate;
        public String summary;
        public String location;
        public String description;
        
        /// <summary>
        /// Set by Parse; Clear leaves it unchanged.
        /// </summary>
        unsafe public ZpEvent* data;


        unsafe public CalendarEvent(ZpEvent* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            startDate = "";
            endDate = "";
            summary = "";
            location = "";
            description = "";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(CalendarEvent param)
        {
            if (
                param.startDate == this.startDate
                && param.endDate == this.endDate
                && param.summary == this.summary
                && param.location == this.location
                && param.description == this.description
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpEvent* param)
        {
            this.Clear();

            // A zero pointer yields "" instead of being read.
            uint uTemp = (uint)(*((int*)param + 1));

            this.startDate = uTemp == 0 ? "" : Module1.FromUtf8ToString(uTemp);


            uint uTemp2 = (uint)(*((int*)param + 2));
            this.endDate = uTemp2 == 0 ? "" : Module1.FromUtf8ToString(uTemp2);


            uint uTemp3 = (uint)(*((int*)param + 3));
            this.summary = uTemp3 == 0 ? "" : Module1.FromUtf8ToString(uTemp3);


            uint uTemp4 = (uint)(*((int*)param + 4));
            this.location = uTemp4 == 0 ? "" : Module1.FromUtf8ToString(uTemp4);

            uint uTemp5 = (uint)(*((int*)param + 5));
            this.description = uTemp5 == 0 ? "" : Module1.FromUtf8ToString(uTemp5);

            this.data = param;

            return true;
        }
    }
}
