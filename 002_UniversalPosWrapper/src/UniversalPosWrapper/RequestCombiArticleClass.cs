/*
 * Holds a combination article group read from XML: quantity limits, a text, the article name, two
 * flags and a list of RequestCombiEntryClass entries. FillFromNode reads the attributes, then
 * parses the node's inner XML again as a document of its own. Every article element in that
 * document becomes an entry, numbered by its position. Each entry is an ArticleClass with three
 * additions: a quantity read from XML, a positional Id that GetArticle searches, and an
 * entered-price string that starts as NotSet. The group has no real key, and both key methods
 * return a fixed text.
 */
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;
using System.Collections.Generic;



namespace UniversalPosWrapper
{
	public class RequestCombiArticleClass : StammdatumBaseClass
	{

		private int m_MinQuantity;
        private int m_MaxQuantity;
        private string m_Text = "";

        

        private string m_ArticleName = "";

        private bool m_FreePrice;
        private bool m_EachOnlyOnce;
        private List<RequestCombiEntryClass> m_ArticleList;

        /// <summary>
        /// The only constructor; reading the node is left to the base class, and m_ArticleList
        /// stays null until ArticleList is first read.
        /// </summary>
        public RequestCombiArticleClass(System.Xml.XmlNode Node) : base(Node)
        {
        }


        public int MinQuantity
        {
          get { return m_MinQuantity; }
          set { m_MinQuantity = value; }
        }

        public int MaxQuantity
        {
          get { return m_MaxQuantity; }
          set { m_MaxQuantity = value; }
        }

        public string Text
        {
          get { return m_Text; }
          set { m_Text = value; }
        }


        public string ArticleName
        {
          get { return m_ArticleName; }
          set { m_ArticleName = value; }
        }

        public bool FreePrice
        {
          get { return m_FreePrice; }
          set { m_FreePrice = value; }
        }

        public bool EachOnlyOnce
        {
          get { return m_EachOnlyOnce; }
          set { m_EachOnlyOnce = value; }
        }

        /// <summary>
        /// A linear search by the positional Id that returns the first match, or null when no entry
        /// has that Id; for example, searching for 5 in a list of three entries gives null.
        /// </summary>
        public RequestCombiEntryClass GetArticle(int SearchId)
        {
              foreach (RequestCombiEntryClass Article in ArticleList)
              {
                if (Article.Id == SearchId) 
                { 
                    return Article;
                }
              }
              return null;
        }
        


        /// <summary>
        /// Created on first read, so callers never get null, and FillFromNode can add to it with no
        /// setup step first.
        /// </summary>
        public  List<RequestCombiEntryClass> ArticleList
        {
            get
            {
                if (m_ArticleList == null)
                {
                    m_ArticleList = new List<RequestCombiEntryClass>();
                }
                return m_ArticleList;
            }
        }

        /// <summary>
        /// Missing attributes give 0, an empty text or false.
        /// </summary>
        public override void FillFromNode(System.Xml.XmlNode Node)
        {
            MinQuantity = XmlHelper.GetIntAttribute(Node, "minquantity", 0);
            MaxQuantity = XmlHelper.GetIntAttribute(Node, "maxquantity", 0);
            ArticleName = XmlHelper.GetStringAttribute(Node, "articlename", "");
            EachOnlyOnce = XmlHelper.GetBooleanAttribute(Node, "eachonlyonce", false);
            FreePrice = XmlHelper.GetBooleanAttribute(Node, "freeprice", false);
            Text = XmlHelper.GetStringAttribute(Node, "text", "");

            
            XmlDocument Doc = new XmlDocument();
            // LoadXml needs the inner XML to be one well-formed document with a single root
            // element, so a node with no children, or with several top-level children, makes it
            // throw XmlException.
            Doc.LoadXml(Node.InnerXml);
            int i = 0;
            // Ids follow the order in which SearchNodeListByTagName returns the nodes: the first
            // article gets 0, the next 1, and so on; these are the ids that GetArticle looks up.
            foreach (XmlNode ChildNode in XmlHelper.SearchNodeListByTagName(Doc,"article")) 
            {
                RequestCombiEntryClass ArticleInformation = new RequestCombiEntryClass(ChildNode);
                ArticleInformation.Id = i++;
                ArticleList.Add(ArticleInformation);
            }
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "";
            StringConstansts.ParentNoteTag = "";
            StringConstansts.ChildNoteTag = "articles";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        /// <summary>
        /// This type has no record key; the fixed text also serves as the sort key below.
        /// </summary>
        public override string GetKeyValue()
        {
            return "RecordTypeHasNoKey";
        }

        public override string GetKeyValueBySortCriteria()
        {
            return GetKeyValue();
        }


 
	}








	/// <summary>
	/// An ArticleClass entry inside a combination group, with its own quantity, positional id and
	/// entered price.
	/// </summary>
	public class RequestCombiEntryClass : ArticleClass
	{

		private int m_Quantity;
		private int m_Id;
        /// <summary>
        /// Marks an entered price that has not been set yet; EnteredPriceString starts with this
        /// value.
        /// </summary>
        public const string NotSet = "notset";

        /// <summary>
        /// The base constructor gets the node first, and the quantity is read from the same node
        /// afterwards, 0 when absent. m_EnteredPriceString already holds NotSet here because field
        /// initializers run before the base constructor.
        /// </summary>
        public RequestCombiEntryClass(System.Xml.XmlNode Node) : base(Node)
        {
			m_Quantity = XmlHelper.GetIntAttribute(Node, "quantity",0);
        }


        public int Quantity
        {
          get{ return m_Quantity; }
          set { m_Quantity = value; }
        }

        /// <summary>
        /// Not read from XML; RequestCombiArticleClass.FillFromNode assigns the entry's position.
        /// </summary>
        public int Id
        {
          get { return m_Id; }
          set { m_Id = value; }
        }


        public string EnteredPriceString
        {
          get { return m_EnteredPriceString; }
          set { m_EnteredPriceString = value; }
        }

        private string m_EnteredPriceString = NotSet;

        public override string GetDisplayString()
        {
            return base.GetDisplayString();
        }
    }


}
