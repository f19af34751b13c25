/*
 * Represents a subvention record read from XML: an id, a name, an article PLU, minimal and maximal
 * amounts, a base price level, a department and a full value stored as an int. FillFromNode reads
 * each value from an attribute, using 0 or an empty string when the attribute is missing.
 * InitStringConstansts gives the list command and tag names. Both key methods return the id text,
 * so sorting is always by id.
 */
using System;
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;

namespace UniversalPosWrapper
{
  public class SubventionClass : StammdatumBaseClass
  {
    //Daten
    public int Id;
    public string Name;
    public int ArticlePlu;
    public int MaximalAmount;
    public int MinimalAmount;
    public int BasePriceLevel;
    public int Department;
    public int Full;

    //Ctor
    public SubventionClass()
    {
    }

    public SubventionClass(XmlNode Node)
      : base(Node)
    {
    }

    /// <summary>
    /// The minimal amount comes before the maximal amount in the parameter list, so callers must
    /// pass them in that order.
    /// </summary>
    public SubventionClass(int id, string name, int articleplu, int minimalamaount, int maximalamaount, int basepricelevel, int department, int full)
    {
      Id = id;
      Name = name;
      ArticlePlu = articleplu;
      MaximalAmount = maximalamaount;
      MinimalAmount = minimalamaount;
      BasePriceLevel = basepricelevel;
      Department = department;
      Full = full;
    }

    public override void FillFromNode(XmlNode Node)
    {
      Id = XmlHelper.GetIntAttribute(Node, "id", 0);
      Name = XmlHelper.GetStringAttribute(Node, "name", "");
      ArticlePlu = XmlHelper.GetIntAttribute(Node, "articleplu", 0);
      MaximalAmount = XmlHelper.GetIntAttribute(Node, "maximalamount", 0);
      MinimalAmount = XmlHelper.GetIntAttribute(Node, "minimalamount", 0);
      BasePriceLevel = XmlHelper.GetIntAttribute(Node, "basepricelevel", 0);
      Department = XmlHelper.GetIntAttribute(Node, "department", 0);
      // Full stays an int, and a missing attribute gives 0.
      Full = XmlHelper.GetIntAttribute(Node, "full", 0);
    }

    public override void InitStringConstansts()
    {
      StringConstansts.GetListCommand = "getsubventionlist";
      // The parent tag also names the cache file when this type is cached through
      // SqlLiteDatabaseClass.
      StringConstansts.ParentNoteTag = "subventions";
      StringConstansts.ChildNoteTag = "subvention";
      StringConstansts.ChildAlternateNoteTag = "";
    }

    public override string ToString()
    {
      // Lists all eight fields on one line, each with its label.
      return "Id:" + Convert.ToString(Id) + " Name:" + Name + " ArticlePlu:" + Convert.ToString(ArticlePlu) + " MinimalAmount:" + Convert.ToString(MinimalAmount) + " MaximalAmount:" + Convert.ToString(MaximalAmount) + " BasePriceLevel:" + Convert.ToString(BasePriceLevel) + " Department:" + Convert.ToString(Department) + " Full:" + Convert.ToString(Full);
    }

    public override string GetKeyValue()
    {
      return TConvertClass.IntToString(Id);
    }

    public override string GetKeyValueBySortCriteria()
    {
      return TConvertClass.IntToString(Id);
    }
  }
}
