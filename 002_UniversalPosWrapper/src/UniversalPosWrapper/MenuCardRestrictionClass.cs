/*
 * Represents a menu card entry with a list of blacklisted PLUs and makes it selectable in a list
 * view. It uses the same menucards and menucard tags as MenuCardClass but a different list
 * command. FillFromNode reads the id, the name and the excluded PLUs from attributes.
 * BlackListedPlus creates its list on first access, so it never returns null.
 */
using System;
using System.Collections.Generic;
using TCoreLib;
using System.Xml;

namespace UniversalPosWrapper
{
	public class MenuCardRestrictionClass : UniversalPosReloaded.StammdatumBaseClass, IListViewItem
	{




		/************************* Class-Data **************************/

		public int                Id;
		public string             Name;
		/// <summary>
		/// Has no initializer; it is reached through the BlackListedPlus property, which creates
		/// the list when needed, including while FillFromNode runs from the base constructor.
		/// </summary>
		private List<int>		  m_BlackListedPlus;



		public MenuCardRestrictionClass()
			: base()
		{
		}

		public MenuCardRestrictionClass(XmlNode Node)
			: base(Node)
		{
			/* base invokes FillFromNode() */
		}

		public MenuCardRestrictionClass(int id, string name, List<int> blacklistedplus)
		{
			Id = id;
			Name = name;
			// Stores the caller's list itself, not a copy; a null argument is accepted and later
			// yields a fresh empty list on access.
			BlackListedPlus = blacklistedplus;
		}

		public override void InitStringConstansts()
		{
			StringConstansts.ParentNoteTag                  = "menucards";
			StringConstansts.ChildNoteTag                   = "menucard";
			StringConstansts.GetListCommand                 = "getmenucardlist";
			StringConstansts.ChildAlternateNoteTag          = "";
		}



		public override void FillFromNode(XmlNode Node)
		{
			string []parts;
			Id              = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
			Name            = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name","");
			// PLUs are colon-separated and empty pieces are dropped, e.g. "101:205::7" becomes
			// 101, 205 and 7.
			parts           = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "excludeplus","").Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			// Clearing first makes a repeated fill replace the list instead of appending to it.
			BlackListedPlus.Clear();
			foreach ( string p in parts)
            {
				BlackListedPlus.Add(TConvertClass.StringToInt(p));
			}


		}




		public override string ToString()
		{
			return "Id: " + Convert.ToString(Id);
		}



		/************************ IListViewItem Members ********************/

		public int GetId()
		{
			return Id;
		}


		/************************* MenuCardRestrictionData - Functions **************************/

		public override string GetKeyValue()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}
		public override string GetKeyValueBySortCriteria()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}

		public string GetDisplayString()
		{
			return Name;
		}


		public List<int> BlackListedPlus
		{
			get
			{
				if (m_BlackListedPlus == null)
				{
					m_BlackListedPlus = new List<int>();
				}

				return m_BlackListedPlus;
			}
			set { m_BlackListedPlus = value; }
		}

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new MenuCardRestrictionClass(SourceNode);
		}


		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.menucardrestrictiontext;
		}
		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.menucardrestrictionback;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.MenuCardRestriction;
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
