using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    /// <summary>
    /// A contact phone entry read from three ANSI string pointers.
    /// </summary>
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

        /// <summary>
        /// Only the number is compared; entries that differ only in label or type count as equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactPhoneNumber param)
        {
            return param.phoneNumber == this.phoneNumber;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpPhoneNumber* param)
        {
            Clear();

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
            this.phoneNumber = pstr3;

            return true;
        }
    }
}
