/*
 * Evaluates a condition written as one dot-separated string: an operator, two parameters and two
 * macro names, which are kept for the caller to choose between. CheckResult resolves each
 * parameter through EvalueParam into a string. That string is a reformatted integer literal, a GUI
 * variable value, or a "1"/"0" flag computed from the live state of the global POS engine (current
 * table contents, data dictionaries, current waiter, terminal configuration). The two strings are
 * then compared. Because the flags are read at evaluation time, the same instance can give
 * different results on successive calls.
 */
using System;


using TCoreLib;
using UniversalPosWrapper;
using OsIndependentGuiLib;

namespace OsIndependentGuiLib
{
    public class OnIfParamaterClass
    {
        /// <summary>
        /// The operator is parsed from the first field. undefined is the enum default, so an
        /// instance built without a valid operator makes CheckResult return false.
        /// </summary>
        public enum PossibleOperator
        {
            undefined,
            bigger,
            smaller,
            equal,
            notequal
        }

        public string Param1 { get; set; } = "";
        public string Param2 { get; set; } = "";
        public string MacroNameTrue { get; set; } = "";
        public string MacroNameFalse { get; set; } = "";

        public OnIfParamaterClass()
        { }

        /// <summary>
        /// Needs at least five dot-separated fields. For example, "&gt;.::total.#100.MacroA.MacroB"
        /// sets bigger, Param1 "::total", Param2 "#100" and the two macro names. With fewer fields
        /// everything keeps its empty or undefined default, and extra fields are ignored. A
        /// parameter that contains a dot, such as a decimal, shifts all later fields.
        /// </summary>
        public OnIfParamaterClass(string ParamString)
        {
            string[] temp = ParamString.Split('.');

            if (temp.Length >= 5)
            {
                Operator = OperatorFromString(temp[0]);
                Param1 = temp[1];
                Param2 = temp[2];
                MacroNameTrue = temp[3];
                MacroNameFalse = temp[4];
            }
        }

        /// <summary>
        /// bigger and smaller convert both resolved strings with StringToDouble and compare them
        /// numerically; equal and notequal compare the strings exactly and case-sensitively. For
        /// example, "=.onismaster().#1.A.B" compares the flag "1" or "0" with "1".
        /// </summary>
        public bool CheckResult()
        {
            bool result = false;

            // Ersetze dynamische Inhalte
            string ValueP1 = EvalueParam(Param1);
            string ValueP2 = EvalueParam(Param2);

            switch (Operator)
            {
                case PossibleOperator.bigger:
                case PossibleOperator.smaller:
                    {
                        double p1 = TConvertClass.StringToDouble(ValueP1);
                        double p2 = TConvertClass.StringToDouble(ValueP2);
                        if (Operator == PossibleOperator.bigger)
                        {
                            result = p1 > p2;
                        }
                        else
                        {
                            result = p1 < p2;
                        }
                        break;
                    }
                case PossibleOperator.equal:
                    result = (ValueP1 == ValueP2);
                    break;
                case PossibleOperator.notequal:
                    result = (ValueP1 != ValueP2);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Takes the PLU between "onarticleexists(" and ")", converts it to int, and returns "1" if
        /// any entry on the current table has that Plu. Without the delimiters the result stays
        /// "0".
        /// </summary>
        private string CheckOnArticleExists(string Input)
        {
            string result = "0";

            bool found;
            string plu;
            string rest, resx;

            TCoreLib.TConvertClass.BetweenDelimiters(Input, "onarticleexists(",")", out found, out rest, out plu, out resx);

            if (found)
            {
                bool FoundInTable = false;
                // Artikel da, und auf Tisch?

                int pluInt = TCoreLib.TConvertClass.StringToInt(plu);
                foreach (TableEntryClass tableEntry in OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.GetEntryList())
                {
                    if (tableEntry.Plu == pluInt)
                    {
                        FoundInTable = true;
                    }
                }

                if (FoundInTable)
                {
                    result = "1";
                }
                else
                {
                    result = "0";
                }
            }

            return (result);
        }

        /// <summary>
        /// Returns "0" if any create entry carries a WaiterId that is neither 0 nor the current
        /// waiter's id. A table with no such entries, including an empty one, counts as own. With
        /// current waiter 7, create entries of waiters 0 and 7 give "1", while one of waiter 3
        /// gives "0".
        /// </summary>
        private string CheckOnIsTableMyOwn()
        {
            string IsTableMyOwn = "1";

            int waiterid = OsIndependentMainEngine.GlobEngine.GetPosSystem().ActualWaiter.Id;
            foreach (TableEntryClass tableEntry in OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.GetEntryList())
            {
                if (tableEntry.EntryTyp == TableEntryClass.PossibleTableEntryType.create)
                {
                    if ((tableEntry.WaiterId != 0) && (tableEntry.WaiterId != waiterid))
                    {
                        IsTableMyOwn = "0";
                    }
                }
            }

            return IsTableMyOwn;
        }

        /// <summary>
        /// Returns "1" only when two things hold: DataDicts knows the family number between the
        /// delimiters, and at least one table entry's article, looked up by Plu, has that
        /// Ref_Family. Entries whose article is not found are skipped.
        /// </summary>
        private string CheckOnFamilyExists(string Input)
        {
            string result = "0";

            bool found;
            string family;
            string rest, resx;

            TCoreLib.TConvertClass.BetweenDelimiters(Input, "onfamilyexists(", ")", out found, out rest, out family, out resx);

            if (found)
            {
                bool FoundInTable = false;
                // Artikel da, und auf Tisch?

                int FamilyInt = TCoreLib.TConvertClass.StringToInt(family);
                if (OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetFamily(FamilyInt) != null)
                {
                    foreach (TableEntryClass tableEntry in OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.GetEntryList())
                    {
                        ArticleClass article = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetArticle(tableEntry.Plu);
                        if (article != null)
                        {
                            if (article.Ref_Family == FamilyInt)
                            {
                                FoundInTable = true;
                            }
                        }
                    }
                }

                if (FoundInTable)
                {
                    result = "1";
                }
                else
                {
                    result = "0";
                }
            }

            return result;
        }

        /// <summary>
        /// This check and the web shop check return their flag as "1"/"0" text, so CheckResult can
        /// compare it with a "#1" or "#0" parameter.
        /// </summary>
        private string CheckOnIsMaster()
        {
            string result;

            if (OsIndependentMainEngine.GlobEngine.GetPosSystem().ActualWaiter.IsMaster())
            {
                result = "1";
            }
            else
            {
                result = "0";
            }

            return (result);
        }

        private string CheckOnIsWebShopActive()
        {
            string result;

            if (OsIndependentMainEngine.GlobEngine.GetPosSystem().TerminalConfiguration.WebShopActive())
			{
                result = "1";
            }
            else
            {
                result = "0";
            }

            return (result);
        }

        /// <summary>
        /// Entries of type create, undefined and voided are ignored, and any other entry makes the
        /// table non-empty. A table holding only those three types therefore still yields "1".
        /// </summary>
        private string CheckOnIsTableEmpty()
        {
            string result;
            bool IsEmpty = true;

            foreach (TableEntryClass tableEntry in OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.GetEntryList())
            {
                if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.create)
                {
                    if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.undefined)
                    {
                        if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.voided)
                        {
                            IsEmpty = false;
                        }
                    }
                }
            }

            if (IsEmpty)
            {
                result = "1";
            }
            else
            {
                result = "0";
            }

            return (result);
        }

        /// <summary>
        /// Among the same counted entries, returns "1" only if every one has SplitAnzahl equal to
        /// Anzahl. For example, Anzahl 3 with SplitAnzahl 3 keeps "1", while SplitAnzahl 2 gives
        /// "0".
        /// </summary>
        private string CheckOnIsSplitSourceTableEmpty()
        {
            string result;

            bool IsEmpty = true;

            foreach (TableEntryClass tableEntry in OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.GetEntryList())
            {
                if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.create)
                {
                    if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.undefined)
                    {
                        if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.voided)
                        {
                            if (tableEntry.SplitAnzahl != tableEntry.Anzahl)
                            {
                                IsEmpty = false;
                            }
                        }
                    }
                }
            }

            if (IsEmpty)
            {
                result = "1";
            }
            else
            {
                result = "0";
            }

            return (result);
        }

        /// <summary>
        /// Among the counted entries, any SplitAnzahl above zero yields "0". A table whose counted
        /// entries all have SplitAnzahl 0, or that has none, yields "1".
        /// </summary>
        private string CheckOnIsSplitDestTableEmpty()
        {
            string result;

            bool IsEmpty = true;

            foreach (TableEntryClass tableEntry in OsIndependentMainEngine.GlobEngine.GetPosSystem().TischInhalt.GetEntryList())
            {
                if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.create)
                {
                    if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.undefined)
                    {
                        if (tableEntry.EntryTyp != TableEntryClass.PossibleTableEntryType.voided)
                        {
                            if (tableEntry.SplitAnzahl > 0)
                            {
                                IsEmpty = false;
                            }
                        }
                    }
                }
            }

            if (IsEmpty)
            {
                result = "1";
            }
            else
            {
                result = "0";
            }

            return result;
        }

        /// <summary>
        /// Resolves one parameter by its prefix. "#" gives the integer after it, passed through
        /// StringToInt and IntToString; "::name" gives the value of that GUI variable; each on...(
        /// prefix gives the matching "1"/"0" check. The prefixes are distinct, so at most one
        /// branch sets the result. Anything else, including ":$" placeholders and plain text,
        /// resolves to an empty string, so two unrecognised parameters compare as equal. Text after
        /// the opening parenthesis is ignored except by the article and family checks.
        /// </summary>
        private string EvalueParam(string Input)
        {
            string result = "";

            if (Input.StartsWith("#"))
            {
                result = TCoreLib.TConvertClass.IntToString(TCoreLib.TConvertClass.StringToInt(Input.Substring(1)));
            }
            else
            {
                if (Input.StartsWith(":$"))
                {
                    // siehe GetGuiContainer // Platzhalter, kann noch nicht aufgeloest werden
                }
                else
                {
                    if (Input.StartsWith("::"))
                    {
                        string name = Input.Substring(2);
                        result = OsIndependentMainEngine.GlobEngine.GuiVariables.GetValue(name);
                    }
                    else
                    {
                        if (Input.StartsWith("onarticleexists("))
                        {
                            result = CheckOnArticleExists(Input);
                        }
                    }
                }
            }

            if (Input.StartsWith("onfamilyexists("))
            {
                result = CheckOnFamilyExists(Input);
            }

            if (Input.StartsWith("onistablemyown("))
            {
                result = CheckOnIsTableMyOwn();
            }

            if (Input.StartsWith("onismaster("))
            {
                result = CheckOnIsMaster();
            }

            if (Input.StartsWith("oniswebshopactive("))
            {
                result = CheckOnIsWebShopActive();
            }

            if (Input.StartsWith("onistableempty("))
            {
                result = CheckOnIsTableEmpty();
            }

            if (Input.StartsWith("onissplitsourcetableempty("))
            {
                result = CheckOnIsSplitSourceTableEmpty();
            }

            if (Input.StartsWith("onissplitdesttableempty("))
            {
                result = CheckOnIsSplitDestTableEmpty();
            }

            return result;
        }

        public PossibleOperator Operator { get; set; }

        /// <summary>
        /// Matches single symbols exactly: "=" gives equal, "!" notequal, "&gt;" bigger and "&lt;"
        /// smaller. Anything else, including "==" or a symbol with surrounding spaces, gives
        /// undefined.
        /// </summary>
        public PossibleOperator OperatorFromString(string str)
        {
            PossibleOperator result;

            switch (str)
            {
                case "=":
                    result = PossibleOperator.equal;
                    break;
                case "!":
                    result = PossibleOperator.notequal;
                    break;
                case ">":
                    result = PossibleOperator.bigger;
                    break;
                case "<":
                    result = PossibleOperator.smaller;
                    break;
                default:
                    result = PossibleOperator.undefined;
                    break;
            }

            return result;
        }
    }
}
