/*
 * Reads a phone number record of three 32-bit pointers to ANSI strings (label, type, number) and
 * compares entries by the number alone.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class ContactPhoneNumber
    {
        public string label;
        public string type;
        public string phoneNumber;

        unsafe public ContactPhoneNumber(ZpPhoneNumber* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            label = "";
            type = "";
            phoneNumber = "";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactPhoneNumber param)
        {
            return param.phoneNumber == this.phoneNumber;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpPhoneNumber* param)
        {
            Clear();

            // Zero pointers give "", and the offsets are 0, 4 and 8.
            uint uTemp = (uint)*(int*)param;
            this.label = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            uint uTemp2 = (uint)(*((int*)param + 1));
            this.type = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);

            uint uTemp3 = (uint)(*((int*)param + 2));
            this.phoneNumber = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);

            return true;
        }
    }
}
