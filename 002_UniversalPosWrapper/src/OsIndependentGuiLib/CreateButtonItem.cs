/*
 * Wraps a list view item for use as a button, and hands the item's back and text colors to an
 * overridable hook before the item is stored.
 */
using UniversalPosWrapper;

namespace OsIndependentGuiLib {
    public class CreateButtonItem {
        public IListViewItem Item;

        public CreateButtonItem(IListViewItem item) {
            AdjustColor(item.GetBackColor(), item.GetTextColor());
            this.Item = item;
        }

        protected virtual void AdjustColor(ColorDefintionClass.PossibleColor backcolor, ColorDefintionClass.PossibleColor textcolor) {
        }
    }
}
