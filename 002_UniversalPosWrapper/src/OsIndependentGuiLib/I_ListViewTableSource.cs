/*
 * Cell style, font name and font size of a list view's data source.
 */
namespace OsIndependentGuiLib
{
    public interface I_ListViewTableSource
    {
        OsIndependentListView.PossibleCellStyle ListCellStyle { get; set; }
        string FontName { get; set; }
        float FontSize { get; set; }
    }
}
