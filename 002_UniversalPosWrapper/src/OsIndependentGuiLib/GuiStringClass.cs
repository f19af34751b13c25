/*
 * Splits a text with {name} placeholders into literal and variable parts and registers each
 * variable with the engine's GuiVariables. It rebuilds the whole text whenever a variable changes.
 * RegisterString builds the parts and returns the first evaluation; each change then calls
 * DoEvalueString, which passes the rebuilt text to ValueStringChanged. For example, "Total: {sum}
 * EUR" gives the literal "Total: ", the variable "sum" and the literal " EUR".
 */
using System.Collections.Generic;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class GuiStringClass
    {
        public delegate void ValueStringChangedEventHandler(string NewValue);

        /// <summary>
        /// Parts in text order; EvalueString joins them and RegisterString clears them first.
        /// </summary>
        private List<GuiStringElementClass> GuiElementList = new List<GuiStringElementClass>();
        /// <summary>
        /// AddGuiString assigns, not adds, the handler, so one instance serves one handler, set
        /// only when the text has a non-empty placeholder.
        /// </summary>
        public event ValueStringChangedEventHandler ValueStringChanged;

        public void UnRegisterString(string OrgString, ValueStringChangedEventHandler Handler)
        {
        }

        /// <summary>
        /// The argument is ignored; the full text is rebuilt from all parts.
        /// </summary>
        public void DoEvalueString(string dummy)
        {
            ValueStringChanged?.Invoke(EvalueString());
        }

        public string EvalueString()
        {
            string Result = "";

            foreach (GuiStringElementClass El in GuiElementList)
            {
                Result = Result + El.EvalueString();
            }
            return Result;
        }

        public static bool FindKlammerPaar(string SearchString, out int AufPosition, out int ZuPosition)
        {
            return FindKlammerPaar(SearchString, out AufPosition, out ZuPosition, "{", "}");
        }

        /// <summary>
        /// Takes the first start delimiter and the first end delimiter after it. For "}a{b" both
        /// exist, but the end search from index 3 gives -1, so it returns false. The out values are
        /// 0 only when a delimiter is missing altogether.
        /// </summary>
        public static bool FindKlammerPaar(string SearchString, out int AufPosition, out int ZuPosition, string StartDelimiter, string EndDelimiter)
        {
            bool Result;

            if (SearchString.Contains(StartDelimiter) && SearchString.Contains(EndDelimiter))
            {
                Result = true;
                AufPosition = SearchString.IndexOf(StartDelimiter);
                ZuPosition = SearchString.IndexOf(EndDelimiter, AufPosition + StartDelimiter.Length);

                if (AufPosition > ZuPosition)
                {
                    Result = false;
                }

            }
            else
            {
                Result = false;
                AufPosition = 0;
                ZuPosition = 0;
            }
            return Result;
        }

        private void AddNormalString(string str)
        {
            GuiStringElementClass El;

            El = new GuiStringElementClass();
            El.SourceDataType = GuiStringElementClass.PossibleSourceDataType.RawZeichenkette;
            El.GuiString = str;
            GuiElementList.Add(El);


        }

        /// <summary>
        /// The element's GuiString, filled by Init, is the name registered for change callbacks.
        /// </summary>
        private void AddGuiString(string str, ValueStringChangedEventHandler Handler)
        {
            GuiStringElementClass El;

            El = new GuiStringElementClass();
            El.Init(str);

            OsIndependentMainEngine.GlobEngine.GuiVariables.RegisterValue(El.GuiString, DoEvalueString);
            ValueStringChanged = Handler;
            GuiElementList.Add(El);


        }
        /// <summary>
        /// For "A{x}B{}C" the parts are "A", variable "x", "B" and "C"; the empty "{}" is dropped.
        /// A nested "{a{b}}" yields the variable "a{b" followed by the literal "}", and an
        /// unmatched "{" stays as literal text.
        /// </summary>
        public string RegisterString(string OrgString, ValueStringChangedEventHandler Handler)
        {
            int AufPostion;
            int ZuPosition;
            string VorString;
            string StATusString;

            string RunString = OrgString;
            GuiElementList.Clear();

            while (FindKlammerPaar(RunString, out AufPostion, out ZuPosition))
            {
                VorString = RunString.Substring(0, AufPostion);
                StATusString = RunString.Substring(AufPostion + 1, ZuPosition - AufPostion - 1);
                if (VorString.Length > 0)
                {
                    AddNormalString(VorString);
                }
                if (StATusString.Length > 0)
                {
                    AddGuiString(StATusString, Handler);
                }
                RunString = RunString.Substring(ZuPosition + 1);
            }

            if (RunString.Length > 0)
            {
                AddNormalString(RunString);
            }
            return EvalueString();
        }

    }
}
