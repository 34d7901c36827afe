/*
 * Reads a contact URL record of three 32-bit pointers to ANSI strings, in the order label, type
 * and url, and compares entries by all three.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class ContactUrl
    {
        public string label;
        public string type;
        public string url;

        public unsafe ContactUrl(ZpUrl* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            label = "";
            type = "";
            url = "";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactUrl param)
        {
            if (
                param.label == this.label
                && param.type == this.type
                && param.url == this.url
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpUrl* param)
        {
            this.Clear();

            // Pointers sit at bytes 0, 4 and 8, and a zero pointer yields "".
            uint uTemp = (uint)*(int*)param;
            this.label = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            uint uTemp2 = (uint)(*((int*)param + 1));
            this.type = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);


            uint uTemp3 = (uint)(*((int*)param + 2));
            this.url = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);

            return true;
        }
    }
}
