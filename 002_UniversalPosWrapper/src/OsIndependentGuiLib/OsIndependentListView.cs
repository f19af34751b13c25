/*
 * Abstract list widget that turns the data lists of the POS system into rows and hands drawing to
 * a platform layout that subclasses create. DoInit compares Name with the names of
 * OrderListStateClass.PossibleList. It registers only the fill handlers that match and subscribes
 * to table events where they apply. A fill handler rebuilds ItemList, from a filtered data source
 * or from a plain collection, and then calls UpdateItemList. That method pushes the cell style and
 * template font to TableSource and reloads the layout. Clicks on rows go to the global engine's
 * ListClickedHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using TCoreLib;
using UniversalPosWrapper;

namespace OsIndependentGuiLib
{
    public abstract class OsIndependentListView : OsIndependentUIItem
    {
        /// <summary>
        /// Layout is only created once this is set, so it must be assigned before DoInit, Visible
        /// or any fill runs.
        /// </summary>
        private I_OsIndependentGuiContainer m_Parent;
        protected I_ListViewBase m_Layout;
        protected I_ListViewTableSource TableSource;
        /// <summary>
        /// Each fill handler has its own data source instance, so the filter set by one list never
        /// leaks into another that shares the type. For example, Family_Source keeps Filter 0 while
        /// Family_Source2 uses Filter 1 with an id.
        /// </summary>
        private DataSource_Waiter Waiter_Source = new DataSource_Waiter();
        private DataSource_CourseControl CourseControl_Source = new DataSource_CourseControl();
        private DataSource_Settlement Settlement_Source = new DataSource_Settlement();
        private DataSource_Department Department_Source = new DataSource_Department();
        private DataSource_WalkReport WalkReport_Source = new DataSource_WalkReport();
        private DataSource_WalkReportText WalkReportText_Source = new DataSource_WalkReportText();
        private DataSource_HelpTextText HelpText_Source = new DataSource_HelpTextText();
        private DataSource_WalkReportConfiguration WalkReportConfiguration_Source = new DataSource_WalkReportConfiguration();
        private DataSource_FamGroup FamGroup_Source = new DataSource_FamGroup();
        private DataSource_Family Family_Source = new DataSource_Family();
        private DataSource_Family Family_Source2 = new DataSource_Family();
        /// <summary>
        /// Holds one text module source per module name, created on first request and reused
        /// afterwards.
        /// </summary>
        private Dictionary<string, DataSource_TextModule> m_TextModuleDict = new Dictionary<string, DataSource_TextModule>();
        private DataSource_Article Article_Source = new DataSource_Article();
        private DataSource_Article Article_Source2 = new DataSource_Article();
        private DataSource_Article Article_Source3 = new DataSource_Article();
        private DataSource_Article Article_Source4 = new DataSource_Article();
        private DataSource_Article Article_Source5 = new DataSource_Article();
        private DataSource_OpenTable OpenTable_Source = new DataSource_OpenTable();
        private DataSource_AskItem AskItem_Source = new DataSource_AskItem();
        private DataSource_TablePoint TablePoint_Source = new DataSource_TablePoint();
        private DataSource_TablePointTables TablePointTables_Source = new DataSource_TablePointTables();
        public const string TagName = "listview";
        private List<ListViewItemClass> m_ItemList;
        /// <summary>
        /// Template used for fonts in UpdateItemList, reloaded only when TemplateName differs from
        /// CurrentTemplateName.
        /// </summary>
        private ListViewTemplate CurrentTemplate;
        /// <summary>
        /// The sentinels "notset" and -1 make the first UpdateItemList push font name and size,
        /// because no real template value matches them before that.
        /// </summary>
        private string OldFontName = "notset";
        private float OldFontSize = -1;
        private string CurrentTemplateName = "notset";
        protected float XPixels = 0;
        protected float YPixels = 0;
        protected float PixelWidth = 0;
        protected float PixelHeight = 0;
        /// <summary>
        /// Set to -1 so the first RedrawListView always calls ResizeFrame; after that, a resize
        /// happens only when a computed pixel value changes.
        /// </summary>
        private float oldXPixels = -1;
        private float oldYPixels = -1;
        private float oldPixelWidth = -1;
        private float oldPixelHeight = -1;
        /// <summary>
        /// Separate template reference used by RedrawListView for the background colour, tracked by
        /// OldTemplateName apart from CurrentTemplate.
        /// </summary>
        private ListViewTemplate Template;
        private TColor BackGroundColor;
        private string OldTemplateName = "notset";

        /// <summary>
        /// SplittCellType is chosen in UpdateItemList for the split table, combi and multi item
        /// lists; every other list uses NormalCellStyle.
        /// </summary>
        public enum PossibleCellStyle
        {

            NormalCellStyle = 0,
            SplittCellType = 1
        }

        /// <summary>
        /// Passed unchanged to the engine's click handler, which decides what a left or right
        /// stroke means.
        /// </summary>
        public enum PossibleClickType
        {

            NormalClick = 0,
            StrokeLeft = 1,
            StrokeRight = 2
        }



        /// <summary>
        /// Subclasses must set TableSource here; UpdateItemList calls it when TableSource is null
        /// and then uses the field directly.
        /// </summary>
        protected abstract void GenerateTableSourceInstance();

        /// <summary>
        /// Subclasses must set m_Layout here; the Layout getter calls it lazily and returns the
        /// field afterwards.
        /// </summary>
        protected abstract void GenerateLayoutInstance();

        public OsIndependentListView() : base()
        {
            ItemList = new List<ListViewItemClass>();
        }

        public OsIndependentListView(string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, string templatename, List<ListViewItemClass> items) : base(name, categorystate, currentstate, xpos, ypos, width, height, templatename)
        {
            ItemList = items;
        }

        /// <summary>
        /// The base Load reads the name, position and template from the XML node; ItemList is
        /// created lazily on first access.
        /// </summary>
        public OsIndependentListView(XmlDocument Doc, XmlNode Node) : base()
        {
            Load(Doc, Node);
        }


        public I_OsIndependentGuiContainer Parent
        {
            get
            {
                return m_Parent;
            }
            set
            {
                m_Parent = value;
            }
        }

        /// <summary>
        /// Returns null while Parent is unset, so Visible, UpdateItemList and RedrawListView throw
        /// NullReferenceException if used before Parent is assigned.
        /// </summary>
        protected I_ListViewBase Layout
        {
            get
            {
                if (m_Layout == null && Parent != null)
                {
                    GenerateLayoutInstance();
                }

                return m_Layout;
            }
        }



        /// <summary>
        /// Runs the click on a thread-pool thread, so ListClickedHandler executes off the calling
        /// thread.
        /// </summary>
        public System.Threading.Tasks.Task GetAsyncExecuteClickTask(ListViewItemClass item, PossibleClickType ClickType)
        {
            return System.Threading.Tasks.Task.Run(() => ExecuteClick(item, ClickType));
        }

        public void ExecuteClick(ListViewItemClass item, PossibleClickType ClickType)
        {
            OsIndependentMainEngine.GlobEngine.ListClickedHandler(this, item, ClickType);

        }

        /// <summary>
        /// Never returns null: a null set here is replaced by a new empty list on the next get.
        /// </summary>
        public List<ListViewItemClass> ItemList
        {
            get
            {
                if (m_ItemList == null)
                {
                    m_ItemList = new List<ListViewItemClass>();
                }

                return m_ItemList;
            }
            set
            {
                m_ItemList = value;
            }
        }

        private void ScrollFastToEnd()
        {
            ScrollToEnd(false);
        }

        private void ScrollSmoothToEnd()
        {
            ScrollToEnd(true);
        }

        /// <summary>
        /// Called after every fill, so its checks keep repeated calls cheap. Cell style is set each
        /// time, the template is looked up only on a name change, and fonts are pushed only when
        /// they differ from the last values sent.
        /// </summary>
        public void UpdateItemList()
        {
            if (TableSource == null)
            {
                GenerateTableSourceInstance();
            }

            // Uses non-short-circuit | on bools, so all three name comparisons run, but the result
            // equals ||.
            if (Name == OrderListStateClass.PossibleList.SplitTableList.ToString() | Name == OrderListStateClass.PossibleList.AskCombiList.ToString() | Name == OrderListStateClass.PossibleList.AskMultiItemList.ToString())
            {
                TableSource.ListCellStyle = PossibleCellStyle.SplittCellType;
            }
            else
            {
                TableSource.ListCellStyle = PossibleCellStyle.NormalCellStyle;
            }


            if (CurrentTemplate == null || (CurrentTemplateName != TemplateName))
            {
                CurrentTemplate = OsIndependentMainEngine.GlobEngine.ListViewTemplateCache.FindOrCreate(TemplateName);
                CurrentTemplateName = TemplateName;
            }

            if (CurrentTemplate != null)
            {
                if ((OldFontName != CurrentTemplate.FontName))
                {
                    TableSource.FontName = CurrentTemplate.FontName;
                    OldFontName = CurrentTemplate.FontName;
                }

                // Stores the unscaled template size and sends the platform-scaled size. The
                // comparison is therefore against the template value, not against what TableSource
                // holds.
                if ((OldFontSize != CurrentTemplate.FontSize))
                {
                    TableSource.FontSize = (float)OsIndependentMainEngine.GlobEngine.CalculatePlatformFontscale(CurrentTemplate.FontSize);
                    OldFontSize = CurrentTemplate.FontSize;
                }
            }

            // Runs even when CurrentTemplate is null, so rows reload with whatever font
            // TableSource already had.
            Layout.DoReloadData();
        }

        /// <summary>
        /// Keeps only the elements for which the data source's CheckFilter returns true, wraps each
        /// one, and reloads. An empty collection or a filter that rejects everything gives an empty
        /// list.
        /// </summary>
        private void UpdateCreateButtonList<T>(DataSourceImplementationBase<T> element) where T : UniversalPosWrapper.IListViewItem
        {
            ItemList.Clear();
            foreach (var currDataElement in element.GetBaseCollection())
            {
                if (element.CheckFilter(currDataElement))
                {
                    ItemList.Add(new ListViewItemClass(currDataElement));
                }
            }

            UpdateItemList();
        }

        private void FillWithWaiterList(string dummy)
        {
            UpdateCreateButtonList(Waiter_Source);
        }

        private void FillWithControlList(string dummy)
        {
            UpdateCreateButtonList(CourseControl_Source);
        }

        private void FillWithPayformList(string dummy)
        {
            UpdateCreateButtonList(Settlement_Source);
        }

        private void FillWithDepartmentList(string dummy)
        {
            UpdateCreateButtonList(Department_Source);
        }

        /// <summary>
        /// After the walk reports, this asks GuiVariables to refresh the configuration list as
        /// well, so a view registered for that list rebuilds too.
        /// </summary>
        private void FillWithWalkReportList(string dummy)
        {
            UpdateCreateButtonList(WalkReport_Source);
            OsIndependentMainEngine.GlobEngine.GuiVariables.UpdateList(OrderListStateClass.PossibleList.WalkReportConfigurationList);
        }

        private void FillWithWalkReportTextList(string dummy)
        {
            UpdateCreateButtonList(WalkReportText_Source);
        }

        private void FillWithHelpTextList(string dummy)
        {
            UpdateCreateButtonList(HelpText_Source);
        }

        private void FillWithWalkReportConfigurationList(string dummy)
        {
            // Parses the string argument as the report id and uses it as the configuration filter.
            int ReportId = TConvertClass.StringToInt(dummy);
            WalkReportConfiguration_Source.FilterId = ReportId;
            UpdateCreateButtonList(WalkReportConfiguration_Source);
        }

        private void FillWithFamilyGroupList(string dummy)
        {
            UpdateCreateButtonList(FamGroup_Source);
        }

        /// <summary>
        /// Filter 0 is set on every call, so this source never keeps an id-based filter from
        /// elsewhere.
        /// </summary>
        private void FillWithFamilyList(string dummy)
        {
            Family_Source.Filter = 0;
            UpdateCreateButtonList(Family_Source);
        }

        /// <summary>
        /// Filter 1 with the parsed id, on a second family source so FillWithFamilyList's settings
        /// stay untouched.
        /// </summary>
        private void FillWithFamilyGroupListFam(string dummy)
        {
            Family_Source2.Filter = 1;
            Family_Source2.FilterId = TConvertClass.StringToInt(dummy);
            UpdateCreateButtonList(Family_Source2);
        }

        /// <summary>
        /// Lazily creates and caches one DataSource_TextModule per name, so repeated fills of the
        /// same module reuse one instance.
        /// </summary>
        private DataSource_TextModule GetTextModule(string ModuleName)
        {
            if (!m_TextModuleDict.ContainsKey(ModuleName))
            {
                m_TextModuleDict.Add(ModuleName, new DataSource_TextModule(ModuleName));
            }

            return m_TextModuleDict[ModuleName];
        }

        /// <summary>
        /// The string argument is the text module name, so each distinct name gets its own cached
        /// source.
        /// </summary>
        private void FillWithTextModuleList(string dummy)
        {
            UpdateCreateButtonList(GetTextModule(dummy));
        }

        private void FillWithFamilyListArt(string dummy)
        {
            Article_Source.Filter = 1;
            Article_Source.FilterId = TConvertClass.StringToInt(dummy);
            UpdateCreateButtonList(Article_Source);
        }

        /// <summary>
        /// Collects the PLUs of the department's articles into the filter list, with Filter 2. If
        /// the department is not found, nothing is cleared or reloaded and the view keeps its
        /// previous rows.
        /// </summary>
        private void FillWithDepartmentListArt(string dummy)
        {
            DepartmentClass dept = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetDepartment(TConvertClass.StringToInt(dummy));
            if (dept != null)
            {
                // The PLU list is cleared first; without this, PLUs from an earlier department
                // would stay in the filter.
                Article_Source2.FilterPluListe.Clear();
                Article_Source2.Filter = 2;
                foreach (var currElement in dept.ArtikelListe)
                {
                    Article_Source2.FilterPluListe.Add(currElement.Plu);
                }
                UpdateCreateButtonList(Article_Source2);
            }
        }

        private void FillWithFamilyGroupListArt(string dummy)
        {
            Article_Source3.Filter = 1;
            Article_Source3.FilterId = TConvertClass.StringToInt(dummy);
            UpdateCreateButtonList(Article_Source3);
        }

        /// <summary>
        /// Filter 2 with the PLUs of the favourite list, rebuilt from scratch on each call.
        /// ListView_Top10Updated_Handler also calls this.
        /// </summary>
        private void FillWithFavoriteList(string dummy)
        {
            Article_Source4.FilterPluListe.Clear();
            Article_Source4.Filter = 2;
            foreach (var currElement in OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.ArticleFavoriteList)
            {
                Article_Source4.FilterPluListe.Add(currElement.Plu);
            }
            UpdateCreateButtonList(Article_Source4);
        }

        private void FillWithArticleList(string dummy)
        {
            // Filter 3 matches against the article filter text from GuiVariables, lowercased here
            // before it is handed to the source.
            Article_Source5.Filter = 3;
            Article_Source5.SearchString = OsIndependentMainEngine.GlobEngine.GuiVariables.GetInternalArticleFilter().ToLower();
            UpdateCreateButtonList(Article_Source5);
        }

        private void FillWithOpenTableList(string dummy)
        {
            UpdateCreateButtonList(OpenTable_Source);
        }

        /// <summary>
        /// Table rows come straight from the table content, and the view then jumps to the last
        /// entry without animation.
        /// </summary>
        private void FillWithTableList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.GetEntryList());
            ScrollFastToEnd();
        }

        private void FillWithTaxList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.ForeignTaxList);
            ScrollFastToEnd();
        }

        private void FillWithArchivedTableDetailList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.GetPosSystem().ArchivedTischInhalt.GetEntryList());
        }

        private void FillWithArchivedTableList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.PaidTableList);
        }

        private void FillWithWaiterMessageList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.GetPosSystem().GetAllWaiterMessagesForCurrentWaiter());
        }

        /// <summary>
        /// Builds the detail rows as one line with the message's creation time followed by the
        /// message content lines. When no message is selected, the list is emptied.
        /// </summary>
        private void FillWithWaiterCallMessageDetailsList(string dummy)
        {
            if ((OsIndependentMainEngine.GlobEngine.GetPosSystem().CurrentSelectedWaiterMessage != null))
            {
                List<WaiterCallMessageBodyLineClass> LineList = new List<WaiterCallMessageBodyLineClass>();
                WaiterCallMessageBodyLineClass FirstLine = new WaiterCallMessageBodyLineClass
                {
                    Text = TConvertClass.DateTimeToDisplayString(OsIndependentMainEngine.GlobEngine.GetPosSystem().CurrentSelectedWaiterMessage.CreateTime)
                };
                LineList.Add(FirstLine);
                LineList.AddRange(OsIndependentMainEngine.GlobEngine.GetPosSystem().CurrentSelectedWaiterMessage.GetContentList());
                FillCurrentListView(LineList);
            }
            else
            {
                // The cast gives the generic call its type argument; FillCurrentListView treats
                // null as empty and clears the list.
                FillCurrentListView((List<WaiterCallMessageBodyLineClass>)null);
            }
        }

        private void FillWithMultiAskItemList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.SelectMultiItemList);
        }

        private void FillWithAskItemList(string dummy)
        {
            UpdateCreateButtonList(AskItem_Source);
        }

        private void FillWithTablePoints(string dummy)
        {
            UpdateCreateButtonList(TablePoint_Source);
        }

        private void FillWithTablePointsTables(string dummy)
        {
            UpdateCreateButtonList(TablePointTables_Source);
        }

        private void FillWithAvailableThemesList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.AvailableThemes);
        }

        /// <summary>
        /// Fills the combi articles and then asks the engine to recalculate them. When
        /// CurrentCombiInfo is null, the view keeps its old rows.
        /// </summary>
        private void FillWithCombiArticleList(string dummy)
        {
            if (OsIndependentMainEngine.GlobEngine.CurrentCombiInfo != null)
            {
                FillCurrentListView(OsIndependentMainEngine.GlobEngine.CurrentCombiInfo.ArticleList);
                OsIndependentMainEngine.GlobEngine.RecalcCombiArticles();
            }
        }

        private void FillWithHotkeyList(string dummy)
        {
            FillCurrentListView(OsIndependentMainEngine.GlobEngine.GetPosSystem().DataLists.HotKeyList);
        }

        /// <summary>
        /// Clears and refills ItemList from any IListViewItem collection with no filtering, then
        /// reloads. A null collection leaves an empty list.
        /// </summary>
        private void FillCurrentListView<T>(System.Collections.Generic.IEnumerable<T> Li) where T : IListViewItem
        {
            ItemList.Clear();
            if (Li != null)
            {
                foreach (var currObj in Li)
                {
                    ItemList.Add(new ListViewItemClass(currObj));
                }
            }

            UpdateItemList();
        }

        private void ListView_Top10Updated_Handler()
        {
            FillWithFavoriteList("");
        }

        private void ListView_SearchClientDatabaseResult(List<ClientClass> KundenListe)
        {
            FillCurrentListView(KundenListe);
        }

        private void ListView_SearchHotelResult(List<HotelGuestClass> GaesteListe)
        {
            FillCurrentListView(GaesteListe);
        }

        /// <summary>
        /// Assumes every item in ItemList wraps a TableEntryClass, because the cast throws
        /// InvalidCastException otherwise. Only ItemList is changed here, and the layout shows the
        /// change on its next reload, for example through ReloadData.
        /// </summary>
        private void ListView_TableEntryInsertedOrChanged(TableEntryClass Entry)
        {
            // Check of the Tableentry is yet in the List
            for (int i = 0; i <= ItemList.Count - 1; i++)
            {
                if (((TableEntryClass)ItemList[i].Item).InternalId == Entry.InternalId)
                {
                    // We must replace it      
                    ItemList[i] = new ListViewItemClass(Entry);
                    return;
                }
            }

            // We didn't find the Entry, so simply add it
            ListViewItemClass newItem = new ListViewItemClass(Entry);
            // Inserting at Count appends the entry to the end.
            ItemList.Insert(ItemList.Count, newItem);
        }
        /// <summary>
        /// Removes only the first item with a matching InternalId; an unknown id leaves the list
        /// unchanged.
        /// </summary>
        private void ListView_TableEntryDeleted(long DeletedEntryId)
        {
            for (int i = 0; i <= ItemList.Count - 1; i++)
            {
                if (((TableEntryClass)ItemList[i].Item).InternalId == DeletedEntryId)
                {
                    ItemList.RemoveAt(i);
                    return;
                }
            }
        }

        private void ListView_TableEntryListCleared()
        {
            ItemList.Clear();
        }

        /// <summary>
        /// Reloads rows and then recomputes the frame and background; registered as the
        /// FastUpdateTableContent handler.
        /// </summary>
        protected void ReloadData()
        {
            Layout.DoReloadData();
            RedrawListView();
        }

        /// <summary>
        /// Converts grid units to pixels by scaling with the parent's resolution. For example, XRes
        /// 1024, GridWidth 32 and XPos 4 give 1024 * (4 / 32) = 128 pixels.
        /// </summary>
        protected void RedrawListView()
        {
            XPixels = Parent.GetXRes() * (XPos / Parent.GridWidth);
            YPixels = Parent.GetYRes() * (YPos / Parent.GridHeight);

            PixelWidth = Parent.GetXRes() * (Width / Parent.GridWidth);
            PixelHeight = Parent.GetYRes() * (Height / Parent.GridHeight);

            if (oldXPixels != XPixels | oldYPixels != YPixels | oldPixelWidth != PixelWidth | oldPixelHeight != PixelHeight)
            {
                Layout.ResizeFrame(XPixels, YPixels, PixelWidth, PixelHeight);

                oldXPixels = XPixels;
                oldYPixels = YPixels;
                oldPixelHeight = PixelHeight;
                oldPixelWidth = PixelWidth;
            }

            // The template is looked up only on the first call or after a template name change,
            // but the background colour is applied on every redraw.
            if (Template == null || TemplateName != OldTemplateName)
            {
                Template = OsIndependentMainEngine.GlobEngine.ListViewTemplateCache.FindOrCreate(TemplateName);
                BackGroundColor = GetColorByName(Template.BackColorName);
                OldTemplateName = TemplateName;
            }

            Layout.SetBackGroundColor(BackGroundColor);
        }

        /// <summary>
        /// The tax list always jumps to its end without animation when the table content changes.
        /// </summary>
        private void TaxListView_UpdateTableContent()
        {
            ReloadData();
            ScrollFastToEnd();
        }

        /// <summary>
        /// The table and split table lists scroll to the end with animation after the table content
        /// changes.
        /// </summary>
        private void ListView_UpdateTableContent()
        {
            ReloadData();
            ScrollSmoothToEnd();
        }

        /// <summary>
        /// Visibility lives entirely in the platform layout, so this needs Parent to be set first.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return Layout.Visible;
            }
            set
            {
                Layout.Visible = value;
            }
        }

        /// <summary>
        /// Registers the handler only when Name equals the list's enum name, so a view fills only
        /// for the list type it is named after.
        /// </summary>
        private void CheckRegisterList(OrderListStateClass.PossibleList Liste, GuiStringValueClass.ValueStringChangedEventHandler Handler)
        {
            if ((Name == Liste.ToString()))
            {
                OsIndependentMainEngine.GlobEngine.GuiVariables.RegisterList(Liste, Handler);
            }
        }
        /// <summary>
        /// Each call adds the event subscriptions again, so a second call would run each handler
        /// twice per event. The first RedrawListView sizes the frame before any rows are loaded,
        /// and the final UpdateItemList shows whatever ItemList holds at that point.
        /// </summary>
        protected void DoInit()
        {
            RedrawListView();
            CheckRegisterList(OrderListStateClass.PossibleList.AskItemList, FillWithAskItemList);
            CheckRegisterList(OrderListStateClass.PossibleList.AvailableThemesList, FillWithAvailableThemesList);
            CheckRegisterList(OrderListStateClass.PossibleList.TablePointList, FillWithTablePoints);
            CheckRegisterList(OrderListStateClass.PossibleList.TablePointTableList, FillWithTablePointsTables);
            CheckRegisterList(OrderListStateClass.PossibleList.AskMultiItemList, FillWithMultiAskItemList);
            CheckRegisterList(OrderListStateClass.PossibleList.AskCombiList, FillWithCombiArticleList);
            // The multi item and combi lists also reload on fast table updates, on top of their
            // own fill handler.
            if (Name == OrderListStateClass.PossibleList.AskMultiItemList.ToString() | Name == OrderListStateClass.PossibleList.AskCombiList.ToString())
            {
                OsIndependentMainEngine.GlobEngine.GetPosSystem().FastUpdateTableContent += ReloadData;
            }
            CheckRegisterList(OrderListStateClass.PossibleList.WaiterList, FillWithWaiterList);
            CheckRegisterList(OrderListStateClass.PossibleList.OpenTableList, FillWithOpenTableList);
            CheckRegisterList(OrderListStateClass.PossibleList.ArchivedTableList, FillWithArchivedTableList);
            CheckRegisterList(OrderListStateClass.PossibleList.ArchivedTableDetailList, FillWithArchivedTableDetailList);
            CheckRegisterList(OrderListStateClass.PossibleList.WaiterCallMessageList, FillWithWaiterMessageList);
            CheckRegisterList(OrderListStateClass.PossibleList.WaiterCallMessageDetailsList, FillWithWaiterCallMessageDetailsList);
            CheckRegisterList(OrderListStateClass.PossibleList.FamGroupList, FillWithFamilyGroupList);
            CheckRegisterList(OrderListStateClass.PossibleList.FamGroupList_Fam, FillWithFamilyGroupListFam);
            CheckRegisterList(OrderListStateClass.PossibleList.FamGroupList_Art, FillWithFamilyGroupListArt);
            CheckRegisterList(OrderListStateClass.PossibleList.FamilyList, FillWithFamilyList);
            CheckRegisterList(OrderListStateClass.PossibleList.FamilyList_Art, FillWithFamilyListArt);
            CheckRegisterList(OrderListStateClass.PossibleList.ArticleList, FillWithArticleList);
            CheckRegisterList(OrderListStateClass.PossibleList.DepartmentList, FillWithDepartmentList);
            CheckRegisterList(OrderListStateClass.PossibleList.DepartmentList_Art, FillWithDepartmentListArt);
            CheckRegisterList(OrderListStateClass.PossibleList.HotkeyList, FillWithHotkeyList);
            CheckRegisterList(OrderListStateClass.PossibleList.TextModuleList, FillWithTextModuleList);
            CheckRegisterList(OrderListStateClass.PossibleList.WalkReportList, FillWithWalkReportList);
            CheckRegisterList(OrderListStateClass.PossibleList.WalkReportConfigurationList, FillWithWalkReportConfigurationList);
            CheckRegisterList(OrderListStateClass.PossibleList.WalkReportTextList, FillWithWalkReportTextList);
            CheckRegisterList(OrderListStateClass.PossibleList.HelpTextList, FillWithHelpTextList);
            CheckRegisterList(OrderListStateClass.PossibleList.ControlList, FillWithControlList);
            CheckRegisterList(OrderListStateClass.PossibleList.PayformList, FillWithPayformList);
            CheckRegisterList(OrderListStateClass.PossibleList.FavoriteList, FillWithFavoriteList);
            // The tax list is registered under TaxList with a direct call and also follows table
            // content updates with a fast scroll.
            if (Name == OrderListStateClass.PossibleList.TaxList.ToString())
            {
                OsIndependentMainEngine.GlobEngine.GetPosSystem().UpdateTableContent += TaxListView_UpdateTableContent;
                OsIndependentMainEngine.GlobEngine.GuiVariables.RegisterList(OrderListStateClass.PossibleList.TaxList, FillWithTaxList);
            }
            // Both TableList and SplitTableList register under the TableList key, so a table list
            // update fills both views. They also apply single entry inserts, changes and deletes
            // straight to ItemList.
            if ((Name == OrderListStateClass.PossibleList.TableList.ToString() | Name == OrderListStateClass.PossibleList.SplitTableList.ToString()))
            {
                OsIndependentMainEngine.GlobEngine.GetPosSystem().UpdateTableContent += ListView_UpdateTableContent;
                OsIndependentMainEngine.GlobEngine.GetPosSystem().FastUpdateTableContent += ReloadData;
                OsIndependentMainEngine.GlobEngine.GetPosSystem().TableEntryDeleted += ListView_TableEntryDeleted;
                OsIndependentMainEngine.GlobEngine.GetPosSystem().TableEntryInsertedOrChanged += ListView_TableEntryInsertedOrChanged;
                OsIndependentMainEngine.GlobEngine.GetPosSystem().TableEntryListCleared += ListView_TableEntryListCleared;
                OsIndependentMainEngine.GlobEngine.GuiVariables.RegisterList(OrderListStateClass.PossibleList.TableList, FillWithTableList);
            }
            // Besides its CheckRegisterList registration, the favourite list rebuilds itself
            // whenever the top 10 change.
            if (Name == OrderListStateClass.PossibleList.FavoriteList.ToString())
            {
                OsIndependentMainEngine.GlobEngine.GetPosSystem().Top10Updated += ListView_Top10Updated_Handler;
            }
            // Hotel guest and client lists have no registered fill; they fill only when a search
            // result event arrives.
            if (Name == OrderListStateClass.PossibleList.HotelGuestList.ToString())
            {
                OsIndependentMainEngine.GlobEngine.GetPosSystem().SearchHotelResult += ListView_SearchHotelResult;
            }
            if (Name == OrderListStateClass.PossibleList.ClientDatabaseList.ToString())
            {
                OsIndependentMainEngine.GlobEngine.GetPosSystem().SearchClientDatabaseResult += ListView_SearchClientDatabaseResult;
            }
            UpdateItemList();
        }

        /// <summary>
        /// Forwards a click reported by the table source to ExecuteClick, which runs it on the
        /// calling thread.
        /// </summary>
        protected void TableSource_ListViewClicked(ListViewItemClass item, PossibleClickType ClickType)
        {
            ExecuteClick(item, ClickType);
        }

        /// <summary>
        /// Scrolls the view to its last row, animated or not as the caller chooses.
        /// </summary>
        protected void ScrollToEnd(bool Animated)
        {
            Layout.ScrollToEnd(Animated);
        }
    }
}
