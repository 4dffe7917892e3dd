/*
 * Builds the Italian language pack: a new LanguagePack whose captions sit under a two-digit group
 * and a key that grows by two digits per level, so "0302" is a child of "03" and "030201" a child
 * of "0302". LanguageManager.GetLanguagePack finds a loaded pack by its Code and returns the
 * English default when none matches. Saved with LanguageHandler.SerializeItem as a *.lang file,
 * the pack is one of those LanguageManager.LoadLanguagePacks reads back; CreateXMLFromLanguagePack
 * writes it as XML a translator can edit.
 */
namespace LanguageCtrl
{
    /// <summary>
    /// The Italian pack ("it"): the captions of the default pack in Italian.
    /// </summary>
    public static class Italian
    {
        /// <summary>
        /// Every call builds a separate pack object; nothing is kept between calls.
        /// </summary>
        public static LanguagePack CreateItalianLanguagePack()
        {
            LanguagePack lp = new LanguagePack();
            // The match in GetLanguagePack is exact string equality, case included, so only "it"
            // finds this pack; "IT" or "it-IT" falls back to the default.
            lp.Code = "it";
            // The one-argument CreateXMLFromLanguagePack uses Name as the file name, giving
            // "Italiano.xml" on the desktop.
            lp.Name = "Italiano";

            // Main menu
            lp.Add("01", "01", "File");
            // Items of a menu extend its key by two digits: "0101" to "0105" belong to "01" File,
            // and "0201" to "0203" to "02" Memorie.
            lp.Add("01", "0101", "Carica setup...");
            lp.Add("01", "0102", "Salva setup...");
            lp.Add("01", "0103", "Altri file di setup...");
            lp.Add("01", "0104", "Opzioni...");
            lp.Add("01", "0105", "Esci");
            lp.Add("01", "02", "Memorie");
            lp.Add("01", "0201", "Copia memoria");
            lp.Add("01", "0202", "Azzera memoria corrente");
            lp.Add("01", "0203", "Carica memoria da file");
            lp.Add("01", "03", "Impostazioni");
            lp.Add("01", "0301", "Configurazione guidata...");
            lp.Add("01", "0302", "Bass boost");
            // "030201" and "030202" add a third pair of digits, making them the two choices under
            // "0302" Bass boost.
            lp.Add("01", "030201", "Disattivato");
            lp.Add("01", "030202", "Attivato");
            lp.Add("01", "0303", "De-equalizzatore");
            // The repeated "Disattivato" and "Attivato" are separate entries with their own keys;
            // "030303" is a third choice found only under "0303".
            lp.Add("01", "030301", "Disattivato");
            lp.Add("01", "030302", "Attivato");
            lp.Add("01", "030303", "Azzera");
            lp.Add("01", "0304", "Modalità");
            // The status bar holds the same mode captions again under "070301" and "070302";
            // changing one wording means changing both.
            lp.Add("01", "030401", "Standard");
            lp.Add("01", "030402", "Esperto");
            lp.Add("01", "0305", "Configurazione ingressi...");
            lp.Add("01", "0306", "Opzioni dispositivo...");
            lp.Add("01", "04", "Dispositivo");
            lp.Add("01", "0401", "Sincronizza");
            // The read and write choices under "0401" Sincronizza.
            lp.Add("01", "040101", "Leggi dal dispositivo");
            lp.Add("01", "040102", "Scrivi nel dispositivo");
            lp.Add("01", "0402", "Finalizza");
            lp.Add("01", "0403", "Aggiornamento firmware...");
            lp.Add("01", "0404", "Ripristina impostazioni di fabbrica");
            // "05" and "0501" both read "Aiuto" but are two entries because their keys differ.
            lp.Add("01", "05", "Aiuto");
            lp.Add("01", "0501", "Aiuto");
            lp.Add("01", "0502", "Tutorial");
            lp.Add("01", "0503", "Manuale");
            lp.Add("01", "0504", "Diagnostica");
            lp.Add("01", "0505", "Verifica aggiornamenti");
            lp.Add("01", "0506", "Verifica aggiornamenti all'avvio");
            lp.Add("01", "0507", "Registra prodotto");
            lp.Add("01", "0508", "Informazioni");

            // Status bar
            lp.Add("01", "0701", "Bass boost");
            // These status bar keys share group "01" with the menu but start with "07", which no
            // menu key here starts with, so the two sets stay apart.
            lp.Add("01", "0702", "De-equalizzatore");
            lp.Add("01", "0703", "Modalità:");
            lp.Add("01", "070301", "Standard");
            lp.Add("01", "070302", "Esperto");

            // Levels panel: rows, sources, memories
            lp.Add("02", "0101", "Solo");
            lp.Add("02", "0102", "Mute");
            lp.Add("02", "0103", "Link");
            lp.Add("02", "0104", "Vol");
            lp.Add("02", "0105", "Sub");
            lp.Add("02", "0201", "Master");
            // "Ott 1" and "Ott 2" stand under the same keys as the German "Opt 1" and "Opt 2".
            lp.Add("02", "0202", "Ott 1");
            lp.Add("02", "0203", "Ott 2");
            lp.Add("02", "0204", "Aux");
            // Memories A to D keep their single letters in both packs of this document.
            lp.Add("02", "0301", "A");
            lp.Add("02", "0302", "B");
            lp.Add("02", "0303", "C");
            lp.Add("02", "0304", "D");

            // Levels panel display: unit status and the labels the values are appended to
            lp.Add("02", "0401", "Connesso");
            lp.Add("02", "0402", "Modalità bootloader");
            lp.Add("02", "0403", "Non connesso");
            lp.Add("02", "0404", "Modalità sconosciuta");
            // "welnoRix" is left as is; the German pack has the same text under this key.
            lp.Add("02", "0501", "welnoRix");
            lp.Add("02", "0601", "Processore audio");
            // The trailing space of each label separates it from the value appended after it;
            // without it the two would run together.
            lp.Add("02", "0701", "FW: ");
            lp.Add("02", "0801", "DRC: ");
            lp.Add("02", "0901", "S/N: ");
            lp.Add("02", "1001", "Boot: ");

            // Channel names: 10YY bandwidth, 11XX front code
            lp.Add("03", "0001", "Non usato");
            // "0001" and "0004" fall outside the 10YY and 11XX ranges.
            lp.Add("03", "0004", "Non assegnato");
            // The bandwidth names are written in lower case, unlike the position names from "1128"
            // on.
            lp.Add("03", "1001", "medio");
            lp.Add("03", "1002", "medio-alto");
            lp.Add("03", "1003", "tweeter");
            lp.Add("03", "1004", "woofer");
            lp.Add("03", "1128", "Anteriore sinistro");
            lp.Add("03", "1130", "Anteriore destro");
            lp.Add("03", "1148", "Posteriore sinistro");
            lp.Add("03", "1150", "Posteriore destro");
            lp.Add("03", "1160", "Centrale");
            lp.Add("03", "1180", "Subwoofer");
            lp.Add("03", "1188", "Subwoofer sinistro");
            lp.Add("03", "1190", "Subwoofer destro");
            // "11FF" is the no-speaker choice "Nessuno".
            lp.Add("03", "11FF", "Nessuno");

            // Wizard: buttons and page texts
            lp.Add("06", "0101", "Fine");
            lp.Add("06", "0102", "Annulla");
            // The arrows in "Avanti >" and "< Indietro" are part of the button captions.
            lp.Add("06", "0103", "Avanti >");
            lp.Add("06", "0104", "< Indietro");
            lp.Add("06", "0202", "Gli ingressi del dispositivo e il segnale che ciascuno riceve.");
            lp.Add("06", "020201", "Scegli il segnale che ogni ingresso del dispositivo riceve dall'autoradio.");
            // The three eight-digit keys are the choices under "020202", one level below it.
            lp.Add("06", "02020201", "Pre-out subwoofer");
            lp.Add("06", "02020202", "In parallelo agli altoparlanti");
            lp.Add("06", "02020203", "Subwoofer stereo");
            lp.Add("06", "020301", "Riproduci la traccia di prova sull'autoradio al volume massimo senza distorsione, poi premi Avanti.");
            lp.Add("06", "020601", "Scegli l'altoparlante collegato a ogni uscita del dispositivo.");
            lp.Add("06", "020602", "A ponte");
            // Each of "020611" to "020615" is its own message for one kind of wrong speaker
            // selection.
            lp.Add("06", "020611", "Scegli almeno un altoparlante.");
            lp.Add("06", "020612", "Un altoparlante è scelto due volte.");
            lp.Add("06", "020613", "Un altoparlante sinistro o destro non ha il suo compagno dall'altro lato (entrambi devono essere a ponte allo stesso modo).");
            // The output pairs 1+2 to 7+8 are part of the text and must survive translation
            // unchanged.
            lp.Add("06", "020614", "Uscite dell'amplificatore insufficienti: un altoparlante a ponte occupa una coppia (1+2, 3+4, 5+6, 7+8).");
            lp.Add("06", "020615", "Due altoparlanti sono collegati alla stessa uscita.");
            lp.Add("06", "020701", "Scegli l'uscita dell'amplificatore a cui è collegato ogni altoparlante. Un altoparlante a ponte occupa due uscite.");

            // Dialogs: firmware update progress, options, input configuration, bass boost
            lp.Add("07", "0201", "Scrittura del firmware in memoria...");
            lp.Add("07", "0202", "Programmazione del dispositivo...");
            lp.Add("07", "0203", "Riavvio del dispositivo...");
            // The same key "020202" also exists in group "06" with another caption; the group
            // keeps them apart.
            lp.Add("07", "020202", "Composizione subwoofer");
            // "04" is the title of the Options dialog, with "0401" and "0402" as its labels below
            // it.
            lp.Add("07", "04", "Opzioni");
            lp.Add("07", "0401", "Lingua:");
            lp.Add("07", "0402", "Scarica pacchetto lingua");
            lp.Add("07", "070101", "Accensione da segnale altoparlanti (ART)");
            lp.Add("07", "070102", "Ritardo di accensione:");
            lp.Add("07", "070103", "Ritardo di spegnimento:");
            lp.Add("07", "070104", "Selezione automatica dell'ingresso master");
            lp.Add("07", "070105", "Livello di selezione master:");
            lp.Add("07", "070106", "Ritardo di ritorno della selezione master:");
            lp.Add("07", "070107", "Memoria preferita di ogni ingresso");
            // "0801" heads the bass boost dialog, with its two choices "080101" and "080102" under
            // it.
            lp.Add("07", "0801", "Bass boost");
            lp.Add("07", "080101", "Subwoofer");
            lp.Add("07", "080102", "Woofer");
            lp.Add("07", "0802", "Stato limitatore");

            // Message boxes: titles (two digits) and texts
            lp.Add("08", "01", "Aggiornamento completato");
            // A message text carries its title's digits in front: "0101" and "0102" go with "01",
            // the "02xx" texts with "02" Attenzione and the "03xx" texts with "03" Errore.
            lp.Add("08", "0101", "Il firmware è stato aggiornato. Spegni e riaccendi il dispositivo, poi riavvia il programma.");
            lp.Add("08", "0102", "Il firmware è stato aggiornato e il dispositivo riavviato. Riavvia il programma.");
            lp.Add("08", "02", "Attenzione");
            lp.Add("08", "0201", "Il ritardo dei canali selezionati non può essere ridotto ulteriormente.");
            lp.Add("08", "0202", "Il ritardo dei canali selezionati non può essere aumentato ulteriormente.");
            lp.Add("08", "0203", "La posizione di ascolto è cambiata. Azzerare i ritardi per la nuova posizione?");
            lp.Add("08", "0204", "La modalità standard azzera il crossover di ogni uscita in tutte le memorie. Continuare?");
            lp.Add("08", "0205", "Il setup corrente sarà memorizzato in modo permanente nel dispositivo. Continuare?");
            lp.Add("08", "0206", "Tutte le impostazioni del dispositivo torneranno ai valori di fabbrica. Continuare?");
            lp.Add("08", "0207", "La configurazione è diversa da quella memorizzata nel dispositivo. Uscire comunque?");
            lp.Add("08", "0208", "Impossibile leggere il file.");
            lp.Add("08", "0209", "Tutte le impostazioni della memoria corrente saranno azzerate. Continuare?");
            lp.Add("08", "0214", "Il firmware del dispositivo è più vecchio di quanto richiede il programma. Il programma verrà chiuso.");
            lp.Add("08", "0215", "Il file è stato salvato per un'altra disposizione degli altoparlanti: la memoria non può essere caricata.");
            lp.Add("08", "03", "Errore");
            lp.Add("08", "0301", "Aggiornamento del firmware non riuscito.");
            lp.Add("08", "0302", "Impossibile aprire il file del firmware.");
            lp.Add("08", "0303", "Impossibile memorizzare il setup nel dispositivo.");
            lp.Add("08", "0304", "Ripristino delle impostazioni di fabbrica non riuscito.");
            lp.Add("08", "0307", "Comunicazione con il dispositivo non riuscita.");
            lp.Add("08", "0309", "Impossibile mostrare le impostazioni del dispositivo.");
            lp.Add("08", "05", "Dispositivo connesso");
            lp.Add("08", "0501", "È stato connesso un dispositivo. Leggere il suo setup o scrivere in esso il setup mostrato?");
            lp.Add("08", "06", "Diagnostica");
            lp.Add("08", "0601", "Il file di diagnostica è stato salvato sul desktop.");
            lp.Add("08", "07", "Errore di connessione");
            lp.Add("08", "0701", "Impossibile raggiungere il sito web. Verifica la connessione a Internet.");
            lp.Add("08", "08", "Verifica aggiornamenti");
            lp.Add("08", "0801", "Nessun aggiornamento disponibile.");

            // Status bar busy texts
            lp.Add("08", "1001", "Pronto");
            // Busy texts take group "08" keys from "1001" on, above every message box key, so no
            // collision is possible.
            lp.Add("08", "1002", "Attendere...");
            lp.Add("08", "1003", "Caricamento file...");
            lp.Add("08", "1004", "Salvataggio file...");
            lp.Add("08", "1005", "Configurazione guidata...");
            lp.Add("08", "1006", "Aggiornamento firmware...");
            lp.Add("08", "1007", "Ripristino impostazioni di fabbrica...");
            lp.Add("08", "1010", "Memorizzazione del setup nel dispositivo...");

            // Buttons
            lp.Add("99", "9901", "Chiudi");
            // Buttons live in group "99"; "Annulla" also appears as wizard key "0102" in group
            // "06" and is set in both places.
            lp.Add("99", "9902", "Sì");
            lp.Add("99", "9903", "No");
            lp.Add("99", "9904", "OK");
            lp.Add("99", "9905", "Annulla");
            lp.Add("99", "9906", "Salva");
            lp.Add("99", "9907", "Leggi");
            lp.Add("99", "9908", "Scrivi");

            // Equalizer panel
            lp.Add("09", "0901", "Bypass");
            // "S/D" stands for sinistro and destro, the letters for left and right in this pack.
            lp.Add("09", "0902", "Link S/D");

            // Crossover and delay panel
            lp.Add("05", "0501", "Crossover");
            // "0502" to "0505" name the four filter types, from full range to band pass.
            lp.Add("05", "0502", "Gamma intera");
            lp.Add("05", "0503", "Passa basso");
            lp.Add("05", "0504", "Passa alto");
            lp.Add("05", "0505", "Passa banda");
            lp.Add("05", "0506", "Fase");
            lp.Add("05", "0507", "Ritardo");
            lp.Add("05", "0508", "Distanza");
            lp.Add("05", "0509", "Ritardo relativo");
            lp.Add("05", "0510", "Ritardo fine");

            // The pack is returned with Code, Name and all captions added above.
            return lp;
        }
    }
}
