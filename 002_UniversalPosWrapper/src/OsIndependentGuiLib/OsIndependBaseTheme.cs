/*
 * Turns an XML theme document into platform widgets and fills the engine's shared caches along the
 * way. The public LoadTheme first applies per-device scaling, the chosen language, the color
 * themes and the MSR definitions. It then picks one theme node, substitutes its tr(...) keys with
 * translations, caches its list, button, group-box and template definitions, and walks the GUI
 * definition through the protected LoadTheme dispatcher. Derived classes supply the actual widgets
 * through the abstract Create methods, while this base class expands templates and builds
 * room-layout pages and menu-card buttons on top of them. Template parameters live in one shared
 * dictionary that nested template expansion saves and restores around each recursion.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using UniversalPosReloaded;

namespace OsIndependentGuiLib
{
    /// <summary>
    /// Base for the platform-specific theme loaders: a derived class implements the widget
    /// factories, colors and engine access, and all loading logic in this class is shared on top of
    /// them.
    /// </summary>
    public abstract class OsIndependBaseTheme
    {
        /// <summary>
        /// Marker pair for translation keys inside the theme XML; ReplaceTranslationVariables swaps
        /// each tr(key) for the cached translation of key.
        /// </summary>
        public const string TranslationDelimiterStart = "tr(";
        public const string TranslationDelimiterEnd = ")";
        /// <summary>
        /// Parameter values of the template currently being expanded, keyed by attribute or
        /// placeholder name; the visible and invisible elements read them and CreateNewTemplate
        /// swaps them out. Access goes through CurrentTemplateParams so the dictionary exists
        /// before first use.
        /// </summary>
        private Dictionary<string, string> m_CurrentTemplateParams;
        /// <summary>
        /// Static, so every theme instance shares it, and it is only ever incremented; it gives
        /// each generated room-layout button a distinct name such as RoomLayout_Button_1 and,
        /// through that name, a distinct per-button template name.
        /// </summary>
        private static int RoomLayoutButtonCounter = 0;

        /// ////////////////////////////////////////////////////////////////////////
        /// basic file stuff
        /// ////////////////////////////////////////////////////////////////////////

        protected abstract void AddColor(string colorname, TCoreLib.TColor Col);

        /// ////////////////////////////////////////////////////////////////////////
        /// implemented deriveds
        /// ////////////////////////////////////////////////////////////////////////

        public abstract OsIndependentWebView CreateNewWebView(Object Parent, XmlDocument Doc, XmlNode Node);
        /// <summary>
        /// The XML-node factories, like the webview one above, are what the dispatcher calls for
        /// the element names it knows; each receives the current parent layout and reads its own
        /// settings from the node.
        /// </summary>
        public abstract OsIndependentDrawArea CreateNewDrawArea(Object Parent, XmlDocument Doc, XmlNode Node);
        public abstract OsIndependentButton CreateNewButton(Object Parent, XmlDocument Doc, XmlNode Node);
        public abstract OsIndependentGroupBox CreateNewGroupBox(Object Parent, XmlDocument Doc, XmlNode Node);
        public abstract OsIndependentListView CreateNewList(Object Parent, XmlDocument Doc, XmlNode Node);


        /// ////////////////////////////////////////////////////////////////////////
        /// something to do virtual
        /// ////////////////////////////////////////////////////////////////////////

        protected abstract OsIndependentMainEngine GetEngine();

        /// <summary>
        /// Parameter-based factories that the code below uses for widgets the XML does not describe
        /// one by one: room-layout pages and buttons, the room list and menu-card boxes. The
        /// categorystate/currentstate pair names the state a widget belongs to; the room-layout
        /// slots put exactly this pair after the @, e.g. roomlayoutPage.5.
        /// </summary>
        public abstract OsIndependentWebView CreateNewWebView(Object Parent, string name, string categorystate, string currentstate,
                 float xpos, float ypos, float width, float height, string templatename, string webpage);

        public abstract OsIndependentGroupBox CreateNewGroupBox(Object Parent, string name, string categorystate, string currentstate,
                 float xpos, float ypos, float width, float height, float gridwidth, float gridheight, string templatename);

        /// <summary>
        /// AddButtonToPage and the menu-card area call the overload without key and use the
        /// returned button, AddButtonToPage to set its SlotClick.
        /// </summary>
        public abstract OsIndependentButton CreateNewButton(Object parent,
            string name, string categorystate, string actualstate,
            float xpos, float ypos, float width, float height, string text,
            string templatename, string key);
        public abstract OsIndependentButton CreateNewButton(Object parent,
            string name, string categorystate, string actualstate,
            float xpos, float ypos, float width, float height, string text,
            string templatename);
        /// <summary>
        /// items become the rows of the list; FillRoomLayoutFirstPage passes one item per room.
        /// </summary>
        public abstract OsIndependentListView CreateNewList(Object parent, string name, string categorystate, string currentstate,
                 float xpos, float ypos, float width, float height, string templatename, List<ListViewItemClass> items);


        /// ////////////////////////////////////////////////////////////////////////
        /// now concrete basic methods
        /// ////////////////////////////////////////////////////////////////////////

        // The trailing flag and selectable arguments have no field to go to; the call is forwarded without them.
        public OsIndependentGroupBox CreateNewGroupBox(Object Parent, string name, string categorystate, string currentstate,
                 float xpos, float ypos, float width, float height, float gridwidth, float gridheight, string templatename, bool extraflag)
        {
            return CreateNewGroupBox(Parent, name, categorystate, currentstate, xpos, ypos, width, height, gridwidth, gridheight, templatename);
        }

        /// <summary>
        /// Same pass-through pattern as the group box above: the two flags and selectable are
        /// dropped and the list is built by the abstract overload from the remaining arguments.
        /// </summary>
        public OsIndependentListView CreateNewList(Object parent, string name, string categorystate, string currentstate,
                 float xpos, float ypos, float width, float height, string templatename, List<ListViewItemClass> items,
                 bool extraflag1, bool extraflag2, ListViewItemClass.PossibleSelectable selectable)
        {
            return CreateNewList(parent, name, categorystate, currentstate, xpos, ypos, width, height, templatename, items);
        }

        /// <summary>
        /// Compared with each scaling-factor entry's name attribute in LoadScalingFactorsFromTheme;
        /// an equal string selects that entry for this machine.
        /// </summary>
        protected abstract String GetCurrentDeviceHardwareIdentifier();

        /// <summary>
        /// Reads every msrdefinition child of the msrdefinitions element and stores it in the
        /// engine's MSR cache under its Name. Other child elements are ignored, and a theme without
        /// the element leaves the cache as it was.
        /// </summary>
        private void LoadMsrDefinitionsFromTheme(XmlDocument Doc)
        {
            XmlNode Node = XmlHelper.SearchSingleNodeByTagName(Doc, "msrdefinitions");
            if (Node != null)
            {
                foreach (XmlNode node in Node.ChildNodes)
                {
                    if (node.Name == "msrdefinition")
                    {
                        MsrDefinitionEntry newEntry = new MsrDefinitionEntry(Doc, node);
                        OsIndependentMainEngine.GlobEngine.MsrDefinitionEntryCache.SetItem(newEntry.Name, newEntry);
                    }
                }
            }
        }


        /// <summary>
        /// Sets the engine's border and font scaling and its screen offsets from the scalingfactors
        /// element. An entry applies when its name equals the hardware identifier or when its
        /// comma-separated devices list contains the app's device id, e.g. devices="3,7" with
        /// device id 7. Each read falls back to the current engine value, so a missing attribute
        /// keeps what was there and a later matching entry overrides only the attributes it names.
        /// </summary>
        private void LoadScalingFactorsFromTheme(XmlDocument Doc)
        {
            XmlNode node = XmlHelper.SearchSingleNodeByTagName(Doc, "scalingfactors");

            // The four offsets are reset before any entry is read, so a theme without a matching
            // entry, or without the element at all, places the screen at zero offset, while the
            // two scale factors keep their previous values.
            GetEngine().ScreenXOffset = 0;
            GetEngine().ScreenYOffset = 0;
            GetEngine().ScreenXRightOffset = 0;
            GetEngine().ScreenYTopOffset = 0;

            if (node != null)
            {
                bool forceSave = false;

                // Fetched once and compared against every number in each entry's devices list.
                int deviceid = GetEngine().GuiVariables.GetAppSettingsDeviceId();

                foreach (XmlNode SubNode in node.ChildNodes)
                {
                    // An entry without a name attribute gets notset, and one without devices gets
                    // an empty string, which skips the device-id match below.
                    string currentname = XmlHelper.GetStringAttribute(SubNode, "name", "notset");
                    string devices = XmlHelper.GetStringAttribute(SubNode, "devices", "");

                    // Match by hardware identifier. The values are mirrored into AppSettings, so
                    // that SaveScalingFactors below persists exactly what the engine now uses.
                    if (currentname == GetCurrentDeviceHardwareIdentifier())
                    {
                        GetEngine().BorderScaleFactor = XmlHelper.GetDoubleAttribute(SubNode, "scaleborder", GetEngine().BorderScaleFactor);
                        GetEngine().FontScaleFactor = XmlHelper.GetDoubleAttribute(SubNode, "scalefont", GetEngine().FontScaleFactor);
                        GetEngine().ScreenXOffset = XmlHelper.GetIntAttribute(SubNode, "xoffset", GetEngine().ScreenXOffset);
                        GetEngine().ScreenYOffset = XmlHelper.GetIntAttribute(SubNode, "yoffset", GetEngine().ScreenYOffset);
                        GetEngine().ScreenXRightOffset = XmlHelper.GetIntAttribute(SubNode, "xrightoffset", GetEngine().ScreenXRightOffset);
                        GetEngine().ScreenYTopOffset = XmlHelper.GetIntAttribute(SubNode, "ytopoffset", GetEngine().ScreenYTopOffset);
                        GetEngine().AppSettings.ScaleBorder = (float)GetEngine().BorderScaleFactor;
                        GetEngine().AppSettings.ScaleFont = (float)GetEngine().FontScaleFactor;
                        GetEngine().AppSettings.ScreenXOffset = GetEngine().ScreenXOffset;
                        GetEngine().AppSettings.ScreenYOffset = GetEngine().ScreenYOffset;
                        GetEngine().AppSettings.ScreenXRightOffset = GetEngine().ScreenXRightOffset;
                        GetEngine().AppSettings.ScreenYTopOffset = GetEngine().ScreenYTopOffset;
                        forceSave = true;
                    }

                    // Match by device id. An entry that matches both by name and by id applies the
                    // same attributes a second time, which leaves the same values.
                    if (devices != "")
                    {
                        string[] matches = devices.Split(',');
                        if (matches.Length > 0)
                        {
                            foreach (string match_string in matches)
                            {
                                if (TCoreLib.TConvertClass.StringToInt(match_string) == deviceid)
                                {
                                    GetEngine().BorderScaleFactor = XmlHelper.GetDoubleAttribute(SubNode, "scaleborder", GetEngine().BorderScaleFactor);
                                    GetEngine().FontScaleFactor = XmlHelper.GetDoubleAttribute(SubNode, "scalefont", GetEngine().FontScaleFactor);
                                    GetEngine().ScreenXOffset = XmlHelper.GetIntAttribute(SubNode, "xoffset", GetEngine().ScreenXOffset);
                                    GetEngine().ScreenYOffset = XmlHelper.GetIntAttribute(SubNode, "yoffset", GetEngine().ScreenYOffset);
                                    GetEngine().ScreenXRightOffset = XmlHelper.GetIntAttribute(SubNode, "xrightoffset", GetEngine().ScreenXRightOffset);
                                    GetEngine().ScreenYTopOffset = XmlHelper.GetIntAttribute(SubNode, "ytopoffset", GetEngine().ScreenYTopOffset);
                                    GetEngine().AppSettings.ScaleBorder = (float)GetEngine().BorderScaleFactor;
                                    GetEngine().AppSettings.ScaleFont = (float)GetEngine().FontScaleFactor;
                                    GetEngine().AppSettings.ScreenXOffset = GetEngine().ScreenXOffset;
                                    GetEngine().AppSettings.ScreenYOffset = GetEngine().ScreenYOffset;
                                    GetEngine().AppSettings.ScreenXRightOffset = GetEngine().ScreenXRightOffset;
                                    GetEngine().AppSettings.ScreenYTopOffset = GetEngine().ScreenYTopOffset;
                                    forceSave = true;
                                }
                            }
                        }
                    }
                }

                // Settings are persisted only when at least one entry matched, so a theme with no
                // entry for this device leaves the stored settings untouched even though the
                // engine offsets were zeroed above.
                if (forceSave)
                {
                    GetEngine().AppSettings.SaveScalingFactors();

                }
            }
        }



        /// <summary>
        /// Picks one language element and refills the language cache with its textstring entries.
        /// The wanted id is the language attribute of the languages element, replaced by the
        /// terminal configuration's language when that is non-empty. The first language element is
        /// the fallback and is replaced by any element whose id matches case-insensitively: with
        /// ids de and en and wanted "EN" the en block wins, and with wanted "fr" the de block is
        /// used.
        /// </summary>
        private void LoadLanguageDictDefintion(XmlDocument Doc)
        {
            XmlNode languages = XmlHelper.SearchSingleNodeByTagName(Doc, "languages");
            string defaultlanguage = XmlHelper.GetStringAttribute(languages, "language", "not found");
            if (GetEngine().GetPosSystem().TerminalConfiguration.GetLanguage() != "")
            {
                defaultlanguage = GetEngine().GetPosSystem().TerminalConfiguration.GetLanguage();
            }

            if (languages != null)
            {
                XmlNode resultNode = null;
                foreach (XmlNode thislanguage in languages.ChildNodes)
                {
                    if (thislanguage.Name == "language")
                    {
                        string languageid = XmlHelper.GetStringAttribute(thislanguage, "id", "");
                        // resultNode is null only for the first language element, which makes it
                        // the fallback; after that, the last element with a matching id wins.
                        if ((resultNode == null) || ((languageid.ToLower() == defaultlanguage.ToLower()))) resultNode = thislanguage;
                    }
                }

                // The cache is cleared only when a languages element exists, so a theme without
                // one keeps the translations of the previous load.
                OsIndependentMainEngine.GlobEngine.LanguageEntryCache.Clear();

                if (resultNode != null)
                {
                    foreach (XmlNode thisnode in resultNode.ChildNodes)
                    {
                        if (thisnode.Name == "textstring")
                        {
                            // Each textstring element becomes a LanguageEntry keyed by its Id, the
                            // key that the tr(...) markers in the theme refer to.
                            LanguageEntry newEntry = new LanguageEntry(Doc, thisnode);
                            OsIndependentMainEngine.GlobEngine.LanguageEntryCache.SetItem(newEntry.Id, newEntry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses one child of colorthemes by its id, compared case-insensitively with the theme
        /// attribute, and hands it to UpdateThemeColors. Unlike the language selection, every child
        /// node is considered, not only elements of one name; the first child is the fallback and
        /// the last match wins.
        /// </summary>
        private void LoadColorThemeDefintion(XmlDocument Doc)
        {
            XmlNode colorthemes = XmlHelper.SearchSingleNodeByTagName(Doc, "colorthemes");
            if (colorthemes != null)
            {
                String theme = XmlHelper.GetStringAttribute(colorthemes, "theme", "not found");
                XmlNode resultNode = null;
                foreach (XmlNode thiscolor in colorthemes.ChildNodes)
                {
                    string theme_id = XmlHelper.GetStringAttribute(thiscolor, "id", "");
                    if ((resultNode == null) ||
                        ((theme.ToLower() == theme_id.ToLower())))
                        resultNode = thiscolor;
                }

                if (resultNode != null)
                {
                    // UpdateThemeColors takes a whole XmlDocument, so the chosen node is copied
                    // through its OuterXml into a fresh document instead of being passed as a node
                    // of the theme.
                    XmlDocument tmpDoc = new XmlDocument();
                    tmpDoc.LoadXml(resultNode.OuterXml);
                    OsIndependentMainEngine.GlobEngine.GetPosSystem().UpdateThemeColors(tmpDoc);
                }
            }
        }
        /// <summary>
        /// The whole globalcolorlist element is passed on without any selection. LoadTheme fixes
        /// the order: it comes after the selected color theme and before the colors inside the
        /// chosen theme node.
        /// </summary>
        private void LoadGlobalColorDefintion(XmlDocument Doc)
        {
            XmlNode globalcolorlist = XmlHelper.SearchSingleNodeByTagName(Doc, "globalcolorlist");
            if (globalcolorlist != null)
            {
                XmlDocument tmpDoc = new XmlDocument();
                tmpDoc.LoadXml(globalcolorlist.OuterXml);
                OsIndependentMainEngine.GlobEngine.GetPosSystem().UpdateThemeColors(tmpDoc);
            }
        }


        /// <summary>
        /// Replaces every tr(key) in source with the translation cached for key. A key missing from
        /// the language cache stays as plain text without the tr( and ) around it, so tr(total)
        /// with no entry becomes total. With escapeForXml the translation is XML-escaped; LoadTheme
        /// needs this because the result is parsed again, and a translation like "Fish &amp; Chips"
        /// would otherwise break LoadXml. Text after the last marker is appended unchanged.
        /// </summary>
        public string ReplaceTranslationVariables(string source, bool escapeForXml = false)
        {
            StringBuilder sb = new StringBuilder();
            String tmp = source;
            // Each pass consumes one tr( marker: before_tr is the text in front of it, translated
            // starts as the key up to the closing ), and tmp continues with the rest, so the loop
            // ends once no marker is left.
            while (tmp.Contains(TranslationDelimiterStart))
            {
                String before_tr = TCoreLib.TConvertClass.VorKomma(tmp, TranslationDelimiterStart);
                tmp = TCoreLib.TConvertClass.NachKomma(tmp, TranslationDelimiterStart);
                String translated = "";
                if (tmp.Contains(TranslationDelimiterEnd))
                {
                    translated = TCoreLib.TConvertClass.VorKomma(tmp, TranslationDelimiterEnd);
                    tmp = TCoreLib.TConvertClass.NachKomma(tmp, TranslationDelimiterEnd);
                    LanguageEntry entry = OsIndependentMainEngine.GlobEngine.LanguageEntryCache.GetItem(translated);
                    if (entry != null)
                    {
                        translated = escapeForXml ? System.Security.SecurityElement.Escape(entry.Translation) : entry.Translation;
                    }
                    sb.Append(before_tr);
                    sb.Append(translated);
                }
            }
            sb.Append(tmp);
            return sb.ToString();
        }


        /// <summary>
        /// Entry point for a full theme load. The order matters: the language cache must be filled
        /// before ReplaceTranslationVariables runs on the theme XML, and the scaling factors are
        /// already in the engine when the widgets are created. ThemeName picks the theme element by
        /// its name attribute, case-insensitively. If several elements match, the last one wins; if
        /// none match, the first theme element is used. A document without any theme element builds
        /// nothing.
        /// </summary>
        public void LoadTheme(Object Parent, XmlDocument Doc, string ThemeName)
        {
            LoadScalingFactorsFromTheme(Doc);

            LoadLanguageDictDefintion(Doc);
            LoadColorThemeDefintion(Doc);
            LoadGlobalColorDefintion(Doc);

            LoadMsrDefinitionsFromTheme(Doc);

            XmlNodeList Root = XmlHelper.SearchNodeListByTagName(Doc, "theme");
            if (Root.Count >= 1)
            {
                XmlNode ThemeNode = null;
                foreach (XmlNode child in Root)
                {
                    // xxx_empty marks a theme element without a name attribute, so such an element
                    // can never be selected by name, even when ThemeName itself is xxx_empty.
                    String name = XmlHelper.GetStringAttribute(child, "name", "xxx_empty");
                    if ((name != "xxx_empty") && (name.ToLower() == ThemeName.ToLower()))
                    {
                        ThemeNode = child;
                    }
                }
                if (ThemeNode == null)
                {
                    ThemeNode = Root[0]; // this might be better than nothing for debugging purposes
                }

                // The selected node is serialized, translated and reparsed, so every later step,
                // including the nested LoadTheme calls, works on newDoc and never on the original
                // Doc.
                string outerXml = ThemeNode.OuterXml;
                outerXml = ReplaceTranslationVariables(outerXml, true);
                XmlDocument newDoc = new XmlDocument();
                newDoc.LoadXml(outerXml);

                // Colors defined inside the theme node are applied after the color theme and the
                // global list loaded above.
                OsIndependentMainEngine.GlobEngine.GetPosSystem().UpdateThemeColors(newDoc);

                // Templates are cached before the GUI definition is walked, because
                // CreateNewTemplate and the templatename arguments of the widgets refer to these
                // entries by name while building.
                foreach (XmlNode child in XmlHelper.SearchNodeListByTagName(newDoc, "listviewtemplate"))
                {
                    ListViewTemplate item = new ListViewTemplate(newDoc, child);
                    OsIndependentMainEngine.GlobEngine.ListViewTemplateCache.SetItem(item.Name, item);
                }
                foreach (XmlNode child in XmlHelper.SearchNodeListByTagName(newDoc, "buttontemplate"))
                {
                    ButtonTemplate item = new ButtonTemplate(newDoc, child);
                    OsIndependentMainEngine.GlobEngine.ButtonTemplateCache.SetItem(item.Name, item);
                }
                foreach (XmlNode child in XmlHelper.SearchNodeListByTagName(newDoc, "groupboxtemplate"))
                {
                    GroupBoxTemplate item = new GroupBoxTemplate(newDoc, child);
                    OsIndependentMainEngine.GlobEngine.GroupBoxTemplateCache.SetItem(item.Name, item);
                }

                // Every child of a templatedefinitionlist becomes a TemplateDefinition keyed by
                // its Name; these are the definitions that template elements in the GUI definition
                // expand.
                foreach (XmlNode node in XmlHelper.SearchNodeListByTagName(newDoc, "templatedefinitionlist"))
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        TemplateDefinition item = new TemplateDefinition(newDoc, child);
                        OsIndependentMainEngine.GlobEngine.TemplateDefinitionCache.SetItem(item.Name, item);
                    }
                }

                // Both spellings of the root element are accepted; the misspelt guidefintion is
                // looked for first and is used if present.
                XmlNode GuiDefinition = XmlHelper.SearchSingleNodeByTagName(newDoc, "guidefintion");
                if (GuiDefinition == null) GuiDefinition = XmlHelper.SearchSingleNodeByTagName(newDoc, "guidefinition"); // in case of typo
                if (GuiDefinition != null)
                {
                    // Each top-level child goes through the protected overload with the caller's
                    // Parent as its container.
                    foreach (XmlNode child in GuiDefinition.ChildNodes)
                    {
                        LoadTheme(Parent, newDoc, child);
                    }
                }
            }
        }

        /// <summary>
        /// Created lazily, so the field can be null until first use. CreateNewTemplate later
        /// replaces the instance with its saved copy, and this getter then returns that copy.
        /// </summary>
        private Dictionary<string, string> CurrentTemplateParams
        {
            get
            {
                if (m_CurrentTemplateParams == null)
                {
                    m_CurrentTemplateParams = new Dictionary<string, string>();
                }
                return m_CurrentTemplateParams;
            }
        }
        /// <summary>
        /// Insert or overwrite, so a repeated name keeps the last value written; Dictionary.Add
        /// alone would throw on the second one.
        /// </summary>
        private void InsertCurrentTemplateParam(string attrib, string value)
        {
            if (CurrentTemplateParams.ContainsKey(attrib))
            {
                CurrentTemplateParams[attrib] = value;
            }
            else
            {
                CurrentTemplateParams.Add(attrib, value);
            }
        }


        /// <summary>
        /// Resolves a placeholder that is still in the template content after the attribute pass.
        /// It starts from the template's default for VarName, with an empty string as
        /// GetParamDefault's fallback, and then takes an item attribute of the same name if there
        /// is one. The name attribute is excluded because it selects the template rather than
        /// supplying a value.
        /// </summary>
        private string CalcReplaceValueForParameter(string VarName, TemplateDefinition Template, XmlNode ItemNode)
        {
            string result = "";
            result = Template.GetParamDefault(VarName, result);
            if (ItemNode.Attributes != null)
            {
                foreach (XmlAttribute Attrib in ItemNode.Attributes)
                {
                    string name = Attrib.Name;
                    if (name != "name")
                    {
                        if (name == VarName)
                        {
                            result = Attrib.Value;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Expands a template element: the TemplateDefinition named by its name attribute supplies
        /// XML content with $param$ placeholders. First every attribute of the element replaces its
        /// placeholder, e.g. caption="OK" turns $caption$ into OK; the remaining placeholders get
        /// their value from CalcReplaceValueForParameter, usually the template default. The
        /// resulting text is parsed and its root fed back to the dispatcher under the same Parent.
        /// An unknown template name creates nothing.
        /// </summary>
        private void CreateNewTemplate(Object Parent, XmlNode ItemNode)
        {
            string TemplateName = XmlHelper.GetStringAttribute(ItemNode, "name", "");
            TemplateDefinition Template = OsIndependentMainEngine.GlobEngine.TemplateDefinitionCache.GetItem(TemplateName);
            if (Template != null)
            {
                string Content = Template.Content;
                // Copies the outer template's parameters, so a nested expansion can reset the
                // shared dictionary and the outer values come back once this one returns.
                Dictionary<string, string> SavedTemplateParams = new Dictionary<string, string>(CurrentTemplateParams);
                // Cleared so that visible and invisible elements inside this template see only
                // this template's own parameters, not its caller's.
                CurrentTemplateParams.Clear();
                if (ItemNode.Attributes != null)
                {
                    foreach (XmlAttribute Attrib in ItemNode.Attributes)
                    {
                        InsertCurrentTemplateParam(Attrib.Name, Attrib.Value);
                        Content = Content.Replace("$" + Attrib.Name + "$", Attrib.Value);
                    }
                }
                // Each pass handles the first $...$ pair and replaces every occurrence of it, so a
                // repeated placeholder costs one lookup. A single $ without a partner makes the
                // pass strip all remaining $ signs, which also ends the loop.
                while (Content.Contains("$"))
                {
                    String before = TCoreLib.TConvertClass.VorKomma(Content, "$");
                    String tmpresult = TCoreLib.TConvertClass.NachKomma(Content, "$");
                    string param = "";
                    string calcvalue = "";
                    if (tmpresult.Contains("$"))
                    {
                        param = TCoreLib.TConvertClass.VorKomma(tmpresult, "$");
                        tmpresult = TCoreLib.TConvertClass.NachKomma(tmpresult, "$");
                        calcvalue = CalcReplaceValueForParameter(param, Template, ItemNode);
                        InsertCurrentTemplateParam(param, calcvalue);
                        Content = Content.Replace("$" + param + "$", calcvalue);
                    }
                    else
                    {
                        Content = Content.Replace("$", "");
                    }
                }
                XmlDocument Doc = new XmlDocument();
                // The expanded content must be well-formed XML with a single root element, since
                // it is loaded as a document of its own.
                Doc.LoadXml(Content);
                XmlElement Root = Doc.DocumentElement;
                LoadTheme(Parent, Doc, Root);
                // Restores the caller's parameters after the whole subtree is built, so visible
                // and invisible elements that follow this template in the outer content are
                // evaluated against the outer values.
                m_CurrentTemplateParams = SavedTemplateParams;
            }
        }

        // fills in the given page (Page) the button "ButtonName" with all other attributes like template name, 
        // background color, textcolor, text to display, alignement, fontsize fontfamily - thats very rudimentary, but 
        // improvements are possible of course
        private void AddButtonToPage(ref OsIndependentGroupBox Page, String DefaultButtonTemplateName, String buttonName, float left, float top, float width, float height, String backcolor, String textcolor, String displayString,
            ButtonTemplate.PossibleAlignement alignement, String fontfamily, float fontSize, String slot)
        {
            // Both templates come from FindOrCreate. The per-button one is named after the unique
            // button name and is initialized from all properties of the default before the
            // room-specific overrides below are applied.
            ButtonTemplate DefaultButtonTemplate = OsIndependentMainEngine.GlobEngine.ButtonTemplateCache.FindOrCreate(DefaultButtonTemplateName);
            String roomLayoutButtonTemplateName = buttonName + "_template";
            ButtonTemplate roomLayoutButtonTemplate = OsIndependentMainEngine.GlobEngine.ButtonTemplateCache.FindOrCreate(roomLayoutButtonTemplateName);
            roomLayoutButtonTemplate.Init(
                roomLayoutButtonTemplate.Name,
                DefaultButtonTemplate.FontSize,
                DefaultButtonTemplate.FontName,
                DefaultButtonTemplate.BorderColorName,
                DefaultButtonTemplate.BorderWidth,
                DefaultButtonTemplate.CornerRadius,
                DefaultButtonTemplate.BackColorName,
                DefaultButtonTemplate.TextColorName,
                DefaultButtonTemplate.Alignement,
                DefaultButtonTemplate.BitmapName,
                DefaultButtonTemplate.BitmapPressedName,
                DefaultButtonTemplate.Gradient,
                DefaultButtonTemplate.ToUpper,
                DefaultButtonTemplate.Round);
            roomLayoutButtonTemplate.Alignement = alignement;
            roomLayoutButtonTemplate.BackColorName = backcolor;
            // An empty font family or a zero font size keeps the default template's value, while
            // alignment, colors and name are always overwritten.
            if (fontfamily != "") roomLayoutButtonTemplate.FontName = fontfamily;
            if (fontSize != 0.0f) roomLayoutButtonTemplate.FontSize = fontSize;
            roomLayoutButtonTemplate.Name = roomLayoutButtonTemplateName;
            roomLayoutButtonTemplate.TextColorName = textcolor;
            // CreateNewButton = invokes al screen variables for sizing and positioning and 
            // from sizing: putting the buttons in the correct layout(Page)
            CreateNewButton(Page.GetLayout(), buttonName, "", "", left, top, width, height, displayString, roomLayoutButtonTemplateName).SlotClick=slot;
        }

        // instead of scaling and positioning on the buttontemplate level this routine applies the positioning directly on 
        // the button level - this is the more general case because buttons can be independant of buttontemplates
        private void AddTableToRoom(ref OsIndependentGroupBox Page, UniversalPosWrapper.RoomLayoutRoomClass room, UniversalPosWrapper.RoomLayoutTableClass table, String buttonTemplateName)
        {
            String displayString;
            // The colors are kept in their saved-string form and used directly as the color names
            // of the per-button template.
            String backcolor = table.Geometry.BackColor.ToSaveString();
            String textcolor = table.Geometry.TextColor.ToSaveString();
            if (table.Display != "") displayString = table.Display; else displayString = string.Format("{0}/{1}", table.TableNumber, table.PartyNumber);
            // Pre-increment, so the first generated name is RoomLayout_Button_1.
            String buttonName = string.Format("RoomLayout_Button_{0}", ++RoomLayoutButtonCounter);
            String fontfamily = table.Geometry.FontFamily;
            float fontSize = (float)table.Geometry.FontSize;
            float left = table.Geometry.Left;
            float top = table.Geometry.Top;
            float width = table.Geometry.Width;
            float height = table.Geometry.Height;
            // slot that opens this table
            String slot = Slots.PossibleSlots.ontable + string.Format("@{0}.{1}", table.TableNumber, table.PartyNumber);
            // actual creation of the button with all possibilities
            AddButtonToPage(ref Page, buttonTemplateName, buttonName, left, top, width, height, backcolor, textcolor, displayString, ButtonTemplate.PossibleAlignement.center, fontfamily, fontSize, slot);
        }
        // links on the roomlayout are links to other roomlayout pages - so they only display the target
        // roomname by default or a display string - but i colors, font , size can be overwritten and 
        // every display string can be used - thats enough to make it possible to switch to another roomlayout
        // page - so they are like buttons with an additional state and a call to another page as slot
        private void AddLinkToRoom(ref OsIndependentGroupBox Page, UniversalPosWrapper.RoomLayoutRoomClass room, UniversalPosWrapper.RoomLayoutLinkClass link, String buttonTemplateName)
        {
            // Links become buttons that switch to another room page. The label falls back to the
            // Target text. The target is looked up among the rooms, and an unknown target leaves
            // targetid at 0, the state of the page that holds the room list, so such a link acts
            // like the home command.
            String displayString;
            String backcolor = link.Geometry.BackColor.ToSaveString();
            String textcolor = link.Geometry.TextColor.ToSaveString();
            if (link.Display != "") displayString = link.Display; else displayString = link.Target;
            String buttonName = string.Format("RoomLayout_Button_{0}", ++RoomLayoutButtonCounter);
            String fontfamily = link.Geometry.FontFamily;
            float fontSize = (float)link.Geometry.FontSize;
            float left = link.Geometry.Left;
            float top = link.Geometry.Top;
            float width = link.Geometry.Width;
            float height = link.Geometry.Height;
            UniversalPosWrapper.RoomLayoutRoomClass TargetRoom = GetEngine().GetPosSystem().DataDicts.GetRoom(link.Target);
            int targetid = 0;
            if (TargetRoom != null) targetid = TargetRoom.Id;
            // this is a page change only
            String slot = Slots.PossibleSlots.onactivatestate.ToString() + string.Format("@{0}Page.{1}", "roomlayout", targetid);
            AddButtonToPage(ref Page, buttonTemplateName, buttonName, left, top, width, height, backcolor, textcolor, displayString, ButtonTemplate.PossibleAlignement.center, fontfamily, fontSize, slot);
        }
        // this is a simple display, doesn't need specific Slot - but it can be visually overwritten
        private void AddObjectToRoom(ref OsIndependentGroupBox Page, UniversalPosWrapper.RoomLayoutRoomClass room, UniversalPosWrapper.RoomLayoutObjectClass obj, String buttonTemplateName)
        {
            // Objects are shown as buttons with their Display text and their own colors and font,
            // and they get an empty slot string.
            String displayString;
            String backcolor = obj.Geometry.BackColor.ToSaveString();
            String textcolor = obj.Geometry.TextColor.ToSaveString();
            displayString = obj.Display;
            String buttonName = string.Format("RoomLayout_Button_{0}", ++RoomLayoutButtonCounter);
            String fontfamily = obj.Geometry.FontFamily;
            float fontSize = (float)obj.Geometry.FontSize;
            float left = obj.Geometry.Left;
            float top = obj.Geometry.Top;
            float width = obj.Geometry.Width;
            float height = obj.Geometry.Height;
            String slot = "";
            AddButtonToPage(ref Page, buttonTemplateName, buttonName, left, top, width, height, backcolor, textcolor, displayString, ButtonTemplate.PossibleAlignement.center, fontfamily, fontSize, slot);
        }
        // a command is from the datalayer and reacts to a default commandlist - currently:
        // home - back to list of rooms
        // cancel - log off, go to login
        // number - go to standard number selection ui
        // list - go to standard table selection ui
        public string MapRoomLayoutCommandToSlot(UniversalPosWrapper.RoomLayoutCommandClass command)
        {
            // Unknown command types pass through unchanged, so a command whose Type is already a
            // full slot string is used as is. number and list each produce two onactivatestate
            // entries separated by a newline: first SelectTableScreenView.Normal, then
            // SelectTableScreenStyle.Button or ListView. home activates roomlayoutPage.0, the room
            // list page built in the roomlayout case.
            String result = command.Type;

            switch (command.Type)
            {
                case "number":  // display number selection screen
                    result = Slots.PossibleSlots.onactivatestate + "@SelectTableScreenView.Normal\n" +
                             Slots.PossibleSlots.onactivatestate + "@SelectTableScreenStyle.Button";
                    break;
                case "list":  // display list selection screen
                    result = Slots.PossibleSlots.onactivatestate + "@SelectTableScreenView.Normal\n" +
                             Slots.PossibleSlots.onactivatestate + "@SelectTableScreenStyle.ListView";
                    break;
                case "home": // go to front view = room overview
                    result = Slots.PossibleSlots.onactivatestate + "@roomlayoutPage.0";
                    break;
                case "cancel": // logoff = back to login stuff
                    result = Slots.PossibleSlots.onwaiterlogoff.ToString(); // no parameters in onlogoff!
                    break;
            }
            return result;
        }
        private void AddCommandToRoom(ref OsIndependentGroupBox Page, UniversalPosWrapper.RoomLayoutRoomClass room, UniversalPosWrapper.RoomLayoutCommandClass command, String buttonTemplateName)
        {
            // Commands are built like objects; the only difference is that their slot comes from
            // MapRoomLayoutCommandToSlot.
            String displayString;
            String backcolor = command.Geometry.BackColor.ToSaveString();
            String textcolor = command.Geometry.TextColor.ToSaveString();
            displayString = command.Display;
            String buttonName = string.Format("RoomLayout_Button_{0}", ++RoomLayoutButtonCounter);
            String fontfamily = command.Geometry.FontFamily;
            float fontSize = (float)command.Geometry.FontSize;
            float left = command.Geometry.Left;
            float top = command.Geometry.Top;
            float width = command.Geometry.Width;
            float height = command.Geometry.Height;
            String slot = MapRoomLayoutCommandToSlot(command);
            AddButtonToPage(ref Page, buttonTemplateName, buttonName, left, top, width, height, backcolor, textcolor, displayString, ButtonTemplate.PossibleAlignement.center, fontfamily, fontSize, slot);
        }

        /// <summary>
        /// Adds a room's elements in a fixed order: tables, links, objects, then commands. This
        /// order also fixes the order of the generated button numbers, and all these buttons start
        /// from the same default button template.
        /// </summary>
        private void AddRoomObjects(ref OsIndependentGroupBox Page, UniversalPosWrapper.RoomLayoutRoomClass room, String buttonTemplateName)
        {
            foreach (UniversalPosWrapper.RoomLayoutTableClass table in room.TableList)
            {
                AddTableToRoom(ref Page, room, table, buttonTemplateName);
            }
            foreach (UniversalPosWrapper.RoomLayoutLinkClass link in room.LinkList)
            {
                AddLinkToRoom(ref Page, room, link, buttonTemplateName);
            }
            foreach (UniversalPosWrapper.RoomLayoutObjectClass obj in room.ObjectList)
            {
                AddObjectToRoom(ref Page, room, obj, buttonTemplateName);
            }
            foreach (UniversalPosWrapper.RoomLayoutCommandClass command in room.CommandList)
            {
                AddCommandToRoom(ref Page, room, command, buttonTemplateName);
            }
        }


// fills the first page of roomlayout 
private void FillRoomLayoutFirstPage(ref OsIndependentGroupBox Page, List<UniversalPosWrapper.RoomLayoutRoomClass> roomList, string DefaultButtonMainTemplateName, string DefaultTitleMainTemplateName, string DefaultListTemplateDefaultString)
{

// Page 0 is a list with one item per room; each item shows the room's display string and fires
// onactivatestate@roomlayoutPage.<id>, which matches the category and state of the page created
// for that room.
List<ListViewItemClass> items = new List<ListViewItemClass>();
foreach(UniversalPosWrapper.RoomLayoutRoomClass thisroom in roomList)
{
                ListViewItemClass ListItem = new ListViewItemClass(
                  new ContextMenuItem(
                    thisroom.Id,
                      thisroom.GetDisplayString(),
                        Slots.PossibleSlots.onactivatestate + string.Format("@{0}Page.{1}", "roomlayout", thisroom.Id),
                        "RoomLayout",
                        "",
                        false)
                  );


                    items.Add(ListItem);
}

             // Placed at 0,0 with size 12 by 12, the same numbers page 0 gets as its grid width
             // and height.
             CreateNewList(Page.GetLayout(), "Roomlayout_RoomList", "", "", 0, 0, 12, 12, DefaultListTemplateDefaultString, items);

}



        /// <summary>
        /// Dispatches one theme element by its lower-cased name and recurses into containers;
        /// Parent is the layout that new widgets go into. Names without a case here, text and
        /// comment nodes among them, are skipped. visible loads its children when at least one of
        /// its attributes equals the current template parameter of that name, and invisible loads
        /// them unless one does. With parameters {mode=edit}, &lt;visible mode="edit"&gt; is built
        /// and &lt;invisible mode="edit"&gt; is skipped; outside any template the parameters are
        /// empty, so visible content is skipped and invisible content is built.
        /// </summary>
        protected void LoadTheme(Object Parent, XmlDocument Doc, XmlNode ItemNode)
        {
            switch (ItemNode.Name.ToLower())
            {
                case "button":
                    CreateNewButton(Parent, Doc, ItemNode);
                    // Only the button case sets ThemeLoadedCorrectly, so a theme whose GUI holds
                    // no button element never sets it here.
                    OsIndependentMainEngine.GlobEngine.ThemeLoadedCorrectly = true;
                    break;
                case "groupbox":
                    OsIndependentGroupBox GroupBox = CreateNewGroupBox(Parent, Doc, ItemNode);
                    foreach (XmlNode child in ItemNode.ChildNodes)
                    {
                        // The children of a group box go into the group box's own layout, not into
                        // Parent.
                        LoadTheme(GroupBox.GetLayout(), Doc, child);
                    }
                    break;
                case "listview":
                    CreateNewList(Parent, Doc, ItemNode);
                    break;
                case "drawarea":
                    CreateNewDrawArea(Parent, Doc, ItemNode);
                    break;
                case "webview":
                    CreateNewWebView(Parent, Doc, ItemNode);
                    break;
                case "template":
                    // Template expansion comes back into this method with the same Parent, through
                    // CreateNewTemplate.
                    CreateNewTemplate(Parent, ItemNode);
                    break;
                case "visible":
                    {
                        bool matches = false;
                        foreach (XmlAttribute Attrib in ItemNode.Attributes)
                        {
                            if (CurrentTemplateParams.ContainsKey(Attrib.Name))
                            {
                                if (CurrentTemplateParams[Attrib.Name] == Attrib.Value)
                                {
                                    matches = true;
                                }
                            }
                        }
                        if (matches)
                        {
                            foreach (XmlNode child in ItemNode.ChildNodes)
                            {
                                LoadTheme(Parent, Doc, child);
                            }
                        }
                    }
                    break;
                case "invisible":
                    {
                        bool matches = true;
                        foreach (XmlAttribute Attrib in ItemNode.Attributes)
                        {
                            if (CurrentTemplateParams.ContainsKey(Attrib.Name))
                            {
                                if (CurrentTemplateParams[Attrib.Name] == Attrib.Value)
                                {
                                    matches = false;
                                }
                            }
                        }
                        if (matches)
                        {
                            foreach (XmlNode child in ItemNode.ChildNodes)
                            {
                                LoadTheme(Parent, Doc, child);
                            }
                        }
                    }
                    break;
                // Builds one group box holding page 0 with the room list plus one page per room.
                // All pages share the category roomlayoutPage with the room id as state (0 for the
                // list), which is what the link, list-item and home slots name.
                case "roomlayout":
                    // these are the templates for button, title and list - currently not all used
                    String DefaultButtonMainTemplateName = XmlHelper.GetStringAttribute(ItemNode, "buttontemplatename", "DefaultRoomLayoutButtonTemplate");
                    String DefaultTitleMainTemplateName = XmlHelper.GetStringAttribute(ItemNode, "titletemplatename", "DefaultRoomLayoutTitleTemplate");
                        String DefaultListTemplateDefaultString = XmlHelper.GetStringAttribute(ItemNode, "listviewtemplatename", "DefaultRoomLayoutListViewTemplate");

                    // roomlayout_maingroup is a:
                    // layout for contained groupboxes
                    OsIndependentGroupBox layout = CreateNewGroupBox(Parent, "roomlayout_maingroup", "roomlayout", "1", 0, 0, 1, 1, 1, 1, "default");
                    // this is the default page: with list of all rooms
                    OsIndependentGroupBox mainPageRoomLayoutPage = CreateNewGroupBox(layout.GetLayout(), string.Format("{0}Page_{1}", "roomlayout", 0), "roomlayoutPage", "0", 0.0f, 0.0f, 1, 1, 12, 12, "default");
                    FillRoomLayoutFirstPage(ref mainPageRoomLayoutPage, GetEngine().GetPosSystem().DataLists.RoomLayoutRoomList, DefaultButtonMainTemplateName, DefaultTitleMainTemplateName, DefaultListTemplateDefaultString);
                    
                    // this is roomlayoutPage with the designated geometry - so it can be a full top screen or a full lower screen or  50/50 or whatever (different window size possible of course)
                    foreach (UniversalPosWrapper.RoomLayoutRoomClass thisroom in GetEngine().GetPosSystem().DataLists.RoomLayoutRoomList)
                    {
                        // Each room page takes the room's own width and height as its grid, so the
                        // geometries of tables, links, objects and commands are in the room's
                        // units. A room 20 wide and 15 high with Left 0 and Top 0 gets position
                        // 0,0, size 1 by 1 and a 20 by 15 grid; the position is Left/Width and
                        // Top/Height of the room itself.
                        OsIndependentGroupBox actualRoomLayoutPage = CreateNewGroupBox(layout.GetLayout(), string.Format("{0}Page_{1}", "roomlayout", thisroom.Id),
                        "roomlayoutPage", thisroom.Id.ToString(),
                        (float)thisroom.Geometry.Left / (float)thisroom.Geometry.Width, (float)thisroom.Geometry.Top / (float)thisroom.Geometry.Height, 1, 1,
                        (float)thisroom.Geometry.Width, (float)thisroom.Geometry.Height, "default");
                        // now insert the objects based on the room's objects
                        AddRoomObjects(ref actualRoomLayoutPage, thisroom, DefaultButtonMainTemplateName);  // these are the commands from the "room" objects
                    }



                    break;
                case "menucardarea":
                    {
                        // The four stroke slots come from the element and are mapped to every
                        // menu-card button; a missing attribute gives an empty string.
                        // buttontemplatename names the base template that each button's own
                        // template is initialized from.
                        String leftslot = XmlHelper.GetStringAttribute(ItemNode, "slotleft", "");
                        String rightslot = XmlHelper.GetStringAttribute(ItemNode, "slotright", "");
                        String upslot = XmlHelper.GetStringAttribute(ItemNode, "slotup", "");
                        String downslot = XmlHelper.GetStringAttribute(ItemNode, "slotdown", "");
                        String buttontemplatename = XmlHelper.GetStringAttribute(ItemNode, "buttontemplatename", "DefaultMenuCardtemplate");
                        ButtonTemplate buttontemplate = OsIndependentMainEngine.GlobEngine.ButtonTemplateCache.FindOrCreate(buttontemplatename);
                        // One group box per menu card, with category menucardnumber and the card
                        // id as state, and a 160 by 160 grid for the button geometries.
                        foreach (UniversalPosWrapper.MenuCardClass menucard in GetEngine().GetPosSystem().DataLists.MenuCardList)
                        {
                            // this is the group box for all menucards
                            OsIndependentGroupBox box = CreateNewGroupBox(Parent, "menucardarea_menucard_" + TCoreLib.TConvertClass.IntToString(menucard.Id), "menucardnumber", TCoreLib.TConvertClass.IntToString(menucard.Id), 0.0f, 0.0f, 1, 1, 160, 160, "default");

                            foreach (UniversalPosWrapper.MenuCardButtonClass button in menucard.Buttons)
                            {
                                GetEngine().GroupBoxTemplateCache.GetItem("default");
                                // first add the Colors to the color list - so the api takes those colors which are most probably different to the standard colors on the button
                                string templatename = "templ_menucardarea_menucard_" + TCoreLib.TConvertClass.IntToString(menucard.Id) + "_" + TCoreLib.TConvertClass.IntToString(button.Id);
                                // The names derive from the card id and the button id, so each
                                // button gets its own template and its own two color entries,
                                // registered through AddColor before the template refers to them
                                // by name.
                                string backcolorname = templatename + "_backcolor";
                                string textcolorname = templatename + "_textcolor";
                                AddColor(backcolorname, button.View.BackColor);
                                AddColor(textcolorname, button.View.TextColor);

                                ButtonTemplate actualButtonTemplate = OsIndependentMainEngine.GlobEngine.ButtonTemplateCache.FindOrCreate(templatename);

                                // Initialized from the area's base template; alignment, colors,
                                // font and name are then overwritten for this button.
                                actualButtonTemplate.Init(
                                    actualButtonTemplate.Name,
                                    buttontemplate.FontSize,
                                    buttontemplate.FontName,
                                    buttontemplate.BorderColorName,
                                    buttontemplate.BorderWidth,
                                    buttontemplate.CornerRadius,
                                    buttontemplate.BackColorName,
                                    buttontemplate.TextColorName,
                                    buttontemplate.Alignement,
                                    buttontemplate.BitmapName,
                                    buttontemplate.BitmapPressedName,
                                    buttontemplate.Gradient,
                                    buttontemplate.ToUpper,
                                    buttontemplate.Round);
                                // Any alignment other than Left, Right or Centered is treated as
                                // centered.
                                switch (button.View.TextAlign)
                                {
                                    case UniversalPosWrapper.MenuCardButtonViewClass.PossibleTextAlignement.Left:
                                        actualButtonTemplate.Alignement = ButtonTemplate.PossibleAlignement.left;
                                        break;
                                    case UniversalPosWrapper.MenuCardButtonViewClass.PossibleTextAlignement.Right:
                                        actualButtonTemplate.Alignement = ButtonTemplate.PossibleAlignement.right;
                                        break;
                                    case UniversalPosWrapper.MenuCardButtonViewClass.PossibleTextAlignement.Centered:
                                        actualButtonTemplate.Alignement = ButtonTemplate.PossibleAlignement.center;
                                        break;
                                    default:
                                        actualButtonTemplate.Alignement = ButtonTemplate.PossibleAlignement.center;
                                        break;
                                }

                                actualButtonTemplate.BackColorName = backcolorname;
                                actualButtonTemplate.FontName = button.View.FontFamily;
                                // The button's font size is multiplied by three, e.g. 10 becomes
                                // 30.
                                actualButtonTemplate.FontSize = (float)button.View.FontSize * 3;
                                actualButtonTemplate.Name = templatename;
                                actualButtonTemplate.TextColorName = textcolorname;

                                // create new Button for this properties
                                string actualbuttonname = "menucardarea_menucard_" + TCoreLib.TConvertClass.IntToString(menucard.Id) + "_" + TCoreLib.TConvertClass.IntToString(button.Id);
                                CreateNewButton(box.GetLayout(), actualbuttonname, "", "",
                                        (float)button.View.Left, (float)button.View.Top, (float)button.View.Width, (float)button.View.Height,
                                        button.View.Caption, templatename);

                                // Five slot mappings per button: a normal click runs
                                // internalonmenucardbutton@<FunctionCode>.<DataString>, and the
                                // four strokes run the area's slot attributes, which may be empty
                                // strings.
                                ButtonSlotMappingDefintion Map1 =
                                        new ButtonSlotMappingDefintion(actualbuttonname,
                                                "internalonmenucardbutton@" + button.FunctionCode + "." + button.DataString,
                                                OsIndependentButton.PossibleClickType.NormalClick);

                                ButtonSlotMappingDefintion Map2 =
                                        new ButtonSlotMappingDefintion(actualbuttonname, downslot, OsIndependentButton.PossibleClickType.StrokeDown);

                                ButtonSlotMappingDefintion Map3 =
                                        new ButtonSlotMappingDefintion(actualbuttonname, upslot, OsIndependentButton.PossibleClickType.StrokeUp);

                                ButtonSlotMappingDefintion Map4 =
                                        new ButtonSlotMappingDefintion(actualbuttonname, leftslot, OsIndependentButton.PossibleClickType.StrokeLeft);

                                ButtonSlotMappingDefintion Map5 =
                                        new ButtonSlotMappingDefintion(actualbuttonname, rightslot, OsIndependentButton.PossibleClickType.StrokeRight);

                                OsIndependentMainEngine.GlobEngine.SearchSlot.InsertButtonSlotCache(Map1);
                                OsIndependentMainEngine.GlobEngine.SearchSlot.InsertButtonSlotCache(Map2);
                                OsIndependentMainEngine.GlobEngine.SearchSlot.InsertButtonSlotCache(Map3);
                                OsIndependentMainEngine.GlobEngine.SearchSlot.InsertButtonSlotCache(Map4);
                                OsIndependentMainEngine.GlobEngine.SearchSlot.InsertButtonSlotCache(Map5);

                            }

                        }

                        // After all cards are built, the first card in the list becomes the
                        // current one: its id is set and pushed as the menu card number, then
                        // onmenucard is executed. With no cards, no card is selected.
                        if (GetEngine().GetPosSystem().DataLists.MenuCardList.Count > 0)
                        {
                            int actualkartenr = GetEngine().GetPosSystem().DataLists.MenuCardList[0].Id;
                            OsIndependentMainEngine.GlobEngine.GuiVariables.SetMenuCardNumber(actualkartenr);
                            OsIndependentMainEngine.GlobEngine.GuiVariables.PushMenuCardNumber(actualkartenr);
                            OsIndependentMainEngine.GlobEngine.SlotEngine.ExecuteFunction(Slots.PossibleSlots.onmenucard.ToString());
                        }
                        break;
                    }
            }

        }

        /// <summary>
        /// Protected, so only derived theme classes create instances; no state is set up here, and
        /// the template parameter dictionary is created on first access.
        /// </summary>
        protected OsIndependBaseTheme()
        {
        }
    }
}
