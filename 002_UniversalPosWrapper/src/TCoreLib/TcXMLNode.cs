/*
 * Static helpers over System.Xml: find nodes by tag name or XPath, build an envelope document, and
 * read and write typed attributes. Typed getters turn the default into a string, read the
 * attribute, and parse the result back through TConvertClass, so a missing attribute yields the
 * default. Setters add the attribute or overwrite its value.
 */
using System;
using System.Xml;

namespace TCoreLib
{
  public class TXmlNode
  {
    
    /// <summary>
    /// Returns the first match in document order, or null.
    /// </summary>
    public static XmlNode SearchSingleNodeByName(XmlDocument doc, string searchname)
      {
		  XmlNode Result=null;
		  XmlNodeList Nodelist;
		  Nodelist = doc.GetElementsByTagName (searchname);
		  if (Nodelist != null && Nodelist.Count > 0) 
        {
			  Result = Nodelist [0];
        }
      return Result;
      }
    
    /// <summary>
    /// Doc holds only the declaration; the caller must append docNode, the "Envelope" element that
    /// contains rootNode, to make it the document element.
    /// </summary>
    public static XmlDocument CreateXmlDocument(string rootnamespace, string rootname, string url, out XmlNode rootNode, out XmlNode docNode)
      {
      XmlDocument Doc =new XmlDocument();
      // Adding XML declaration 
		  XmlNode Node = Doc.CreateXmlDeclaration("1.0", "UTF-8","");
		  Doc.AppendChild(Node);
		  docNode = Doc.CreateElement(rootnamespace, "Envelope", url); 

		  rootNode = Doc.CreateElement(rootnamespace, rootname, url); 
		  docNode.AppendChild (rootNode);
    return Doc;
    }
    

    public static XmlNode CreateNodeWithInnerText(XmlDocument doc, string nodeName, string innerText)
      {
      XmlElement xmlName = doc.CreateElement(nodeName);
		  xmlName.InnerText = innerText;
      return (xmlName);
      }

    public static void AppendChildWithInnerText(XmlDocument doc, ref XmlNode node, string nodeName, string innerText)
      {
		  XmlNode xmlName = CreateNodeWithInnerText(doc, nodeName,innerText);
		  node.AppendChild(xmlName);
      }

    public static bool GetBoolAttribute(XmlDocument Doc, XmlNode Node, string AttribName)
      {
      return GetBoolAttribute(Doc, Node, AttribName, false);
      }

    /// <summary>
    /// The default goes through the same string form as a real value, so both are parsed the same
    /// way.
    /// </summary>
    public static bool GetBoolAttribute(XmlDocument Doc, XmlNode Node, string AttribName, bool DefaultValue)
      {
      string resstr=TConvertClass.BoolToString(DefaultValue);
      resstr=GetAttribute(Doc, Node, AttribName,resstr);
      return TConvertClass.StringToBool(resstr);
      }


    public static int GetIntAttribute(XmlDocument Doc, XmlNode Node, string AttribName)
      {
      return GetIntAttribute(Doc, Node, AttribName, 0);
      }

    public static DateTime GetDateTimeAttribute(XmlDocument Doc, XmlNode Node, string AttribName, DateTime DefaultValue)
      {
      string resstr=TConvertClass.DateTimeToString(DefaultValue);
      resstr=GetAttribute(Doc, Node, AttribName,resstr);
      return TConvertClass.StringToDateTime(resstr);
      }


    public static int GetIntAttribute(XmlDocument Doc, XmlNode Node, string AttribName, int DefaultValue)
      {
      string resstr=TConvertClass.IntToString(DefaultValue);
      resstr=GetAttribute(Doc, Node, AttribName,resstr);
      return TConvertClass.StringToInt(resstr);
      }

    public static string GetAttribute(XmlDocument Doc, XmlNode Node, string AttribName)
      {
      return GetAttribute(Doc, Node, AttribName,"");
      }


    public static float GetFloatAttribute(XmlDocument Doc, XmlNode Node, string AttribName, float DefaultValue)
      {
      string resstr=TConvertClass.FloatToString(DefaultValue);
      resstr=GetAttribute(Doc, Node, AttribName,resstr);
      return TConvertClass.StringToFloat(resstr);
      }

    /// <summary>
    /// Takes the first char of the value; an empty value keeps the default.
    /// </summary>
    public static char GetCharAttribute(XmlDocument Doc, XmlNode Node, string AttribName, char DefaultValue)
      {	    
      char resstr = DefaultValue;
      string defstr = DefaultValue.ToString();
      string resstringstr = GetAttribute(Doc, Node, AttribName, defstr);
      if (resstringstr.Length >= 1)
	      resstr = resstringstr[0];
      return resstr;
      }


    /// <summary>
    /// An empty value is returned as it is; only a missing attribute, or a node with no attribute
    /// collection, gives the default.
    /// </summary>
    public static string GetAttribute(XmlDocument Doc, XmlNode Node, string AttribName, string DefaultValue)
      {
      string Result = DefaultValue;

      if (Node.Attributes != null && Node.Attributes[AttribName] != null)
        Result = Node.Attributes[AttribName].Value;

      return Result;
      }

    /// <summary>
    /// Only the empty string is skipped; any other value, null included, is passed to SetAttribute.
    /// </summary>
    public static void SetNotEmptyAttribute(XmlDocument Doc, XmlNode Node, string Attribname, string Value)
      {
      if (Value != "")
        SetAttribute(Doc, Node, Attribname, Value);
      }

    public static void SetIntAttribute(XmlDocument Doc, XmlNode Node, string Attribname, int Value)
      {
      SetAttribute(Doc, Node, Attribname, TConvertClass.IntToString(Value));
      }

    /// <summary>
    /// Nodes with no attribute collection, such as text nodes, are left unchanged.
    /// </summary>
    public static void SetAttribute(XmlDocument Doc, XmlNode Node, string Attribname, string Value)
      {
      if (Node.Attributes != null)
        {
        if (Node.Attributes[Attribname] == null)
          {
          XmlAttribute xat = Doc.CreateAttribute(Attribname);
          xat.Value = Value;
          Node.Attributes.Append(xat);
          }
        else
          Node.Attributes[Attribname].Value = Value;

        }
      }

    public static void SetFloatAttribute(XmlDocument Doc, XmlNode Node, string Attribname, float Value)
      {
      SetAttribute(Doc, Node, Attribname, TConvertClass.FloatToString(Value));
      }
    public static void SetBoolAttribute(XmlDocument Doc, XmlNode Node, string Attribname, bool Value)
      {
      // Lowercased to match XML's "true"/"false" spelling.
      SetAttribute(Doc, Node, Attribname, TConvertClass.BoolToString(Value).ToLower());
      }


  }


  /// <summary>
  /// xml node list helper class
  /// </summary>
  public class TXmlNodeList
  {
    
 
  public static XmlNodeList SearchNodesByName(XmlDocument doc, string searchname)
    {
    XmlNodeList Result = doc.GetElementsByTagName(searchname);
    return Result;
    }

  public static XmlNode GetSingleNode(XmlDocument Doc, string Path)
    {
    return Doc.SelectSingleNode(Path);
    }


  public static XmlNodeList GetNodeList(XmlDocument Doc, string Path)
    {
    XmlNodeList Result;
    Result = Doc.SelectNodes(Path);
    return (Result);
    }



  public static XmlNodeList SearchNodesWithAttribut(XmlDocument doc, string Attribute)
    {
    string nodename = "//*[@" + Attribute + "]";
    return doc.SelectNodes(nodename);
    }

  }


}
