/*
 * Models a client record with address, contact, card and note fields plus a list of accounts,
 * filled from a "client" XML element or from the long constructor. When filled from XML, every
 * "account" element under an "accounts" child becomes a ClientAccountClass, and the payment
 * helpers scan that list for the Payment-type account. As an IListViewItem it supplies a
 * zero-padded display string, its item type and the client colour slots. The static ActualSorting,
 * shared by every instance, decides whether the sort key is the Id or the name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;


namespace UniversalPosWrapper
{
    public class ClientClass : StammdatumBaseClass, IListViewItem
    {
        public int Id;
        public string Adress;
        public string PreName;
        public string Name;
        public string Room;
        public string Street;
        public string City;
        public string Phone1;
        public string Phone2;
        public string EMail;
        public string CardNumber;
        public string Note1;
        public string Note2;

        /// <summary>
        /// The list is created on first access, so callers never see null. There is no setter, so
        /// the list changes only through Clear and Add.
        /// </summary>
        public List<ClientAccountClass> Accounts
        {
            get
            {
                if (m_Accounts == null) 
                {
                    m_Accounts = new List<ClientAccountClass>();
                }
                return m_Accounts;
            }
        }

        private List<ClientAccountClass> m_Accounts;

        /// <summary>
        /// Returns the Amount of the last Payment-type account in list order, because each match
        /// overwrites str. With no Payment account, or an empty list, the result is "". For
        /// example, accounts Pizza with 5 and Payment with 12.50 give "12.50".
        /// </summary>
        public string GetPaymentSaldo()
        {
            string str = "";
            foreach (ClientAccountClass item in Accounts)
            {
                if (item.AccountType == ClientAccountClass.PossibleAccountType.Payment)
                {
                    str = item.Amount;
                }
            }
            return str;
        }

        /// <summary>
        /// Uses the same scan as GetPaymentSaldo but returns Limit: the last Payment account wins,
        /// and "" is returned when there is none.
        /// </summary>
        public string GetPaymentLimit()
        {
            string str = "";
            foreach (ClientAccountClass item in Accounts)
            {
                if (item.AccountType == ClientAccountClass.PossibleAccountType.Payment)
                {
                    str = item.Limit;
                }
            }
            return str;
        }

        /// <summary>
        /// The field is static, so changing it switches the sort key of every ClientClass at once.
        /// </summary>
        public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		public ClientClass()
		{
		}

		public ClientClass(XmlNode Node)
			: base(Node)
		{
		}

		public ClientClass(int id, string prename, string name, string room, string adress, string street, string city, string phone1, string phone2, string email, string cardnumber, string note1, string note2)
		{
			Id = id;
			Adress = adress;
			PreName = prename;
			Name = name;
			Room = room;
			Street = street;
			City = city;
			Phone1 = phone1;
			Phone2 = phone2;
			EMail = email;
			CardNumber = cardnumber;
			Note1 = note1;
			Note2 = note2;

            // Touching Accounts here also creates the lazy list, so a client built this way starts
            // with an empty, non-null account list.
            Accounts.Clear();
        }

		public override void FillFromNode(XmlNode Node)
		{
			// Every field is read with a fixed literal as its third argument (0 or ""), so values
			// from a previous fill are not reused.
			Id = XmlHelper.GetIntAttribute(Node, "id", 0);
			Adress = XmlHelper.GetStringAttribute(Node, "address", "");
			PreName = XmlHelper.GetStringAttribute(Node, "prename", "");
			Name = XmlHelper.GetStringAttribute(Node, "name", "");
			Room = XmlHelper.GetStringAttribute(Node, "room", "");
			Street = XmlHelper.GetStringAttribute(Node, "street", "");
			City = XmlHelper.GetStringAttribute(Node, "city", "");
			Phone1 = XmlHelper.GetStringAttribute(Node, "phone1", "");
			Phone2 = XmlHelper.GetStringAttribute(Node, "phone2", "");
			EMail = XmlHelper.GetStringAttribute(Node, "email", "");
			CardNumber = XmlHelper.GetStringAttribute(Node, "cardnumber", "");
			Note1 = XmlHelper.GetStringAttribute(Node, "note1", "");
			Note2 = XmlHelper.GetStringAttribute(Node, "note2", "");

            // Füllen der Konten
            Accounts.Clear();

            // Only direct children named "accounts" are searched, and within them only "account"
            // elements; all other nodes are skipped. If there are several "accounts" sections,
            // their accounts are all appended in document order.
            foreach (XmlNode node in Node.ChildNodes)
            {
                if (node.Name == "accounts")
                {
                    foreach (XmlNode childnode in node.ChildNodes)
                    {
                        if (childnode.Name == "account")
                        {
                            ClientAccountClass account = new ClientAccountClass(childnode);
                            Accounts.Add(account);
                        }
                    }
                }
            }
        }

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "";
			StringConstansts.ParentNoteTag = "clients";
			StringConstansts.ChildNoteTag = "client";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public override string ToString()
		{
			return "ID: " + Convert.ToString(Id) + " PreName:" + PreName + " Name:" + Name + " Room:" + Room;
		}

		public int GetId()
		{
			return Id;
		}

		public string GetDisplayString()
		{
			// The Id is padded to five digits, so Id 42 with Name X and PreName Y gives "00042
			// X,Y". Ids above 99999 are printed in full.
			return Id.ToString("00000") + " " + Name + "," + PreName;
		}

		/// <summary>
		/// Builds a new, independent instance from the node and leaves the current object
		/// unchanged.
		/// </summary>
		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new ClientClass(SourceNode);
		}

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(Id);
		}

		public override string GetKeyValueBySortCriteria()
		{
			// With Name sorting the key is the surname, a space, then the first name. Any value
			// other than Id or Name falls back to the Id.
			switch (ActualSorting)
			{
				case StammdatumBaseClass.PossibleDataSorting.Id:
					return TConvertClass.IntToString(Id);
				case StammdatumBaseClass.PossibleDataSorting.Name:
					return Name + " " + PreName;
				default:
					return TConvertClass.IntToString(Id);
			}
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.clientback;
		}

		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.clienttext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.DatabaseClient;
		}

		public string OverRuleBackColor()
		{
			return "";
		}

		public string OverRuleForeColor()
		{
			return "";
		}
	}
}
