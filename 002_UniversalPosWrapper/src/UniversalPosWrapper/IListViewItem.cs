/*
 * Contract for list view items: id, display text, colours and override strings, item type, and
 * CreateFromNode building an item from XML; IMultiListViewItem adds a selected state.
 */
using System.Xml;

namespace UniversalPosWrapper
{
    public interface IListViewItem
    {
        int GetId();
        string GetDisplayString();
        IListViewItem CreateFromNode(XmlNode SourceNode);
        ColorDefintionClass.PossibleColor GetBackColor();
        ColorDefintionClass.PossibleColor GetTextColor();
        PossystemWrapperClass.PossibleItemType GetItemType();
        string OverRuleBackColor();
        string OverRuleForeColor();
    }

    public interface IMultiListViewItem : IListViewItem
    {
        bool GetSelectedState();
    }
}
