/*
 * Describes a hotkey as an article that can be parsed either from a full article node or from a
 * short hotkey node holding only id and plu. For a short node, the texts, colours, family and help
 * text groups are copied from the article found by PLU in the global engine's data dictionaries.
 * The default price is set to zero whether or not that article is found. Id falls back to the PLU
 * when no id of its own is set, and the static ActualSorting chooses the sort key.
 */
using System.Collections.Generic;
using OsIndependentGuiLib;
using TCoreLib;
using System.Xml;

namespace UniversalPosWrapper
{
	public class HotkeyClass : ArticleClass
	{

		private int m_Id = 0;
	
		public HotkeyClass()
		{

		}


		public HotkeyClass(XmlNode Node)
			: base(Node)
		{
		}

		public int Id
		{
			// Zero means unset: a hotkey with id 0 and plu 4711 reports 4711 as its Id and key.
			get { return (m_Id == 0 ? Plu : m_Id); }
			set { m_Id = value; }
		}

		public override void InitStringConstansts()
		{
			// The base values are set first, so the child tag comes from the article class and
			// only the three values below are replaced.
			base.InitStringConstansts();
			StringConstansts.GetListCommand = "gethotkeylist";
			StringConstansts.ParentNoteTag = "hotkeys";
			StringConstansts.ChildAlternateNoteTag = "hotkey";
		}



		public override string GetKeyValue()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}
		public override string GetKeyValueBySortCriteria()
		{
			string SortKey = "";

			switch (ActualSorting)
			{
				case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id:
					SortKey = TCoreLib.TConvertClass.IntToString(Id);
					break;
				case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Name:
					SortKey = GetDisplayString();
					break;
				case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Plu:
					SortKey = TCoreLib.TConvertClass.IntToString(Plu);
					break;
				case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Prio:
					SortKey = TCoreLib.TConvertClass.IntToString(Prio);
					break;
				default:
					SortKey = TCoreLib.TConvertClass.IntToString(Id);
					break;
			}
			return SortKey;
		}

		public static UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting ActualSorting = UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id;


		public override void FillFromNode(XmlNode Node)
		{
			// Full article nodes are parsed completely by ArticleClass; any other element name is
			// treated as a short hotkey reference.
			if (Node.Name == "article")
            {
				base.FillFromNode(Node);
            } else
			{
				Id = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
				Plu = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "plu", 0);
				// The copied data depends on what the global dictionaries hold at the moment this
				// node is parsed.
				ArticleClass Article = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetArticle(Plu);

				if (Article != null)
				{
					Text = Article.Text;
					ShortText = Article.ShortText;
					ButtonText = Article.ButtonText;
					Description = Article.Description;
					Prio = Article.Prio;
					Ref_Family = Article.Ref_Family;
					NoHelpInfo = Article.NoHelpInfo;
					BtBackCol = Article.BtBackCol;
					BtForeCol = Article.BtForeCol;
					Available = Article.Available;
					// A new list is made so that editing this hotkey's help text groups leaves the
					// article's list unchanged.
					HelpTextGroups = new List<int>(Article.HelpTextGroups);
					DefaultPrice = 0;
				} else
				{
					Text = "";
					ShortText = "";
					ButtonText = "";
					Description = "";
					// Without a matching article the hotkey gets empty texts and priority 99 but
					// is still marked available.
					Prio = 99;
					Ref_Family = 0;
					NoHelpInfo = false;
					BtBackCol = "";
					BtForeCol = "";
					Available = true;
					HelpTextGroups = new List<int>();
					DefaultPrice = 0;
				}
			}
		}


	}
}
