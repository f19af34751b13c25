/*
 * Abstract base for GUI items that hold a name, position, size, template name and a pair of state
 * strings, filled either from constructor arguments or from attributes of an XML node. Both Init
 * and Load store these values, pass the category/current state pair to the engine's
 * CategoryStateCache, and then call ConnectStateHandler. ConnectStateHandler registers
 * CategoryStateChangedHandler with GuiVariables and runs it once with the category's present
 * value. The handler shows the item when the category value equals CurrentState and hides it
 * otherwise. It runs the AutoStartSlot or AutoEndSlot text through the slot engine on a
 * hidden-to-shown or shown-to-hidden transition. Two static helpers resolve colour text and derive
 * a pressed-state colour.
 */
using System;
using System.Timers;
using System.Xml;
using UniversalPosWrapper;
using TCoreLib;
using Newtonsoft.Json;


namespace OsIndependentGuiLib
{
    public abstract class OsIndependentUIItem: I_OsIndependentUIItem
    {
        /// <summary>
        /// Attribute names read by Load; TemplateNameString is public, so code outside this class
        /// can read the same attribute name.
        /// </summary>
        private static string XPosString = "xpos";
        private static string YPosString = "ypos";
        private static string WidthString = "width";
        private static string HeightString = "height";
        private static string NameString = "name";
        public static string TemplateNameString = "templatename";
        private static string CategoryStateString = "categorystate";
        private static string CurrentStateString = "currentstate";
        private static string AutoStartSlotString = "autostartslot";
        private static string AutoEndSlotString = "autoendslot";

        /// <summary>
        /// These defaults serve both as field initialisers and as fallbacks when Load finds no
        /// attribute. They are protected static and not readonly, so a change from any subclass
        /// affects every item.
        /// </summary>
        protected static float XPosDefaultValue = 0;
        protected static float YPosDefaultValue = 0;
        protected static float WidthDefaultValue = 0;
        protected static float HeightDefaultValue = 0;
        protected static string NameDefaultValue = "";
        protected static string AutoStartSlotDefaultValue = "";
        protected static string AutoEndSlotDefaultValue = "";
        protected static string TemplateNameDefaultValue = "";
        protected static string CurrentStateDefaultValue = "";
        protected static string CategoryStateDefaultValue = "";

        /// <summary>
        /// CategoryStateChangedHandler reads this to detect transitions, so a subclass getter must
        /// report the real shown state or the start and end slots fire at the wrong times.
        /// </summary>
        public abstract bool Visible { get; set; }

        /// <summary>
        /// Init reaches ConnectStateHandler and so the abstract Visible, before the subclass
        /// constructor body has run; a subclass's Visible must work with only its field
        /// initialisers applied.
        /// </summary>
        public OsIndependentUIItem(string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, string templatename)
        {
            Init(name, categorystate, currentstate, xpos, ypos, width, height, templatename);        
        }
        

        /// <summary>
        /// Init is virtual, so a subclass override runs here before that subclass's own constructor
        /// body.
        /// </summary>
        public OsIndependentUIItem()
        {
            Init();
        }

        /// <summary>
        /// Load is virtual and leads to the Visible setter through ConnectStateHandler, both before
        /// the subclass constructor body runs.
        /// </summary>
        public OsIndependentUIItem(XmlDocument Doc, XmlNode Node)
        {
            Load(Doc,Node);        
        }

        /// <summary>
        /// The category value at which this item is shown; CategoryStateChangedHandler compares
        /// incoming values against it.
        /// </summary>
        private string m_CurrentState = CurrentStateDefaultValue;
        public string CurrentState
        {
            get { return m_CurrentState; }
            set { m_CurrentState = value; }
        }

        /// <summary>
        /// Key of the GUI state variable this item follows; when empty, ConnectStateHandler
        /// registers nothing and state changes never touch Visible.
        /// </summary>
        private string m_CategoryState = CategoryStateDefaultValue;
        public string CategoryState
        {
            get { return m_CategoryState; }
            set { m_CategoryState = value; }
        }

        private string m_Name = NameDefaultValue;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Slot text run on a hidden-to-shown transition. Load turns each | into a newline, giving
        /// the same newline-joined form as the multi-command strings SlotMapper builds.
        /// </summary>
        private string m_AutoStartSlot = AutoStartSlotDefaultValue;
        public string AutoStartSlot
        {
            get { return m_AutoStartSlot; }
            set { m_AutoStartSlot = value; }
        }

        private string m_AutoEndSlot = AutoEndSlotDefaultValue;
        public string AutoEndSlot
        {
            get { return m_AutoEndSlot; }
            set { m_AutoEndSlot = value; }
        }

        private float m_XPos = XPosDefaultValue;
        public float XPos
        {
            get { return m_XPos; }
            set { m_XPos = value; }
        }

        private float m_YPos = YPosDefaultValue;
        public float YPos
        {
            get { return m_YPos; }
            set { m_YPos = value; }
        }

        private float m_Width = WidthDefaultValue;
        public float Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        private float m_Height = HeightDefaultValue;
        public float Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        private string m_TemplateName = TemplateNameDefaultValue;
        public string TemplateName
        {
            get { return m_TemplateName; }
            set { m_TemplateName = value; }
        }


        /// <summary>
        /// Resolves colour text in a fixed order. A three-part comma list such as "10,20,30"
        /// becomes TColor(10,20,30) via StringToByte. Otherwise a name defined in the POS system's
        /// DataDicts is used, following its Reference when one is set. After that TColor's own
        /// named colours are tried, and finally DataDicts.GetColor is asked again. A null name
        /// throws at Split.
        /// </summary>
        public static TColor GetColorByName(string name)
        {
            TColor TargetColour;

            var checker = name.Split(',');
            // Exactly three parts selects the RGB path; "1,2" or "1,2,3,4" fall through to name
            // lookup.
            if (checker.Length == 3) {
                TargetColour = new TColor(TConvertClass.StringToByte(checker[0]),
                                          TConvertClass.StringToByte(checker[1]),
                                          TConvertClass.StringToByte(checker[2])
                                         );
                return TargetColour;
            }

            var dd = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts;
            
            if (dd.HasColor(name))
            {
                ColorDefintionClass col = dd.GetColorDefinition(name);
                // The referenced name goes straight to GetColor; whatever Reference that entry
                // itself carries is not checked here. A Reference naming a colour DataDicts lacks
                // yields red (255,0,0).
                if (col.Reference.Length > 0)
                {
                    if (dd.HasColor(col.Reference))
                    {
                        return dd.GetColor(col.Reference);                      
                    }
                    return new TColor(255, 0, 0);
                }

                TargetColour = dd.GetColor(name);
            }
            else
            {
                if (TColor.GetColorByName(name, out TargetColour)==false)
                {
                    // Reached only when neither DataDicts nor TColor reports the name; the result
                    // is whatever DataDicts.GetColor returns for it.
                    TargetColour = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetColor(name);
                }
            }

            return TargetColour;
        }

        /// <summary>
        /// CategoryState and CurrentState must be read before the cache call and
        /// ConnectStateHandler, because the first visibility check compares against CurrentState.
        /// </summary>
        public virtual void Load(XmlDocument Doc, XmlNode Node)
        {
            Name = TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);
            CategoryState = TXmlNode.GetAttribute(Doc, Node, CategoryStateString, CategoryStateDefaultValue);
            XPos = TXmlNode.GetFloatAttribute(Doc, Node, XPosString, XPosDefaultValue);
            YPos = TXmlNode.GetFloatAttribute(Doc, Node, YPosString, YPosDefaultValue);
            Width = TXmlNode.GetFloatAttribute(Doc, Node, WidthString, WidthDefaultValue);
            Height = TXmlNode.GetFloatAttribute(Doc, Node, HeightString, HeightDefaultValue);

            CurrentState = TXmlNode.GetAttribute(Doc, Node, CurrentStateString, CurrentStateDefaultValue);
            OsIndependentMainEngine.GlobEngine.CategoryStateCache.AddToCacheDictIfNotExists(CategoryState, CurrentState);

            AutoStartSlot = TXmlNode.GetAttribute(Doc, Node, AutoStartSlotString, AutoStartSlotDefaultValue).Replace("|","\n");
            AutoEndSlot = TXmlNode.GetAttribute(Doc, Node, AutoEndSlotString, AutoEndSlotDefaultValue).Replace("|", "\n");

            // Runs before TemplateName is read, so anything reached from the first visibility call
            // still sees the TemplateName held before Load.
            ConnectStateHandler();

            TemplateName = TXmlNode.GetAttribute(Doc, Node, TemplateNameString, TemplateNameDefaultValue);
        }

        /// <summary>
        /// An empty value changes nothing. Example: CurrentState "Normal", hidden item, value
        /// "Normal": AutoStartSlot runs if non-empty, then Visible becomes true. A later "LogFiles"
        /// while shown runs AutoEndSlot, then Visible false. The slot runs before Visible changes,
        /// and a repeated value runs no slot because Visible already matches.
        /// </summary>
        public void CategoryStateChangedHandler(string GuiCurrentState)
        {
            if (GuiCurrentState != "")
            {
                if (GuiCurrentState == CurrentState)
                {
                    if ((!Visible)&&(AutoStartSlot != AutoStartSlotDefaultValue))
                    {
                        OsIndependentMainEngine.GlobEngine.SlotEngine.ExecuteFunction(AutoStartSlot);
                    }
                    Visible = true;
                }
                else
                {
                    if ((Visible) && (AutoEndSlot != AutoEndSlotDefaultValue))
                    {
                        OsIndependentMainEngine.GlobEngine.SlotEngine.ExecuteFunction(AutoEndSlot);
                    }
                    Visible = false;
                }
            }           
        }

        /// <summary>
        /// The handler is registered first so the item follows later changes; the direct call then
        /// aligns visibility with the category's value at connection time.
        /// </summary>
        private void ConnectStateHandler()
        {
            if (CategoryState != "")
            {
                OsIndependentMainEngine.GlobEngine.GuiVariables.RegisterStateHandler(CategoryState, CategoryStateChangedHandler);
                CategoryStateChangedHandler(OsIndependentMainEngine.GlobEngine.GuiVariables.GetCurrentStateValue(CategoryState));
            }
        }

        /// <summary>
        /// Reached from the parameterless constructor; passes every default to the full Init,
        /// including the cache call and handler connection.
        /// </summary>
        protected virtual void Init()
        {
            Init(NameDefaultValue, CategoryStateDefaultValue, CurrentStateDefaultValue, XPosDefaultValue, YPosDefaultValue, WidthDefaultValue, HeightDefaultValue, TemplateNameDefaultValue);
        }

        protected void Init(string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, string templatename)
        {
            Name = name;
            CategoryState = categorystate;
            XPos = xpos;
            YPos = ypos;
            Width = width;
            Height = height;
            TemplateName = templatename;

            CurrentState = currentstate;
            OsIndependentMainEngine.GlobEngine.CategoryStateCache.AddToCacheDictIfNotExists(categorystate, currentstate);

            ConnectStateHandler();
        }
        
        /// <summary>
        /// Moves the brightness 60 away from the middle. Below 128 it rises (40 becomes 100); at
        /// 128 or above it falls (200 becomes 140). The byte therefore cannot wrap: the highest
        /// result is 127+60=187 and the lowest is 128-60=68.
        /// </summary>
        public static void CalcPressedColor(TColor SourceColor, out TColor PressedColor)
        {
            byte Helligkeit = SourceColor.GetHelligkeit();
            if(Helligkeit <128)
            {
                Helligkeit += 60;
            }
            else
            {
                Helligkeit -= 60;
            }
                
            PressedColor = TColor.SetHelligkeit(SourceColor, Helligkeit);
        }
    }
}
