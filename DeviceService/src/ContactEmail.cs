/*
 * Reads a contact email record of three 32-bit pointers to ANSI strings, in the order label, type
 * and address, and compares entries by all three.
 */
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class ContactEmail
    {
        public string label;
        public string type;
        public string email;

        /// <summary>
        /// Holds no pointer to the record once construction returns.
        /// </summary>
        public unsafe ContactEmail(ZpEmail* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            label = "";
            type = "";
            email = "";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactEmail param)
        {
            if (
                param.label == this.label
                && param.type == this.type
                && param.email == this.email
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpEmail* param)
        {
            this.Clear();

            // A zero pointer leaves the field as "", and the pointers sit at bytes 0, 4 and 8.
            uint uTemp = (uint)*(int*)param;
            this.label = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            uint uTemp2 = (uint)(*((int*)param + 1));
            this.type = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);

            uint uTemp3 = (uint)(*((int*)param + 2));
            this.email = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);

            return true;
        }
    }
}
