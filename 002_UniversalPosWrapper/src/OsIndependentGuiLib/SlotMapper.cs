/*
 * Turns clicks and strokes on named buttons and list views into slot text for the slot engine.
 * Each public Map method first tries a hard-coded switch on the sender's Name and asks the
 * engine's SearchSlot mapping cache only when the switch reports no match. The button path has a
 * last fallback to slot names stored on the button itself. The returned text is one or more "slot"
 * or "slot@argument" commands joined by newlines. Several hard-coded cases also change GUI
 * variables, settings or engine flags while mapping, so mapping a click already has effects before
 * any slot runs.
 */
using System;
using System.Timers;
using UniversalPosWrapper;

namespace OsIndependentGuiLib
{
    public class SlotMapper
    {
        /// <summary>
        /// Yields "ondigithit@" plus the text, e.g. "7" gives "ondigithit@7", since an enum's
        /// ToString returns the member name.
        /// </summary>
        private string BuildOnDigitHitSlot(string TypedText)
        {
            return Slots.PossibleSlots.ondigithit.ToString() + "@" + TypedText;
        }


        /// <summary>
        /// Only three list names are handled here, each mapped to a builder name with no argument.
        /// Item and ClickType are not consulted, so every click on these lists gives the same
        /// builder. For any other name Mapped stays false and MapListClickToSlot goes on to the
        /// configured lookup.
        /// </summary>
        private string MapInternalListsToSlotBuilder(OsIndependentListView sender, ListViewItemClass Item, OsIndependentListView.PossibleClickType ClickType, out bool Mapped)
        {
            string SlotToExec = "";
            Mapped = false;
            switch (sender.Name)
            {
                case "Printer_PrinterList":
                    SlotToExec = Slots.PossibleBuilder.listprinter.ToString();
                    Mapped = true;
                    break;
                case "Roomlayout_RoomList":
                    SlotToExec = Slots.PossibleBuilder.listroomlayout.ToString();
                    Mapped = true;
                    break;
                 case "AvailableThemesList":
                    SlotToExec = Slots.PossibleBuilder.listavailablethemes.ToString();
                    Mapped = true;
                    break;
            }
            return SlotToExec;
        }

        /// <summary>
        /// Mapped starts true, so every named case counts as handled, including cases that return
        /// an empty string; only the default branch clears it. Matching on sender.Name is exact and
        /// case-sensitive, whereas SearchButtonSlot lower-cases the name.
        /// </summary>
        private string MapInternalButtonsToSlot(OsIndependentButton sender, OsIndependentButton.PossibleClickType ClickType, out bool Mapped)
        {
            string SlotToExec = "";
            Mapped = true;
            switch (sender.Name)
            {
                // Both language buttons toggle the same way whichever was pressed: ger becomes us,
                // us becomes ger, and any other value becomes ger.
                case "Hauptmenu_Btn_us":
                case "Hauptmenu_Btn_ger":
                    {                    
                        switch (OsIndependentMainEngine.GlobEngine.AppSettings.Language)
                        {
                            case "ger":
                                OsIndependentMainEngine.GlobEngine.AppSettings.Language = Translation.PossibleLanguage.us.ToString();
                                break;
                            case "us":
                                OsIndependentMainEngine.GlobEngine.AppSettings.Language = Translation.PossibleLanguage.ger.ToString();
                                break;
                            default:
                                OsIndependentMainEngine.GlobEngine.AppSettings.Language = Translation.PossibleLanguage.ger.ToString();
                                break;
                        }
                        OsIndependentMainEngine.GlobEngine.AppSettings.SaveSettings();                       
                        SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@appsettingslanguage." + OsIndependentMainEngine.GlobEngine.AppSettings.Language;                       
                        break;
                    }                               

                case "Main_Settings_Btn":
                    { 
                        // The line edit is set to secret keyboard input and reset at mapping time,
                        // before any screen change runs.
                        OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsSecret(true);
                        OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsKeyboard(true);
                        OsIndependentMainEngine.GlobEngine.GuiVariables.ResetLineEdit();
                        // Two commands separated by a newline: activate Screen.SettingsScreen,
                        // then SettingSubScreen.Normal.
                        SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@Screen.SettingsScreen\n" +
                                    Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.Normal";                    
                        break;
                    }               

                // These main screen buttons each map to one internal slot without argument and
                // change nothing while mapping.
                case "Main_QR_Settings_Btn":
                    {
                        SlotToExec = Slots.PossibleSlots.internalscansettings.ToString();                    
                        break;
                    }                

                case "Main_KasseStarten_Btn":
                    {
                        SlotToExec = Slots.PossibleSlots.internalstartkasse.ToString();                    
                        break;
                    }                

                case "Main_Error_Btn":
                    {
                        SlotToExec = Slots.PossibleSlots.internalclearerror.ToString();                    
                        break;
                    }                

                case "RoomLayout_Zurueck_Btn":
                    {
                        // Returns to the table selection view; no line edit flags change.
                        SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@SelectTableScreenView.Normal";
                        break;
                    }                

                case "Setting_Zurueck_Btn":
                    {
                        // The back target depends on the current sub screen. From WithPassword or
                        // Normal, secret and keyboard input are cleared and Screen.StartScreen is
                        // activated. From any other sub screen, e.g. LogFiles, the secret flag is
                        // left as set, the keyboard is turned on and WithPassword is activated.
                        string SettingSubScreen = OsIndependentMainEngine.GlobEngine.GuiVariables.GetCurrentStateValue("SettingSubScreen");
                        if ((SettingSubScreen == "WithPassword")||(SettingSubScreen == "Normal"))
                        {
                            OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsSecret(false);
                            OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsKeyboard(false);
                            OsIndependentMainEngine.GlobEngine.GuiVariables.ResetLineEdit();
                            SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@Screen.StartScreen";
                        }
                        else
                        {
                            OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsKeyboard(true);
                            OsIndependentMainEngine.GlobEngine.GuiVariables.ResetLineEdit();
                            SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.WithPassword";
                        }
                        break;
                    }                

                case "SelectTheme_Zurueck_Btn":
                    {
                        // Clears the engine flag while mapping, before the returned state change
                        // runs.
                        OsIndependentMainEngine.GlobEngine.ThemeAlreadyLoaded = false;
                        SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@Screen.StartScreen";
                        break;
                    }                

                case "Setting_ToLogFileSubScreen":
                    {                    
                        // The three sub screen buttons turn the keyboard off and reset the line
                        // edit before naming their target sub screen.
                        OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsKeyboard(false);
                        OsIndependentMainEngine.GlobEngine.GuiVariables.ResetLineEdit();
                        SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.LogFiles";
                        break;
                    }                

                case "Setting_ToDemoServerSubScreen":
                    {                     
                        OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsKeyboard(false);
                        OsIndependentMainEngine.GlobEngine.GuiVariables.ResetLineEdit();
                        SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.DemoServer";
                        break;
                    }            

                case "Setting_ToSizeSubScreen":
                    {                    
                         OsIndependentMainEngine.GlobEngine.GuiVariables.SetLineEditIsKeyboard(false);
                         OsIndependentMainEngine.GlobEngine.GuiVariables.ResetLineEdit();
                         SlotToExec = Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.Size";
                         break;
                    }                
                
                // The following setting controls each map to a single internal slot without
                // argument and change nothing while mapping.
                case "Setting_Device_Lbl":
                    {                                     
                        SlotToExec = Slots.PossibleSlots.internalenterdeviceid.ToString();
                        break;
                    }                

                case "Setting_PosX_Btn":
                    {                   
                        SlotToExec = Slots.PossibleSlots.internalenterposx.ToString();
                        break;
                    }                

                case "Setting_PosY_Btn":
                    {                       
                        SlotToExec = Slots.PossibleSlots.internalenterposy.ToString();
                        break;
                    }                

                case "Setting_PosWidth_Btn":
                    {                     
                        SlotToExec = Slots.PossibleSlots.internalenterposwidth.ToString();
                        break;
                    }                

                case "Setting_PosHeight_Btn":
                    {                     
                        SlotToExec = Slots.PossibleSlots.internalenterposheight.ToString();
                        break;
                    }                

                case "Setting_BridgeMode_Lbl":
                case "Setting_BridgeMode_Lbl2":
                    {                     
                        // Both names of a pair map to the same toggle slot; the same holds for the
                        // NFC and network check pairs below.
                        SlotToExec = Slots.PossibleSlots.internaltogglebridgemode.ToString();
                        break;
                    }                

                case "Setting_UseNfc_Lbl2":
                case "Setting_UseNfc_Lbl":
                    {                     
                        SlotToExec = Slots.PossibleSlots.internaltoggleusenfc.ToString();
                        break;
                    }                

                case "Setting_CheckNetworkConnectivity_Lbl":
                case "Setting_CheckNetworkConnectivity_Lbl2":
                    {
                        SlotToExec = Slots.PossibleSlots.internaltogglechecknetworkconnectivity.ToString();
                        break;
                    }                

                case "Setting_ServerIp_Lbl":
                    {                    
                        SlotToExec = Slots.PossibleSlots.internalenterip.ToString();
                        break;
                    }                

                case "Setting_ServerPort_Lbl":
                    {                     
                        SlotToExec = Slots.PossibleSlots.internalenterport.ToString();
                        break;
                    }                

                case "Setting_Bluetooth_Btn":
                    {
                        SlotToExec = Slots.PossibleSlots.internalprinterbutton.ToString();
                        break;
                    }                

                case "Setting_Password_Lbl":
                    {                     
                        SlotToExec = Slots.PossibleSlots.internalenterpassword.ToString();
                        break;
                    }                

                case "Setting_SetPassword_Lbl":
                    {                    
                        SlotToExec = Slots.PossibleSlots.internalsetmasterpassword.ToString();
                        break;
                    }                

                case "Setting_ProgrammEnde_Btn":
                    {                     
                        SlotToExec = Slots.PossibleSlots.onappexit.ToString();
                        break;
                    }                

                case "Setting_DeleteLogFiles_Btn":
                    {
                        SlotToExec = Slots.PossibleSlots.internaldeletealllogs.ToString();
                        break;
                    }                

                // Either save button name gives the same slot.
                case "Setting_SaveLogFiles_Btn2":
                case "Setting_SaveLogFiles_Btn":
                    {
                        SlotToExec = Slots.PossibleSlots.internalsavealllogs.ToString();
                        break;
                    }                

                case "Setting_UpdateApp_Btn":
                    {                      
                        SlotToExec = Slots.PossibleSlots.internalupdateapp.ToString();
                        break;
                    }                

                case "Setting_DemoServer1_Btn":
                    {                      
                        // Each demo server button sends internaldemoserver1 with a three-field
                        // argument separated by §, then activates SettingSubScreen.WithPassword.
                        // All three buttons use the same slot and differ only in that argument.
                        SlotToExec=  Slots.PossibleSlots.internaldemoserver1.ToString() + "@4242§203.0.113.10§1313\n" +
                                    Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.WithPassword";
                        break;
                    }                

                case "Setting_DemoServer2_Btn":
                    {                     
                        SlotToExec = Slots.PossibleSlots.internaldemoserver1.ToString() + "@1235§pos-demo.example§1303\n" +
                                    Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.WithPassword";
                        break;
                    }                

                case "Setting_DemoServer3_Btn":
                    {                      
                        SlotToExec = Slots.PossibleSlots.internaldemoserver1.ToString() + "@4242§203.0.113.30§1314\n" +
                                    Slots.PossibleSlots.onactivatestate.ToString() + "@SettingSubScreen.WithPassword";
                        break;
                    }                

                case "Setting_WifiSystem_Btn":
                    {
                        SlotToExec = Slots.PossibleSlots.internalshowwifisettings.ToString();
                        break;
                    }               

                case "Setting_BluetoothSystem_Btn":
                    {                      
                        SlotToExec = Slots.PossibleSlots.internalshowbluetoothsettings.ToString();
                        break;
                    }                

                case "Setting10er_LineEdit_Lbl":
                    {
                        // A left or right stroke on the line edit label acts as backspace. Any
                        // other click type sends onsetlineedit without argument, the same slot the
                        // Clear button sends.
                        if ((ClickType == OsIndependentButton.PossibleClickType.StrokeLeft) || (ClickType == OsIndependentButton.PossibleClickType.StrokeRight))
                        {
                            SlotToExec = Slots.PossibleSlots.onbackspace.ToString();
                        }
                        else
                        {
                            SlotToExec = Slots.PossibleSlots.onsetlineedit.ToString();
                        }                   
                        break;
                    }                

                case "Setting10er_0_Btn":
                    {                    
                        // Keys 0 to 5 carry a second character on an upward stroke, a to f in
                        // order, so the pad covers 0-9 and a-f. For example, StrokeUp on
                        // Setting10er_3_Btn gives "ondigithit@d", while any other click type gives
                        // "ondigithit@3".
                        if (ClickType == OsIndependentButton.PossibleClickType.StrokeUp)
                        {
                            SlotToExec = BuildOnDigitHitSlot("a");                           
                        }
                        else
                        {
                            SlotToExec = BuildOnDigitHitSlot("0");                           
                        }                  
                        break;
                    }                

                case "Setting10er_1_Btn":
                    {
                        if (ClickType == OsIndependentButton.PossibleClickType.StrokeUp)
                        {
                            SlotToExec = BuildOnDigitHitSlot("b");
                        }
                        else
                        {
                            SlotToExec = BuildOnDigitHitSlot("1");
                        }                   
                        break;
                    }                

                case "Setting10er_2_Btn":
                    {                     
                        if (ClickType == OsIndependentButton.PossibleClickType.StrokeUp)
                        {
                            SlotToExec = BuildOnDigitHitSlot("c");
                        }
                        else
                        {
                            SlotToExec = BuildOnDigitHitSlot("2");
                        }                    
                        break;
                    }                

                case "Setting10er_3_Btn":
                    {                   
                        if (ClickType == OsIndependentButton.PossibleClickType.StrokeUp)
                        {
                            SlotToExec = BuildOnDigitHitSlot("d");
                        }
                        else
                        {
                            SlotToExec = BuildOnDigitHitSlot("3");
                        }                       
                        break;
                    }                

                case "Setting10er_4_Btn":
                    {                     
                        if (ClickType == OsIndependentButton.PossibleClickType.StrokeUp)
                        {
                            SlotToExec = BuildOnDigitHitSlot("e");

                        }
                        else
                        {
                            SlotToExec = BuildOnDigitHitSlot("4");
                        }                        
                        break;
                    }                

                case "Setting10er_5_Btn":
                    {                    
                        if (ClickType == OsIndependentButton.PossibleClickType.StrokeUp)
                        {

                            SlotToExec = BuildOnDigitHitSlot("f");
                        }
                        else
                        {
                            SlotToExec = BuildOnDigitHitSlot("5");
                        }                        
                        break;
                    }                

                case "Setting10er_6_Btn":
                    {                    
                        // Keys 6 to 9 have no stroke variant; every click type sends the digit.
                        SlotToExec = BuildOnDigitHitSlot("6");
                        break;
                    }                

                case "Setting10er_7_Btn":
                    {                                 
                        SlotToExec = BuildOnDigitHitSlot("7");
                        break;
                    }               

                case "Setting10er_8_Btn":
                    {                 
                        SlotToExec = BuildOnDigitHitSlot("8");
                        break;
                    }                

                case "Setting10er_9_Btn":
                    {                     
                        SlotToExec = BuildOnDigitHitSlot("9");
                        break;
                    }                

                case "Setting10er_Punkt_Btn":
                    {                  
                        // The point key has four outputs: a left stroke gives %, a right stroke &,
                        // an up stroke :, and anything else, including a down stroke or plain
                        // click, gives the point.
                        switch (ClickType)
                        {
                            case OsIndependentButton.PossibleClickType.StrokeLeft:
                                SlotToExec = BuildOnDigitHitSlot("%");
                                break;
                            case OsIndependentButton.PossibleClickType.StrokeRight:
                                SlotToExec = BuildOnDigitHitSlot("&");
                                break;
                            case OsIndependentButton.PossibleClickType.StrokeUp:
                                SlotToExec = BuildOnDigitHitSlot(":");
                                break;
                            default:
                                SlotToExec = BuildOnDigitHitSlot(".");
                                break;
                        }
                        
                        break;
                    }                

                case "Setting10er_BackSpace_Btn":
                    {                    
                        SlotToExec = Slots.PossibleSlots.onbackspace.ToString();
                        break;
                    }                

                case "Setting10er_Clear_Btn":
                    {                 
                        SlotToExec = Slots.PossibleSlots.onsetlineedit.ToString();
                        break;
                    }                

                case "Error_Zurueck_Btn":
                    {                                      
                        // Leaving the error screen sends onreject with no argument.
                        SlotToExec = Slots.PossibleSlots.onreject.ToString() ;
                        break;
                    }
                

                case "Printer_Zurueck_Btn":
                    {                   
                        // Two commands: internalselectprinterdevice without argument, then
                        // activation of Screen.SettingsScreen.
                        SlotToExec = Slots.PossibleSlots.internalselectprinterdevice.ToString() + "\n" +
                                    Slots.PossibleSlots.onactivatestate.ToString() + "@Screen.SettingsScreen";
                        break;
                    }

                case "Setting_Version_Lbl":
                    {                    
                        // These two labels are claimed with an empty result. Mapped stays true, so
                        // no configured slot is searched and the caller receives an empty string.
                        break;
                    }
                

                case "Setting_Einstellungen_Lbl":
                    {                     
                        break;
                    }

                default:
                    {
                        // Only here does Mapped become false, handing the name to the configured
                        // mappings.
                        Mapped = false;
                        break;
                    }
                
            }
            
            return SlotToExec;
        }

        /// <summary>
        /// Falls back to the configured list mappings only when the switch has no case for the list
        /// name. The item's type name lets configuration choose a builder per item type. On a
        /// double miss the caller gets the "NoSlotDefinedForList@..." text built by
        /// SearchListSlotBuilderName.
        /// </summary>
        public string MapListClickToSlot(OsIndependentListView sender, ListViewItemClass item, OsIndependentListView.PossibleClickType ClickType)
        {
            string SlotToExec = "";
            bool Mapped;
            
            SlotToExec = MapInternalListsToSlotBuilder(sender,item, ClickType, out Mapped);

            if (!Mapped)
            {
                SlotToExec = OsIndependentMainEngine.GlobEngine.SearchSlot.SearchListSlotBuilderName(sender.Name, item.Item.GetItemType().ToString(), ClickType);
            }
            
             
            return SlotToExec;
        }

        /// <summary>
        /// Resolution order: hard-coded switch, configured button mappings, the slot stored on the
        /// button for this click type, then the button's SlotClick. Example: a StrokeLeft on an
        /// unlisted, unconfigured button with an empty SlotStrokeLeft returns SlotClick. If
        /// SlotClick is empty too, "NoSlotDefinedForButton@&lt;name&gt;.ClickType.StrokeLeft" is
        /// returned.
        /// </summary>
        public string MapButtonClickToSlot (OsIndependentButton sender, OsIndependentButton.PossibleClickType ClickType)
        {
            string SlotToExec = "";
            bool Mapped;
            
            SlotToExec = MapInternalButtonsToSlot(sender,  ClickType, out Mapped);

            if (!Mapped)
            {
                SlotToExec = OsIndependentMainEngine.GlobEngine.SearchSlot.SearchButtonSlot(sender.Name, ClickType);
                // A miss is signalled by this text prefix rather than by null, so the prefix must
                // match the text SearchButtonSlot builds.
                if (SlotToExec.StartsWith("NoSlotDefinedForButton"))
                {
                    string SecondTryName = "";
                    // A click type not listed here leaves SecondTryName empty, which then falls
                    // back to SlotClick.
                    switch (ClickType)
                    {
                        case OsIndependentButton.PossibleClickType.NormalClick:
                            SecondTryName = sender.SlotClick;
                            break;
                        case OsIndependentButton.PossibleClickType.StrokeDown:
                            SecondTryName = sender.SlotStrokeDown;
                            break;
                        case OsIndependentButton.PossibleClickType.StrokeUp:
                            SecondTryName = sender.SlotStrokeUp;
                            break;
                        case OsIndependentButton.PossibleClickType.StrokeLeft:
                            SecondTryName = sender.SlotStrokeLeft;
                            break;
                        case OsIndependentButton.PossibleClickType.StrokeRight:
                            SecondTryName = sender.SlotStrokeRight;
                            break;
                    }
                    if (SecondTryName == "")
                    {
                        SecondTryName = sender.SlotClick;
                    }
                    if (SecondTryName != "")
                    {
                        SlotToExec = SecondTryName;
                    }
                    
                }                
            }
            
            return SlotToExec;
        }


       
    }
}
