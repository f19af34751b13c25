/*
 * Describes a configurable program function: a command from a fixed list, the menu it belongs to,
 * display text, free-form command parameters and a waiter id. FillFromNode maps the command and
 * menu attribute strings onto the PossibleCommands and PossibleMenu enums, passing undefined as
 * the fallback for each. In list views it shows DisplayText with fixed program-function colours,
 * and it always keys and sorts by the Id string.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosWrapper;
using UniversalPosReloaded;


namespace UniversalPosWrapper
{
    public class ProgramFunctionClass:StammdatumBaseClass,IListViewItem
    {
	    /// <summary>
	    /// FillFromNode turns the command attribute into one of these members through
	    /// TConvertClass.ToEnum and passes undefined as the fallback value.
	    /// </summary>
	    public enum PossibleCommands
	    {
		    undefined,cancelorderround,canceltable,changetable,discounttable,
		    changetablepricelevel,discountorder, changeorderpricelevel,addtofavorites,
		    removefromfavorites,voidposition,voidcount,archivescreen,orderfax,setordermemo,settablename,
            opensidemenu,showarticledescription,showgopvoucherinfo,scangopvoucherinfo,
            showstockcounter
	    };

	    /// <summary>
	    /// The value read from the menu attribute; undefined is the fallback that FillFromNode
	    /// passes to ToEnum.
	    /// </summary>
	    public enum PossibleMenu
	    {
		    undefined,order,table,article
	    }

        public int Id ;
        public int WaiterId;
        public string DisplayText;
        public PossibleCommands Command;
        public PossibleMenu Menu;
        public string CommandParameters;

        public ProgramFunctionClass()
        {

        }

        /// <summary>
        /// Passes the node to the base constructor; no field is set here.
        /// </summary>
        public ProgramFunctionClass(XmlNode Node)
            :base(Node)
        {

        }

        public ProgramFunctionClass(int id, int waiterid, string displaytext, PossibleCommands command, string commandparameters, PossibleMenu menu)
        {

             Id = id;
            WaiterId = waiterid;
            DisplayText = displaytext;
            Command = command;
            CommandParameters = commandparameters;
            Menu = menu;
        }



        /// <summary>
        /// Sets only the tag names; GetListCommand is not assigned here.
        /// </summary>
        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "programfunctions";
            StringConstansts.ChildNoteTag = "programfunction";
            StringConstansts.ChildAlternateNoteTag = "";
        }


        /// <summary>
        /// Missing numeric attributes give 0 and missing strings give an empty string. Note the
        /// attribute names: display fills DisplayText, and commandparameter, singular, fills
        /// CommandParameters.
        /// </summary>
        public override void FillFromNode(System.Xml.XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id",0);
            WaiterId = XmlHelper.GetIntAttribute(Node, "waiterid",0);
            DisplayText = XmlHelper.GetStringAttribute(Node, "display", "");
            string Temp = XmlHelper.GetStringAttribute(Node, "command", "");
            
            // An absent command attribute reaches ToEnum as an empty string, with undefined given
            // as the fallback.
            Command = TConvertClass.ToEnum<PossibleCommands>(Temp, PossibleCommands.undefined);

            CommandParameters = XmlHelper.GetStringAttribute(Node, "commandparameter", "");

            Menu = TConvertClass.ToEnum(XmlHelper.GetStringAttribute(Node, "menu", ""), PossibleMenu.undefined);


        }



        /// <summary>
        /// Produces one line with the id, the text, the command and menu names, the parameters and
        /// the waiter id.
        /// </summary>
        public override string ToString()
        {

            return "Id: " + Convert.ToString(Id) + " DisplayText:" + DisplayText + " CommandText:" + Command.ToString() + "CommandParameter:"+CommandParameters+" WaiterID:"+ Convert.ToString(WaiterId) +" Menu:"+Menu.ToString();

        }

        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            return DisplayText;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.ProgramFunction;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new ProgramFunctionClass(SourceNode);
        }

        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// Ignores any sort setting and always uses the id string, the same as GetKeyValue.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            return TConvertClass.IntToString(Id);
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.programfunctionback;
        }
        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.programfunctiontext;
        }


        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }
    }

}
