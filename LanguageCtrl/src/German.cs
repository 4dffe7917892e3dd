/*
 * Builds the German language pack by filling a fresh LanguagePack with captions, each stored under
 * a two-digit group and a key whose leading digit pairs name its parent entry, such as "0302"
 * under "03" and "030201" under "0302". LanguageManager.GetLanguagePack picks a loaded pack by its
 * Code and returns the English default from English.CreateEnglishLanguagePack when no pack
 * matches. A pack built here can be saved with LanguageHandler.SerializeItem as a *.lang file,
 * which LanguageManager.LoadLanguagePacks reads back, or exported as XML with
 * CreateXMLFromLanguagePack for a translator to edit.
 */
namespace LanguageCtrl
{
    /// <summary>
    /// The German pack ("de"): the captions of the default pack in German.
    /// </summary>
    public static class German
    {
        /// <summary>
        /// Each call creates and fills a new pack, so two calls return two separate objects that
        /// share no state.
        /// </summary>
        public static LanguagePack CreateGermanLanguagePack()
        {
            LanguagePack lp = new LanguagePack();
            // GetLanguagePack compares this code with == on strings, an exact and case-sensitive
            // match, so a request for "DE" or "de-DE" misses this pack and gets the default
            // instead.
            lp.Code = "de";
            // The one-argument CreateXMLFromLanguagePack names its file after Name, so this pack
            // is written to the desktop as "Deutsch.xml".
            lp.Name = "Deutsch";

            // Main menu
            lp.Add("01", "01", "Datei");
            // A menu item's key is its menu's key plus two digits: "0101" to "0105" belong to the
            // "01" menu "Datei", just as "0201" to "0203" belong to "02".
            lp.Add("01", "0101", "Setup laden...");
            lp.Add("01", "0102", "Setup speichern...");
            lp.Add("01", "0103", "Weitere Setup-Dateien...");
            lp.Add("01", "0104", "Optionen...");
            lp.Add("01", "0105", "Beenden");
            lp.Add("01", "02", "Speicher");
            lp.Add("01", "0201", "Speicher kopieren");
            lp.Add("01", "0202", "Aktuellen Speicher zurücksetzen");
            lp.Add("01", "0203", "Speicher aus Datei laden");
            lp.Add("01", "03", "Einstellungen");
            lp.Add("01", "0301", "Konfigurationsassistent...");
            lp.Add("01", "0302", "Bass Boost");
            // A third pair of digits marks a submenu choice: "030201" and "030202" are the two
            // choices under "0302" Bass Boost.
            lp.Add("01", "030201", "Aus");
            lp.Add("01", "030202", "Ein");
            lp.Add("01", "0303", "De-Equalizer");
            // "Aus" and "Ein" appear again because every entry has its own key; "030303" adds a
            // third choice that "0302" does not have.
            lp.Add("01", "030301", "Aus");
            lp.Add("01", "030302", "Ein");
            lp.Add("01", "030303", "Zurücksetzen");
            lp.Add("01", "0304", "Modus");
            // The same two mode captions are repeated for the status bar under "070301" and
            // "070302", so a change of wording belongs in both places.
            lp.Add("01", "030401", "Standard");
            lp.Add("01", "030402", "Experte");
            lp.Add("01", "0305", "Eingangskonfiguration...");
            lp.Add("01", "0306", "Geräteoptionen...");
            lp.Add("01", "04", "Gerät");
            lp.Add("01", "0401", "Synchronisieren");
            // "040101" and "040102" are the read and write choices under "0401" Synchronisieren.
            lp.Add("01", "040101", "Vom Gerät lesen");
            lp.Add("01", "040102", "Auf das Gerät schreiben");
            lp.Add("01", "0402", "Abschließen");
            lp.Add("01", "0403", "Firmware-Update...");
            lp.Add("01", "0404", "Werkseinstellungen wiederherstellen");
            // The "05" menu and its first item "0501" share the caption "Hilfe"; they stay two
            // entries because their keys differ.
            lp.Add("01", "05", "Hilfe");
            lp.Add("01", "0501", "Hilfe");
            lp.Add("01", "0502", "Anleitungen");
            lp.Add("01", "0503", "Handbuch");
            lp.Add("01", "0504", "Diagnose");
            lp.Add("01", "0505", "Nach Updates suchen");
            lp.Add("01", "0506", "Beim Start nach Updates suchen");
            lp.Add("01", "0507", "Produkt registrieren");
            lp.Add("01", "0508", "Über");

            // Status bar
            lp.Add("01", "0701", "Bass Boost");
            // The status bar shares group "01" with the menu, but its keys start with "07", a
            // prefix no menu entry here uses, so the two sets never collide.
            lp.Add("01", "0702", "De-Equalizer");
            lp.Add("01", "0703", "Modus:");
            lp.Add("01", "070301", "Standard");
            lp.Add("01", "070302", "Experte");

            // Levels panel: rows, sources, memories
            lp.Add("02", "0101", "Solo");
            lp.Add("02", "0102", "Stumm");
            lp.Add("02", "0103", "Link");
            lp.Add("02", "0104", "Vol");
            lp.Add("02", "0105", "Sub");
            lp.Add("02", "0201", "Master");
            lp.Add("02", "0202", "Opt 1");
            lp.Add("02", "0203", "Opt 2");
            lp.Add("02", "0204", "Aux");
            // The memories keep single-letter names, A to D, in both packs of this document.
            lp.Add("02", "0301", "A");
            lp.Add("02", "0302", "B");
            lp.Add("02", "0303", "C");
            lp.Add("02", "0304", "D");

            // Levels panel display: unit status and the labels the values are appended to
            lp.Add("02", "0401", "Verbunden");
            lp.Add("02", "0402", "Bootloader-Modus");
            lp.Add("02", "0403", "Nicht verbunden");
            lp.Add("02", "0404", "Unbekannter Modus");
            // "welnoRix" is kept verbatim; the Italian pack holds the same text under this key.
            lp.Add("02", "0501", "welnoRix");
            lp.Add("02", "0601", "Soundprozessor");
            // Each of these labels ends in a space, so an appended value stays apart from the
            // colon; dropping the space would run label and value together.
            lp.Add("02", "0701", "FW: ");
            lp.Add("02", "0801", "DRC: ");
            lp.Add("02", "0901", "S/N: ");
            lp.Add("02", "1001", "Boot: ");

            // Channel names: 10YY bandwidth, 11XX front code
            lp.Add("03", "0001", "Nicht verwendet");
            // "0001" and "0004" lie outside both the 10YY and the 11XX ranges.
            lp.Add("03", "0004", "Nicht zugewiesen");
            lp.Add("03", "1001", "Mitteltöner");
            lp.Add("03", "1002", "Hoch-Mitteltöner");
            lp.Add("03", "1003", "Hochtöner");
            lp.Add("03", "1004", "Tieftöner");
            lp.Add("03", "1128", "Vorne links");
            lp.Add("03", "1130", "Vorne rechts");
            lp.Add("03", "1148", "Hinten links");
            lp.Add("03", "1150", "Hinten rechts");
            lp.Add("03", "1160", "Mitte");
            lp.Add("03", "1180", "Subwoofer");
            lp.Add("03", "1188", "Subwoofer links");
            lp.Add("03", "1190", "Subwoofer rechts");
            // "11FF" is the choice of no speaker at all.
            lp.Add("03", "11FF", "Keiner");

            // Wizard: buttons and page texts
            lp.Add("06", "0101", "Fertig");
            // Wizard buttons; the arrows of "Weiter >" and "< Zurück" are part of the caption
            // text.
            lp.Add("06", "0102", "Abbrechen");
            lp.Add("06", "0103", "Weiter >");
            lp.Add("06", "0104", "< Zurück");
            lp.Add("06", "0202", "Die Eingänge des Geräts und das Signal an jedem Eingang.");
            lp.Add("06", "020201", "Wählen Sie das Signal, das jeder Eingang des Geräts vom Autoradio erhält.");
            // The eight-digit keys are the three choices under "020202", one more level by the
            // same two-digits-per-level rule.
            lp.Add("06", "02020201", "Subwoofer-Pre-out");
            lp.Add("06", "02020202", "Parallel zu den Lautsprechern");
            lp.Add("06", "02020203", "Stereo-Subwoofer");
            lp.Add("06", "020301", "Spielen Sie den Testtitel am Autoradio mit der höchsten unverzerrten Lautstärke ab und drücken Sie dann Weiter.");
            lp.Add("06", "020601", "Wählen Sie den Lautsprecher, der an jedem Ausgang des Geräts angeschlossen ist.");
            lp.Add("06", "020602", "Gebrückt");
            // "020611" to "020615" are five separate messages, one for each kind of wrong speaker
            // selection, so each can be shown on its own.
            lp.Add("06", "020611", "Wählen Sie mindestens einen Lautsprecher.");
            lp.Add("06", "020612", "Ein Lautsprecher ist doppelt gewählt.");
            lp.Add("06", "020613", "Einem linken oder rechten Lautsprecher fehlt sein Partner auf der anderen Seite (beide müssen gleich gebrückt sein).");
            // The output pairs 1+2 to 7+8 are written into the caption, so a translation has to
            // carry them over unchanged.
            lp.Add("06", "020614", "Zu wenige Verstärkerausgänge: ein gebrückter Lautsprecher belegt ein Paar (1+2, 3+4, 5+6, 7+8).");
            lp.Add("06", "020615", "Zwei Lautsprecher sind am selben Ausgang angeschlossen.");
            lp.Add("06", "020701", "Wählen Sie den Verstärkerausgang, an dem jeder Lautsprecher angeschlossen ist. Ein gebrückter Lautsprecher belegt zwei Ausgänge.");

            // Dialogs: firmware update progress, options, input configuration, bass boost
            lp.Add("07", "0201", "Firmware wird in den Speicher geschrieben...");
            lp.Add("07", "0202", "Gerät wird programmiert...");
            lp.Add("07", "0203", "Gerät wird neu gestartet...");
            // "020202" exists in group "07" as well as in group "06" with a different caption; the
            // group is what keeps such keys apart.
            lp.Add("07", "020202", "Subwoofer-Zusammensetzung");
            // "04" is the Options dialog's title and "0401", "0402" its labels, the same
            // parent-and-child rule as the menu.
            lp.Add("07", "04", "Optionen");
            lp.Add("07", "0401", "Sprache:");
            lp.Add("07", "0402", "Sprachpaket holen");
            lp.Add("07", "070101", "Einschalten über Lautsprechersignal (ART)");
            lp.Add("07", "070102", "Einschaltverzögerung:");
            lp.Add("07", "070103", "Ausschaltverzögerung:");
            lp.Add("07", "070104", "Master-Eingang automatisch wählen");
            lp.Add("07", "070105", "Pegel der Master-Wahl:");
            lp.Add("07", "070106", "Rückkehrverzögerung der Master-Wahl:");
            lp.Add("07", "070107", "Bevorzugter Speicher je Eingang");
            // "0801" heads the bass boost dialog and "080101", "080102" are its two choices under
            // it.
            lp.Add("07", "0801", "Bass Boost");
            lp.Add("07", "080101", "Subwoofer");
            lp.Add("07", "080102", "Tieftöner");
            lp.Add("07", "0802", "Limiter-Status");

            // Message boxes: titles (two digits) and texts
            lp.Add("08", "01", "Update abgeschlossen");
            // Message texts start with the digits of their title: "0101" and "0102" go with title
            // "01", the "02xx" texts with "02" Warnung and the "03xx" texts with "03" Fehler.
            lp.Add("08", "0101", "Die Firmware wurde aktualisiert. Schalten Sie das Gerät aus und wieder ein und starten Sie das Programm neu.");
            lp.Add("08", "0102", "Die Firmware wurde aktualisiert und das Gerät neu gestartet. Starten Sie das Programm neu.");
            lp.Add("08", "02", "Warnung");
            lp.Add("08", "0201", "Die Verzögerung der gewählten Kanäle kann nicht weiter verringert werden.");
            lp.Add("08", "0202", "Die Verzögerung der gewählten Kanäle kann nicht weiter erhöht werden.");
            lp.Add("08", "0203", "Die Hörposition wurde geändert. Verzögerungen für die neue Position zurücksetzen?");
            lp.Add("08", "0204", "Der Standardmodus setzt die Frequenzweiche jedes Ausgangs in allen Speichern zurück. Fortfahren?");
            lp.Add("08", "0205", "Das aktuelle Setup wird dauerhaft im Gerät gespeichert. Fortfahren?");
            lp.Add("08", "0206", "Alle Einstellungen des Geräts werden auf die Werkseinstellungen zurückgesetzt. Fortfahren?");
            lp.Add("08", "0207", "Die Einstellung weicht von der im Gerät gespeicherten ab. Trotzdem beenden?");
            lp.Add("08", "0208", "Die Datei kann nicht gelesen werden.");
            lp.Add("08", "0209", "Alle Einstellungen des aktuellen Speichers werden zurückgesetzt. Fortfahren?");
            lp.Add("08", "0214", "Die Firmware des Geräts ist älter, als dieses Programm verlangt. Das Programm wird beendet.");
            lp.Add("08", "0215", "Die Datei wurde für eine andere Lautsprecheranordnung gespeichert: ihr Speicher kann nicht geladen werden.");
            lp.Add("08", "03", "Fehler");
            lp.Add("08", "0301", "Das Firmware-Update ist fehlgeschlagen.");
            lp.Add("08", "0302", "Die Firmware-Datei kann nicht geöffnet werden.");
            lp.Add("08", "0303", "Das Setup konnte nicht im Gerät gespeichert werden.");
            lp.Add("08", "0304", "Das Zurücksetzen auf Werkseinstellungen ist fehlgeschlagen.");
            lp.Add("08", "0307", "Die Kommunikation mit dem Gerät ist fehlgeschlagen.");
            lp.Add("08", "0309", "Die Geräteeinstellungen können nicht angezeigt werden.");
            lp.Add("08", "05", "Gerät verbunden");
            lp.Add("08", "0501", "Ein Gerät wurde angeschlossen. Sein Setup lesen oder das angezeigte Setup auf das Gerät schreiben?");
            lp.Add("08", "06", "Diagnose");
            lp.Add("08", "0601", "Die Diagnosedatei wurde auf dem Desktop gespeichert.");
            lp.Add("08", "07", "Verbindungsfehler");
            lp.Add("08", "0701", "Die Website ist nicht erreichbar. Prüfen Sie die Internetverbindung.");
            lp.Add("08", "08", "Nach Updates suchen");
            lp.Add("08", "0801", "Kein Update verfügbar.");

            // Status bar busy texts
            lp.Add("08", "1001", "Bereit");
            // Busy texts use group "08" from "1001" on, beyond every message title and text key,
            // so none of them collides with a message box entry.
            lp.Add("08", "1002", "Bitte warten...");
            lp.Add("08", "1003", "Datei wird geladen...");
            lp.Add("08", "1004", "Datei wird gespeichert...");
            lp.Add("08", "1005", "Konfigurationsassistent...");
            lp.Add("08", "1006", "Firmware wird aktualisiert...");
            lp.Add("08", "1007", "Werkseinstellungen werden wiederhergestellt...");
            lp.Add("08", "1010", "Setup wird im Gerät gespeichert...");

            // Buttons
            lp.Add("99", "9901", "Schließen");
            // Buttons use group "99"; "Abbrechen" is also wizard key "0102" of group "06", and the
            // two entries are set separately.
            lp.Add("99", "9902", "Ja");
            lp.Add("99", "9903", "Nein");
            lp.Add("99", "9904", "OK");
            lp.Add("99", "9905", "Abbrechen");
            lp.Add("99", "9906", "Speichern");
            lp.Add("99", "9907", "Lesen");
            lp.Add("99", "9908", "Schreiben");

            // Equalizer panel
            lp.Add("09", "0901", "Bypass");
            // "Link L/R" keeps the letters for left and right; the Italian pack uses "Link S/D"
            // under the same key.
            lp.Add("09", "0902", "Link L/R");

            // Crossover and delay panel
            lp.Add("05", "0501", "Frequenzweiche");
            // "0502" to "0505" are the four filter types, from full range to band pass.
            lp.Add("05", "0502", "Vollbereich");
            lp.Add("05", "0503", "Tiefpass");
            lp.Add("05", "0504", "Hochpass");
            lp.Add("05", "0505", "Bandpass");
            lp.Add("05", "0506", "Phase");
            lp.Add("05", "0507", "Verzögerung");
            lp.Add("05", "0508", "Abstand");
            lp.Add("05", "0509", "Relative Verzögerung");
            lp.Add("05", "0510", "Feinverzögerung");

            // The caller gets the filled pack, with Code, Name and every caption added above.
            return lp;
        }
    }
}
