/*
 * Localization enums for spreadsheet update mode and term asset type, plus a request struct
 * holding a term's text, source language code, target codes and results, and a byte-sized flag
 * set.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
    //--[ enums ]--------------------------------

    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }
    public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object }
    
    //--[ structures ]---------------------------

    public struct TranslationRequest
    {
        public string              Term;
        public string              Text;
        public string              LanguageCode;
        public string[]             TargetLanguagesCode;
        public string[]             Results;
    }
    
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 0x01,
        AutoTranslated_Touch  = 0x02,
        /// <summary>
        /// AutoTranslated_All is 0xff, so it sets both lower flag bits and every other bit of the
        /// byte.
        /// </summary>
        AutoTranslated_All    = 0xff
    }
}
