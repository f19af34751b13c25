/*
 * Translates PossibleStrings keys into display text for the language held in the global
 * CurrentLanguage. tr switches first on the language and then on the key, and each language has
 * its own full table. A key or language with no case yields a readable "Unknown ..." text instead
 * of an exception, so a gap shows up in the UI rather than crashing it.
 */
using System;
using TCoreLib;

namespace OsIndependentGuiLib;

public static class Translation
{
    /// <summary>
    /// Mutable static shared by every caller; changing it affects only later tr calls, not text
    /// that is already shown.
    /// </summary>
    public static PossibleLanguage CurrentLanguage = PossibleLanguage.ger;

    /// <summary>
    /// Only ger and us have tables in tr; undefined falls to the outer default, so tr returns
    /// "Unknown language:undefined".
    /// </summary>
    public enum PossibleLanguage
    {
        undefined = 0,
        ger = 1,
        us = 2,
    }
    /// <summary>
    /// Every key needs a case in both the ger and us switches, or tr returns the "Unknown
    /// transaltion" text for that language.
    /// </summary>
    public enum PossibleStrings
    {
        undefined = 0,
        Kasse_starten = 1,
        Hauptmenü = 2,
        MatrixNeo = 3,
        Einstellungen = 4,
        Hardwareinfo = 5,
        Programmversion = 6,
        DeviceId = 7,
        Zurück = 8,
        Normal = 9,
        LogFilesSpeichern = 10,
        EinstellungenScannen = 11,
        Passworteingeben = 12,
        ServerIp = 13,
        ServerPort = 14,
        Drucker = 15,
        DruckerWählen = 16,
        Passwort = 17,
        ProgVersion = 18,
        LogFiles = 19,
        LogfilesLöschen = 20,
        Server = 21,
        XPosition = 22,
        YPosition = 23,
        Breite = 24,
        Hoehe = 25,
        Grösse = 26,
        SystemEinstellungen = 27,

    }








    /// <summary>
    /// The result depends on both the key and the global CurrentLanguage, e.g. Zurück gives
    /// "Zurück" under ger and "Back" under us.
    /// </summary>
    static public string tr(Translation.PossibleStrings str)
    {
        // Each branch below assigns StrEnum, so the empty initial value never reaches the caller.
        string StrEnum = "";
        switch (Translation.CurrentLanguage)
        {
            case PossibleLanguage.ger:
                switch (str)
                {
                    // Cases match by enum value, so their order here does not have to follow the
                    // enum's declaration order.
                    case PossibleStrings.Kasse_starten:
                        StrEnum = "Kasse starten"; break;

                    case PossibleStrings.SystemEinstellungen:
                        StrEnum = "Systemeinstellungen"; break;

                    case PossibleStrings.Hauptmenü:
                        StrEnum = "Hauptmenü"; break;

                    case PossibleStrings.MatrixNeo:
                        StrEnum = "Matrix NEO!"; break;

                    case PossibleStrings.Einstellungen:
                        StrEnum = "Einstellungen"; break;

                    case PossibleStrings.Hardwareinfo:
                        StrEnum = "Hardwareinfo"; break;
                    case PossibleStrings.Programmversion:
                        StrEnum = "Programm Version"; break;
                    case PossibleStrings.DeviceId:
                        StrEnum = "Device-ID"; break;

                    case PossibleStrings.Zurück:
                        StrEnum = "Zurück"; break;

                    case PossibleStrings.Normal:
                        StrEnum = "Normal"; break;

                    case PossibleStrings.LogFilesSpeichern:
                        StrEnum = "Log-Files speichern"; break;

                    case PossibleStrings.EinstellungenScannen:
                        StrEnum = "Einstellungen Scannen"; break;

                    case PossibleStrings.Passworteingeben:
                        StrEnum = "Passwort eingeben"; break;

                    case PossibleStrings.ServerIp:
                        StrEnum = "Server-Ip"; break;

                    case PossibleStrings.ServerPort:
                        StrEnum = "Server-Port"; break;

                    case PossibleStrings.Drucker:
                        StrEnum = "Drucker"; break;

                    case PossibleStrings.Passwort:
                        StrEnum = "Passwort"; break;

                    case PossibleStrings.ProgVersion:
                        StrEnum = "ProgVersion"; break;

                    case PossibleStrings.LogFiles:
                        StrEnum = "LogFiles"; break;

                    case PossibleStrings.LogfilesLöschen:
                        StrEnum = "Log-Files Löschen"; break;

                    case PossibleStrings.Server:
                        StrEnum = "Server"; break;

                    case PossibleStrings.XPosition:
                        StrEnum = "X-Position"; break;

                    case PossibleStrings.YPosition:
                        StrEnum = "Y-Position"; break;

                    case PossibleStrings.Breite:
                        StrEnum = "Breite"; break;

                    case PossibleStrings.Hoehe:
                        StrEnum = "Höhe"; break;

                    case PossibleStrings.Grösse:
                        StrEnum = "Größe"; break;

                    case PossibleStrings.DruckerWählen:
                        StrEnum = "Drucker wählen"; break;

                    // Reached for PossibleStrings.undefined and any key without a ger case, e.g.
                    // tr(undefined) gives "Unknown transaltion for undefined in language:ger".
                    default:
                        StrEnum = "Unknown transaltion for " + str.ToString() + " in language:" + Translation.CurrentLanguage.ToString();
                        break;
                }
                break;

            // Same keys as the ger table; several texts, such as MatrixNeo, DeviceId, ServerIp and
            // ServerPort, are the same in both languages.
            case PossibleLanguage.us:
                switch (str)
                {
                    case PossibleStrings.Kasse_starten:
                        StrEnum = "start order-mode"; break;

                    case PossibleStrings.SystemEinstellungen:
                        StrEnum = "system settings"; break;

                    case PossibleStrings.Hauptmenü:
                        StrEnum = "Main Menu"; break;

                    case PossibleStrings.MatrixNeo:
                        StrEnum = "Matrix NEO!"; break;

                    case PossibleStrings.Einstellungen:
                        StrEnum = "Settings"; break;

                    case PossibleStrings.Hardwareinfo:
                        StrEnum = "Hardwareinfo"; break;
                    case PossibleStrings.Programmversion:
                        StrEnum = "Program Version"; break;
                    case PossibleStrings.DeviceId:
                        StrEnum = "Device-ID"; break;

                    case PossibleStrings.Zurück:
                        StrEnum = "Back"; break;

                    case PossibleStrings.Normal:
                        StrEnum = "Normal"; break;

                    case PossibleStrings.LogFilesSpeichern:
                        StrEnum = "Save LogFiles"; break;

                    case PossibleStrings.EinstellungenScannen:
                        StrEnum = "scan settings"; break;

                    case PossibleStrings.Passworteingeben:
                        StrEnum = "Enter Password"; break;

                    case PossibleStrings.ServerIp:
                        StrEnum = "Server-Ip"; break;

                    case PossibleStrings.ServerPort:
                        StrEnum = "Server-Port"; break;

                    case PossibleStrings.Drucker:
                        StrEnum = "Printer"; break;

                    case PossibleStrings.Passwort:
                        StrEnum = "Password"; break;

                    case PossibleStrings.ProgVersion:
                        StrEnum = "ProgVersion"; break;

                    case PossibleStrings.LogFiles:
                        StrEnum = "LogFiles"; break;

                    case PossibleStrings.LogfilesLöschen:
                        StrEnum = "Delete LogFiles"; break;

                    case PossibleStrings.Server:
                        StrEnum = "Server"; break;

                    case PossibleStrings.XPosition:
                        StrEnum = "X-Pos"; break;

                    case PossibleStrings.YPosition:
                        StrEnum = "Y-Pos"; break;

                    case PossibleStrings.Breite:
                        StrEnum = "Width"; break;

                    case PossibleStrings.Hoehe:
                        StrEnum = "Height"; break;

                    case PossibleStrings.Grösse:
                        StrEnum = "Seize"; break;

                    case PossibleStrings.DruckerWählen:
                        StrEnum = "select printer"; break;

                    // As in the ger table, the key name and language are put into the text so a
                    // missing entry is visible on screen.
                    default:
                        StrEnum = "Unknown transaltion for " + str.ToString() + " in language:" + Translation.CurrentLanguage.ToString();
                        break;
                }
                break;

            // Reached when CurrentLanguage is undefined or any value without a table, whatever the
            // key.
            default:
                StrEnum = "Unknown language:" + Translation.CurrentLanguage.ToString();
                break;
        }

        return StrEnum;
    }
}
