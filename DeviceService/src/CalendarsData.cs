/*
 * Holds calendars read from native memory plus a flat list of all their events, and finds what one
 * set has that another lacks. Parse fills calendars first and then copies every calendar's events
 * into events. The two lists therefore share the same CalendarEvent objects.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceService
{
    public class CalendarsData
    {
        public List<Calendar> calendars;
        public List<CalendarEvent> events;

        public CalendarsData()
        {
            calendars = new List<Calendar>();
            events = new List<CalendarEvent>();
        }

        public void Clear()
        {
            calendars.Clear();
            events.Clear();
        }

        public CalendarsData op_Subtraction(CalendarsData param)
        {
            // With no calendars the result is empty, even when events holds entries.
            if (this.calendars.Count == 0)
                return new CalendarsData();

            CalendarsData result = new CalendarsData();

            foreach (var t in calendars)
            {
                if (!param.Contains(t))
                {
                    result.calendars.Add(t);
                }
            }

            // Events are checked on their own, so an unchanged calendar can still contribute new
            // events.
            foreach (var t in events)
            {
                if (!param.Contains(t))
                {
                    result.events.Add(t);
                }
            }

            return result;
        }

        public void Add(CalendarEvent param)
        {
            events.Add(param);
        }

        public void Add(Calendar param)
        {
            calendars.Add(param);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(CalendarEvent param)
        {
            foreach (var t in events)
            {
                if (param.op_Equality(t))
                {
                    return true;
                }
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Calendar param)
        {
            foreach (var t in calendars)
            {
                if (param.op_Equality(t))
                {
                    return true;
                }
            }

            return false;
        }


        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(Calendarks* param)
        {
            int count = 0;

            if (*(int*)param > 0)
            {
                Calendarks* pCalendar = (Calendarks*)((byte*)param + 4);

                int offset = 0;
                do
                {
                    calendars.Add(new Calendar((ZpCalendark*)((byte*)(*(int*)pCalendar) + offset)));

                    ++count;
                    offset += 20;
                } while (count < *((int*)param));
            }

            // Runs after all calendars are built, so events follows calendar order and then event
            // order within each calendar.
            foreach (var t in calendars)
            {
                foreach (var t2 in t.calendarEvents)
                {
                    events.Add(t2);
                }
            }

            return true;
        }
    }
}
