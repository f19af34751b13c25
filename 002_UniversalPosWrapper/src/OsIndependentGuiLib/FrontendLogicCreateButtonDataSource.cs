/*
 * Builds, for each category of the point-of-sale front end, the list of button items to show. Each
 * category has a data source object that supplies a base collection from the global engine's POS
 * system, a CheckFilter test and a category keyword. An Update method first sets filter state on
 * its source. The shared UpdateCreateButtonList then creates or clears that category's
 * CreateButtonDataSource, wraps every item that passes CheckFilter in a CreateButtonItem, and
 * forces the view to refresh. The scroll and index methods work on that stored list and do
 * nothing, or return null, for a category that has not been updated yet. Data source objects are
 * fields that get reused, so filter values set by one update remain until another update changes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalPosWrapper;

namespace OsIndependentGuiLib {
    public class CreateButtonFactory {

        /// <summary>
        /// Passed as the third constructor argument to every CreateButtonDataSource that
        /// AddToDictIfNotExistAndClear creates.
        /// </summary>
        private const int MaxViewItemCount = 60;
        /// <summary>
        /// Keys for DataSourceDict. Each data source class reports one of these through GetKeyWord.
        /// UpdateHotkeys and UpdateFavorites pass their key explicitly instead.
        /// </summary>
        public enum PossibleListElementDataSource {
            NotInitialized,
            CourseControl,
            WalkReport,
            WalkReportConfiguration,
            WalkReportText,
            HelpText,
            Department,
            FamGroup,
            Family,
            AskItem,
            Tax,
            Article,
            OpenTable,
            TablePoint,
            TablePointTable,
            Settlement,
            Waiter,
            TextModule,
            Hotkey,
            Favorite
        };
        /// <summary>
        /// One CreateButtonDataSource per category. It is created on that category's first update
        /// and reused, after clearing, on every later update.
        /// </summary>
        private Dictionary<PossibleListElementDataSource, CreateButtonDataSource> DataSourceDict = new Dictionary<PossibleListElementDataSource, CreateButtonDataSource>();
        /// <summary>
        /// A category that was never updated counts as empty, the same as one whose list has no
        /// items.
        /// </summary>
        private bool DataSourceIsEmpty(PossibleListElementDataSource type) {
            if (!DataSourceDict.ContainsKey(type))
                return true;
            if (DataSourceDict[type].Count() == 0)
                return true;
            return false;
        }

        /// <summary>
        /// The scroll methods forward to the category's stored list. A category with no entry yet
        /// is ignored without error.
        /// </summary>
        public void ScrollToStart(PossibleListElementDataSource type) {
            if (!DataSourceDict.ContainsKey(type))
                return;
            DataSourceDict[type].ScrollToListStart();
        }


        public void ScrollToEnd(PossibleListElementDataSource type, int Offset) {
            if (!DataSourceDict.ContainsKey(type))
                return;
            DataSourceDict[type].ScrollToListEnd(Offset);
        }

        public void ScrollNumberOfItems(PossibleListElementDataSource type, int Offset) {

            if (!DataSourceDict.ContainsKey(type))
                return;
            DataSourceDict[type].ScrollItems(Offset);
        }


        /// <summary>
        /// Returns null when the category has never been updated. How an index outside the list is
        /// handled is left to CreateButtonDataSource.
        /// </summary>
        public CreateButtonItem GetItemAtIndex(PossibleListElementDataSource type, int index) {
            if (!DataSourceDict.ContainsKey(type))
                return null;
            return DataSourceDict[type].GetItemAtIndex(index);
        }


        #region UpadteCreateButtonLists

        private DataSource_Waiter Waiter_Source = new DataSource_Waiter();
        
        /// <summary>
        /// One text module source per module name, created on demand by GetTextModule. They all
        /// report the TextModule keyword, so they share one DataSourceDict entry. Showing module A
        /// and then module B replaces A's buttons with B's.
        /// </summary>
        private Dictionary<string, DataSource_TextModule> m_TextModuleDict = new Dictionary<string, DataSource_TextModule>();
        
        private DataSource_FamGroup FamGroup_Source = new DataSource_FamGroup();
       
        private DataSource_Family Family_Source = new DataSource_Family();

        private DataSource_Article Article_Source = new DataSource_Article();


        private DataSource_OpenTable OpenTable_Source = new DataSource_OpenTable();

        private DataSource_TablePoint TablePoint_Source = new DataSource_TablePoint();

        private DataSource_TablePointTables TablePointTables_Source = new DataSource_TablePointTables();

        private DataSource_Settlement Settlement_Source = new DataSource_Settlement();

        private DataSource_CourseControl CourseControl_Source = new DataSource_CourseControl();

        /// <summary>
        /// Clearing is what makes an update replace the list instead of appending to it. Without
        /// the clear, every refresh would add a second copy of each button.
        /// </summary>
        private void AddToDictIfNotExistAndClear(PossibleListElementDataSource CurrentItemType) {
            if (!DataSourceDict.ContainsKey(CurrentItemType)) {
                DataSourceDict.Add(CurrentItemType, new CreateButtonDataSource(CurrentItemType, new List<CreateButtonItem>(), MaxViewItemCount));
            }
            DataSourceDict[CurrentItemType].DataList.Clear();
        }

        private DataSource_Hotkey Hotkey_Source = new DataSource_Hotkey();

        /// <summary>
        /// A second article source, so that the favourite PLU filter does not overwrite the filter
        /// state of Article_Source. Its GetKeyWord would return Article, which is why
        /// UpdateFavorites passes Favorite explicitly.
        /// </summary>
        private DataSource_Article Favoriten_Source = new DataSource_Article();

        private DataSource_Department Department_Source = new DataSource_Department();
        private DataSource_AskItem AskItem_Source = new DataSource_AskItem();



        /// <summary>
        /// The order of steps matters. The list is cleared first, then filled, then ForceUpdateView
        /// runs, so the view only sees the finished list. For example, a base collection of 5 items
        /// where 2 pass CheckFilter leaves the category with exactly 2 buttons. Each new
        /// CreateButtonItem also runs its AdjustColor hook.
        /// </summary>
        private void UpdateCreateButtonList<T>(DataSourceImplementationBase<T> element, PossibleListElementDataSource keyword) where T : IListViewItem {
            AddToDictIfNotExistAndClear(keyword);

            foreach (T Item in element.GetBaseCollection()) {
                if (element.CheckFilter(Item))
                    DataSourceDict[keyword].DataList.Add(new CreateButtonItem(Item));
            }
            DataSourceDict[keyword].ForceUpdateView();
        }

        /// <summary>
        /// Stores the list under the key the source reports itself. Use the two-argument overload
        /// when the list must go under a different category.
        /// </summary>
        private void UpdateCreateButtonList<T>(DataSourceImplementationBase<T> element) where T : IListViewItem {
            UpdateCreateButtonList(element, element.GetKeyWord());
        }

        public void UpdateWaiter() {
            UpdateCreateButtonList(Waiter_Source);
        }

        /// <summary>
        /// Looks up the module by its exact name and creates its source the first time that name is
        /// requested.
        /// </summary>
        private DataSource_TextModule GetTextModule(string ModuleName) {
            if (!m_TextModuleDict.ContainsKey(ModuleName))
                m_TextModuleDict.Add(ModuleName, new DataSource_TextModule(ModuleName));
            return m_TextModuleDict[ModuleName];
        }


        /// <summary>
        /// The parameter is the text module group name that DataSource_TextModule matches against.
        /// </summary>
        public void UpdateTextModuleList(string dummy) {
            UpdateCreateButtonList(GetTextModule(dummy));
        }

        public void UpdateFamgroup() {
            UpdateCreateButtonList(FamGroup_Source);
        }

        /// <summary>
        /// An OwgId of 0 disables the group restriction in DataSource_Family.CheckFilter. Even
        /// then, only families with at least one article in the current restricted article list
        /// appear.
        /// </summary>
        public void UpdateFamily(int OwgId) {
            Family_Source.Filter = (int)DataSource_Family.PossibleFilterCriteria.ByFamGroupId;
            Family_Source.FilterId = OwgId;
            UpdateCreateButtonList(Family_Source);
        }

        /// <summary>
        /// Sets the filter to ByFamilyId, where a WgId of 0 means any family. Article_Source is
        /// shared with UpdateArticleByDepartmentId, so each of the two methods must set Filter
        /// itself. The PLU list from a department update stays filled, but ByFamilyId does not read
        /// it.
        /// </summary>
        public void UpdateArticle(int WgId) {
            Article_Source.Filter = (int)DataSource_Article.PossibleFilterCriteria.ByFamilyId;
            Article_Source.FilterId = WgId;
            UpdateCreateButtonList(Article_Source);
        }

        public void UpdateOpenTables() {
            UpdateCreateButtonList(OpenTable_Source);
        }

        public void UpdateTablePoints() {
            UpdateCreateButtonList(TablePoint_Source);
        }


        public void UpdateTablePointTables() {
            UpdateCreateButtonList(TablePointTables_Source);
        }

        public void UpdateSettlements() {
            UpdateCreateButtonList(Settlement_Source);
        }

        public void UpdateCourseControls() {
            UpdateCreateButtonList(CourseControl_Source);
        }

        /// <summary>
        /// Rebuilds the PLU list from the current hotkey list on every call. The clear drops PLUs
        /// that are no longer hotkeys. A hotkey appears only if its PLU is in this list and it is
        /// also in the restricted hotkey base collection.
        /// </summary>
        public void UpdateHotkeys() {
            Hotkey_Source.FilterPluListe.Clear();
            foreach (HotkeyClass Item in OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.HotKeyList) {
                Hotkey_Source.FilterPluListe.Add(Item.Plu);
            }
            Hotkey_Source.Filter = (int)DataSource_Hotkey.PossibleFilterCriteria.OnlyPluListe;
            UpdateCreateButtonList(Hotkey_Source, PossibleListElementDataSource.Hotkey);
        }


        /// <summary>
        /// An article becomes a favourite button only if it is in the current restricted article
        /// list, its PLU is in the favourite list, and its Prio is not 99.
        /// </summary>
        public void UpdateFavorites() {
            Favoriten_Source.FilterPluListe.Clear();
            foreach (ArticleFavorite Item in OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.ArticleFavoriteList) {
                Favoriten_Source.FilterPluListe.Add(Item.Plu);
            }
            Favoriten_Source.Filter = (int)DataSource_Article.PossibleFilterCriteria.OnlyPluListe;
            UpdateCreateButtonList(Favoriten_Source, PossibleListElementDataSource.Favorite);
        }

        public void UpdateDepartments() {
            UpdateCreateButtonList(Department_Source);
        }

        public void UpdateAskItems() {
            UpdateCreateButtonList(AskItem_Source);
        }


        /// <summary>
        /// If the department is not found, the PLU list stays empty, so the OnlyPluListe filter
        /// lets nothing through and the Article list ends up empty. For example, a department with
        /// PLUs 10 and 12, against a restricted list containing 10 and 11, yields one button for
        /// PLU 10.
        /// </summary>
        public void UpdateArticleByDepartmentId(int DepartmentId) {
            Article_Source.Filter = (int)DataSource_Article.PossibleFilterCriteria.OnlyPluListe;
            Article_Source.FilterPluListe.Clear();
            DepartmentClass Department = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetDepartment(DepartmentId);
            if (Department != null) {
                foreach (ArticleClass Item in Department.ArtikelListe) {
                    Article_Source.FilterPluListe.Add(Item.Plu);
                }
            }
            UpdateCreateButtonList(Article_Source);
        }
        #endregion

    }

    /// <summary>
    /// Filter is stored as an int and cast to each subclass's own PossibleFilterCriteria. The
    /// meaning of FilterId depends on that filter. Both start at 0, which is the None criterion
    /// wherever such an enum exists.
    /// </summary>
    public abstract class DataSourceImplementationBase<T> where T : IListViewItem {
        private int m_Filter;
        private int m_FilterId;

        public abstract bool CheckFilter(T TestElement);

        public abstract CreateButtonFactory.PossibleListElementDataSource GetKeyWord();

        public abstract List<T> GetBaseCollection();

        public int Filter {
            get { return m_Filter; }
            set { m_Filter = value; }
        }

        public int FilterId {
            get { return m_FilterId; }
            set { m_FilterId = value; }
        }
    }

    public class DataSource_WalkReport : DataSourceImplementationBase<WalkReportClass> {

        public override bool CheckFilter(WalkReportClass TestElement) {
            return true;
        }

        public override List<WalkReportClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.WalkReportList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.WalkReport;
        }
    }

    public class DataSource_WalkReportConfiguration : DataSourceImplementationBase<WalkReportConfigurationClass> {
        public enum PossibleFilterCriteria {
            None,
        };

        /// <summary>
        /// FilterId selects the walk report by Id, and the first matching report wins. If no report
        /// has that Id, an empty list is returned, so the category ends up with no buttons.
        /// </summary>
        public override List<WalkReportConfigurationClass> GetBaseCollection() {
            foreach (WalkReportClass Item in OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.WalkReportList) {
                if (FilterId == Item.Id) {
                    return Item.ConfigurationList;
                }
            }
            return new List<WalkReportConfigurationClass>();
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.WalkReportConfiguration;
        }

        /// <summary>
        /// Every configuration entry passes. The switch has no effect on the result.
        /// </summary>
        public override bool CheckFilter(WalkReportConfigurationClass TestElement) {
            switch ((PossibleFilterCriteria)Filter) {
                case PossibleFilterCriteria.None:
                    break;
                default:
                    break;
            }
            return true;
        }
    }

    class DataSource_WalkReportText : DataSourceImplementationBase<WalkReportTextClass> {

        public override bool CheckFilter(WalkReportTextClass TestElement) {
            return true;
        }

        public override List<WalkReportTextClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.ReportTextList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.WalkReportText;
        }
    }

    class DataSource_HelpTextText : DataSourceImplementationBase<HelpTextTextClass> {

        public override bool CheckFilter(HelpTextTextClass TestElement) {
            return true;
        }

        public override List<HelpTextTextClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.HelpTextList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.HelpText;
        }
    }

    class DataSource_FamGroup : DataSourceImplementationBase<FamilyGroupClass> {

        /// <summary>
        /// A group is shown only if at least one article in the restricted article list belongs to
        /// a family whose Ref_FamGroup equals the group's Id. Articles whose family cannot be found
        /// are skipped. The whole article list is walked once for each group tested.
        /// </summary>
        public override bool CheckFilter(FamilyGroupClass TestElement) {
            foreach (ArticleClass Item in OsIndependentMainEngine.GlobEngine.GetPosSystem().GetCurrentRestrictedArticleList()) {
                FamilyClass family = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetFamily(Item.Ref_Family);
                if (family != null && family.Ref_FamGroup == TestElement.Id)
                    return true;
            }
            return false;
        }

        public override List<FamilyGroupClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.FamilyGroupList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.FamGroup;
        }
    }

    public class DataSource_Family : DataSourceImplementationBase<FamilyClass> {
        public enum PossibleFilterCriteria {
            None,
            ByFamGroupId,
        };

        public override List<FamilyClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.FamilyList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.Family;
        }

        /// <summary>
        /// There are two stages. First, the group restriction applies when Filter is ByFamGroupId
        /// and FilterId is not 0. Second, a family that passes must still have at least one article
        /// in the restricted article list. For example, with FilterId 3, a family with Ref_FamGroup
        /// 3 but no restricted articles returns false.
        /// </summary>
        public override bool CheckFilter(FamilyClass TestElement) {
            bool returnvalue;
            switch ((PossibleFilterCriteria)Filter) {
                case PossibleFilterCriteria.ByFamGroupId:
                    returnvalue = (FilterId == 0) || (TestElement.Ref_FamGroup == FilterId);
                    break;
                default:
                    returnvalue = true;
                    break;
            }
            if (returnvalue) {
                foreach (ArticleClass Item in OsIndependentMainEngine.GlobEngine.GetPosSystem().GetCurrentRestrictedArticleList()) {
                    if (Item.Ref_Family == TestElement.Id)
                        return true;
                }
                returnvalue = false;
            }
            return returnvalue;
        }
    }

    public class DataSource_Article : DataSourceImplementationBase<ArticleClass> {
        public enum PossibleFilterCriteria {
            None,
            ByFamilyId,
            OnlyPluListe,
            BySearchString,
        };
        /// <summary>
        /// A gate runs before the criteria. In search mode, articles marked NoHelpInfo are dropped.
        /// In every other mode, articles with Prio 99 are dropped. After that, None falls through
        /// to true.
        /// </summary>
        public override bool CheckFilter(ArticleClass TestElement) {
            if (Filter == (int)PossibleFilterCriteria.BySearchString) {
                if (TestElement.NoHelpInfo)
                    return false;
            }
            else {
                if (TestElement.Prio == 99)
                    return false;
            }
            switch ((PossibleFilterCriteria)Filter) {
                case PossibleFilterCriteria.None:
                    break;
                case PossibleFilterCriteria.ByFamilyId:
                    return (FilterId == 0) || (TestElement.Ref_Family == FilterId);
                case PossibleFilterCriteria.OnlyPluListe:
                    if (FilterPluListe.Contains(TestElement.Plu))
                        return true;
                    return false;
                case PossibleFilterCriteria.BySearchString:
                    // The item texts are lower-cased, but SearchString is compared as it stands.
                    // SearchString must therefore already be lower case: "Cola" never matches,
                    // while "cola" does. An empty SearchString matches every article that passed
                    // the gate.
                    if ((SearchString.Length == 0) || TestElement.GetDisplayString().ToLower().Contains(SearchString) || TestElement.Text.ToLower().Contains(SearchString) || TestElement.ButtonText.ToLower().Contains(SearchString))
                        return true;
                    return false;
                default:
                    return true;
            }
            return true;
        }


        /// <summary>
        /// FilterPluListe exposes this same list instance. Callers clear and fill it, then set
        /// Filter to OnlyPluListe. Each check does a linear Contains over the list.
        /// </summary>
        private List<int> m_PluListe = new List<int>();
        public List<int> FilterPluListe { get { return m_PluListe; } }

        public string SearchString = "";

        public override List<ArticleClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().GetCurrentRestrictedArticleList();
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.Article;
        }
    }

    public class DataSource_Hotkey : DataSourceImplementationBase<HotkeyClass> {
        public enum PossibleFilterCriteria {
            None,
            ByFamilyId,
            OnlyPluListe,
            BySearchString,
        };
        /// <summary>
        /// Uses the same gate and the same criteria as the article filter, applied to the hotkey's
        /// fields. The lower-case requirement for SearchString also applies here.
        /// </summary>
        public override bool CheckFilter(HotkeyClass TestElement) {
            if (Filter == (int)PossibleFilterCriteria.BySearchString) {
                if (TestElement.NoHelpInfo)
                    return false;
            }
            else {
                if (TestElement.Prio == 99)
                    return false;
            }
            switch ((PossibleFilterCriteria)Filter) {
                case PossibleFilterCriteria.None:
                    break;
                case PossibleFilterCriteria.ByFamilyId:
                    return (FilterId == 0) || (TestElement.Ref_Family == FilterId);
                case PossibleFilterCriteria.OnlyPluListe:
                    if (FilterPluListe.Contains(TestElement.Plu))
                        return true;
                    return false;
                case PossibleFilterCriteria.BySearchString:
                    if ((SearchString.Length == 0) || TestElement.GetDisplayString().ToLower().Contains(SearchString) || TestElement.Text.ToLower().Contains(SearchString) || TestElement.ButtonText.ToLower().Contains(SearchString))
                        return true;
                    return false;
                default:
                    return true;
            }
            return true;
        }


        private List<int> m_PluListe = new List<int>();

        public List<int> FilterPluListe { get { return m_PluListe; } }
        public string SearchString = "";

        /// <summary>
        /// Hotkeys come from the restricted hotkey list, so the PLU filter can only narrow that
        /// list.
        /// </summary>
        public override List<HotkeyClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().GetCurrentRestrictedHotkeyList();
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.Hotkey;
        }
    }

    public class DataSource_OpenTable : DataSourceImplementationBase<OpenTableClass> {
        public override bool CheckFilter(OpenTableClass TestElement) {
            return true;
        }

        public override List<OpenTableClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.OpenTableList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.OpenTable;
        }
    }

    public class DataSource_TablePoint : DataSourceImplementationBase<TablePointClass> {
        public override bool CheckFilter(TablePointClass TestElement) {
            return true;
        }

        public override List<TablePointClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.TablePointList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.TablePoint;
        }
    }

    public class DataSource_TablePointTables : DataSourceImplementationBase<TablePointTableClass> {
        public override bool CheckFilter(TablePointTableClass TestElement) {
            return true;
        }

        /// <summary>
        /// Uses the table point stored under the POS system's CurrentTablePoint key. When that key
        /// is absent, an empty list is returned instead of failing.
        /// </summary>
        public override List<TablePointTableClass> GetBaseCollection() {
            TablePointClass Tp = null;

            if (OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.TablePointDict.ContainsKey(OsIndependentMainEngine.GlobEngine.GetPosSystem().CurrentTablePoint))
                Tp = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.TablePointDict[OsIndependentMainEngine.GlobEngine.GetPosSystem().CurrentTablePoint];
            if (Tp != null)
                return Tp.TablePointTableList;
            return new List<TablePointTableClass>();
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.TablePointTable;
        }
    }

    public class DataSource_Settlement : DataSourceImplementationBase<SettlementClass> {
        public override bool CheckFilter(SettlementClass TestElement) {
            return true;
        }

        public override List<SettlementClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.SettlementList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.Settlement;
        }
    }

    public class DataSource_Waiter : DataSourceImplementationBase<WaiterClass> {
        public override bool CheckFilter(WaiterClass TestElement) {
            return true;
        }

        public override List<WaiterClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.WaiterList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.Waiter;
        }
    }

    public class DataSource_TextModule : DataSourceImplementationBase<TextModuleClass> {
        public enum PossibleFilterCriteria {
            None
        }

        private string ModulName = "";
        /// <summary>
        /// The module name is fixed at construction, which is why GetTextModule keeps one instance
        /// per name.
        /// </summary>
        public DataSource_TextModule(string modulname) {
            ModulName = modulname;
        }
        public override bool CheckFilter(TextModuleClass TestElement) {
            return true;
        }

        /// <summary>
        /// Returns the modules of the first group whose name equals ModulName exactly, or an empty
        /// list if no group matches.
        /// </summary>
        public override List<TextModuleClass> GetBaseCollection() {
            foreach (TextModuleGroupClass Item in OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.TextModuleGroupList) {
                if (Item.Name == ModulName)
                    return Item.Modules;
            }
            return new List<TextModuleClass>();
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.TextModule;
        }
    }

    public class DataSource_Tax : DataSourceImplementationBase<TaxEntryClass> {
        public override bool CheckFilter(TaxEntryClass TestElement) {
            return true;
        }

        public override List<TaxEntryClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.ForeignTaxList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.Tax;
        }
    }

    /// <summary>
    /// The element type is IListViewItem itself, so every entry of RequestItemList is accepted
    /// without conversion.
    /// </summary>
    public class DataSource_AskItem : DataSourceImplementationBase<IListViewItem> {
        public override bool CheckFilter(IListViewItem TestElement) {
            return true;
        }
        public override List<IListViewItem> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.RequestItemList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.AskItem;
        }
    }

    public class DataSource_Department : DataSourceImplementationBase<DepartmentClass> {
        /// <summary>
        /// Except yields the department's PLUs that are missing from the restricted article list.
        /// If that count equals the department's own count, none of its articles are available and
        /// the department is hidden. For example, department PLUs 10 and 12 against a restricted
        /// list of 11 gives 2 = 2, so it is hidden. Against a restricted list of 10, it gives 1 ≠
        /// 2, so it is shown. A department with no articles gives 0 = 0 and is hidden.
        /// </summary>
        public override bool CheckFilter(DepartmentClass TestElement) {
            bool returnvalue = true;
            List<int> departmentPluList = new List<int>();
            List<int> articlePluList = new List<int>();
            foreach (ArticleClass article in TestElement.ArtikelListe) {
                departmentPluList.Add(article.Plu);
            }
            foreach (ArticleClass article in OsIndependentMainEngine.GlobEngine.GetPosSystem().GetCurrentRestrictedArticleList()) {
                articlePluList.Add(article.Plu);
            }
            if (departmentPluList.Except(articlePluList).Count() == departmentPluList.Count)
                returnvalue = false;
            else
                returnvalue = true;
            return returnvalue;
        }

        public override List<DepartmentClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.DepartmentList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.Department;
        }
    }

    public class DataSource_CourseControl : DataSourceImplementationBase<CourseControlClass> {
        public override bool CheckFilter(CourseControlClass TestElement) {
            return true;
        }

        public override List<CourseControlClass> GetBaseCollection() {
            return OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.CourseControlList;
        }

        public override CreateButtonFactory.PossibleListElementDataSource GetKeyWord() {
            return CreateButtonFactory.PossibleListElementDataSource.CourseControl;
        }
    }
}
