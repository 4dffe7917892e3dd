namespace LanguageCtrl
{
    /// <summary>
    /// The default pack: every caption the program asks for.
    /// </summary>
    public static class English
    {
        public static LanguagePack CreateEnglishLanguagePack()
        {
            LanguagePack lp = new LanguagePack();
            lp.Code = "en";
            lp.Name = "English";

            // Buttons
            lp.Add("99", "9901", "OK");

            return lp;
        }
    }
}
