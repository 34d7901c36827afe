/*
 * Holds a list of Contact objects parsed from a native address book and compares lists with
 * Contact.op_Equality. Parse fills the list, while Contains and op_Subtraction search it, so the
 * near-match logging in op_Equality also happens during these searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices; 

namespace DeviceService
{
	public class ContactsData
	{
		public List<Contact> contacts;

		public ContactsData()
		{
			this.contacts = new List<Contact>();
		}

		public void Clear()
		{
			this.contacts.Clear();
		}

		public ContactsData op_Subtraction(ContactsData param)
		{
            // An empty list returns a new empty result without reading param.
            if (this.contacts.Count == 0) {
                return new ContactsData();
            }
			ContactsData contactsData = new ContactsData();
			foreach (Contact current in this.contacts)
			{
				// Order is kept and the same Contact objects are added, so the result shares them
				// with this list; for example {A, B, C} minus {B} gives {A, C}.
				if (!param.Contains(current))
				{
					contactsData.contacts.Add(current);
				}
			}
			return contactsData;
		}

		public void Add(Contact param)
		{
			this.contacts.Add(param);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Contains(Contact param)
		{
			using (List<Contact>.Enumerator enumerator = this.contacts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Contact current = enumerator.Current;
					// The argument is the receiver here, so a null param throws.
					if (param.op_Equality(current))
					{
						return true;
					}
				}
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Parse(Addressbook_tag* param)
		{
			this.contacts.Clear();
			int num = 0;
			while (num < param->num)
			{
				// Native contact records are 128 bytes apart, so the third one (num 2) starts at
				// data + 256.
				this.contacts.Add(new Contact((ZpContact*)((byte*)param->data + num * 128)));
				num++;
			}
			return true;
		}
	}
}
