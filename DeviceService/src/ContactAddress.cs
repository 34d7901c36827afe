/*
 * Reads one contact address from native memory and compares addresses field by field. The record
 * is eight consecutive 32-bit pointers to ANSI strings, 32 bytes in all. Their order is label,
 * type, street, postal code, city, state, country and country code, and a zero pointer leaves the
 * field as "".
 */
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class ContactAddress
    {
        public string label;
        public string type;
        public string street;
        public string postalCode;
        public string city;
        public string state;
        public string country;
        public string countryCode;

        /// <summary>
        /// Holds no pointer to the record once construction returns.
        /// </summary>
        public unsafe ContactAddress(ZpContactAddress* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            label = "";
            type = "";
            street = "";
            postalCode = "";
            city = "";
            state = "";
            country = "";
            countryCode = "";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(ContactAddress param)
        {
            if (
                param.label == this.label
                && param.type == this.type
                && param.street == this.street
                && param.postalCode == this.postalCode
                && param.city == this.city
                && param.state == this.state
                && param.country == this.country
                && param.countryCode == this.countryCode
                )
            {
                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpContactAddress* param)
        {
            this.Clear();

            // Each pointer is widened from int to uint before the zero check and conversion.
            uint uTemp = (uint)*(int*)param;
            this.label = uTemp == 0 ? "" : Module1.FromAnsiToString(uTemp);

            uint uTemp2 = (uint)(*((int*)param + 1));
            this.type = uTemp2 == 0 ? "" : Module1.FromAnsiToString(uTemp2);

            uint uTemp3 = (uint)(*((int*)param + 2));
            this.street = uTemp3 == 0 ? "" : Module1.FromAnsiToString(uTemp3);

            uint uTemp4 = (uint)(*((int*)param + 3));
            this.postalCode = uTemp4 == 0 ? "" : Module1.FromAnsiToString(uTemp4);
           
            uint uTemp5 = (uint)(*((int*)param + 4));
            this.city = uTemp5 == 0 ? "" : Module1.FromAnsiToString(uTemp5);

            uint uTemp6 = (uint)(*((int*)param + 5));
            this.state = uTemp6 == 0 ? "" : Module1.FromAnsiToString(uTemp6);

            uint uTemp7 = (uint)(*((int*)param + 6));
            this.country = uTemp7 == 0 ? "" : Module1.FromAnsiToString(uTemp7);

            uint uTemp8 = (uint)(*((int*)param + 7));
            // The eighth pointer sits at byte 28, the last slot of the 32-byte record.
            this.countryCode = uTemp8 == 0 ? "" : Module1.FromAnsiToString(uTemp8);

            return true;
        }
    }
}
