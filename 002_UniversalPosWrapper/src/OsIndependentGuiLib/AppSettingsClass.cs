/*
 * Saves the application settings as '§'-separated text files and loads them back, with fallbacks.
 * Most properties hold no value here. They forward to the GuiVariables collection of the global
 * engine, so reading or writing them goes through that shared store. Only the screen offsets and
 * the two scale factors live in this object. SaveSettings writes thirteen fields in a fixed order
 * that LoadSettings reads back by index, then resets the POS system. LoadScalingFactors and
 * SaveScalingFactors handle a second file the same way.
 */
using System;
using System.IO;
using TCoreLib;
using static OsIndependentGuiLib.Translation;
namespace OsIndependentGuiLib
{
    public class AppSettingsClass
    {
        /// <summary>
        /// Looked up again on every access, so each property below reads and writes the engine's
        /// current collection; OsIndependentMainEngine.GlobEngine must exist before any of them is
        /// used.
        /// </summary>
        GuiStringCollectionClass GuiVariables { get => OsIndependentMainEngine.GlobEngine.GuiVariables; }

        public bool BridgeMode
        {
            get => GuiVariables.GetAppSettingBridgeMode();
            set => GuiVariables.SetAppSettingBridgeMode(value);
        }
        public bool UseNfc
        {
            get => GuiVariables.GetAppSettingUseNfc();
            set => GuiVariables.SetAppSettingUseNfc(value);
        }
        public bool CheckNetworkConnectivity
        {
            get => GuiVariables.GetAppSettingCheckNetworkConnectivity();
            set => GuiVariables.SetAppSettingCheckNetworkConnectivity(value);
        }
        public string ServerIp
        {
            get => GuiVariables.GetAppSettingsServerIp();
            set => GuiVariables.SetAppSettingServerIp(value);
        }
        public int ServerPort
        {
            get => GuiVariables.GetAppSettingsServerPort();
            set => GuiVariables.SetAppSettingServerPort(value);
        }
        /// <summary>
        /// Unlike the forwarding properties, these four offsets and the two scale factors are kept
        /// in this instance and go through the scaling file, not the settings file.
        /// </summary>
        public int ScreenXOffset { get; set; }
        public int ScreenYOffset { get; set; }
        public int ScreenXRightOffset { get; set; }
        public int ScreenYTopOffset { get; set; }
        public int DeviceId
        {
            get => GuiVariables.GetAppSettingsDeviceId();
            set => GuiVariables.SetAppSettingDeviceId(value);
        }
        public int PosX
        {
            get => GuiVariables.GetAppSettingsPosX();
            set => GuiVariables.SetAppSettingPosX(value);
        }
        public int PosY
        {
            get => GuiVariables.GetAppSettingsPosY();
            set => GuiVariables.SetAppSettingPosY(value);
        }
        public int PosWidth
        {
            get => GuiVariables.GetAppSettingsPosWidth();
            set => GuiVariables.SetAppSettingPosWidth(value);
        }
        public int PosHeight
        {
            get => GuiVariables.GetAppSettingsPosHeight();
            set => GuiVariables.SetAppSettingPosHeight(value);
        }
        public string PrinterName
        {
            get => GuiVariables.GetAppSettingsPrinterName();
            set => GuiVariables.SetAppSettingPrinterName(value);
        }
        public int MasterPasswort
        {
            get => GuiVariables.GetAppSettingsMasterPasswort();
            set => GuiVariables.SetAppSettingMasterPasswort(value);
        }
        public string Language
        {
            get => GuiVariables.GetAppSettingsLanguage();
            set => GuiVariables.SetAppSettingsLanguage(value);
        }
        /// <summary>
        /// Passes the current values back through the full overload, so calling it without changes
        /// still rewrites the file, clears cached files and resets the POS system.
        /// </summary>
        public bool SaveSettings()
        {
            return SaveSettings(ServerIp, ServerPort, DeviceId, PrinterName, PosX, PosY, PosWidth, PosHeight, MasterPasswort, Language,
            BridgeMode, UseNfc, CheckNetworkConnectivity);
        }
        /// <summary>
        /// Static and shared with TLog: every settings and scaling file name below is built from
        /// it, so changing it changes where the files are read and written.
        /// </summary>
        public static string ApplicationName
        {
            get => TLog.ApplicationName;
            set => TLog.ApplicationName = value;
        }
        /// <summary>
        /// Both start at 1 and keep their value when the scaling file is missing or has fewer than
        /// two fields.
        /// </summary>
        public float ScaleBorder { get; set; } = 1;
        public float ScaleFont { get; set; } = 1;
        /// <summary>
        /// The field order written here is what LoadSettings expects: index 0 server, 1 port, 2
        /// device id, 3 printer, 4 to 7 position and size, 8 master password, 9 language, 10 bridge
        /// mode, 11 NFC, 12 connectivity check.
        /// </summary>
        public bool SaveSettings(string serverip, int serverport, int deviceid, string printername, int posx, int posy,
            int poswidth, int posheight, int masterpasswort, string applanguage, bool bridgemode, bool usenfc, bool checknetworkconnectivity)
        {
            // The properties are assigned before the try, so the engine's values change even when
            // writing fails and false is returned.
            this.PrinterName = printername;
            this.ServerIp = serverip;
            this.ServerPort = serverport;
            this.DeviceId = deviceid;
            this.PosX = posx;
            this.PosY = posy;
            this.PosWidth = poswidth;
            this.PosHeight = posheight;
            this.MasterPasswort = masterpasswort;
            this.BridgeMode = bridgemode;
            this.UseNfc = usenfc;
            this.CheckNetworkConnectivity = checknetworkconnectivity;
            this.Language = applanguage;

            try
            {
                // No value may contain '§', since it separates the fields; a printer name
                // containing one would shift every later field on reload.
                string string2Store = this.ServerIp + "§" + TConvertClass.IntToString(ServerPort) + "§" + TConvertClass.IntToString(DeviceId)
                + "§" + PrinterName + "§" + TConvertClass.IntToString(PosX) + "§" + TConvertClass.IntToString(PosY) +
                    "§" + TConvertClass.IntToString(PosWidth) + "§" + TConvertClass.IntToString(PosHeight) + "§" + MasterPasswort.ToString()
                    + "§" + applanguage + "§" + TConvertClass.BoolToString(BridgeMode) + "§" + TConvertClass.BoolToString(UseNfc) +
                    "§" + TConvertClass.BoolToString(CheckNetworkConnectivity);
                System.IO.File.WriteAllText(TLog.BuildFileName("orderclient_settings.txt", ApplicationName, TFile.PossibleFileType.Settings), string2Store);
                // After the file is written, cached files are cleared and the POS system's events
                // are disconnected before the system is reset. An exception in any of these steps
                // also returns false, even though the file has already been written.
                OsIndependentMainEngine.GlobEngine.GetPosSystem().ClearAllChacheFiles();
                OsIndependentMainEngine.GlobEngine.DisConnectPossystemEvents();
                OsIndependentMainEngine.GlobEngine.ResetPossystem();

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true only when the file exists and has at least two fields; any exception also
        /// gives false.
        /// </summary>
        public bool LoadScalingFactors()
        {
            bool Success = false;
            try
            {
                // The offsets are zeroed first, so a short or missing file leaves them at 0 rather
                // than at earlier values; the scale factors are not reset this way.
                this.ScreenXOffset = 0;
                this.ScreenYOffset = 0;
                this.ScreenXRightOffset = 0;
                this.ScreenYTopOffset = 0;

                string FileName = TLog.BuildFileName("orderclient_scaling.txt", ApplicationName, TFile.PossibleFileType.Settings);
                if (File.Exists(FileName))
                {
                    var Inhalt = File.ReadAllText(FileName).Split('§');
                    // Fields are read in pairs, so files with two or four fields still load; for
                    // example, a four-field file sets both scales and the X and Y offsets, leaving
                    // the right and top offsets at 0.
                    if (Inhalt.Length >= 2)
                    {
                        this.ScaleBorder = TConvertClass.StringToFloat(Inhalt[0]);
                        this.ScaleFont = TConvertClass.StringToFloat(Inhalt[1]);
                        Success = true;
                    }
                    if (Inhalt.Length >= 4)
                    {
                        this.ScreenXOffset = TConvertClass.StringToInt(Inhalt[2]);
                        this.ScreenYOffset = TConvertClass.StringToInt(Inhalt[3]);
                    }
                    if (Inhalt.Length >= 6)
                    {
                        this.ScreenXRightOffset = TConvertClass.StringToInt(Inhalt[4]);
                        this.ScreenYTopOffset = TConvertClass.StringToInt(Inhalt[5]);
                    }
                }

            }
            catch (Exception)
            {
                Success = false;
            }
            return Success;
        }
        /// <summary>
        /// Always writes all six fields in the order LoadScalingFactors reads them; any write error
        /// is swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void SaveScalingFactors()
        {
            try
            {
                string string2Store = TConvertClass.FloatToString(this.ScaleBorder) + "§" + TConvertClass.FloatToString(this.ScaleFont) + "§" +
                TConvertClass.IntToString(this.ScreenXOffset) + "§" +
                TConvertClass.IntToString(this.ScreenYOffset) + "§" +
                TConvertClass.IntToString(this.ScreenXRightOffset) + "§" +
                TConvertClass.IntToString(this.ScreenYTopOffset);
                File.WriteAllText(TLog.BuildFileName("orderclient_scaling.txt", ApplicationName, TFile.PossibleFileType.Settings), string2Store);

            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Accepts shorter files in the older layouts, and falls back to fixed defaults when fewer
        /// than three fields are present, the file is missing or anything throws.
        /// </summary>
        public void LoadSettings()
        {
            bool Success = false;
            try
            {
                // The current settings location is tried first, and the old location only when the
                // file is missing there; SaveSettings always writes to the current location.
                string FileName = TLog.BuildFileName("orderclient_settings.txt", ApplicationName, TFile.PossibleFileType.Settings);
                if (!File.Exists(FileName))
                {
                    FileName = TLog.BuildFileName("orderclient_settings.txt", ApplicationName, TFile.PossibleFileType.OldPlace);
                }
                if (File.Exists(FileName))
                {
                    var Inhalt = File.ReadAllText(FileName).Split('§');
                    // Three fields are the minimum for a valid file; NFC and connectivity checking
                    // start as true here and change only if the file has fields 11 and 12.
                    if (Inhalt.Length >= 3)
                    {
                        this.UseNfc = true;
                        this.CheckNetworkConnectivity = true;
                        this.ServerIp = Inhalt[0];
                        this.ServerPort = TConvertClass.StringToInt(Inhalt[1]);
                        this.DeviceId = TConvertClass.StringToInt(Inhalt[2]);
                        if (Inhalt.Length >= 4)
                        {
                            this.PrinterName = Inhalt[3];
                        }
                        else
                        {
                            this.PrinterName = "";
                        }
                        Success = true;
                    }
                    // Position and size are read only as a group, so a file with five to seven
                    // fields leaves them at their previous values.
                    if (Inhalt.Length >= 8)
                    {
                        this.PosX = TConvertClass.StringToInt(Inhalt[4]);
                        this.PosY = TConvertClass.StringToInt(Inhalt[5]);
                        this.PosWidth = TConvertClass.StringToInt(Inhalt[6]);
                        this.PosHeight = TConvertClass.StringToInt(Inhalt[7]);
                    }
                    if (Inhalt.Length >= 9)
                        this.MasterPasswort = TConvertClass.StringToInt(Inhalt[8]);
                    if (Inhalt.Length >= 10)
                        this.Language = Inhalt[9];
                    if (Inhalt.Length >= 11)
                        this.BridgeMode = TConvertClass.StringToBool(Inhalt[10]);
                    if (Inhalt.Length >= 12)
                        this.UseNfc = TConvertClass.StringToBool(Inhalt[11], true);
                    if (Inhalt.Length >= 13)
                        this.CheckNetworkConnectivity = TConvertClass.StringToBool(Inhalt[12], true);
                }

            }
            catch (Exception)
            {
                // An exception after Success was set still counts as failure, so the defaults
                // below overwrite values that were already read.
                Success = false;
            }
            // This runs whether or not loading succeeded, so an undefined language always ends up
            // as us.
            if (this.Language == PossibleLanguage.undefined.ToString())
            {
                this.Language = PossibleLanguage.us.ToString();
            }
            // The defaults cover server, device, printer, position, bridge mode, NFC and the
            // connectivity check, but leave MasterPasswort and Language as they were.
            if (Success == false)
            {
                this.ServerIp = "203.0.113.10";
                this.ServerPort = 1313;
                this.DeviceId = 1235;
                this.PrinterName = "";
                this.PosX = 0;
                this.PosY = 0;
                this.PosWidth = 0;
                this.PosHeight = 0;
                this.PrinterName = "";
                this.BridgeMode = false;
                this.UseNfc = true;
                this.CheckNetworkConnectivity = true;
            }
        }

    }



}
