/*
 * Models a menu card layout: id, name and its list of buttons, parsed from a menucard node whose
 * first child contains one node per button. Row and column counts are derived from the buttons'
 * view positions: each distinct Top value counts as one row and each distinct Left value as one
 * column. Both counts are computed on first read and then cached in fields that use -2 as the
 * not-yet-computed marker. ToString lists the card header followed by one line per button.
 */
using System;
using System.Xml;
using System.Collections.Generic;




namespace UniversalPosWrapper
{
    public class MenuCardClass : UniversalPosReloaded.StammdatumBaseClass
    {

        /************************ MenuCardClass - Data **********************/

        public int Id;
        public string Name;
        /// <summary>
        /// Field initializers run before base(node), so this list exists when FillFromNode fills it
        /// during node construction.
        /// </summary>
        public List<MenuCardButtonClass> Buttons = new List<MenuCardButtonClass>();

        /// <summary>
        /// -2 marks a count not yet computed; a real count is zero or more, so the marker cannot
        /// clash with one.
        /// </summary>
        private int m_RowCount     = -2;
        private int m_ColumnCount  = -2;


        public MenuCardClass()
            : base()
        {
            Buttons = new List<MenuCardButtonClass>();
        }

        public MenuCardClass(XmlNode node) : base(node)
        {
        }

        public MenuCardClass(int id, string name, List<MenuCardButtonClass> buttons)
        {
            Id = id;
            Name = name;

            if (buttons == null)
            {
                // Counts and ToString iterate Buttons, so they need a non-null list.
                Buttons = null;
            }
            else
            {
                Buttons = buttons;
            }
        }


        /// <summary>
        /// Counts distinct Left coordinates, e.g. buttons at Left 0, 100, 0 and 200 give 3 columns,
        /// and an empty button list gives 0; buttons in one column must share exactly the same
        /// Left.
        /// </summary>
        private int RecalcColumnCount()
        {
            List<int> Column_List;
            int       retVal;

            Column_List = new List<int>();

            foreach (MenuCardButtonClass buttons in Buttons)
            {
                if (!Column_List.Contains(buttons.View.Left))
                {
                    Column_List.Add(buttons.View.Left);
                }
            }


            retVal = Column_List.Count;

            return retVal;
        }

        /// <summary>
        /// Works like the column count but on Top, e.g. Top values 0, 0 and 60 give 2 rows.
        /// </summary>
        private int RecalcRowCount()
        {
            List<int> Row_List;
            int retVal;

            Row_List = new List<int>();

            foreach (MenuCardButtonClass buttons in Buttons)
            {
                if (!Row_List.Contains(buttons.View.Top))
                {
                    Row_List.Add(buttons.View.Top);
                }
            }



            retVal = Row_List.Count;

            return retVal;
        }

        public int RowCount
        {
            get
            {
                // Computed once; later changes to Buttons do not update the cached value.
                if (m_RowCount == -2)
                {
                    m_RowCount = RecalcRowCount();
                }
                return m_RowCount;
            }
            private set { m_RowCount = value; }
        }


        public int ColumnCount
        {
            get
            {
                if (m_ColumnCount == -2)
                {
                    m_ColumnCount = RecalcColumnCount();
                }
                return m_ColumnCount;
            }
            private set { m_ColumnCount = value; }
        }
        public override void FillFromNode(XmlNode Node)
        {
            XmlNode ActButton = null;
            MenuCardButtonClass button = null;


            Id = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");
            // Clearing first makes a repeated fill replace the buttons instead of appending them.
            Buttons.Clear();

            ActButton = Node.FirstChild;
            if (ActButton != null)
            {
                // Iterates the children of the first child, so the button nodes sit one level
                // below the menucard node, inside a container element.
                foreach (XmlNode ActNode in ActButton)
                {
                    button = new MenuCardButtonClass(ActNode);
                    Buttons.Add(button);
                }
            }

        }


        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getmenucardlayouts";
            StringConstansts.ParentNoteTag = "menucards";
            StringConstansts.ChildNoteTag = "menucard";
            StringConstansts.ChildAlternateNoteTag = "";
        }





        public override string ToString()
        {
            string Retval = null;


            Retval = "Id: " + Convert.ToString(Id)
                   + " Name:" + Name;

            foreach (MenuCardButtonClass buttons in Buttons)
            {
                // Each button, including its view, is appended on its own line.
                Retval = Retval + System.Environment.NewLine + buttons.ToString();
            }

            return Retval;
        }

        /************************* MenuCardData - Functions **************************/

  
        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }
        public override string GetKeyValueBySortCriteria()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }



    }


}
