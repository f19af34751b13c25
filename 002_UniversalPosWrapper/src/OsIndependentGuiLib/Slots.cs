/*
 * Dispatches text function calls from the GUI to slot handlers. ExecuteFunction splits
 * newline-separated lines into a slot name and an optional parameter after '@', and ExecuteSlot
 * switches on the parsed PossibleSlots value. Handlers change GUI state through the global
 * engine's GuiVariables, store settings in AppSettings and save them at once, or call into the POS
 * system. Screen changes go through ActivateState, and a sub screen keeps the screen it was opened
 * over in ScreenBeforeSubScreen until CloseSubScreen returns there. Server callbacks are answered
 * through AnswerCallback, and ExecuteBuilder turns a touched list item into function text of the
 * same slot@parameter form.
 */
using System;
using TCoreLib;
using UniversalPosWrapper;

namespace OsIndependentGuiLib
{
    public class Slots
    {
        /// <summary>
        /// Member names are the slot names accepted in function text, matched case-sensitively by
        /// ExecuteFunction, and AnswerCallback compares callback names against them, so renaming a
        /// member changes which text and callbacks are recognised.
        /// </summary>
        public enum PossibleSlots
        {
            bluecode, gettipamount, getwaiterpassword, internalclearerror, internaldeletealllogs, internalenterdeviceid,
            internalenterip, internalenterpassword, internalenterport, internalenterposheight, internalenterposwidth,
            internalenterposx, internalenterposy, internalondevicepoweroff, internalondevicepoweron, internalprinterbutton,
            internalsavealllogs, internalscansettings, internalselectprinterdevice, internalsetmasterpassword,
            internalshowbluetoothsettings, internalshowwifisettings, internalstartkasse, internaltogglebridgemode,
            internaltogglechecknetworkconnectivity, internaltoggleusenfc, internalupdateapp, onactivatestate, onappexit,
            onbackspace, ondigithit, onfilllist, onmenucard, onrefreshlist, onreject, onscreenopen, onsetlineedit,
            onshowerror, onsubscreenclose, onsubscreenopen, ontable, ontip, onwaiterlogoff, requestarticle,
            requestbillprinter, requestcurrency, requestdrawbackcurrency, requestselection, requesttare, requestuuid,
            requestwaiter, internaldemoserver1, internalonmenucardbutton
        }

        /// <summary>
        /// Names ExecuteBuilder recognises as builders; any other builder name is treated as a slot
        /// name.
        /// </summary>
        public enum PossibleBuilder { listprinter, listroomlayout, listavailablethemes }

        /// <summary>
        /// State category of whole screens: only changes in this category stamp
        /// LastScreenChangedTimeStamp, and the sub screen bookkeeping saves and restores values of
        /// this category.
        /// </summary>
        private const string ScreenCategory = "Screen";

        // the screens the engine opens for a callback of the server's
        private static readonly string[] AnswerScreens = { "AskNumber", "AskText", "AskListItem", "AskYesNo", "DrawArea" };

        /// <summary>
        /// Set only by onappexit, just before the engine terminates, and never reset in this class.
        /// </summary>
        public bool AppExitIsRunning { get; private set; }

        // the screen a sub screen (ask, error, report ...) returns to when it is closed
        private string ScreenBeforeSubScreen = "";

        /// <summary>
        /// Each access reads the static GlobEngine again, so nothing is cached here; the two
        /// properties below go through it as well.
        /// </summary>
        private OsIndependentMainEngine Engine { get { return OsIndependentMainEngine.GlobEngine; } }
        private GuiStringCollectionClass GuiVariables { get { return Engine.GuiVariables; } }
        private AppSettingsClass AppSettings { get { return Engine.AppSettings; } }

        public void ExecuteFunction(string FunctionText)
        {
            // Several slots can run from one text, in order; for "ondigithit@5\nondigithit@7" the
            // digit 5 is appended before 7.
            foreach (string line in FunctionText.Split('\n'))
            {
                string SlotLine = line.Trim();
                if (SlotLine == "") continue;

                // Only the first '@' splits, so "a@b@c" gives slot "a" and parameter "b@c"; a line
                // without '@' gets an empty parameter.
                int ParameterPos = SlotLine.IndexOf('@');
                string SlotName = ParameterPos < 0 ? SlotLine : SlotLine.Substring(0, ParameterPos);
                string Parameter = ParameterPos < 0 ? "" : SlotLine.Substring(ParameterPos + 1);

                // Enum.IsDefined with a string checks member names exactly, so "OnDigitHit" or a
                // numeric string is logged and skipped while the remaining lines still run.
                if (!Enum.IsDefined(typeof(PossibleSlots), SlotName))
                {
                    TLog.Error("ExecuteFunction: unknown slot " + SlotName);
                    continue;
                }
                ExecuteSlot((PossibleSlots)Enum.Parse(typeof(PossibleSlots), SlotName), Parameter);
            }
        }

        private void ExecuteSlot(PossibleSlots Slot, string Parameter)
        {
            switch (Slot)
            {
                case PossibleSlots.onactivatestate:
                    // The parameter's parts around '.' taken by VorKomma and NachKomma are passed
                    // as category and state.
                    ActivateState(TConvertClass.VorKomma(Parameter, "."), TConvertClass.NachKomma(Parameter, "."));
                    break;
                case PossibleSlots.onscreenopen:
                    // Clearing here means a later onsubscreenopen records this full screen as the
                    // one to return to.
                    ScreenBeforeSubScreen = "";
                    ActivateState(ScreenCategory, Parameter);
                    break;
                case PossibleSlots.onsubscreenopen:
                    // Recorded only when empty, so nested sub screens all return to the first
                    // screen under them, not to each other.
                    if (ScreenBeforeSubScreen == "")
                    {
                        ScreenBeforeSubScreen = GuiVariables.GetCurrentStateValue(ScreenCategory);
                    }
                    ActivateState(ScreenCategory, Parameter);
                    break;
                case PossibleSlots.onsubscreenclose:
                    CloseSubScreen();
                    break;
                case PossibleSlots.onrefreshlist:
                case PossibleSlots.onfilllist:
                    // Parameter can name several lists, as in "WaiterList.OpenTableList";
                    // onrefreshlist reloads each list's data first, onfilllist only redraws from
                    // what is already held.
                    foreach (string ListName in Parameter.Split('.'))
                    {
                        OrderListStateClass.PossibleList List = OrderListStateClass.PossibleListFromString(ListName);
                        if (Slot == PossibleSlots.onrefreshlist)
                        {
                            RefreshListData(List);
                        }
                        GuiVariables.UpdateList(List);
                    }
                    break;
                case PossibleSlots.ondigithit:
                    // With the delete flag set the next digit replaces the line edit: "12" plus
                    // digit 3 becomes "3" instead of "123"; the flag is then cleared.
                    string LineEdit = GuiVariables.GetInternalDeleteOnNextInput() ? "" : GuiVariables.GetValue(GuiStringCollectionClass.LineEditString);
                    GuiVariables.SetInternalDeleteOnNextInput(false);
                    GuiVariables.SetLineEdit(LineEdit + Parameter);
                    break;
                case PossibleSlots.onbackspace:
                    string Text = GuiVariables.GetValue(GuiStringCollectionClass.LineEditString);
                    GuiVariables.SetInternalDeleteOnNextInput(false);
                    // Math.Max keeps an empty line edit from giving a negative length: "123"
                    // becomes "12", "" stays "".
                    GuiVariables.SetLineEdit(Text.Substring(0, Math.Max(Text.Length - 1, 0)));
                    break;
                case PossibleSlots.onsetlineedit:
                    GuiVariables.SetLineEdit(Parameter);
                    break;
                case PossibleSlots.onshowerror:
                    // N.(ND)|text|detail
                    Engine.OsIndependentMainEngine_FunctionError(TConvertClass.StringToInt(TConvertClass.VorKomma(Parameter, ".")), TConvertClass.NachKomma(Parameter, "."));
                    break;
                case PossibleSlots.onreject:
                    // Read before CloseSubScreen, which switches the screen back; AnswerCallback
                    // needs the rejected screen to pick the kind of negative answer.
                    string RejectedScreen = GuiVariables.GetCurrentStateValue(ScreenCategory);
                    CloseSubScreen();
                    AnswerCallback(Engine.ActiveCallbackName, false, "", RejectedScreen);
                    break;
                case PossibleSlots.internalclearerror:
                    GuiVariables.SetErrorTextValue("");
                    CloseSubScreen();
                    break;
                case PossibleSlots.onappexit:
                    // Set before the log shutdown and termination so other code checking the flag
                    // sees the exit already under way.
                    AppExitIsRunning = true;
                    Engine.ExitNLog();
                    Engine.TerminateProgramNow();
                    break;
                case PossibleSlots.internalenterip:
                    // InputValue takes an explicit parameter, else consumes the line edit; each
                    // settings slot below saves immediately.
                    AppSettings.ServerIp = InputValue(Parameter);
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalenterport:
                    AppSettings.ServerPort = TConvertClass.StringToInt(InputValue(Parameter));
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalenterdeviceid:
                    AppSettings.DeviceId = TConvertClass.StringToInt(InputValue(Parameter));
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalenterposx:
                    AppSettings.PosX = TConvertClass.StringToInt(InputValue(Parameter));
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalenterposy:
                    AppSettings.PosY = TConvertClass.StringToInt(InputValue(Parameter));
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalenterposwidth:
                    AppSettings.PosWidth = TConvertClass.StringToInt(InputValue(Parameter));
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalenterposheight:
                    AppSettings.PosHeight = TConvertClass.StringToInt(InputValue(Parameter));
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalsetmasterpassword:
                    AppSettings.MasterPasswort = TConvertClass.StringToInt(InputValue(Parameter));
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalenterpassword:
                    GuiVariables.SetInternalEnteredPassword(InputValue(Parameter));
                    // A wrong password only leaves it stored; a correct one ends the hidden line
                    // edit and switches the settings sub screen state.
                    if (GuiVariables.CheckInternalEnteredPasswordCorrect())
                    {
                        GuiVariables.SetLineEditIsSecret(false);
                        ActivateState("SettingSubScreen", "WithPassword");
                    }
                    break;
                case PossibleSlots.internaltogglebridgemode:
                    AppSettings.BridgeMode = !AppSettings.BridgeMode;
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internaltoggleusenfc:
                    AppSettings.UseNfc = !AppSettings.UseNfc;
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internaltogglechecknetworkconnectivity:
                    AppSettings.CheckNetworkConnectivity = !AppSettings.CheckNetworkConnectivity;
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internaldemoserver1:
                    // id§host§port
                    string[] Server = Parameter.Split('§');
                    // Fewer than three parts are logged and nothing is changed or saved.
                    if (Server.Length < 3)
                    {
                        TLog.Error("ExecuteFunction: internaldemoserver1 needs id§host§port, got " + Parameter);
                        break;
                    }
                    AppSettings.DeviceId = TConvertClass.StringToInt(Server[0]);
                    AppSettings.ServerIp = Server[1];
                    AppSettings.ServerPort = TConvertClass.StringToInt(Server[2]);
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalselectprinterdevice:
                    // An empty parameter keeps the stored printer name but still reapplies it to
                    // GlobPrinter and saves.
                    if (Parameter != "")
                    {
                        AppSettings.PrinterName = Parameter;
                    }
                    Engine.GlobPrinter.DeviceName = AppSettings.PrinterName;
                    AppSettings.SaveSettings();
                    break;
                case PossibleSlots.internalprinterbutton:
                    ActivateState(ScreenCategory, "PrinterScreen");
                    break;
                case PossibleSlots.internalsavealllogs:
                    Engine.GetPosSystem().WriteAllLogs();
                    break;
                case PossibleSlots.internaldeletealllogs:
                    TLog.DeleteAllLogs(TLog.ApplicationName);
                    break;
                case PossibleSlots.internalscansettings:
                    Engine.GlobScanner.CurrentContext = OsIndependentScanner.PossibleScanningContext.ProgrammSettings;
                    Engine.GlobScanner.DoScan("");
                    break;
                case PossibleSlots.internalshowwifisettings:
                    Engine.ShowWifiSettings();
                    break;
                case PossibleSlots.internalshowbluetoothsettings:
                    Engine.ShowBluetoothSettings();
                    break;
                case PossibleSlots.internalupdateapp:
                    Engine.UpdateApp();
                    break;
                case PossibleSlots.internalstartkasse:
                    Engine.ConnectPossystemEvents();
                    Engine.GetPosSystem().ResumeDevice();
                    break;
                case PossibleSlots.internalondevicepoweron:
                    // Device resume and suspend happen only while the program state is not one of
                    // the engine's NonWorkingStates.
                    if (!Engine.NonWorkingStates().Contains(Engine.GetProgramState()))
                    {
                        Engine.GetPosSystem().ResumeDevice();
                    }
                    break;
                case PossibleSlots.internalondevicepoweroff:
                    if (!Engine.NonWorkingStates().Contains(Engine.GetProgramState()))
                    {
                        Engine.GetPosSystem().SuspendDevice();
                    }
                    break;
                case PossibleSlots.ontable:
                    // T.P, or the table number typed in the line edit
                    int Table = 0;
                    int Party = 1;
                    PossystemWrapperClass.CalcTableAndPartyFromLineInputString(InputValue(Parameter), ref Table, ref Party);
                    Engine.GetPosSystem().OpenTable(Table, Party);
                    break;
                case PossibleSlots.onwaiterlogoff:
                    Engine.GetPosSystem().LogoutWaiter();
                    break;
                case PossibleSlots.onmenucard:
                    // A given number becomes current and is pushed; an empty parameter reactivates
                    // the current menu card without pushing.
                    if (Parameter != "")
                    {
                        GuiVariables.SetMenuCardNumber(TConvertClass.StringToInt(Parameter));
                        GuiVariables.PushMenuCardNumber(GuiVariables.GetMenuCardNumber());
                    }
                    ActivateState(GuiStringCollectionClass.MenuCardNumberString, TConvertClass.IntToString(GuiVariables.GetMenuCardNumber()));
                    break;
                case PossibleSlots.internalonmenucardbutton:
                    // FunctionCode.Data of a menu card button (OsIndependBaseTheme)
                    string Data = TConvertClass.NachKomma(Parameter, ".");
                    switch (TConvertClass.VorKomma(Parameter, "."))
                    {
                        case nameof(MenuCardButtonClass.PossibleFunctionCode.OrderArticle):
                            // The line edit is read and reset; a count of 0 falls back to
                            // GuiVariables.GetCount(), so typing "3" first orders 3 of the
                            // article.
                            float Count = TConvertClass.StringToFloat(GuiVariables.GetAndResetLineEdit());
                            Engine.GetPosSystem().OrderArticle((Count == 0) ? GuiVariables.GetCount() : Count, TConvertClass.StringToInt(Data));
                            break;
                        case nameof(MenuCardButtonClass.PossibleFunctionCode.ShowMenuCard):
                            // Reuses onmenucard so the card number is set, pushed and activated
                            // the same way.
                            ExecuteSlot(PossibleSlots.onmenucard, Data);
                            break;
                        default:
                            TLog.Info("ExecuteFunction: menu card button " + Parameter + " has no function here");
                            break;
                    }
                    break;
                case PossibleSlots.ontip:
                    // First call, with no amount and no tip prompt active: opens a number prompt
                    // with the current tip under callback name "ontip"; its answer comes back as
                    // ontip and takes the callback path below.
                    if ((Parameter == "") && (Engine.ActiveCallbackName != Slot.ToString()))
                    {
                        Engine.OsIndependentMainEngine_CallbackAskNumberString(Engine.Translate(OsIndependentMainEngine.PossibleTranlateProg.prg_entertipamount, "Tip"), GuiVariables.GetTipAmount(), true, Slot.ToString());
                        break;
                    }
                    // Jumps into the shared callback block, so an ontip answer ends in
                    // AnswerCallback, whose ontip case stores the tip.
                    goto case PossibleSlots.getwaiterpassword;
                case PossibleSlots.getwaiterpassword:
                case PossibleSlots.gettipamount:
                case PossibleSlots.bluecode:
                case PossibleSlots.requestuuid:
                case PossibleSlots.requestarticle:
                case PossibleSlots.requestbillprinter:
                case PossibleSlots.requestcurrency:
                case PossibleSlots.requestdrawbackcurrency:
                case PossibleSlots.requestselection:
                case PossibleSlots.requesttare:
                case PossibleSlots.requestwaiter:
                    // the callbacks: answered with the parameter or the line edit
                    string Value = InputValue(Parameter);
                    // The sub screen closes before answering, so the POS system's reaction lands
                    // on the screen underneath.
                    CloseSubScreen();
                    AnswerCallback(Slot.ToString(), true, Value);
                    break;
            }
        }

        private string InputValue(string Parameter)
        {
            // An explicit parameter wins and leaves the line edit untouched; otherwise the typed
            // text is taken and the line edit reset.
            return (Parameter != "") ? Parameter : GuiVariables.GetAndResetLineEdit();
        }

        private void ActivateState(string Category, string State)
        {
            // Only screen changes refresh the time stamp; other categories such as menu cards or
            // settings states leave it alone.
            if (Category == ScreenCategory)
            {
                Engine.LastScreenChangedTimeStamp = DateTime.Now;
            }
            GuiVariables.ActivateState(Category, State);
        }

        private void CloseSubScreen()
        {
            // Without a recorded screen this does nothing, so closing when no sub screen was
            // opened keeps the current screen.
            if (ScreenBeforeSubScreen != "")
            {
                ActivateState(ScreenCategory, ScreenBeforeSubScreen);
                ScreenBeforeSubScreen = "";
            }
        }

        // A callback with a slot of its own is answered by its name; any other (confirmarticleorder, requestbillsignature,
        // requestguestcount ...) is rejected by the answer of the screen the engine opened for it. The engine's own choice
        // of an EPay device (EPay_SelectEPayDevice...) is no callback of the server's.
        private void AnswerCallback(string CallBackName, bool Accepted, string Value, string Screen = "")
        {
            // Own slot names pick the answer by name; other names are answered by the kind of
            // screen shown, which only onreject passes.
            bool OwnSlot = Enum.IsDefined(typeof(PossibleSlots), CallBackName);
            // A foreign name is dropped when empty, starting with "EPay_", or when the screen is
            // not one of AnswerScreens.
            if (!OwnSlot && (CallBackName == "" || CallBackName.StartsWith("EPay_") || Array.IndexOf(AnswerScreens, Screen) < 0))
            {
                return;
            }
            // The engine switches back to its last callback before answering, and the line edit
            // loses its secret and leading-zero modes so later input is plain.
            Engine.SwitchBackToLastCallback();
            GuiVariables.SetLineEditIsSecret(false);
            GuiVariables.SetLineEditAcceptsLeadingZeros(false);
            switch (OwnSlot ? CallBackName : Screen)
            {
                case nameof(PossibleSlots.getwaiterpassword):
                case nameof(PossibleSlots.gettipamount):
                case nameof(PossibleSlots.bluecode):
                case nameof(PossibleSlots.requestuuid):
                case "AskNumber":
                case "AskText":
                    // Text answers carry the raw value; a rejected "AskNumber" of some other
                    // callback sends false with an empty value under that callback's name.
                    Engine.GetPosSystem().CallBackGetInputAnswer(Accepted, Value, CallBackName);
                    break;
                case nameof(PossibleSlots.requestarticle):
                case nameof(PossibleSlots.requestbillprinter):
                case nameof(PossibleSlots.requestcurrency):
                case nameof(PossibleSlots.requestdrawbackcurrency):
                case nameof(PossibleSlots.requestselection):
                case nameof(PossibleSlots.requesttare):
                case nameof(PossibleSlots.requestwaiter):
                case "AskListItem":
                    // List answers parse the value into an item id; an empty value from a reject
                    // goes through StringToInt.
                    Engine.GetPosSystem().CallBackRequestConstraintAnswer(Accepted, TConvertClass.StringToInt(Value), CallBackName, 0);
                    break;
                case "AskYesNo":
                    Engine.GetPosSystem().CallBackYesNoAnswer(Accepted, CallBackName);
                    break;
                case "DrawArea":
                    // No signature is sent from here; a DrawArea answer only passes acceptance.
                    Engine.GetPosSystem().CallBackRequestSignatureAnswer(Accepted, null, CallBackName);
                    break;
                case nameof(PossibleSlots.ontip):
                    // A tip answer only updates the stored amount when accepted and calls nothing
                    // on the POS system.
                    if (Accepted)
                    {
                        GuiVariables.SetTipAmount(Value);
                    }
                    break;
            }
        }

        private void RefreshListData(OrderListStateClass.PossibleList List)
        {
            PossystemWrapperClass PosSystem = Engine.GetPosSystem();
            // Each case reloads the list from the POS system; lists with buttons also rebuild
            // them, while family, article, text module, paid table and walk report lists only
            // reload.
            switch (List)
            {
                case OrderListStateClass.PossibleList.WaiterList:
                    PosSystem.UpdateWaiterList();
                    Engine.CreateButtons.UpdateWaiter();
                    break;
                case OrderListStateClass.PossibleList.FamGroupList:
                    PosSystem.UpdateFamilyGroupList();
                    Engine.CreateButtons.UpdateFamgroup();
                    break;
                case OrderListStateClass.PossibleList.FamilyList:
                    PosSystem.UpdateFamilyList();
                    break;
                case OrderListStateClass.PossibleList.ArticleList:
                    PosSystem.UpdateArticleList();
                    break;
                case OrderListStateClass.PossibleList.DepartmentList:
                    PosSystem.UpdateDepartmentList();
                    Engine.CreateButtons.UpdateDepartments();
                    break;
                case OrderListStateClass.PossibleList.HotkeyList:
                    PosSystem.UpdateHotKeyList();
                    Engine.CreateButtons.UpdateHotkeys();
                    break;
                case OrderListStateClass.PossibleList.ControlList:
                    PosSystem.UpdateCourseControlList();
                    Engine.CreateButtons.UpdateCourseControls();
                    break;
                case OrderListStateClass.PossibleList.PayformList:
                    PosSystem.UpdateSettlementList();
                    Engine.CreateButtons.UpdateSettlements();
                    break;
                case OrderListStateClass.PossibleList.TextModuleList:
                    PosSystem.UpdateTextModuleList();
                    break;
                case OrderListStateClass.PossibleList.OpenTableList:
                    PosSystem.UpdateOpenTableList();
                    Engine.CreateButtons.UpdateOpenTables();
                    break;
                case OrderListStateClass.PossibleList.FavoriteList:
                    PosSystem.UpdateArticleFavoriteList();
                    Engine.CreateButtons.UpdateFavorites();
                    break;
                case OrderListStateClass.PossibleList.ArchivedTableList:
                    PosSystem.UpdatePaidTableList();
                    break;
                case OrderListStateClass.PossibleList.WalkReportList:
                    PosSystem.UpdateWalkReportList();
                    break;
                case OrderListStateClass.PossibleList.TablePointList:
                    PosSystem.UpdateTablePointList();
                    Engine.CreateButtons.UpdateTablePoints();
                    break;
            }
        }

        public string ExecuteBuilder(ListViewItemClass Item, string BuilderName)
        {
            // Not a builder: the mapped name is returned as function text.
            if (!Enum.IsDefined(typeof(PossibleBuilder), BuilderName))
            {
                // no builder: the slot mapping names the slot itself; a list answering a request callback
                // answers with the touched item
                if (BuilderName.StartsWith("request") && Enum.IsDefined(typeof(PossibleSlots), BuilderName))
                {
                    // For a request slot and an item with id 12, "requestwaiter" becomes
                    // "requestwaiter@12", which ExecuteFunction splits back into slot and
                    // parameter.
                    return BuilderName + "@" + TConvertClass.IntToString(Item.Item.GetId());
                }
                return BuilderName;
            }
            if (BuilderName == PossibleBuilder.listavailablethemes.ToString())
            {
                // ThemeName "dark" sets "theme_dark.xml"; the returned internalstartkasse then
                // connects the POS events and resumes the device.
                Engine.ThemeFileName = "theme_" + ((ThemeSelectionEntryClass)Item.Item).ThemeName + ".xml";
                return PossibleSlots.internalstartkasse.ToString();
            }
            // listprinter, listroomlayout: the item carries its slot
            return ((ContextMenuItem)Item.Item).SlotToExecute;
        }

        public void FillTextModulDataSource(string ModuleName)
        {
            // Buttons for the module are built before the list update that is handed the same
            // module name.
            Engine.CreateButtons.UpdateTextModuleList(ModuleName);
            GuiVariables.UpdateList(OrderListStateClass.PossibleList.TextModuleList, ModuleName);
        }
    }
}
