/*
 * Reads one calendar record from native memory: a title pointer, a read-only flag, an event count,
 * and a pointer to an array of events. Each event is turned into a CalendarEvent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceService
{
    public class Calendar
    {
        public String title;
        public int readOnly;
        public int eventNum;
        public List<CalendarEvent> calendarEvents;

        unsafe public Calendar(ZpCalendark* param)
        {
            // The list must exist before Parse runs, because Clear empties it and would fail on
            // null.
            calendarEvents = new List<CalendarEvent>();
            Parse(param);
        }

        public void Clear()
        {
            title = "";
            readOnly = 0;
            eventNum = 0;

            calendarEvents.Clear();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(Calendar param)
        {
            if (
                param.title == this.title
                && param.readOnly == this.readOnly
                && param.eventNum == this.eventNum
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpCalendark* param)
        {
            this.Clear();

            // The record is a run of 32-bit ints. The first is skipped, then come the ANSI title
            // pointer, readOnly, the event count, and at int 4 the pointer to the event array.
            uint uTemp = (uint)(*((int*)param + 1));
            this.title = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            this.readOnly = *((int*)param + 2);
            this.eventNum = *((int*)param + 3);

            int count = 0;
            if (*((int*)param + 3) > 0)
            {
                ZpCalendark* pCalendarEvent = (ZpCalendark*)((int*)param + 4);
                int offset = 0;
                do
                {
                    // Events sit 24 bytes apart, so the third starts 48 bytes past the array
                    // pointer.
                    calendarEvents.Add(new CalendarEvent((ZpEvent*)((byte*)(*(int*)pCalendarEvent) + offset)));

                    ++count;
                    offset += 24;
                } while (count < *((int*)param + 3));
            }

            return true;
        }
    }
}
