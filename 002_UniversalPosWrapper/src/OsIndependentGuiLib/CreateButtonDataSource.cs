/*
 * Drives a page of create buttons for one kind of list data. It keeps the items in DataList, the
 * index of the first shown item, and the number of buttons on the page. Every scroll call ends in
 * ScrollToItemIndex, which clamps the index. Only when the index changes does it rewrite one GUI
 * variable per button, "Create.<DataSourceType>.<offset>", with the item's display text or the
 * hide marker "XXHideThisButtonXX". Display text first gets a '|' break from the terminal's
 * text-wrap setting for that data source, then an optional SetColor(back/fore) prefix when office
 * colors are in use. For the Hotkey source, the constructor also fills HotkeyDirect.1 to
 * HotkeyDirect.998.
 */
using System;
using System.Collections.Generic;


using UniversalPosReloaded;
using UniversalPosWrapper;
using TCoreLib;
using static OsIndependentGuiLib.CreateButtonFactory;

namespace OsIndependentGuiLib
{
    public class CreateButtonDataSource
    {
        /// <summary>
        /// This is the fallback used when the data source type has no text-wrap list.
        /// </summary>
        private TextWrapInfoClass DefaultTextWrapInfo = new TextWrapInfoClass("");

        /// <summary>
        /// Maps the data source type to a terminal text-wrap list: Favorite shares Article's
        /// setting, AskItem uses Constraint and Settlement uses Payform. Types without a mapping,
        /// whether listed in the switch or not, keep textwrap Undefined and return
        /// DefaultTextWrapInfo without asking the terminal configuration.
        /// </summary>
        private TextWrapInfoClass GetTextWrapInfo()
        {
            TextWrapInfoClass Result = DefaultTextWrapInfo;


            TextWrapCacheClass.PossibleTextWrapLists textwrap = TextWrapCacheClass.PossibleTextWrapLists.Undefined;
            switch (DataSourceType)
            {
                case CreateButtonFactory.PossibleListElementDataSource.Article: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Article; break; }
                case CreateButtonFactory.PossibleListElementDataSource.AskItem: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Constraint; break; }
                case CreateButtonFactory.PossibleListElementDataSource.Department: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Department; break; }
                case CreateButtonFactory.PossibleListElementDataSource.FamGroup: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Famgroup; break; }
                case CreateButtonFactory.PossibleListElementDataSource.Family: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Family; break; }
                case CreateButtonFactory.PossibleListElementDataSource.Favorite: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Article; break; }
                case CreateButtonFactory.PossibleListElementDataSource.Hotkey: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Hotkey; break; }
                case CreateButtonFactory.PossibleListElementDataSource.Settlement: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Payform; break; }
                case CreateButtonFactory.PossibleListElementDataSource.Waiter: { textwrap = TextWrapCacheClass.PossibleTextWrapLists.Waiter; break; }

                case CreateButtonFactory.PossibleListElementDataSource.CourseControl: { break; }
                case CreateButtonFactory.PossibleListElementDataSource.WalkReport: { break; }
                case CreateButtonFactory.PossibleListElementDataSource.WalkReportConfiguration: { break; }
                case CreateButtonFactory.PossibleListElementDataSource.WalkReportText: { break; }
                case CreateButtonFactory.PossibleListElementDataSource.HelpText: { break; }
            }


            if (textwrap != TextWrapCacheClass.PossibleTextWrapLists.Undefined)
            {
                Result = OsIndependentMainEngine.GlobEngine.GetPosSystem().TerminalConfiguration.GetTextWrap(textwrap);
            }

            return Result;
        }

        /// <summary>
        /// Inserts the '|' line-break marker according to the wrap setting. With WrapAfterPosition
        /// and WrapIndex 6, "Cappuccino" (10 characters) becomes "Cappuc|cino", while a text no
        /// longer than WrapIndex is left alone. With WrappingFirstSpace, a text without a space is
        /// unchanged; otherwise the VorKomma and NachKomma parts around " " are joined with '|'.
        /// Any other setting returns the text unchanged.
        /// </summary>
        private string WrapText(string GuiValue)
        {
            string Result = GuiValue;
            TextWrapInfoClass TextWrapInfo = GetTextWrapInfo();


            switch (TextWrapInfo.WrapPosition)
            {
                case TextWrapInfoClass.PossibleWrapping.WrappingFirstSpace:
                    {
                        if (GuiValue.Contains(" "))
                        {
                            Result = TConvertClass.VorKomma(GuiValue, " ") + "|" + TConvertClass.NachKomma(GuiValue, " ");
                        }

                        break;
                    }
                case TextWrapInfoClass.PossibleWrapping.WrapAfterPosition:
                    {
                        if (GuiValue.Length > TextWrapInfo.WrapIndex)
                        {
                            Result = GuiValue.Substring(0, TextWrapInfo.WrapIndex) + "|" + GuiValue.Substring(TextWrapInfo.WrapIndex);
                        }
                        break;
                    }
            }

            return Result;
        }
 
        /// <summary>
        /// Refreshes the direct hotkey variables for numbers 1 to 998 on every call, whether or not
        /// each number has a hotkey.
        /// </summary>
        private void UpdateAllDirectHotkeys()
        {
            for (int i = 1; i < 999; i++)
            {
                UpdateHotkeyButton(i, OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetHotKey(i));
            }
        }

        /// <summary>
        /// The variable defaults to the hide marker, so a missing hotkey, or a hotkey whose Plu has
        /// no article, hides the button. The order of wrapping before adding the color prefix
        /// matters: WrapAfterPosition counts only the article text, not the SetColor(...) prefix.
        /// </summary>
        private void UpdateHotkeyButton(int index, HotkeyClass hotkey)
        {
            string guivariable;
            string displaystring;

            string numberstring = TConvertClass.IntToString(index);
            guivariable = "HotkeyDirect." + numberstring;
            displaystring = "XXHideThisButtonXX";

            if (hotkey != null)
            {
                ArticleClass Article = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetArticle(hotkey.Plu);
                if (Article != null)
                {
                    displaystring = Article.GetDisplayString();
                    displaystring = WrapText(displaystring);
                    displaystring = AppendOverRuleColorToDisplayString(Article, displaystring);
                }
            }
            OsIndependentMainEngine.GlobEngine.GuiVariables.SetValue(guivariable, displaystring);
        }

        /// <summary>
        /// Fills each override only while it is still empty, so a color already set on the item or
        /// on a nearer parent wins, and a null parent changes nothing. For example, with article
        /// back "" and fore "red" and family back "blue", the result is back "blue" and fore "red".
        /// </summary>
        private void ErbeFarbeVomParent(IListViewItem Parent, ref string OverRuleBackColor, ref string OverRuleForeColor)
        {
            if ((OverRuleBackColor == "") && (Parent != null))
            {
                OverRuleBackColor = Parent.OverRuleBackColor();
            }
            if ((OverRuleForeColor == "") && (Parent != null))
            {
                OverRuleForeColor = Parent.OverRuleForeColor();
            }
        }

        /// <summary>
        /// Does nothing unless the terminal uses office colors. The item's own overrides come
        /// first. An article then inherits from its family and then its family group, and a family
        /// inherits from its family group. If either color is set, the text gets a prefix, for
        /// example "SetColor(blue/)Cola" when only the back color is known. With both colors empty,
        /// the text is returned unchanged.
        /// </summary>
        private string AppendOverRuleColorToDisplayString(IListViewItem Item, string TextString)
        {
            string ResultDisplayString = TextString;

            if (OsIndependentMainEngine.GlobEngine.GetPosSystem().TerminalConfiguration.UseOfficeColors())
            {
                string OverRuleBackColor = Item.OverRuleBackColor();
                string OverRuleForeColor = Item.OverRuleForeColor();

                if (Item is ArticleClass)
                {
                    ArticleClass Article = (ArticleClass)Item;

                    FamilyClass Family = null;
                    FamilyGroupClass FamilyGroup = null;

                    // If the family is not found, FamilyGroup stays null, and ErbeFarbeVomParent
                    // ignores null parents.
                    Family = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetFamily(Article.Ref_Family);
                    if (Family != null)
                    {
                        FamilyGroup = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetFamGroup(Family.Ref_FamGroup);
                    }

                    ErbeFarbeVomParent(Family, ref OverRuleBackColor, ref OverRuleForeColor);
                    ErbeFarbeVomParent(FamilyGroup, ref OverRuleBackColor, ref OverRuleForeColor);
                }

                if (Item is FamilyClass)
                {
                    FamilyClass Family = (FamilyClass)Item;

                    FamilyGroupClass FamilyGroup = null;

                    FamilyGroup = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetFamGroup(Family.Ref_FamGroup);

                    ErbeFarbeVomParent(FamilyGroup, ref OverRuleBackColor, ref OverRuleForeColor);
                }

                if ((OverRuleForeColor != "") || (OverRuleBackColor != ""))
                {
                    ResultDisplayString = "SetColor(" + OverRuleBackColor + "/" + OverRuleForeColor + ")" + TextString;
                }
            }
            return ResultDisplayString; ;
        }

        /// <summary>
        /// offset is the button's position on the page and names the variable, while index is the
        /// position in DataList. For the Article source, offset 2 writes "Create.Article.2".
        /// Positions past the end of DataList are hidden, as on a short last page or an empty list.
        /// </summary>
        private void UpdateCreateButton(int index, int offset)
        {
            string guivariable = "Create." + DataSourceType.ToString() + "." + TConvertClass.IntToString(offset);
            string displaystring;
            if (index < DataList.Count)
            {                
                    displaystring = DataList[index].Item.GetDisplayString();
                    displaystring = WrapText(displaystring);
                    displaystring = AppendOverRuleColorToDisplayString(DataList[index].Item, displaystring);
            }
            else
            {
                displaystring = "XXHideThisButtonXX";
            }

            OsIndependentMainEngine.GlobEngine.GuiVariables.SetValue(guivariable, displaystring);
        }

        /// <summary>
        /// Writes all ViewItemCount buttons. ScrollToItemIndex has already clamped
        /// FirstDisplayedItemIndex to 0 or more, so index is never negative.
        /// </summary>
        private void UpdateCreateButtons()
        {
            for (int i = 0; i < ViewItemCount; i++)
            {
                UpdateCreateButton(FirstDisplayedItemIndex + i, i);
            }
        }


        public List<CreateButtonItem> DataList = new List<CreateButtonItem>();
        /// <summary>
        /// -1 means nothing has been shown yet. It differs from any clamped index, so the next
        /// ScrollToItemIndex always redraws.
        /// </summary>
        private int FirstDisplayedItemIndex = -1;
        private int ViewItemCount = 0;

        private PossibleListElementDataSource DataSourceType;


        /// <summary>
        /// index is relative to the shown page: with FirstDisplayedItemIndex 10, index 3 returns
        /// DataList[13]. A start of 0 or -1 uses index directly, and any position outside DataList
        /// gives null.
        /// </summary>
        public CreateButtonItem GetItemAtIndex(int index)
        {
            int ItemIndex;

            if (FirstDisplayedItemIndex > 0)
            {
                ItemIndex = index + FirstDisplayedItemIndex;
            }
            else
            {
                ItemIndex = index;
            }

            if ((ItemIndex < 0) || (ItemIndex >= DataList.Count))
            {
                return null;
            }

            return DataList[ItemIndex];
        }

        /// <summary>
        /// Reorders DataList but writes no GUI variables; call ForceUpdateView afterwards to show
        /// the new order.
        /// </summary>
        public void Sort()
        {
            DataList.Sort();
        }

        public int Count()
        {
            return DataList.Count;
        }

        /// <summary>
        /// Copies the items into this instance's own DataList, then draws the first page. Because
        /// FirstDisplayedItemIndex is -1, this first scroll always writes the variables, and it
        /// hides every button if Items is empty.
        /// </summary>
        public CreateButtonDataSource(PossibleListElementDataSource datasourcetype, List<CreateButtonItem> Items, int viewitemcount)
        {
            DataSourceType = datasourcetype;
            ViewItemCount = viewitemcount;
            FirstDisplayedItemIndex = -1;

            DataList.Clear();

            DataList.AddRange(Items);

            ScrollToListStart();

            if (datasourcetype == PossibleListElementDataSource.Hotkey)
            {
                UpdateAllDirectHotkeys();
            }
        }

        /// <summary>
        /// Resets the start to -1 so the scroll to 0 redraws even when the page already starts at
        /// 0, for example after Sort.
        /// </summary>
        public void ForceUpdateView()
        {
            FirstDisplayedItemIndex = -1;
            ScrollToItemIndex(0);
        }

        public void ScrollToListStart()
        {
            ScrollToItemIndex(0);
        }

        /// <summary>
        /// Places the last item on the last button. With 25 items and buttoncount 10, the page
        /// starts at 15 and shows items 15 to 24. A buttoncount larger than Count clamps the start
        /// to 0.
        /// </summary>
        public void ScrollToListEnd(int buttoncount)
        {
            ScrollToItemIndex(DataList.Count - buttoncount);
        }

        /// <summary>
        /// Moves the page by count, with wrap-around. Going back from the start jumps to the last
        /// multiple of count: with 25 items and count -10, 24 / -10 is -2 in integer division, and
        /// -2 × -10 gives 20. Going back past the start from anywhere else stops at 0. Going
        /// forward past the last item wraps to 0, for example from 20 with count 10 on 25 items.
        /// </summary>
        public void ScrollItems(int count)
        {
            if (count < 0)
            {
                if (FirstDisplayedItemIndex == 0)
                {
                    int newindex;
                    // With fewer items than one step back (for example 5 items and count -10), the
                    // page starts at 0.
                    if (DataList.Count + count < 0)
                    {
                        newindex = 0;
                    }
                    else
                    {
                        newindex = ((DataList.Count - 1) / count) * count;
                        if (newindex > DataList.Count - 1)
                        {
                            newindex = DataList.Count - 1;
                        }
                    }
                    ScrollToItemIndex(newindex);
                    return;
                }
                else
                {
                    if (FirstDisplayedItemIndex + count < 0)
                    {
                        ScrollToItemIndex(0);
                        return;
                    }
                }
            }
            else
            {
                if (count > 0)
                {
                    if (FirstDisplayedItemIndex + count >= DataList.Count)
                    {
                        ScrollToItemIndex(0);
                        return;
                    }
                }
            }
            // A count of 0 or an in-range move ends here, and ScrollToItemIndex redraws only if
            // the start actually changes.
            ScrollToItemIndex(FirstDisplayedItemIndex + count);
        }

        /// <summary>
        /// Clamps sollindex to the range 0 to Count-1. The second lower clamp handles an empty
        /// list, where Count-1 is -1: 5 becomes -1 and then 0. Buttons are rewritten only when the
        /// start changes, so repeated scrolls to the same index write nothing.
        /// </summary>
        public void ScrollToItemIndex(int sollindex)
        {

            if (sollindex < 0)
            {
                sollindex = 0;
            }

            if (sollindex > (DataList.Count - 1))
            {
                sollindex = DataList.Count - 1;
            }

            if (sollindex < 0)
            {
                sollindex = 0;
            }

            if (sollindex != FirstDisplayedItemIndex)
            {
                FirstDisplayedItemIndex = sollindex;

                UpdateCreateButtons();

            }
        }
    }
}
