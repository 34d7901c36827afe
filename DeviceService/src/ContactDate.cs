/*
 * Reads a contact date record of three 32-bit pointers to ANSI strings (label, type, date) and
 * compares dates by all three.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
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

            // Zero pointers give "", and the offsets are 0, 4 and 8 bytes.
            uint uTemp = (uint)*(int*)param;
            this.label = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            uint uTemp2 = (uint)(*((int*)param + 1));
            this.type = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);


            uint uTemp3 = (uint)(*((int*)param + 2));
            // The date stays as text and is not parsed into a DateTime.
            this.date = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);

            return true;
        }
    }
}
