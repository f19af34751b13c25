/*
 * Holds one favourite article reference, which is nothing but its PLU, read from the plu attribute
 * of an articlefavorite element inside articlefavorites.
 */
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;
using static UniversalPosWrapper.ColorDefintionClass;
using static UniversalPosWrapper.PossystemWrapperClass;

namespace UniversalPosWrapper
{
    public class ArticleFavorite : StammdatumBaseClass
    {
        public int Plu;

        public ArticleFavorite(){}

        public ArticleFavorite(XmlNode Node) : base(Node) { }

        public ArticleFavorite(int plu)
        {
            Plu = plu;
        }
        public override void FillFromNode(XmlNode Node)
        {
            Plu = XmlHelper.GetIntAttribute(Node, "plu", 0);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "articlefavorites";
            StringConstansts.ChildNoteTag = "articlefavorite";
            StringConstansts.GetListCommand = "getarticlefavoriteslist";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Plu);
        }

        /// <summary>
        /// There is no ActualSorting switch here: the sort key and the plain key are the same PLU
        /// string.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            return TConvertClass.IntToString(Plu);
        }
    }
}
