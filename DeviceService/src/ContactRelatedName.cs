/*
 * Reads a related-name record of three 32-bit pointers to ANSI strings, in the order label, type
 * and name, and compares entries by all three.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class ContactRelatedName
    {
        public string label;
        public string type;
        public string relatename;

        /// <summary>
        /// Keeps no reference to the record once Parse returns.
        /// </summary>
        public unsafe ContactRelatedName(ZpRelatedName* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            label = "";
            type = "";
            relatename = "";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactRelatedName param)
        {
            if (
                param.label == this.label
                && param.type == this.type
                && param.relatename == this.relatename
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpRelatedName* param)
        {
            this.Clear();

            // Pointers sit at bytes 0, 4 and 8, and a zero pointer leaves the field as "".
            uint uTemp = (uint)*(int*)param;
            this.label = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            uint uTemp2 = (uint)(*((int*)param + 1));
            this.type = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);


            uint uTemp3 = (uint)(*((int*)param + 2));
            this.relatename = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);

            return true;
        }
    }
}
