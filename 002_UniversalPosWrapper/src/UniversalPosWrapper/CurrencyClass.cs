/*
 * Describes a currency by Id, short name and decimal position, and turns integer amounts in the
 * smallest unit into formatted strings. The static FormatEuroPrice and FormatPrice overloads all
 * lead to the instance FormatPrice(long, bool); the euro variants use the static EuroCurrency.
 * Entries come from "currency" elements in "currencies" or from the three-argument constructor,
 * and as list items they show their short name.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class CurrencyClass : StammdatumBaseClass, IListViewItem
    {
        /// <summary>
        /// Static fields are initialized in textual order, so this is set before ActualSorting. It
        /// is built with the three-argument constructor: Id 0, "Eur" and two decimals.
        /// </summary>
        public static CurrencyClass EuroCurrency = new CurrencyClass(0, "Eur", 2);

		public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		public int Id;

		public string ShortName;

		public int DecimalPosition;

		public static string FormatEuroPrice(long value)
		{
			return FormatEuroPrice(value, false);
		}

		public static string FormatEuroPrice(long value, bool WithCurrencySymbol)
		{
			return EuroCurrency.FormatPrice(value, WithCurrencySymbol);
		}

		public static string FormatPrice(CurrencyClass curr, long value)
		{
			return FormatPrice(curr, value, false);
		}

		public static string FormatPrice(CurrencyClass curr, long value, bool WithCurrencySymbol)
		{
			return curr.FormatPrice(value, WithCurrencySymbol);
		}

		public string FormatPrice(long value)
		{
			return this.FormatPrice(value, false);
		}

		/// <summary>
		/// Scales the value by 10 to the power of minus DecimalPosition and prints exactly that
		/// many decimals, using invariant culture so the separator is always a dot. For example,
		/// position 2 and value 1234 give factor 0.01 and format "0.00", so the result is "12.34",
		/// or "12.34 Eur" with the symbol. A negative position multiplies instead: -2 and value 5
		/// give "500", while position 0 gives the plain integer.
		/// </summary>
		public string FormatPrice(long value, bool WithCurrencySymbol)
		{
			decimal factor = 1m;
			string text = "";
			string format = "0";
			if (DecimalPosition >= 0)
			{
				int digits = DecimalPosition;
				if (digits > 0)
				{
					format = "0.";
				}
				// The post-decrement runs the loop exactly DecimalPosition times, dividing by 10
				// and appending one zero on each pass.
				while (digits-- > 0)
				{
					factor /= 10m;
					format += "0";
				}
			}
			else
			{
				format = "0";
				for (int digits = -DecimalPosition; digits > 0; digits--)
				{
					factor *= 10m;
				}
			}
			// Decimal arithmetic keeps the division by powers of ten exact, so the format only
			// pads and never has to round.
			text = ((decimal)value * factor).ToString(format, System.Globalization.CultureInfo.InvariantCulture);
			if (WithCurrencySymbol)
			{
				text = text + " " + ShortName;
			}
			return text;
		}

		public int GetId()
		{
			return Id;
		}

		public string GetDisplayString()
		{
			return ShortName;
		}

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new CurrencyClass(SourceNode);
		}

		public CurrencyClass()
		{
		}

		public CurrencyClass(XmlNode Node)
			: base(Node)
		{
		}

		public CurrencyClass(int id, string shortname, int decimalpositions)
		{
			Id = id;
			ShortName = shortname;
			DecimalPosition = decimalpositions;
		}

		public override void FillFromNode(XmlNode Node)
		{
			Id = XmlHelper.GetIntAttribute(Node, "id", 0);
			ShortName = XmlHelper.GetStringAttribute(Node, "shortname", "");
			DecimalPosition = XmlHelper.GetIntAttribute(Node, "decimalposition", 0);
			// ShortName is read a second time, from "drawbacktext", with the value just read from
			// "shortname" passed as the third argument.
			ShortName = XmlHelper.GetStringAttribute(Node, "drawbacktext", ShortName);
		}

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "getcurrencylist";
			StringConstansts.ParentNoteTag = "currencies";
			StringConstansts.ChildNoteTag = "currency";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public override string ToString()
		{
			return "Id :" + Convert.ToString(Id) + " ShortName:" + ShortName + " DecimalPosition:" + Convert.ToString(DecimalPosition);
		}

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(Id);
		}

		public override string GetKeyValueBySortCriteria()
		{
			switch (ActualSorting)
			{
				case StammdatumBaseClass.PossibleDataSorting.Id:
					return TConvertClass.IntToString(Id);
				case StammdatumBaseClass.PossibleDataSorting.Name:
					return ShortName;
				default:
					return TConvertClass.IntToString(Id);
			}
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.currencyback;
		}

		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.currencytext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.Currency;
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
