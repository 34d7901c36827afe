using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    /// <summary>
    /// A contact web address read from three ANSI string pointers: label, type and url.
    /// </summary>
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

        /// <summary>
        /// All three fields must be equal; a null pointer and empty text both give an empty string.
        /// </summary>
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
            this.url = pstr3;

            return true;
        }
    }
}
