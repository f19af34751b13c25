/*
 * Names the kinds of list a view can show and maps configuration text to one of them.
 */
using System;

using TCoreLib;

namespace OsIndependentGuiLib
{
    public class OrderListStateClass
    {
        public enum PossibleList
        {
            Undefined, 
            WaiterList,
            ArticleList,
            TableList,
            TaxList,
            SplitTableList,
            FamGroupList,
            FamGroupList_Fam,
            FamGroupList_Art,
            FamilyList,
            FamilyList_Art,
            DepartmentList,
            DepartmentList_Art,
            HotkeyList,
            FavoriteList,
            ControlList,
            AskItemList,
            AskMultiItemList,
            AskCombiList,
            PayformList,
            TextModuleList,
            WalkReportList,
            WalkReportConfigurationList,
            WalkReportTextList,
            HelpTextList,
            HotelGuestList,
            ClientDatabaseList,
            ArchivedTableList,
            ArchivedTableDetailList,
            WaiterCallMessageList,
            WaiterCallMessageDetailsList,
            AvailableThemesList,
            TablePointList,
            TablePointTableList,
            OpenTableList
        }

        /// <summary>
        /// Compares the trimmed input case-insensitively with each member name from WaiterList to
        /// OpenTableList, so " articlelist " gives ArticleList. The loop relies on the members
        /// being consecutive with OpenTableList last, so a member added after it is never matched.
        /// No match falls through to Undefined, and a null input throws.
        /// </summary>
        public static PossibleList PossibleListFromString(string str)
        {
            for (PossibleList iterator = PossibleList.WaiterList; iterator <= PossibleList.OpenTableList; iterator++)
            {
                if (iterator.ToString().ToLower() == str.ToLower().Trim())
                {
                    return iterator;
                }
            }

            // Wenn nichts gefunden dann
            return PossibleList.Undefined;
        }
    }
}
