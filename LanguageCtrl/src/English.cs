/*
 * Builds the English caption pack. Captions are stored under a section code and a key, and the
 * panels read them back by that same pair, as FilterSettings.SetLanguage does with GetItem("05",
 * "0501") and the rest. Each call to CreateEnglishLanguagePack creates a new LanguagePack, sets
 * its code and name, adds every caption and returns it, so no state is shared between calls.
 */
namespace LanguageCtrl
{
    /// <summary>
    /// The default pack: every caption the program asks for.
    /// </summary>
    public static class English
    {
        /// <summary>
        /// Keys are unique only within a section: "0501" is a Help menu entry under "01", a display
        /// entry under "02" and the crossover title under "05". In the calls shown, no section and
        /// key pair is added twice, so nothing here relies on how Add treats a repeat.
        /// </summary>
        public static LanguagePack CreateEnglishLanguagePack()
        {
            LanguagePack lp = new LanguagePack();
            lp.Code = "en";
            lp.Name = "English";

            // Main menu
            lp.Add("01", "01", "File");
            lp.Add("01", "0101", "Load setup...");
            lp.Add("01", "0102", "Save setup...");
            lp.Add("01", "0103", "More setup files...");
            lp.Add("01", "0104", "Options...");
            lp.Add("01", "0105", "Exit");
            lp.Add("01", "02", "Memories");
            lp.Add("01", "0201", "Copy memory");
            lp.Add("01", "0202", "Reset current memory");
            lp.Add("01", "0203", "Load memory from file");
            lp.Add("01", "03", "Settings");
            lp.Add("01", "0301", "Configuration wizard...");
            lp.Add("01", "0302", "Bass boost");
            // The Disabled/Enabled pairs of Bass boost and De-equalizer repeat the same words
            // under separate keys, so each menu's choices are looked up and can be translated on
            // their own.
            lp.Add("01", "030201", "Disabled");
            lp.Add("01", "030202", "Enabled");
            lp.Add("01", "0303", "De-equalizer");
            lp.Add("01", "030301", "Disabled");
            lp.Add("01", "030302", "Enabled");
            lp.Add("01", "030303", "Reset");
            lp.Add("01", "0304", "Mode");
            lp.Add("01", "030401", "Standard");
            lp.Add("01", "030402", "Expert");
            lp.Add("01", "0305", "Input configuration...");
            lp.Add("01", "0306", "Device options...");
            lp.Add("01", "04", "Device");
            lp.Add("01", "0401", "Synchronize");
            lp.Add("01", "040101", "Read from device");
            lp.Add("01", "040102", "Write to device");
            lp.Add("01", "0402", "Finalize");
            lp.Add("01", "0403", "Firmware update...");
            lp.Add("01", "0404", "Reset to factory defaults");
            lp.Add("01", "05", "Help");
            lp.Add("01", "0501", "Help");
            lp.Add("01", "0502", "Tutorials");
            lp.Add("01", "0503", "Manual");
            lp.Add("01", "0504", "Diagnostic");
            lp.Add("01", "0505", "Check for updates");
            lp.Add("01", "0506", "Check for updates on startup");
            lp.Add("01", "0507", "Register product");
            lp.Add("01", "0508", "About");

            // Status bar
            lp.Add("01", "0701", "Bass boost");
            lp.Add("01", "0702", "De-equalizer");
            lp.Add("01", "0703", "Mode:");
            lp.Add("01", "070301", "Standard");
            lp.Add("01", "070302", "Expert");

            // Levels panel: rows, sources, memories
            lp.Add("02", "0101", "Solo");
            lp.Add("02", "0102", "Mute");
            lp.Add("02", "0103", "Link");
            lp.Add("02", "0104", "Vol");
            lp.Add("02", "0105", "Sub");
            lp.Add("02", "0201", "Master");
            lp.Add("02", "0202", "Opt 1");
            lp.Add("02", "0203", "Opt 2");
            lp.Add("02", "0204", "Aux");
            lp.Add("02", "0301", "A");
            lp.Add("02", "0302", "B");
            lp.Add("02", "0303", "C");
            lp.Add("02", "0304", "D");

            // Levels panel display: unit status and the labels the values are appended to
            lp.Add("02", "0401", "Connected");
            lp.Add("02", "0402", "Bootloader mode");
            lp.Add("02", "0403", "Not connected");
            lp.Add("02", "0404", "Unknown mode");
            lp.Add("02", "0501", "welnoRix");
            lp.Add("02", "0601", "Sound processor");
            // The labels from FW to Boot end in a colon and a trailing space, which sets apart the
            // value appended after them; a translated label needs the same ending.
            lp.Add("02", "0701", "FW: ");
            lp.Add("02", "0801", "DRC: ");
            lp.Add("02", "0901", "S/N: ");
            lp.Add("02", "1001", "Boot: ");

            // Channel names: 10YY bandwidth, 11XX front code
            lp.Add("03", "0001", "Not used");
            lp.Add("03", "0004", "Not assigned");
            lp.Add("03", "1001", "midrange");
            lp.Add("03", "1002", "mid-high");
            lp.Add("03", "1003", "tweeter");
            lp.Add("03", "1004", "woofer");
            lp.Add("03", "1128", "Front left");
            lp.Add("03", "1130", "Front right");
            lp.Add("03", "1148", "Rear left");
            lp.Add("03", "1150", "Rear right");
            lp.Add("03", "1160", "Center");
            lp.Add("03", "1180", "Subwoofer");
            lp.Add("03", "1188", "Subwoofer left");
            lp.Add("03", "1190", "Subwoofer right");
            lp.Add("03", "11FF", "None");

            // Wizard: buttons and page texts
            lp.Add("06", "0101", "Finish");
            lp.Add("06", "0102", "Cancel");
            lp.Add("06", "0103", "Next >");
            lp.Add("06", "0104", "< Back");
            lp.Add("06", "0202", "The inputs of the unit and the signal each one receives.");
            lp.Add("06", "020201", "Choose the signal each input of the unit receives from the head unit.");
            lp.Add("06", "02020201", "Subwoofer pre-out");
            lp.Add("06", "02020202", "Parallel to the speakers");
            lp.Add("06", "02020203", "Stereo subwoofer");
            lp.Add("06", "020301", "Play the test track on the head unit at the highest volume without distortion, then press Next.");
            lp.Add("06", "020601", "Choose the speaker connected to each output of the unit.");
            lp.Add("06", "020602", "Bridged");
            // 020611 to 020615 are the messages for a speaker assignment that cannot be accepted:
            // none chosen, one chosen twice, a side without a partner, too few outputs for
            // bridging, and two speakers on one output.
            lp.Add("06", "020611", "Choose at least one speaker.");
            lp.Add("06", "020612", "A speaker is chosen twice.");
            lp.Add("06", "020613", "A left or right speaker has no partner on the other side (both must be bridged alike).");
            lp.Add("06", "020614", "Not enough amplifier outputs: a bridged speaker takes a pair (1+2, 3+4, 5+6, 7+8).");
            lp.Add("06", "020615", "Two speakers are connected to the same output.");
            lp.Add("06", "020701", "Choose the amplifier output each speaker is connected to. A bridged speaker takes two outputs.");

            // Dialogs: firmware update progress, options, input configuration, bass boost
            lp.Add("07", "0201", "Writing the firmware to memory...");
            lp.Add("07", "0202", "Programming the device...");
            lp.Add("07", "0203", "Restarting the device...");
            lp.Add("07", "020202", "Subwoofer composition");
            lp.Add("07", "04", "Options");
            lp.Add("07", "0401", "Language:");
            lp.Add("07", "0402", "Get language pack");
            lp.Add("07", "070101", "Turn on by speaker signal (ART)");
            lp.Add("07", "070102", "Turn-on delay:");
            lp.Add("07", "070103", "Turn-off delay:");
            lp.Add("07", "070104", "Select the master input automatically");
            lp.Add("07", "070105", "Master selection level:");
            lp.Add("07", "070106", "Master selection return delay:");
            lp.Add("07", "070107", "Preferred memory of each input");
            lp.Add("07", "0801", "Bass boost");
            lp.Add("07", "080101", "Subwoofers");
            lp.Add("07", "080102", "Woofers");
            lp.Add("07", "0802", "Limiter status");

            // Message boxes: titles (two digits) and texts
            lp.Add("08", "01", "Update completed");
            lp.Add("08", "0101", "The firmware has been updated. Switch the device off and on again, then restart the program.");
            lp.Add("08", "0102", "The firmware has been updated and the device restarted. Restart the program.");
            lp.Add("08", "02", "Warning");
            lp.Add("08", "0201", "The delay of the selected channels cannot be lowered further.");
            lp.Add("08", "0202", "The delay of the selected channels cannot be raised further.");
            lp.Add("08", "0203", "The listening position has changed. Reset the delays for the new position?");
            lp.Add("08", "0204", "Standard mode resets the crossover of every output in all memories. Continue?");
            lp.Add("08", "0205", "The current setup will be stored permanently in the device. Continue?");
            lp.Add("08", "0206", "All settings of the device will return to the factory defaults. Continue?");
            lp.Add("08", "0207", "The setup differs from the one stored in the device. Exit anyway?");
            lp.Add("08", "0208", "The file cannot be read.");
            lp.Add("08", "0209", "All settings of the current memory will be reset. Continue?");
            lp.Add("08", "0214", "The device firmware is older than this program requires. The program will close.");
            lp.Add("08", "0215", "The file was saved for another speaker layout: its memory cannot be loaded.");
            lp.Add("08", "03", "Error");
            lp.Add("08", "0301", "The firmware update failed.");
            lp.Add("08", "0302", "The firmware file cannot be opened.");
            lp.Add("08", "0303", "The setup could not be stored in the device.");
            lp.Add("08", "0304", "The reset to factory defaults failed.");
            lp.Add("08", "0307", "Communication with the device failed.");
            lp.Add("08", "0309", "The device settings cannot be shown.");
            lp.Add("08", "05", "Device connected");
            lp.Add("08", "0501", "A device has been connected. Read its setup, or write the setup shown to it?");
            lp.Add("08", "06", "Diagnostic");
            lp.Add("08", "0601", "The diagnostic file has been saved on your desktop.");
            lp.Add("08", "07", "Connection error");
            lp.Add("08", "0701", "The web site cannot be reached. Check your Internet connection.");
            lp.Add("08", "08", "Check for updates");
            lp.Add("08", "0801", "No update is available.");

            // Status bar busy texts
            lp.Add("08", "1001", "Ready");
            lp.Add("08", "1002", "Please wait...");
            lp.Add("08", "1003", "Loading file...");
            lp.Add("08", "1004", "Saving file...");
            lp.Add("08", "1005", "Configuration wizard...");
            lp.Add("08", "1006", "Updating firmware...");
            lp.Add("08", "1007", "Restoring factory defaults...");
            lp.Add("08", "1010", "Storing the setup in the device...");

            // Buttons
            lp.Add("99", "9901", "Close");
            lp.Add("99", "9902", "Yes");
            lp.Add("99", "9903", "No");
            lp.Add("99", "9904", "OK");
            lp.Add("99", "9905", "Cancel");
            lp.Add("99", "9906", "Save");
            lp.Add("99", "9907", "Read");
            lp.Add("99", "9908", "Write");

            // Equalizer panel
            lp.Add("09", "0901", "Bypass");
            lp.Add("09", "0902", "Link L/R");

            // Crossover and delay panel
            lp.Add("05", "0501", "Crossover");
            lp.Add("05", "0502", "Full range");
            lp.Add("05", "0503", "Low pass");
            lp.Add("05", "0504", "High pass");
            lp.Add("05", "0505", "Band pass");
            lp.Add("05", "0506", "Phase");
            lp.Add("05", "0507", "Delay");
            lp.Add("05", "0508", "Distance");
            lp.Add("05", "0509", "Relative delay");
            lp.Add("05", "0510", "Fine delay");

            // The caller gets the pack as built, and this method keeps no reference to it.
            return lp;
        }
    }
}
