/*
 * Describes one waiter from the server, with Id, Name, Password and DefaultTable, plus a set of
 * named authorisations. The authorisations come from a semicolon-separated string, and two boolean
 * flags, canselectreportwaiter and ismaster, add those names to the same list. IsMaster,
 * CanSelectReportWaiter and HasAuthorization all check membership in that list. As a list item the
 * waiter shows its Name and is sorted by Id or Name, depending on the shared ActualSorting
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class WaiterClass : StammdatumBaseClass, IListViewItem
    {
        #region SortCriteria
        /// <summary>
        /// Static, so changing it changes the sort key of every WaiterClass at once.
        /// </summary>
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;
        #endregion SortCriteria
        #region ServerMemebers
        public int Id;
        public string Name;
        public string Password;
        public int DefaultTable;
        #endregion ServerMemebers
        #region ConfigurableMembers
        #region Authorisation

        private List<string> m_AuthorizationList;

        /// <summary>
        /// Created on first access, so the membership checks run on an empty list rather than null.
        /// </summary>
        public List<string> AuthorizationList
        {
            get
            {
                if (m_AuthorizationList == null)
                {
                    m_AuthorizationList = new List<string>();
                }
                return m_AuthorizationList;
            }
            private set { m_AuthorizationList = value; }
        }
        #region method for member access
        /// <summary>
        /// These strings are both the XML attribute names and the entries tested in the list, so
        /// renaming one changes both.
        /// </summary>
        public const string CanSelectReportWaiterString = "canselectreportwaiter";
        public const string IsMasterString = "ismaster";

        public bool IsMaster()
        {
            return HasAuthorization(WaiterClass.IsMasterString);
        }

        public bool CanSelectReportWaiter()
        {
            return HasAuthorization(WaiterClass.CanSelectReportWaiterString);
        }

        /// <summary>
        /// Uses an exact, case-sensitive match through List.Contains, so "IsMaster" does not count
        /// as "ismaster".
        /// </summary>
        public bool HasAuthorization(string Authorization)
        {
            return AuthorizationList.Contains(Authorization);
        }

        /// <summary>
        /// Skips empty names and duplicates, so the list acts as a set that keeps insertion order.
        /// </summary>
        private void AddAuthorizationToList(string Authorization)
        {
            if (Authorization != "")
            {
                if (AuthorizationList.Contains(Authorization) == false)
                {
                    AuthorizationList.Add(Authorization);
                }
            }
        }
        /// <summary>
        /// Replaces the whole list: "a;;b;a" yields [a, b]. A null string throws at Split.
        /// </summary>
        private void FillAuthorizationFromString(string authorization)
        {
            string[] al = authorization.Split(';');
            this.AuthorizationList.Clear();
            foreach (string s in al)
            {
                AddAuthorizationToList(s);
            }
        }

        private void AddCanSelectReportWaiter(bool canSelectReportWaiter)
        {
            if (canSelectReportWaiter)
            {
                AddAuthorizationToList(CanSelectReportWaiterString);
            }
        }

        private void AddIsMaster(bool isMaster)
        {
            if (isMaster)
            {
                AddAuthorizationToList(IsMasterString);
            }
        }
        #endregion method for member access
        #endregion Authorisation

        #endregion ConfigurableMembers
        #region ctors
        public WaiterClass()
        {
        }

        public WaiterClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// FillAuthorizationFromString clears the list, so it must run before the two flag calls;
        /// in the reverse order the flags would be wiped. With authorization "a" and isMaster true
        /// the list is [a, ismaster]. If "ismaster" is already in the string, it is not added
        /// twice.
        /// </summary>
        public WaiterClass(int id, string name, string password, string authorization, bool canSelectReportWaiter, bool isMaster
            , int defaultTable
            )
        {
            Id = id;
            Name = name;
            Password = password;
            DefaultTable = defaultTable;
            FillAuthorizationFromString(authorization);
            AddCanSelectReportWaiter(canSelectReportWaiter);
            AddIsMaster(isMaster);
        }
        #endregion ctors

        #region BaseFunction
        /// <summary>
        /// Missing attributes give Id and DefaultTable 0, an empty Name and Password, and no
        /// authorisations. The flag attributes are looked up with the same constants that IsMaster
        /// and CanSelectReportWaiter test.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");
            Password = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "password", "");
            DefaultTable = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "defaulttable", 0);
            string authorization = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "authorizations", "");
            FillAuthorizationFromString(authorization);
            AddCanSelectReportWaiter(UniversalPosReloaded.XmlHelper.GetBooleanAttribute(Node, CanSelectReportWaiterString, false));
            AddIsMaster(UniversalPosReloaded.XmlHelper.GetBooleanAttribute(Node, IsMasterString, false));
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getwaiterlist";
            StringConstansts.ParentNoteTag = "waiters";
            StringConstansts.ChildNoteTag = "waiter";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        /// <summary>
        /// Shows only Id and Name, never the password or the authorisations.
        /// </summary>
        public override string ToString()
        {
            return "ID: " + Convert.ToString(Id) + " Name:" + Name;
        }
        #endregion BaseFunction

        #region IListViewItem
        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            return Name;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new WaiterClass(SourceNode);
        }
        #endregion IListViewItem

        #region StammdatumBaseClass
        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// Name sorting returns Name as is, which stays null for a waiter made with the
        /// parameterless constructor. Any other setting falls back to Id.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            string keyvalue;
            switch (ActualSorting)
            {
                case (PossibleDataSorting.Id):
                    keyvalue = TCoreLib.TConvertClass.IntToString(Id);
                    break;
                case (PossibleDataSorting.Name):
                    keyvalue = Name;
                    break;
                default:
                    keyvalue = TCoreLib.TConvertClass.IntToString(Id);
                    break;
            }
            return keyvalue;
        }
        #endregion StammdatumBaseClass

        #region propersityDisplay
        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.waiterback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.waitertext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.Waiter;
        }
        public string OverRuleBackColor()
        {
            return "";
        }
        public string OverRuleForeColor()
        {
            return "";
        }
        #endregion propersityDisplay
    }
}
