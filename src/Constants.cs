/*
 * Holds the fixed strings the program shares: a dot-prefixed directory name and the config file
 * name, product titles for the full and trial editions and the same title split into two parts,
 * the config cipher key, and the addresses for buying, help and support.
 */
namespace MacMBoxExport
{
    public static class Constants
    {
        public const string PRODUCTNAMEDIR = ".OLMToVcardConverter";
        public const string CONFIGFILE = "OLMToVcardConverter.cfg";
        public const string PRODUCTNAME = "OLM to vCard Converter";
        public const string PRODUCTNAMEDEMO = "OLM to vCard Converter (Trial Edition)";
        public const string PRODUCTNAMEFORIMAGE1 = "OLM to vCard";
        public const string PRODUCTNAMEFORIMAGE2 = "Converter";
        // The config file is written with SECURITY_KEY and read with ENC_DEC_KEY: one key.
        public const string SECURITY_KEY = "OLMToVcardConverter config key";
        public const string ENC_DEC_KEY = SECURITY_KEY;
        public const string BUYURL = "https://example.com/olm-to-vcard/buy";
        public const string HELPURL = "https://example.com/olm-to-vcard/help";
        public const string SUPPORTURL = "https://example.com/olm-to-vcard/support";
    }
}
