using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    /// <summary>
    /// A contact date entry; the date is kept as the device text, not parsed into a date value.
    /// </summary>
    public class ContactDate
    {
        public string label;
        public string type;
        public string date;

        public unsafe ContactDate(ZpDate* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            this.label = "";
            this.type = "";
            this.date = "";
        }

        /// <summary>
        /// All three text fields must be equal, with no parsing or normalising of dates.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactDate param)
        {
            if (
                param.label == label
                && param.type == type
                && param.date == date
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpDate* param)
        {
            this.Clear();

            String pstr;
            uint uTemp = (uint)*(int*)param;
            pstr = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);
            this.label = pstr;

            String pstr2;
            uint uTemp2 = (uint)(*((int*)param + 1));
            pstr2 = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);
            this.type = pstr2;


            String pstr3;
            uint uTemp3 = (uint)(*((int*)param + 2));
            pstr3 = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);
            this.date = pstr3;

            return true;
        }
    }
}
