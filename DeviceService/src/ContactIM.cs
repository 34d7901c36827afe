/*
 * Reads a contact instant-messaging record of four 32-bit pointers to ANSI strings, in the order
 * label, type, service and user, and compares entries by all four.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class ContactIM
    {
        public string label;
        public string type;
        public string service;
        public string user;

        public unsafe ContactIM(ZpIM* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            label = "";
            type = "";
            service = "";
            user = "";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactIM param)
        {
            if (
                param.label == this.label
                && param.type == this.type
                && param.service == this.service
                && param.user == this.user
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpIM* param)
        {
            this.Clear();

            // Pointers sit at bytes 0, 4, 8 and 12, and a zero one yields "".
            uint uTemp = (uint)*(int*)param;
            this.label = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            uint uTemp2 = (uint)(*((int*)param + 1));
            this.type = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);

            uint uTemp3 = (uint)(*((int*)param + 2));
            this.service = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);


            // User is the last pointer and ends the 16-byte record.
            uint uTemp4 = (uint)(*((int*)param + 3));
            this.user = uTemp4 == 0 ? "" : Module1.FromAnsiToString(uTemp4);

            return true;
        }
    }
}
