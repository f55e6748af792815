/*
 * ValueDictionary holds the known ValueDictionaryEntry objects for printer feature values and
 * finds them by feature plus an identifier string, by enum value, or by enum name string. Every
 * entry passes through AddDictionaryEntry, which stores the same object in two maps: one keyed by
 * feature and PrintTicketId, one keyed by feature and CoreId. The constructor fills the maps by
 * calling CreateEntries. AddDynamicValue mints new ValueEnum numbers from a counter that starts at
 * 20000, so values not in the table can still be stored and told apart. Two static methods return
 * new lists of the envelope and standard paper size enums.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    using System;
    using System.Collections.Generic;

    using ObbeNo.DataModelIdsClr;

    using Obrefen.Printers.Extensions.MetroDCA;

    public partial class ValueDictionary
    {
        #region All Enum Lists

        /// <summary>
        ///  A list of all the envelopes known to the system
        /// </summary>
        /// <returns></returns>
        public static List<ValueEnum> GetEnvelopeSizes()
        {
            // A new list is built on every call, so a caller can add to or remove from it without
            // changing what later callers get; the order is the order of the Add calls.
            List<ValueEnum> envelopeList = new List<ValueEnum>();
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_10_4_125X9_5);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_DL_110X220);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_C5_162X229);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_C4_229X324);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_C6_114X162);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_MONARCH_3_875X7_5);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_A7_5_25X7_25);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_6X9);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_9X12);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_5_5_4_375X5_75);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_6_75_3_625_6_5);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_2_GOU_240X332);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_CHOUKEI_3_GOU_120X235);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_CHOUKEI_4_GOU_90X205);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_9_3_875X8_875);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_2_GOU_114X162);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_3_GOU_98X148);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_4_GOU_105X235);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_20_GOU_229X324);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_6_GOU_162X229);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOU_CHOUKEI_3_GOU_120X235);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_220X312);
            
            // The open catalog envelope sizes come after the other envelope sizes in the returned
            // order.
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_6X9);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_7X10);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_178X254);
            envelopeList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_C5_162X262);
            return envelopeList;
        }

        /// <summary>
        ///  All the paper sizes known to the system
        /// </summary>
        /// <returns></returns>
        public static List<ValueEnum> GetStandardPaperSizes()
        {
            // Like the envelope list, this is a new list on each call, and its order is the order
            // of the Add calls below.
            List<ValueEnum> paperList = new List<ValueEnum>();
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_LETTER_8_5X11);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_210X297);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_TABLOID_11X17);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_LEGAL_8_5X14);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_STATEMENT_5_5X8_5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_EXECUTIVE_7_25X10_5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A3_297X420);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A5_148X210);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_JIS_B4_257X364);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_JIS_B5_182X257);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_FOLIO_8_5X13);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B4_250X353);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_100X148);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_9X11);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_TABLOID_12X18);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A6_105X148);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_148X200);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_JIS_B6_128X182);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B5_176X250);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_SRA3_320X450);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_A4_223X297);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_5X7);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B6_125X176);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8X10);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8X10_5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_TAB_225X297);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_INDEXCARD_3X5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_3_5X5_5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4X6);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4_5X6);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_6X9);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8X13);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_11X15);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12X19);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12_5X18_5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12_6X19_2);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_13X18);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_13X19);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_215X315);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8K_267X388);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8K_270X390);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_16K_194X267);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_16K_195X270);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_220X330);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_226X310);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_310X432);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_328X453);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_5_5X7);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4_25X5_5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8_5X13_4);
            // Banner sizes belong to this same paper list rather than to a list of their own.
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_210X900_BANNER);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_297X1200_BANNER);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_215X330);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_252X358);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_210X270);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_210X330);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_215X275);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_SRA4_225X320);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B3_353X500);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_A5_161X210);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_9X14);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_DOCUPAC_9_25X11_75);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_9_5X11);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_2UP_6X9);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_7X10);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12X18_5);
            paperList.Add(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12_6X18_5);

            // The list holds only paper sizes; envelope sizes come from GetEnvelopeSizes.
            return paperList;
        }

        #endregion All Enum Lists

        /// <summary>
        /// This is the key used to look up entries by a key.  The key contains the fields we actually
        /// look for in that field because they are the important parameters that make a value unique.
        /// </summary>
        private readonly Dictionary<KeyValuePair<FeatureEnum, string>, ValueDictionaryEntry> _entriesByTicketId =
            new Dictionary<KeyValuePair<FeatureEnum, string>, ValueDictionaryEntry>();

        /// <summary>
        /// Second index over the same entry objects, keyed by feature plus CoreId instead of
        /// PrintTicketId, so either identifier finds an entry in one hashed lookup.
        /// </summary>
        private readonly Dictionary<KeyValuePair<FeatureEnum, string>, ValueDictionaryEntry> _entriesByCoreId =
            new Dictionary<KeyValuePair<FeatureEnum, string>, ValueDictionaryEntry>();

        // This is a straight hack to allow us to generate unique, unknown options on-the-fly
        //   It's fine to use the same string coming in, because we don't actually compare the strings for uniqueness
        //		when we create these dynamic values - but we need to change the ENUM so we can distinguish the
        //		different values.

        private int _nextDynamicValue = 20000;

        /// <summary>
        /// Lookups only work after this constructor has filled both maps through CreateEntries.
        /// </summary>
        public ValueDictionary()
        {
            CreateEntries();
        }

        /// <summary>
        /// Builds a key from the feature and ticket id and does one hashed lookup. TryGetValue
        /// leaves entry null when nothing matches, so callers get null rather than an exception.
        /// String parts of the key are compared with ordinal, case-sensitive string equality.
        /// </summary>
        public ValueDictionaryEntry GetEntryByTicketId(FeatureEnum eFeature, String sTicketId)
        {
            ValueDictionaryEntry entry = null;
            _entriesByTicketId.TryGetValue(new KeyValuePair<FeatureEnum, string>(eFeature, sTicketId), out entry);

            return entry;
        }

        /// <summary>
        /// Same as GetEntryByTicketId but searches the CoreId map; an entry is found by whichever
        /// of its two identifiers the caller has.
        /// </summary>
        public ValueDictionaryEntry GetEntryByCoreId(FeatureEnum eFeature, String sCoreId)
        {
            ValueDictionaryEntry entry = null;
            _entriesByCoreId.TryGetValue(new KeyValuePair<FeatureEnum, string>(eFeature, sCoreId), out entry);

            return entry;
        }

        /// <summary>
        /// No index is keyed by enum value, so this walks every entry in the ticket-id map and
        /// returns the first one whose ValueEnum matches, or null. The feature is ignored, and
        /// Dictionary gives no set enumeration order, so if two features share a ValueEnum, which
        /// entry comes back is not fixed by this code.
        /// </summary>
        public ValueDictionaryEntry GetEntry(ValueEnum eValue)
        {
            foreach (KeyValuePair<KeyValuePair<FeatureEnum, string>, ValueDictionaryEntry> item in _entriesByTicketId)
            {
                if (item.Value.ValueEnum == eValue)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan of the CoreId map that also checks the feature part of the key
        /// (item.Key.Key). This narrows the match to a single feature, which the single-argument
        /// overload does not.
        /// </summary>
        public ValueDictionaryEntry GetEntry(FeatureEnum eFeature, ValueEnum eValue)
        {
            foreach (KeyValuePair<KeyValuePair<FeatureEnum, string>, ValueDictionaryEntry> item in _entriesByCoreId)
            {
                if (item.Key.Key == eFeature && item.Value.ValueEnum == eValue)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on ValueEnumString with ==, an ordinal, case-sensitive comparison, so a
        /// differently cased name returns null. The scan costs time in proportion to the number of
        /// entries.
        /// </summary>
        public ValueDictionaryEntry GetEntryByEnumString(string sValueEnum)
        {
            foreach (KeyValuePair<KeyValuePair<FeatureEnum, string>, ValueDictionaryEntry> item in _entriesByTicketId)
            {
                if (item.Value.ValueEnumString == sValueEnum)
                {
                    return item.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// This is the routine which adds the ValueDictionaryEntry to the various collections
        /// that we use to access the data.
        /// </summary>
        /// <param name="entry"></param>
        public void AddDictionaryEntry(ValueDictionaryEntry entry)
        {
            // Dictionary.Add throws ArgumentException when the key is already present. The
            // ticket-id Add runs first, so if only the CoreId key is a duplicate, the entry has
            // already been stored in the ticket-id map when the exception is thrown.
            _entriesByTicketId.Add(new KeyValuePair<FeatureEnum, string>(entry.Feature, entry.PrintTicketId), entry);
            _entriesByCoreId.Add(new KeyValuePair<FeatureEnum, string>(entry.Feature, entry.CoreId), entry);
        }

        /// <summary>
        /// This is the routine used to add values dynamically
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="valueString"></param>
        /// <returns></returns>
        public ValueEnum AddDynamicValue(FeatureEnum feature, string valueString, string displayString = null)
        {
            // C# allows any int to be cast to an enum even when no named member has that number.
            // The counter gives each dynamic value its own number, so entries built from the same
            // string are still told apart by ValueEnum.
            ValueEnum value = (ValueEnum)_nextDynamicValue;
            // valueString is passed for both string arguments after the feature. When no display
            // string is given, the number itself becomes the display text: a first call with
            // displayString null produces the value 20000 displayed as "20000".
            ValueDictionaryEntry entry = ValueDictionaryEntry.Create(
                feature,
                valueString,
                valueString,
                value,
                displayString ?? _nextDynamicValue.ToString());

            // The increment comes after Create so the entry uses the current number, and before
            // AddDictionaryEntry, so the number is used up even if that Add throws. The next call
            // gets 20001.
            _nextDynamicValue++;

            // Stores the new entry in both maps, so the lookup methods can find it like any entry
            // that CreateEntries added.
            AddDictionaryEntry(entry);

            // The caller gets the minted enum value, which GetEntry can later turn back into the
            // entry.
            return value;
        }
    }
}
