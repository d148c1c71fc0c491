using System;

namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Values can be combined bit by bit. SearchAllSynonyms, 0xF0, equals SearchSynonyms,
    /// SearchUserSynonyms, SearchWordNetSynonyms and SearchWordNetRelated combined, which is 0x10 +
    /// 0x20 + 0x40 + 0x80.
    /// </summary>
    [Flags]
    public enum FulltextSearchFlags
    {
        SearchFuzzy = 0x1,                      //fuzzy logic is enabled on the search
        SearchPhonic = 0x2,                     //phonic logic is enabled on the search
        SearchStemming = 0x4,                   //stemming logic is enabled on the search
        SearchNatural = 0x8,                    //natural language is enabled on the search
        SearchSynonyms = 0x10,                  //synonym logic is enabled on the search
        SearchUserSynonyms = 0x20,              //user-specified thesaurus synonyms
        SearchWordNetSynonyms = 0x40,           //wordnet synonyms
        SearchWordNetRelated = 0x80,            //wordnet related meanings
        SearchAllSynonyms = 0xF0,               //all synonym types
        /// <summary>
        /// SearchWantHitsByWord and WlbListFields are both 0x100, so setting one sets the other,
        /// and HasFlag cannot tell which was meant.
        /// </summary>
        SearchWantHitsByWord = 0x100,           //character positions of the hits are stored in wantHitWords, not wantHits.  file is opened one at a time
        WlbListFields = 0x100,                  //uses FieldsAvailable and FieldsRequested in search object
        SearchReserved = 0x200,
        SearchWantHitsByWord2 = 0x400,          //character positions of the hits are stored in wantHitWords, not wantHits. all words in a search form are processed against the document
        SearchWantHitsArray = 0x800,            //character positions of the hits are stored in an array
        SearchDelayDocInfo = 0x1000,            //document information records are not read from the index(es) until the first document is actually returned
        SearchExternalSynonyms = 0x2000,        //see API manual for use
        SearchRegularExpression = 0x4000,       //search words are treated as regular expressions to match hits
        SearchWantHitDetails = 0x8000,          //offset and length return the region where the hit was found
        SearchAutoTermWeight = 0x10000,         //term Frequency is counted automatically when the query received.
        SearchTypeAllWords = 0x20000,           //Specify that all words must be present
        SearchTypeAnyWords = 0x40000,           //Specify that any words may be present
        SearchSelectMostRecent = 0x80000,       //Select most recently modified documents from the search
        SearchPositionalScoring = 0x100000,     //Use ranking algorithms designed for more accurate results on shorter text
        SearchApplyLanguageAnalyzer = 0x200000,     //Use language analyzer to find text based on keywords instead of words
        SearchLanguageAnalyzerSynonyms = 0x400000,  //Use language analyzer as synonyms
        SearchFastSearchFilterOnly = 0x800000,      //Use only the Filter parameter in the search to get results quickly
    }
}
