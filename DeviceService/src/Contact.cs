/*
 * Builds a managed Contact from a native ZpContact record. Parse copies the record's name, note,
 * company and birthday strings and reads seven item counts. It then wraps each element of seven
 * native arrays in a wrapper object for that kind of item. The constructor runs Parse straight
 * away, and Parse begins with Clear, so each instance reflects a single record. op_Equality is the
 * match rule that ContactsData uses when it searches or subtracts lists, and when two records come
 * close to matching it logs both through Print.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices; 

namespace DeviceService
{
	public class Contact
	{
		/// <summary>
		/// Raw pointer to the record this object was last parsed from; Parse sets it and Clear
		/// leaves it untouched.
		/// </summary>
		public unsafe ZpContact *data;

		public string firstName;

		public string firstNameYomi;

		public string middleName;

		public string middleNameYomi;

		public string lastName;

		public string lastNameYomi;

		public string nickName;

		public string nameTitle;

		public string nameSuffix;

		public string notes;

		public string companyName;

		public string department;

		public string jobTitle;

		public string birthday;

		/// <summary>
		/// Parse never fills this, so after parsing it holds the null that Clear put there, and
		/// imageLength stays 0.
		/// </summary>
		public unsafe byte *imageData;

		public long imageLength;

		/// <summary>
		/// These seven counts come straight from the native record, and for every kind except phone
		/// numbers op_Equality compares only the counts, not the items.
		/// </summary>
		public int addressesNum;

		public int phoneNum;

		public int EmailsNum;

		public int urlsNum;

		public int datesNum;

		public int imsNum;

		public int relatedNamesNum;

		public List<ContactAddress> addresses;

		public List<ContactDate> dates;

		public List<ContactPhoneNumber> phoneNumbers;

		public List<ContactRelatedName> relatedNames;

		public List<ContactUrl> urls;

		public List<ContactIM> imS;

		public List<ContactEmail> emails;

		public unsafe Contact(ZpContact* param)
		{
			Parse(param);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool PhoNumbersContains(List<ContactPhoneNumber> phoneNumbers, ContactPhoneNumber phoneNumber)
		{
			foreach (var phone in phoneNumbers)
			{
				if (phone.op_Equality(phoneNumber))
				{
					return true;
				}
			}
			return false;
		}

		public void Print()
		{
			Logger.GetInstance().logMessage("=============");
			Logger.GetInstance().logMessage("Contacts");
			Logger.GetInstance().logMessage(this.firstName);
			Logger.GetInstance().logMessage(this.firstNameYomi);
			Logger.GetInstance().logMessage(this.middleName);
			Logger.GetInstance().logMessage(this.middleNameYomi);
			Logger.GetInstance().logMessage(this.lastName);
			Logger.GetInstance().logMessage(this.lastNameYomi);
			Logger.GetInstance().logMessage(this.nickName);
			Logger.GetInstance().logMessage(this.nameTitle);
			Logger.GetInstance().logMessage(this.nameSuffix);
			Logger.GetInstance().logMessage(this.notes);
			Logger.GetInstance().logMessage(this.companyName);
			Logger.GetInstance().logMessage(this.department);
			Logger.GetInstance().logMessage(this.jobTitle);
			Logger.GetInstance().logMessage(this.birthday);
			// Counts are logged with no separator, so three phone numbers print as phoneNum3.
			Logger.GetInstance().logMessage(string.Format("addressesNum{0}", this.addressesNum));
			Logger.GetInstance().logMessage(string.Format("phoneNum{0}", this.phoneNum));
			Logger.GetInstance().logMessage(string.Format("EmailsNum{0}", this.EmailsNum));
			Logger.GetInstance().logMessage(string.Format("urlsNum{0}", this.urlsNum));
			Logger.GetInstance().logMessage(string.Format("datesNum{0}", this.datesNum));
			Logger.GetInstance().logMessage(string.Format("imsNum{0}", this.imsNum));
			Logger.GetInstance().logMessage(string.Format("relatedNamesNum{0}", this.relatedNamesNum));
			Logger.GetInstance().logMessage("Contacts end!");
			Logger.GetInstance().logMessage("=============");
		}

		public unsafe void Clear()
		{
			// Strings are reset to empty rather than null and counts to zero; the lists and data
			// are not touched here because Parse replaces them right after.
			this.firstName = "";
			this.firstNameYomi = "";
			this.middleName = "";
			this.middleNameYomi = "";
			this.lastName = "";
			this.lastNameYomi = "";
			this.nickName = "";
			this.nameTitle = "";
			this.nameSuffix = "";
			this.notes = "";
			this.companyName = "";
			this.department = "";
			this.jobTitle = "";
			this.birthday = "";
			this.imageData = null;
			this.imageLength = 0L;
			this.addressesNum = 0;
			this.phoneNum = 0;
			this.EmailsNum = 0;
			this.urlsNum = 0;
			this.datesNum = 0;
			this.imsNum = 0;
			this.relatedNamesNum = 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool op_Equality(Contact param)
		{
			// Every string and count must match exactly, and string == is ordinal and
			// case-sensitive. A null param throws because its fields are read first.
			if (
				param.firstName == this.firstName 
				&& param.firstNameYomi == this.firstNameYomi 
				&& param.middleName == this.middleName 
				&& param.middleNameYomi == this.middleNameYomi 
				&& param.lastName == this.lastName 
				&& param.lastNameYomi == this.lastNameYomi 
				&& param.nickName == this.nickName 
				&& param.nameTitle == this.nameTitle 
				&& param.nameSuffix == this.nameSuffix 
				&& param.notes == this.notes 
				&& param.companyName == this.companyName 
				&& param.department == this.department 
				&& param.jobTitle == this.jobTitle 
				&& param.birthday == this.birthday 
				&& param.addressesNum == this.addressesNum 
				&& param.phoneNum == this.phoneNum 
				&& param.EmailsNum == this.EmailsNum 
				&& param.urlsNum == this.urlsNum 
				&& param.datesNum == this.datesNum 
				&& param.imsNum == this.imsNum 
				&& param.relatedNamesNum == this.relatedNamesNum
			) {
				if (this.phoneNumbers.Count != param.phoneNumbers.Count)
					return false;

				// Matching is one-way: each number here must equal some number in param, so with
				// equal counts the lists [A, A] and [A, B] still compare equal.
				foreach (ContactPhoneNumber val in this.phoneNumbers)
				{
					bool found = false;
					foreach (ContactPhoneNumber val2 in param.phoneNumbers)
					{
						if (val2.op_Equality(val))
						{
							found = true;
							break;
						}
					}
					if (!found)
						return false;
				}
				return true;

			}
			else if (param.firstName == this.firstName && param.middleName == this.middleName && param.lastName == this.lastName)
            {
				// Reached only when the full match fails but first, middle and last names agree,
				// so both records are logged side by side before returning false.
				this.Print();
				param.Print();
				return false;
            }
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Parse(ZpContact* param)
		{
			// Clear runs first so that strings and counts never keep values from an earlier record
			// when an object is parsed again.
			this.Clear();
			// Offsets 8 to 60 hold fourteen 32-bit string pointers, 4 bytes apart; a zero pointer
			// becomes an empty string, and anything else is decoded as UTF-8 by
			// Module1.FromUtf8ToString.
			this.firstName = ((*(int*)((IntPtr)param + 8) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 8))));
			this.firstNameYomi = ((*(int*)((IntPtr)param + 12) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 12))));
			this.middleName = ((*(int*)((IntPtr)param + 16) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 16))));
			this.middleNameYomi = ((*(int*)((IntPtr)param + 20) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 20))));
			this.lastName = ((*(int*)((IntPtr)param + 24) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 24))));
			this.lastNameYomi = ((*(int*)((IntPtr)param + 28) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 28))));
			this.nickName = ((*(int*)((IntPtr)param + 32) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 32))));
			this.nameTitle = ((*(int*)((IntPtr)param + 36) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 36))));
			this.nameSuffix = ((*(int*)((IntPtr)param + 40) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 40))));
			this.notes = ((*(int*)((IntPtr)param + 44) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 44))));
			this.companyName = ((*(int*)((IntPtr)param + 48) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 48))));
			this.department = ((*(int*)((IntPtr)param + 52) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 52))));
			this.jobTitle = ((*(int*)((IntPtr)param + 56) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 56))));
			this.birthday = ((*(int*)((IntPtr)param + 60) == 0) ? "" : Module1.FromUtf8ToString((uint)(*(int*)((IntPtr)param + 60))));
			// Counts sit at 72 to 96 in the same order as the fields they fill; offsets 64 and 68
			// are not read.
			this.addressesNum = *(int*)((IntPtr)param + 72);
			this.phoneNum = *(int*)((IntPtr)param + 76);
			this.EmailsNum = *(int*)((IntPtr)param + 80);
			this.urlsNum = *(int*)((IntPtr)param + 84);
			this.datesNum = *(int*)((IntPtr)param + 88);
			this.imsNum = *(int*)((IntPtr)param + 92);
			this.relatedNamesNum = *(int*)((IntPtr)param + 96);
			this.data = param;
			this.addresses = new List<ContactAddress>();
			this.phoneNumbers = new List<ContactPhoneNumber>();
			this.emails = new List<ContactEmail>();
			this.urls = new List<ContactUrl>();
			this.dates = new List<ContactDate>();
			this.imS = new List<ContactIM>();
			this.relatedNames = new List<ContactRelatedName>();
			int num = 0;
			// Each loop reads its count again from native memory rather than from the copied
			// field, and reads each array pointer as a 32-bit value.
			while (num < *(int*)((IntPtr)param + 72))
			{
				// Addresses start at the pointer stored at offset 100 and are 32 bytes each, so
				// the third address (num 2) is at that pointer plus 64.
				this.addresses.Add(new ContactAddress((ZpContactAddress*)(*(int*)((IntPtr)param + 100) + num * 32)));
				num++;
			}
			int num2 = 0;
			while (num2 < *(int*)((IntPtr)param + 76))
			{
				// Phone numbers, emails, URLs, dates and related names use 12-byte elements; the
				// second phone number is at the pointer stored at 104 plus 12.
				this.phoneNumbers.Add(new ContactPhoneNumber((ZpPhoneNumber*)(*(int*)((IntPtr)param + 104) + num2 * 12)));
				num2++;
			}
			int num3 = 0;
			while (num3 < *(int*)((IntPtr)param + 80))
			{
				this.emails.Add(new ContactEmail((ZpEmail*)(*(int*)((IntPtr)param + 108) + num3 * 12)));
				num3++;
			}
			int num4 = 0;
			while (num4 < *(int*)((IntPtr)param + 84))
			{
				// Array pointers are not in count order: URLs take their pointer from 116 and
				// dates from 120, while IMs use 112, right after emails.
				this.urls.Add(new ContactUrl((ZpUrl*)(*(int*)((IntPtr)param + 116) + num4 * 12)));
				num4++;
			}
			int num5 = 0;
			while (num5 < *(int*)((IntPtr)param + 88))
			{
				this.dates.Add(new ContactDate((ZpDate*)(*(int*)((IntPtr)param + 120) + num5 * 12)));
				num5++;
			}
			int num6 = 0;
			while (num6 < *(int*)((IntPtr)param + 92))
			{
				// IM elements are 16 bytes wide, unlike the 12-byte kinds.
				this.imS.Add(new ContactIM((ZpIM*)(*(int*)((IntPtr)param + 112) + num6 * 16)));
				num6++;
			}
			int num7 = 0;
			while (num7 < *(int*)((IntPtr)param + 96))
			{
				this.relatedNames.Add(new ContactRelatedName((ZpRelatedName*)(*(int*)((IntPtr)param + 124) + num7 * 12)));
				num7++;
			}

			// Returns true on every path.
			return true;
		}
	}
}
