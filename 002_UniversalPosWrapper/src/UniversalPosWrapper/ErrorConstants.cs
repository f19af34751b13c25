/*
 * Names the integer error codes used across the POS libraries and applications, and turns a code
 * into text. PossibleErrorConstants arranges the codes in numeric blocks by source module: low
 * single digits for general results, then hundreds per library, 1000 and up for the fiscal
 * printer, 2000 for networking, 4000 and 4100 for the Cash-Coin and Rundgänger functions, and
 * 10001 onward for table and order handling. GetErrorText resolves a code through GetErrorConstant
 * and returns the enum member's identifier as the text, so the member names double as the messages
 * shown.
 */
namespace UniversalPosWrapper
{
    /// <summary>
    /// Stolen from BonVersand
    /// </summary>
    public static class ErrorConstants
    {
        /// <summary>
        /// Because GetErrorText returns the member name itself, renaming a member changes the text
        /// callers receive. Changing a numeric value changes which integer code belongs to which
        /// name. The blocks have gaps; for example, 10028 and 10029 are not defined.
        /// </summary>
        public enum PossibleErrorConstants
        {
            /// <summary>
            /// The only negative member, and the value GetErrorConstant returns.
            /// </summary>
            Fehlertext_nicht_gemappt = -1,

            /*
            systemtraylib/fehler.h
            RÜckgabecodes der Systemtrayfunktionen
            */
            // >= 0 kein Fehler
            // < 0 Fehler

            NullZeiger_entdeckt = 1,
            /// <summary>
            /// General results from the systemtray library, numbered 1 to 19. They cover null
            /// pointers, parameter, syntax, memory, count and lookup problems, access, abort,
            /// timeout, data, type, login, date and time, and write failures.
            /// </summary>
            Fehler_in_der_Parameter_übergabe = 2,
            Ungltige_Syntax_in_einer_Datei = 3,
            Nicht_gengend_Speicher = 4,
            Fehler_in_der_Anzahl = 5,
            Eintrag_gefunden = 6,
            Eintrag_nicht_gefunden = 7,
            Zugriff_verweigert = 8,
            Vorgang_abgebrochen = 9,
            Zu_viel_angegeben = 10,
            Zu_wenig_angegeben = 11,
            Timeout = 12,
            Die_angeforderten_Daten_sind_nicht_verfügbar = 13,
            Typ_ist_falsch = 14,
            Terminal_o_ae_nicht_eingeloggt = 15,
            Datum_ist_nicht_gltig = 16,
            Zeit_nicht_gültig = 17,
            Datum_nicht_gültig = 18,
            Schreibvorgang_file_dongle_service_etc_klappt_nicht = 19,

            // Fehlerlib
            Fehler_in_Modul_Basics_logging = 100,
            Fehler_beim_Öffnen_der_LogDatei = 101,
            Fehler_bei_der_LogAusgabe = 101,

            /// <summary>
            /// 150 sits on its own between the logging block and the directory block.
            /// </summary>
            Fehler_keine_Kostenstelle_im_Terminal = 150,

            // Basicslib - Verzeichnisoperationen
            Fehler_beim_Anlegn_eines_Verzeichnisses = 201,
            Fehler_beim_Löschen_eines_Verzeichnisses = 202,
            Fehler_beim_Umbenennen_eines_Verzeichnisses = 203,
            Verzeichnis_existiert_bereits = 204,
            Verzeichnis_existiert_nicht = 205,
            Fehler_beim_Löschen_aller_Dateien_eines_Verzeichnisses = 206,

            // Basicslib - Dateioperationen
            Fehler_in_Modul_Basics_Dateioperationen = 300,
            Datei_ist_offen = 301,
            Fehler_beim_Erstellen_der_Datei = 302,
            Fehler_beim_Anhängen_an_eine_Datei = 303,
            Fehler_beim_Lesen_aus_einer_Datei = 304,
            Fehler_beim_Schreiben_in_eine_Datei = 305,
            Fehler_beim_Positionieren_des_Dateizeigers = 306,
            Fehler_beim_Lesen_eines_Zeichens_aus_einer_Datei = 307,
            Fehler_beim_Schreiben_eines_Zeichens_in_eine_Datei = 308,
            Fehler_beim_Zurckschreiben_eines_Zeichens_in_eine_Datei = 309,
            Fehler_beim_Auslesen_einer_Zeile_aus_einer_Datei = 310,
            Fehler_beim_Löchen_einer_Datei = 311,
            Fehler_beim_Umbenennen_einer_Datei = 312,
            Dateiende_erreicht = 313,
            Datei_ist_leer = 314,
            Datei_existiert = 315,
            Datei_existiert_nicht = 316,
            Datei_ist_nicht_geöffnet = 317,
            Zugriffverweigert = 318,
            Fehler_bei_fcntlAufruf = 319,
            FileGetLock = 320,
            FileSetLock = 321,
            
            // Basicslib - Verschlüsselung
            Fehler_in_Modul_Basics_Verschlsselung = 400,
            Fehler_beim_Verschlsseln = 401,
            Fehler_beim_Entschlsseln = 402,
            Fehler_beim_Erzeugen_des_Schlssels = 403,

            // Basicslib - IniDateien
            Fehler_in_Modul_Basics_IniDateien = 500,
            Fehler_beim_Einlesen_der_IniDatei = 501,
            Fehler_beim_Schreiben_der_IniDatei = 502,
            Fehler_beim_Hinzufgen_eines_Eintrags = 503,
            Fehler_beim_Löschen_eines_Eintrags = 504,
            Fehler_beim_Hinzufgen_einer_Sektion = 505,
            Fehler_beim_Bereinigen_einer_Sektion = 506,
            Fehler_beim_Löschen_einer_Sektion = 507,
            Fehler_beim_Löschen_eines_Wertes = 508,
            Fehler_beim_Ändern_eines_Wertes = 509,
            Fehler_beim_Auslesen_des_Sektionsnamen = 510,
            Fehler_beim_Auslesen_des_Includename = 511,

            // Basicslib - Datenbanken
            Fehler_in_Modul_Database_Datenbanken = 600,
            Angegebener_Treiber_nicht_verfügbar = 601,
            Fehler_beim_Herstellen_der_Verbindung_mit_der_Datenbank = 602,
            Fehler_beim_Öffnen_der_Datenbank = 603,
            Fehler_beim_Erzeugen = 604,
            Fehler_beim_Löschen = 605,
            Öffnen_Datenbank_ungültig = 606,
            Fehler_beim_Einfgen_eines_Datensatzes = 607,
            Fehler_beim_Suchen_von_Daten = 608,
            Insert_Append_ging_schief = 609,
            Fehler_beim_Ändern_von_Daten = 610,
            Change_Datensatz_nicht_gefunden = 611,
            Fehler_beim_Löschen_von_Daten = 612,
            DatenbankVerbindung_kann_nicht_hergestellt_werden = 613,
            Fehler_bei_der_Feldregistrierung = 614,
            Fehler_in_Stored_Procedure = 615,

            /// <summary>
            /// A second database run, 620 to 629, names the function that failed: connecting,
            /// creating or dropping tables, fields and indexes, or deleting records.
            /// </summary>
            Fehler_in_Funktion_Mit_Datenbank_verbinden = 620,
            Fehler_in_Funktion_Tabelle_anlegen = 621,
            Fehler_in_Funktion_Tabelle_löschen = 622,
            Fehler_in_Funktion_Feld_anlegen = 623,
            Fehler_in_Funktion_Feld_löschen = 624,
            Fehler2_in_Funktion_Feld_anlegen = 625,
            Fehler2_in_Funktion_Feld_löschen = 626,
            Fehler_in_Funktion_Index_anlegen = 627,
            Fehler_in_Funktion_Index_löschen = 628,
            Fehler_in_Funktion_Record_löschen = 629,

            // Systemtraylib - Dongle
            Fehler_in_Modul_Dongle = 700,
            Dongleserver_konnte_nicht_erzeugt_werden = 701,
            Dongleserver_läuft_bereits = 702,
            Dongletimer_konnte_nicht_erzeugt_werden = 703,
            Terminal_bereits_eingeloggt = 704,
            Nicht_gengend_Terminals_freigeschaltet = 705,
            Handrechner_bereits_eingeloggt = 706,
            Nicht_gengend_Handrechner_freigeschaltet = 707,
            Dongle_nicht_gefunden = 708,
            Checksumme_des_Dongles_ist_falsch = 709,
            Fehler_beim_starten_des_Dongles = 710,
            FAST_meldet_NetzwerkFehler = 711,
            FAST_meldet_falsche_DongleVersion = 712,
            FAST_meldet_falsches_Environment = 713,
            FAST_meldet_da_der_Treiber_nicht_geöffnet_werden_kann = 714,
            FAST_meldet_zu_viele_Benutzer = 715,
            FAST_meldet_unbekannten_DongleFehler = 716,
            FAST_meldet_bei_HL_AVAIL_fehler = 717,
            FAST_Probleme_beim_Lesen_des_Dongles = 718,

            /// <summary>
            /// 720 onward reports failed dongle queries, per-device license counts, license file
            /// checks and expiry. Licence_ok at 738 is a result within this error range, not a
            /// failure.
            /// </summary>
            Fehler_beim_Ermitteln_von_Dongleinformationen = 720,
            Fehler_beim_Ermitteln_eines_Donglezlers = 721,
            Fehler_beim_Ermitteln_von_Dongleoptionen = 722,
            Terminals_Postouch = 723,
            Terminals2_Postouch = 724,
            Handrechner_galvonia_ = 725,
            Handrechner2_galvonia_ = 726,
            Version_nicht_freigeschaltet = 727,
            FiskalDLL_nicht_gefunden = 728,
            Keine_licencefiles_in_usr_data_licecnces_bei_dongleoption_timelic_gefunden = 729,
            Kein_licencepath_usr_data_licecnces_gefunden = 730,
            Keine_lizenzdatei_für_den_dongle_gefunden = 731,
            kann_licence_datei_nicht_öffnen = 732,
            licencedatei_ist_leer = 733,
            decryptete_daten_sind_nicht_ok = 734,
            donglenummer_passt_nicht_zum_angesteckten = 735,
            licencedatum_konnt_nicht_ermittelt_werden_oder_ist_falsch = 736,
            licence_abgelaufen = 737,
            Licence_ok = 738,
            Office_bereits_eingeloggt = 739,
            Nicht_gengend_Offices_freigeschaltet = 740,
            Matrix_Office = 741,
            Matrix2_Office = 742,
            Licensiertes_Device_bereits_eingeloggt = 743,
            nicht_genügend_Licensiertes_Devices_freigeschaltet = 744,
            Licensiertes_Device_IOS_ANDROID = 745,
            Licensiertes2_Device_IOS_ANDROID = 745,
            dongleserver_mit_ip_ = 747,

            /// <summary>
            /// The top of the dongle block, 796 to 799, is used for a busy dongle port, a stolen
            /// dongle, an expired demo and actions not allowed in the demo.
            /// </summary>
            Gerade_kein_Zugriff_auf_den_Dongle_LPT_besetzt_oä = 796,
            Geklauter_Dongle = 797,
            Demolaufzeit_abgelaufen = 798,
            In_der_Demo_nicht_möglich = 799,

            // Systemtraylib - Devices
            Fehler_im_Modul_Devices = 800,
            Konnte_IOMedium_nicht_ermitteln = 801,
            Fehler_beim_Starten_des_Subgeräts = 802,
            Fehler_beim_Schreiben_auf_Gerät = 803,
            Fehler_beim_Lesen_von_Gerät = 804,
            Fehler_beim_Anhalten_des_Subgeräts = 805,
            Fehler_beim_Auswählen_des_Subgeräts = 806,
            Resource_ist_belegt = 807,

            // Systemtraylib - KeyInput
            Fehler_beim_Aufruf_von_getKey = 810,
            Fehler_beim_Aufruf_von_readData = 811,
            Fehler_beim_Aufruf_von_readTracks = 812,
            Fehler_beim_Aufruf_von_Open = 813,
            Fehler_beim_Aufruf_von_isOpen = 814,

            // Systemtraylib - Display
            Fehler_beim_Aufruf_von_setData = 815,
            Fehler_beim_Aufruf_von_getWeight = 816,
            Fehler_beim_Aufruf_von_Change = 817,

            // Systemtraylib - Screenlib
            Fehler_beim_Aufruf_von_clear = 820,
            Fehler_beim_Aufruf_von_home = 821,
            Fehler_beim_Aufruf_von_setposition = 822,
            Fehler_beim_Aufruf_von_display = 823,    //received garbage from display
            Fehler_beim_Aufruf_von_bitmap = 824,
            Fehler_beim_Aufruf_des_KundendisplayBildschirmschoners = 825,
            
            // Systemtraylib - Printer
            Fehler_beim_Aufruf_von_print = 830,

            // Errors signalized by Applications
            Fehler_beim_HotelSuchen = 840,
            Fehler_beim_Abbuchen = 841,
            Fehler_beim_WiederDraufBuchen = 842,
            Fehler_beim_TipNachBuchen = 843,
            Fehler_beim_Abwerten = 880,
            Fehler_beim_Abwerten_rückgängig_machen = 881,
            Fehler_beim_Aufwerten = 882,
            Fehler_beim_Aufwerten_rückgängig_machen = 883,
            Karte_stimmt_nicht_mit_Tisch_Header_überein = 884,

            //Errors by KundenDB_Mod
            Fehler_im_Kunden_DB_Modul = 900,
            Kunde_Datm_abgelaufen = 901,
            Kunde_Uhrzeit_abgelaufen = 902,
            Kunde_Limit_unterschritten = 903,
            Kunde_Limit_berschritten = 904,
            Kunde_Limit_unterschritten2 = 905,
            Kunde_Limit_überschritten2 = 906,
            Kunde_kein_aktives_Konto = 907,
            Kunde_nicht_gefunden = 908,
            Kein_Konto_des_Kunden_gefunden = 909,
            Buchung_auf_falschen_Kontentyp = 910,
            Max_Anzahl_erreicht = 911,
            errNoDatabase = 920,

            //Errors by KartenDB_Mod
            Karten_Limit_erreicht = 930,

            //Errors by Kartenabbuchungen
            StoreTransaction_Fehler = 940,

            //Errors by Fisakldrucker.dll
            Fehler_beim_Fiskaldrucker = 1000,
            Fehler_beim_Beginnen_eines_Fiskal_Tages = 1001,
            Fehler_beim_Beenden_eines_Fiskal_Tages = 1002,
            Fehler_beim_Übertragen_des_Tischinhaltes = 1003,
            Fehler_beim_Stornieren_eines_Tischinhaltes = 1004,
            Fehler_beim_Öffnen_einer_Rechnung = 1005,
            Fehler_beim_Öffnen_einer_vereinfachten_Rechnung = 1006,
            Fehler_beim_Verbuchen_einer_Order = 1007,
            Fehler_beim_Verbuchen_einer_Zahlung = 1008,
            Fehler_beim_Drucken_der_Zwischensummme = 1009,
            Fehler_beim_Schließen_einer_Rechnung = 1010,
            Fehler_beim_Schließen_einer_vereinfachten_Rechnung = 1011,
            Fehler_beim_Drucken_eines_X_Reports = 1012,
            Fehler_beim_Drucken_eines_Periodenberichts = 1013,
            Fehler_beim_Anmelden_des_Kellners = 1014,
            Fehler_beim_Abfragen_ob_Umstellung_auf_Euro = 1015,
            Fehler_bei_der_Umstellung_auf_Euro = 1016,
            Fehler_beim_Umkopieren_der_Daten = 1017,

            //Fehler by Networklib
            Fehler_beim_Netzwerk = 2000,
            Falsche_Ip_Adresse = 2001,

            //Fehler by Cash-Coin
            errCashCoinLimit = 4000,
            errCashCoinPayment = 4001,
            errCashCoinCurrency = 4002,
            errCashCoinMissing = 4003,
            errCashCoinInvalid = 4004,
            errCashCoinFatal = 4005,
            errCashCoinWalletA = 4006,
            errCashCoinWalletB = 4007,

            //Fehler by Rundgängerfunktion
            errWalkNotFound = 4100,
            errWalkError = 4101,

            /// <summary>
            /// Table and order validation starts at 10001: missing or unknown tables, waiters,
            /// articles, payment types, VAT, currencies and discounts, then stock, locks and
            /// cancellation rules up to 10042.
            /// </summary>
            KeinTisch_angegeben = 10001,
            Tisch_existiert_nicht = 10002,
            Kein_Zieltisch_angegeben = 10003,
            Zieltisch_existiert_nicht = 10004,
            Kein_Kellner_angegeben = 10005,
            Kellner_existiert_nicht = 10006,
            Artikel_nicht_agegeben = 10007,
            Artikel_existiert_nicht = 10008,
            Anzahl_nicht_angegeben = 10009,
            Warengruppe_nicht_gefunden = 10010,
            Abrechnungsart_nicht_angegeben = 10011,
            Abrechnungsart_existiert_nicht = 10012,
            Mehrwertsteuer_nicht_angegeben = 10013,
            Mehrwertsteuer_existiert_nicht = 10014,
            Archivnummer_nicht_angegeben = 10015,
            Archiv_nicht_gefunden = 10016,
            Wärung_nicht_angegeben = 10017,
            Angegebene_Wärung_nicht_gefunden = 10018,
            Falsche_Abrechnungsart = 10019,
            Tisch_wurde_schon_restauriert = 10020,
            Tisch_muß_komplett_bezahlt_werden = 10021,
            Rabatt_nicht_angegeben = 10022,
            Rabatt_nicht_gefunden = 10023,
            Falscher_Rabatt = 10024,
            Preisebene_nicht_gefunden = 10025,
            Preisebene_kann_keinen_Rabatt = 10026,
            Tisch_bereits_zurückgenommen = 10027,
            Artikel_ist_inaktiv = 10030,
            Artikel_ist_ausgegangen_Mengenverwaltung = 10031,
            Batchreport_nicht_gefunden = 10032,
            Tisch_ist_belegt_Tisch_restaurieren = 10033,
            Kostenstelle_nicht_gefunden = 10034,
            Cloakingkellner_nicht_gefunden = 10035,
            Subventionsart_nicht_gefunden = 10036,
            EAN_Code_nicht_gefunden = 10037,
            Bei_Abrechnungsart_mit_NoCreditArt_wurde_ein_Auslagenartikel_gefunden = 10038,
            Fehler_beim_Anlegen_des_Locks_innerhalb_von_QArtQuantity = 10039,
            Kein_Sofortstorno_möglich = 10040,
            Darf_keine_Bestellungen_die_bereits_gebucht_sind_austauschen = 10041,
            Darf_keine_Bestellungen_die_noch_nicht_gebucht_sind_austauschen = 10042
        }

        /// <summary>
        /// Returns the identifier with its underscores, not a translated sentence; the -1 member
        /// yields "Fehlertext_nicht_gemappt".
        /// </summary>
        public static string GetErrorText(int FehlerCode)
        {
            PossibleErrorConstants x = GetErrorConstant(FehlerCode);
            return x.ToString();
        }

        public static PossibleErrorConstants GetErrorConstant(int FehlerCode)
        {
            return PossibleErrorConstants.Fehlertext_nicht_gemappt;
        }
    }
}
