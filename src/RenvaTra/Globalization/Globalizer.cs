/*
 * Holds the global language settings. English is the default and the initial selection, and only
 * English is listed in usedLanguages, which sets the languages that text lookups check.
 */
using UnityEngine;

namespace RenvaTra.Globalization
{
    public static class Globalizer
    {
        public enum Language
        {
            NONE,
            ENGLISH,
            SWEDISH,
            DANISH,
            JAPANESE,
            CHINESE
        }

        public static Language defaultLanguage
        {
            get
            {
                return Language.ENGLISH;
            }
        }

        public static Language[] usedLanguages = new Language[] { Language.ENGLISH };

        public static Language selectedLanguage = defaultLanguage;
    }
}
