/*
 * Fills the value table of ValueDictionary. Each call builds one row with
 * ValueDictionaryEntry.Create from a feature, a print ticket id, a core id, a ValueEnum member and
 * that member's name as text, then passes the row to AddDictionaryEntry. The calls run straight
 * through with no branches, grouped by feature: print ticket features first, then the XCAP
 * job-level and API features, then installable options and device status values. A core id names a
 * value only together with its feature, because strings such as "left" recur under several
 * features with different values. If AddDictionaryEntry throws on a row, no later row is added.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    using ObbeNo.DataModelIdsClr;

    public partial class ValueDictionary
    {
        /// <summary>
        /// The fixed value table: for each feature, the values read from or written to the print
        /// ticket, the XCAP and API XML and the device status, each with its print ticket id (the
        /// capability option name) and its core id. Within a feature both ids must be unique, or
        /// AddDictionaryEntry throws. A value shared by several features has the same core id in
        /// each, because GetEntry(ValueEnum) ignores the feature.
        /// </summary>
        private void CreateEntries()
        {
            // Print ticket: JobDuplexAllDocumentsContiguously. VAL_UNSPECIFIED is added to the feature
            // when the XCAP lists sides.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_SIDES_IMAGED, "OneSided", "one-sided", ValueEnum.VAL_SIDES_ONE_SIDED, "VAL_SIDES_ONE_SIDED"));
            // Ticket ids here are PascalCase option names and core ids are lower-case hyphenated
            // words, so the two strings differ on every sides row except the unspecified one, e.g.
            // "TwoSidedLongEdge" against "two-sided-long-edge".
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_SIDES_IMAGED, "TwoSidedLongEdge", "two-sided-long-edge", ValueEnum.VAL_SIDES_TWO_SIDED_FLIP_LONG_EDGE, "VAL_SIDES_TWO_SIDED_FLIP_LONG_EDGE"));
            // The last argument on each row spells out the ValueEnum member passed just before it
            // as a string literal rather than nameof, so renaming a member means changing this
            // string by hand to keep the two equal.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_SIDES_IMAGED, "TwoSidedShortEdge", "two-sided-short-edge", ValueEnum.VAL_SIDES_TWO_SIDED_FLIP_SHORT_EDGE, "VAL_SIDES_TWO_SIDED_FLIP_SHORT_EDGE"));
            // VAL_UNSPECIFIED has rows under many features below; each of them uses the core id
            // "unspecified", while the ticket id varies: "unspecified" here and under the XCAP
            // features, "None" under the three staple features.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_SIDES_IMAGED, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Print ticket: DocumentCollate.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_COLLATION, "Collated", "collated", ValueEnum.VAL_COLLATED, "VAL_COLLATED"));
            // Collation has two values only and gets no VAL_UNSPECIFIED row.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_COLLATION, "Uncollated", "uncollated", ValueEnum.VAL_UNCOLLATED, "VAL_UNCOLLATED"));

            // Print ticket: PageOutputColor.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_COLOR_EFFECTS, "Color", "color", ValueEnum.VAL_COLOR_EFFECTS_COLOR, "VAL_COLOR_EFFECTS_COLOR"));
            // Grayscale and Monochrome are separate values with their own core ids, so a ticket
            // option of either maps to a distinct ValueEnum member.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_COLOR_EFFECTS, "Grayscale", "grayscale", ValueEnum.VAL_COLOR_EFFECTS_GRAYSCALE, "VAL_COLOR_EFFECTS_GRAYSCALE"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_COLOR_EFFECTS, "Monochrome", "monochrome", ValueEnum.VAL_COLOR_EFFECTS_MONOCHROME, "VAL_COLOR_EFFECTS_MONOCHROME"));

            // Print ticket: PageMediaSize. The ticket id is the Print Schema keyword where the size has
            // one, and otherwise the driver's own option name, which is the core id. The core ids are the
            // self-describing media size names the XCAP defaults and the device status use.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "CustomMediaSize", "custom", ValueEnum.VAL_MEDIA_SIZE_NAME_CUSTOM, "VAL_MEDIA_SIZE_NAME_CUSTOM"));
            // Worked split: ticket id "NorthAmericaLetter" and core id "na_letter_8.5x11in", where
            // the core id reads as the region prefix na, the size name letter, then the dimensions
            // 8.5x11 with their unit in.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaLetter", "na_letter_8.5x11in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_LETTER_8_5X11, "VAL_MEDIA_SIZE_OPTIONS_LETTER_8_5X11"));
            // The same shape in millimetres: "iso_a4_210x297mm" is prefix iso, name a4, then
            // 210x297mm.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOA4", "iso_a4_210x297mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_210X297, "VAL_MEDIA_SIZE_OPTIONS_A4_210X297"));
            // The value name and the core id need not agree on the size name:
            // VAL_MEDIA_SIZE_OPTIONS_TABLOID_11X17 has core id "na_ledger_11x17in", so code
            // matching core ids has to use the string in this row, not one built from the enum
            // name.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaTabloid", "na_ledger_11x17in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_TABLOID_11X17, "VAL_MEDIA_SIZE_OPTIONS_TABLOID_11X17"));
            // Legal shares the 8.5in width with letter above but is 14in long; the dimension part
            // of the core id is what separates the two rows.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaLegal", "na_legal_8.5x14in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_LEGAL_8_5X14, "VAL_MEDIA_SIZE_OPTIONS_LEGAL_8_5X14"));
            // Another name mismatch: the STATEMENT value carries the core id
            // "na_invoice_5.5x8.5in".
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaStatement", "na_invoice_5.5x8.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_STATEMENT_5_5X8_5, "VAL_MEDIA_SIZE_OPTIONS_STATEMENT_5_5X8_5"));
            // The value name turns the decimal points of the core id into underscores: 7.25x10.5in
            // becomes 7_25X10_5.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaExecutive", "na_executive_7.25x10.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_EXECUTIVE_7_25X10_5, "VAL_MEDIA_SIZE_OPTIONS_EXECUTIVE_7_25X10_5"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOA3", "iso_a3_297x420mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A3_297X420, "VAL_MEDIA_SIZE_OPTIONS_A3_297X420"));
            // ISO A5 is 148x210mm; the oversized A5 row further down, 161x210mm, is 13mm wider and
            // is a separate value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOA5", "iso_a5_148x210mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A5_148X210, "VAL_MEDIA_SIZE_OPTIONS_A5_148X210"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JISB4", "jis_b4_257x364mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_JIS_B4_257X364, "VAL_MEDIA_SIZE_OPTIONS_JIS_B4_257X364"));
            // JIS B5 (182x257mm) and the ISOB5Envelope row further down (176x250mm) are different
            // sizes with different values; the jis or iso prefix keeps their core ids apart.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JISB5", "jis_b5_182x257mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_JIS_B5_182X257, "VAL_MEDIA_SIZE_OPTIONS_JIS_B5_182X257"));
            // Three names meet in one row: ticket id "NorthAmericaGermanLegalFanfold", core id
            // "na_foolscap_8.5x13in" and value FOLIO_8_5X13; a lookup by any one of them within
            // this feature reaches this same row.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaGermanLegalFanfold", "na_foolscap_8.5x13in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_FOLIO_8_5X13, "VAL_MEDIA_SIZE_OPTIONS_FOLIO_8_5X13"));
            // ISO B4 here (250x353mm) and JIS B4 above (257x364mm) are separate values, told apart
            // in the core id by the prefix iso or jis and by the dimensions.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOB4", "iso_b4_250x353mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B4_250X353, "VAL_MEDIA_SIZE_OPTIONS_ISO_B4_250X353"));
            // The Japanese sizes use the prefix jpn in their core ids, here jpn_hagaki_100x148mm.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JapanHagakiPostcard", "jpn_hagaki_100x148mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_100X148, "VAL_MEDIA_SIZE_OPTIONS_POSTCARD_100X148"));
            // In "na_9x11_9x11in" the name part and the dimension part are the same 9x11, a shape
            // many later rows share.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmerica9x11", "na_9x11_9x11in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_9X11, "VAL_MEDIA_SIZE_OPTIONS_9X11"));
            // Ticket id NorthAmericaArchitectureBSheet, core id na_arch-b_12x18in and value
            // OVERSIZED_TABLOID_12X18: the enum name follows neither of the two strings.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaArchitectureBSheet", "na_arch-b_12x18in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_TABLOID_12X18, "VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_TABLOID_12X18"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOA6", "iso_a6_105x148mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A6_105X148, "VAL_MEDIA_SIZE_OPTIONS_A6_105X148"));
            // The double postcard, 148x200mm, is a value of its own next to the single 100x148mm
            // hagaki above.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JapanDoubleHagakiPostcard", "jpn_oufuku_148x200mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_148X200, "VAL_MEDIA_SIZE_OPTIONS_POSTCARD_148X200"));
            // JIS B6 (128x182mm) and the ISO B6 row further down (125x176mm) are separate values.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JISB6", "jis_b6_128x182mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_JIS_B6_128X182, "VAL_MEDIA_SIZE_OPTIONS_JIS_B6_128X182"));
            // The ticket keyword names an envelope, yet the value is the plain ISO_B5_176X250 size
            // with core id iso_b5_176x250mm.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOB5Envelope", "iso_b5_176x250mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B5_176X250, "VAL_MEDIA_SIZE_OPTIONS_ISO_B5_176X250"));
            // SRA3 is 320x450mm; SRA4 further down is 225x320mm, and each has its own row.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOSRA3", "iso_sra3_320x450mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_SRA3_320X450, "VAL_MEDIA_SIZE_OPTIONS_SRA3_320X450"));
            // From here on most media size rows have no Print Schema keyword, so the ticket id and
            // core id are the same string, e.g. "om_oversized-a4_223x297mm" twice.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_oversized-a4_223x297mm", "om_oversized-a4_223x297mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_A4_223X297, "VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_A4_223X297"));
            // The om prefix marks metric sizes and na the inch sizes; this 5x7in size sits apart
            // from the 5.5x7in row further down.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_5x7_5x7in", "na_5x7_5x7in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_5X7, "VAL_MEDIA_SIZE_OPTIONS_5X7"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "iso_b6_125x176mm", "iso_b6_125x176mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B6_125X176, "VAL_MEDIA_SIZE_OPTIONS_ISO_B6_125X176"));
            // 8x10in here and 8x10.5in on the next row differ by half an inch and are separate
            // values with separate core ids.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_govt-letter_8x10in", "na_govt-letter_8x10in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8X10, "VAL_MEDIA_SIZE_OPTIONS_8X10"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_8x10.5_8x10.5in", "na_8x10.5_8x10.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8X10_5, "VAL_MEDIA_SIZE_OPTIONS_8X10_5"));
            // A4 tab at 225x297mm is 15mm wider than ISO A4 at 210x297mm and 2mm wider than the
            // oversized A4 at 223x297mm; all three are distinct values.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "iso_a4-tab_225x297mm", "iso_a4-tab_225x297mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_TAB_225X297, "VAL_MEDIA_SIZE_OPTIONS_A4_TAB_225X297"));
            // Index card 3x5in; the 4x6in index card two rows down is tied to a POSTCARD value
            // instead.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_index-3x5_3x5in", "na_index-3x5_3x5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_INDEXCARD_3X5, "VAL_MEDIA_SIZE_OPTIONS_INDEXCARD_3X5"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_postcard-3.5x5.5_3.5x5.5in", "na_postcard-3.5x5.5_3.5x5.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_3_5X5_5, "VAL_MEDIA_SIZE_OPTIONS_POSTCARD_3_5X5_5"));
            // The core id reads as an index card, na_index-4x6_4x6in, while the value is
            // POSTCARD_4X6; the match goes by the core id string.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_index-4x6_4x6in", "na_index-4x6_4x6in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4X6, "VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4X6"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_postcard-4.5x6_4.5x6in", "na_postcard-4.5x6_4.5x6in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4_5X6, "VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4_5X6"));
            // The feature holds three 6x9in sizes, this postcard, na_6x9_6x9in (ENV_6X9) and
            // na_open-catalog_6x9in (ENV_OPEN_CAT_6X9), so the full core id, not the dimensions,
            // picks the value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_postcard-6x9_6x9in", "na_postcard-6x9_6x9in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_6X9, "VAL_MEDIA_SIZE_OPTIONS_POSTCARD_6X9"));
            // 8x13in is half an inch narrower than the 8.5x13in foolscap row above and is its own
            // value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_8x13_8x13in", "na_8x13_8x13in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8X13, "VAL_MEDIA_SIZE_OPTIONS_8X13"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_11x15_11x15in", "na_11x15_11x15in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_11X15, "VAL_MEDIA_SIZE_OPTIONS_11X15"));
            // 12x19in here and the 13x19in Super B row below differ only in width.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_12x19_12x19in", "na_12x19_12x19in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12X19, "VAL_MEDIA_SIZE_OPTIONS_12X19"));
            // 12.5x18.5, 12.6x19.2 and, further down, 12.6x18.5 and 12x18.5 differ only in their
            // decimals; each is its own core id and value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_12.5x18.5_12.5x18.5in", "na_12.5x18.5_12.5x18.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12_5X18_5, "VAL_MEDIA_SIZE_OPTIONS_12_5X18_5"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_12.6x19.2_12.6x19.2in", "na_12.6x19.2_12.6x19.2in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12_6X19_2, "VAL_MEDIA_SIZE_OPTIONS_12_6X19_2"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_13x18_13x18in", "na_13x18_13x18in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_13X18, "VAL_MEDIA_SIZE_OPTIONS_13X18"));
            // Super B is one of the few rows in this stretch with a Print Schema ticket id,
            // NorthAmericaSuperB, while its core id na_super-b_13x19in keeps the na naming.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaSuperB", "na_super-b_13x19in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_13X19, "VAL_MEDIA_SIZE_OPTIONS_13X19"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_215x315mm_215x315mm", "om_215x315mm_215x315mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_215X315, "VAL_MEDIA_SIZE_OPTIONS_215X315"));
            // The two 8k rows, 267x388mm and 270x390mm, share the name 8k but differ in size, as
            // do the two 16k rows below; here the dimensions, not the name, keep them apart.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_8k_267x388mm", "om_8k_267x388mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8K_267X388, "VAL_MEDIA_SIZE_OPTIONS_8K_267X388"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_8k_270x390mm", "om_8k_270x390mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8K_270X390, "VAL_MEDIA_SIZE_OPTIONS_8K_270X390"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_16k_194x267mm", "om_16k_194x267mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_16K_194X267, "VAL_MEDIA_SIZE_OPTIONS_16K_194X267"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_16k_195x270mm", "om_16k_195x270mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_16K_195X270, "VAL_MEDIA_SIZE_OPTIONS_16K_195X270"));
            // The om rows named only by their size repeat the dimensions, e.g.
            // om_220x330mm_220x330mm, so the name part carries no extra meaning.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_220x330mm_220x330mm", "om_220x330mm_220x330mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_220X330, "VAL_MEDIA_SIZE_OPTIONS_220X330"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_226x310mm_226x310mm", "om_226x310mm_226x310mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_226X310, "VAL_MEDIA_SIZE_OPTIONS_226X310"));
            // 310x432mm and 328x453mm are separate large metric sizes with no shared name.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_310x432mm_310x432mm", "om_310x432mm_310x432mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_310X432, "VAL_MEDIA_SIZE_OPTIONS_310X432"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_328x453mm_328x453mm", "om_328x453mm_328x453mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_328X453, "VAL_MEDIA_SIZE_OPTIONS_328X453"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_5.5x7_5.5x7in", "na_5.5x7_5.5x7in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_5_5X7, "VAL_MEDIA_SIZE_OPTIONS_5_5X7"));
            // Postcard 4.25x5.5in shares its 5.5in length with the 3.5x5.5in postcard above but is
            // a different value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_postcard-4.25x5.5_4.25x5.5in", "na_postcard-4.25x5.5_4.25x5.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4_25X5_5, "VAL_MEDIA_SIZE_OPTIONS_POSTCARD_4_25X5_5"));
            // 8.5x13.4in sits between the 8.5x13in foolscap and the 8.5x14in legal rows and is a
            // value of its own.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_8.5x13.4_8.5x13.4in", "na_8.5x13.4_8.5x13.4in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_8_5X13_4, "VAL_MEDIA_SIZE_OPTIONS_8_5X13_4"));
            // The banner core ids carry lengths of 900mm and 1200mm, far beyond the sheet sizes
            // above.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_banner_210x900mm", "om_banner_210x900mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_210X900_BANNER, "VAL_MEDIA_SIZE_OPTIONS_210X900_BANNER"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_banner_297x1200mm", "om_banner_297x1200mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_297X1200_BANNER, "VAL_MEDIA_SIZE_OPTIONS_297X1200_BANNER"));
            // om_215x330mm here and the folio om_folio_210x330mm below are both 330mm long and 5mm
            // apart in width; they are separate values.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_215x330mm_215x330mm", "om_215x330mm_215x330mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_215X330, "VAL_MEDIA_SIZE_OPTIONS_215X330"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_252x358mm_252x358mm", "om_252x358mm_252x358mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_252X358, "VAL_MEDIA_SIZE_OPTIONS_252X358"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_210x270mm_210x270mm", "om_210x270mm_210x270mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_210X270, "VAL_MEDIA_SIZE_OPTIONS_210X270"));
            // OtherMetricFolio is the ticket id, while the core id om_folio_210x330mm keeps the om
            // prefix, the folio name and the dimensions.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "OtherMetricFolio", "om_folio_210x330mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_210X330, "VAL_MEDIA_SIZE_OPTIONS_210X330"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_215x275mm_215x275mm", "om_215x275mm_215x275mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_215X275, "VAL_MEDIA_SIZE_OPTIONS_215X275"));
            // SRA4 (225x320mm) shares its 225mm width with the A4 tab row above but is longer.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "iso_sra4_225x320mm", "iso_sra4_225x320mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_SRA4_225X320, "VAL_MEDIA_SIZE_OPTIONS_SRA4_225X320"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOB3", "iso_b3_353x500mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ISO_B3_353X500, "VAL_MEDIA_SIZE_OPTIONS_ISO_B3_353X500"));
            // Oversized A5 at 161x210mm is 13mm wider than ISO A5 at 148x210mm.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_oversized-a5_161x210mm", "om_oversized-a5_161x210mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_A5_161X210, "VAL_MEDIA_SIZE_OPTIONS_OVERSIZED_A5_161X210"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_9x14_9x14in", "na_9x14_9x14in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_9X14, "VAL_MEDIA_SIZE_OPTIONS_9X14"));
            // The docupac core id gives the name and the dimensions, 9.25x11.75in, in one
            // underscore-joined string.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_docupac_9.25x11.75in", "na_docupac_9.25x11.75in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_DOCUPAC_9_25X11_75, "VAL_MEDIA_SIZE_OPTIONS_DOCUPAC_9_25X11_75"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_9.5x11_9.5x11in", "na_9.5x11_9.5x11in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_9_5X11, "VAL_MEDIA_SIZE_OPTIONS_9_5X11"));
            // The core id na_2up-6x9_12x9in carries 12x9in in its dimension part while the value
            // name says 2UP_6X9; matching goes by the full core id string.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_2up-6x9_12x9in", "na_2up-6x9_12x9in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_2UP_6X9, "VAL_MEDIA_SIZE_OPTIONS_2UP_6X9"));
            // na_7x10_7x10in and na_open-catalog_7x10in further down share the same dimensions
            // under two names and two values.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_7x10_7x10in", "na_7x10_7x10in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_7X10, "VAL_MEDIA_SIZE_OPTIONS_7X10"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_12x18.5_12x18.5in", "na_12x18.5_12x18.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12X18_5, "VAL_MEDIA_SIZE_OPTIONS_12X18_5"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_12.6x18.5_12.6x18.5in", "na_12.6x18.5_12.6x18.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_12_6X18_5, "VAL_MEDIA_SIZE_OPTIONS_12_6X18_5"));
            // Envelope rows begin here and their value names carry an ENV_ part: ticket
            // NorthAmericaNumber10Envelope, core id na_number-10_4.125x9.5in, value
            // ENV_10_4_125X9_5.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaNumber10Envelope", "na_number-10_4.125x9.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_10_4_125X9_5, "VAL_MEDIA_SIZE_OPTIONS_ENV_10_4_125X9_5"));
            // DL is 110x220mm, the only ISO envelope in this group named by letters rather than a
            // C number.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISODLEnvelope", "iso_dl_110x220mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_DL_110X220, "VAL_MEDIA_SIZE_OPTIONS_ENV_DL_110X220"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOC5Envelope", "iso_c5_162x229mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_C5_162X229, "VAL_MEDIA_SIZE_OPTIONS_ENV_C5_162X229"));
            // iso_c4_229x324mm and jpn_kaku20_229x324mm further down have the same dimensions but
            // different core ids and values, as do iso_c5_162x229mm and jpn_kaku6_162x229mm.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOC4Envelope", "iso_c4_229x324mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_C4_229X324, "VAL_MEDIA_SIZE_OPTIONS_ENV_C4_229X324"));
            // iso_c6_114x162mm and jpn_you2_114x162mm below share dimensions too, and again only
            // the core id tells them apart.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOC6Envelope", "iso_c6_114x162mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_C6_114X162, "VAL_MEDIA_SIZE_OPTIONS_ENV_C6_114X162"));
            // Monarch at 3.875x7.5in and Number 9 at 3.875x8.875in further down share a width but
            // differ in length.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaMonarchEnvelope", "na_monarch_3.875x7.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_MONARCH_3_875X7_5, "VAL_MEDIA_SIZE_OPTIONS_ENV_MONARCH_3_875X7_5"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_a7_5.25x7.25in", "na_a7_5.25x7.25in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_A7_5_25X7_25, "VAL_MEDIA_SIZE_OPTIONS_ENV_A7_5_25X7_25"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_6x9_6x9in", "na_6x9_6x9in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_6X9, "VAL_MEDIA_SIZE_OPTIONS_ENV_6X9"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_9x12_9x12in", "na_9x12_9x12in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_9X12, "VAL_MEDIA_SIZE_OPTIONS_ENV_9X12"));
            // The value name ENV_5_5_4_375X5_75 and the core id na_a2_4.375x5.75in share only the
            // dimensions; the name a2 appears only in the core id.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_a2_4.375x5.75in", "na_a2_4.375x5.75in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_5_5_4_375X5_75, "VAL_MEDIA_SIZE_OPTIONS_ENV_5_5_4_375X5_75"));
            // Likewise the core id names this envelope personal while the value name
            // ENV_6_75_3_625_6_5 does not.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaPersonalEnvelope", "na_personal_3.625x6.5in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_6_75_3_625_6_5, "VAL_MEDIA_SIZE_OPTIONS_ENV_6_75_3_625_6_5"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JapanKaku2Envelope", "jpn_kaku2_240x332mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_2_GOU_240X332, "VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_2_GOU_240X332"));
            // jpn_chou3_120x235mm and jpn_you-chou3_120x235mm further down are one size under two
            // names and two values.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JapanChou3Envelope", "jpn_chou3_120x235mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_CHOUKEI_3_GOU_120X235, "VAL_MEDIA_SIZE_OPTIONS_ENV_CHOUKEI_3_GOU_120X235"));
            // Chou 4 at 90x205mm is the narrowest envelope in the table.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JapanChou4Envelope", "jpn_chou4_90x205mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_CHOUKEI_4_GOU_90X205, "VAL_MEDIA_SIZE_OPTIONS_ENV_CHOUKEI_4_GOU_90X205"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "NorthAmericaNumber9Envelope", "na_number-9_3.875x8.875in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_9_3_875X8_875, "VAL_MEDIA_SIZE_OPTIONS_ENV_9_3_875X8_875"));
            // jpn_you2 has no Print Schema keyword and keeps its core id as ticket id, while
            // JapanYou4Envelope two rows down has one.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "jpn_you2_114x162mm", "jpn_you2_114x162mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_2_GOU_114X162, "VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_2_GOU_114X162"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "jpn_you3_98x148mm", "jpn_you3_98x148mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_3_GOU_98X148, "VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_3_GOU_98X148"));
            // You 4 (105x235mm) shares the 235mm length of the two 120x235mm envelopes but is
            // narrower.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "JapanYou4Envelope", "jpn_you4_105x235mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_4_GOU_105X235, "VAL_MEDIA_SIZE_OPTIONS_ENV_YOUKEI_4_GOU_105X235"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "jpn_kaku20_229x324mm", "jpn_kaku20_229x324mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_20_GOU_229X324, "VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_20_GOU_229X324"));
            // Kaku 6 at 162x229mm matches ISO C5 in size; the jpn prefix and name keep the rows
            // apart.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "jpn_kaku6_162x229mm", "jpn_kaku6_162x229mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_6_GOU_162X229, "VAL_MEDIA_SIZE_OPTIONS_ENV_KAKUGATA_6_GOU_162X229"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "jpn_you-chou3_120x235mm", "jpn_you-chou3_120x235mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_YOU_CHOUKEI_3_GOU_120X235, "VAL_MEDIA_SIZE_OPTIONS_ENV_YOU_CHOUKEI_3_GOU_120X235"));
            // An om envelope named by size only, 220x312mm, with no Print Schema keyword.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_envelope_220x312mm", "om_envelope_220x312mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_220X312, "VAL_MEDIA_SIZE_OPTIONS_ENV_220X312"));
            // The open-catalog rows mix units, na rows in inches and om rows in millimetres, and
            // each is a value distinct from the plain size of the same dimensions.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_open-catalog_6x9in", "na_open-catalog_6x9in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_6X9, "VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_6X9"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "na_open-catalog_7x10in", "na_open-catalog_7x10in", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_7X10, "VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_7X10"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_open-catalog_178x254mm", "om_open-catalog_178x254mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_178X254, "VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_178X254"));
            // The C5 open-catalog envelope at 162x262mm is 33mm longer than ISO C5 at 162x229mm
            // and has its own value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "om_open-catalog-c5_162x262mm", "om_open-catalog-c5_162x262mm", ValueEnum.VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_C5_162X262, "VAL_MEDIA_SIZE_OPTIONS_ENV_OPEN_CAT_C5_162X262"));

            // Print ticket: PageMediaType. The driver names these options as the core ids.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "media-type-device-default", "media-type-device-default", ValueEnum.VAL_MEDIA_TYPE_DEVICE_DEFAULT, "VAL_MEDIA_TYPE_DEVICE_DEFAULT"));
            // The three media-type rows with the media-type prefix keep ticket id equal to core
            // id, unlike the Plain, CardStock, Label and Transparency rows below.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "media-type-use-ready", "media-type-use-ready", ValueEnum.VAL_MEDIA_TYPE_USE_READY, "VAL_MEDIA_TYPE_USE_READY"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "media-type-print-ticket-custom", "media-type-print-ticket-custom", ValueEnum.VAL_MEDIA_TYPE_PRINT_TICKET_CUSTOM, "VAL_MEDIA_TYPE_PRINT_TICKET_CUSTOM"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "Plain", "plain", ValueEnum.VAL_MEDIA_TYPE_PLAIN, "VAL_MEDIA_TYPE_PLAIN"));
            // CardStock maps to card-stock and Label to labels: the core id may add a hyphen or a
            // plural, so neither string can be turned into the other by changing case alone.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "CardStock", "card-stock", ValueEnum.VAL_MEDIA_TYPE_CARD_STOCK, "VAL_MEDIA_TYPE_CARD_STOCK"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "Label", "labels", ValueEnum.VAL_MEDIA_TYPE_LABELS, "VAL_MEDIA_TYPE_LABELS"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "Transparency", "transparency", ValueEnum.VAL_MEDIA_TYPE_TRANSPARENCY, "VAL_MEDIA_TYPE_TRANSPARENCY"));

            // Print ticket: PageMediaColor.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_COLOR, "media-color-device-default", "media-color-device-default", ValueEnum.VAL_MEDIA_COLOR_DEVICE_DEFAULT, "VAL_MEDIA_COLOR_DEVICE_DEFAULT"));
            // The media color group repeats the media type pattern: three prefixed rows with equal
            // ids (device default, use ready, print ticket custom), then PascalCase colours.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_COLOR, "media-color-use-ready", "media-color-use-ready", ValueEnum.VAL_MEDIA_COLOR_USE_READY, "VAL_MEDIA_COLOR_USE_READY"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_COLOR, "media-color-print-ticket-custom", "media-color-print-ticket-custom", ValueEnum.VAL_MEDIA_COLOR_PRINT_TICKET_CUSTOM, "VAL_MEDIA_COLOR_PRINT_TICKET_CUSTOM"));
            // White, Yellow and Blue differ from their core ids only by case.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_COLOR, "White", "white", ValueEnum.VAL_MEDIA_COLOR_WHITE, "VAL_MEDIA_COLOR_WHITE"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_COLOR, "Yellow", "yellow", ValueEnum.VAL_MEDIA_COLOR_YELLOW, "VAL_MEDIA_COLOR_YELLOW"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_COLOR, "Blue", "blue", ValueEnum.VAL_MEDIA_COLOR_BLUE, "VAL_MEDIA_COLOR_BLUE"));

            // Print ticket: PageInputBin.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY, "AutoSelect", "auto", ValueEnum.VAL_TRAY_SOURCE_AUTOMATIC, "VAL_TRAY_SOURCE_AUTOMATIC"));
            // AutoSelect's core id is "auto", not the lower-cased ticket id; Tray1 and Tray2 gain
            // a hyphen as tray-1 and tray-2.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY, "Tray1", "tray-1", ValueEnum.VAL_TRAY_SOURCE_TRAY_1, "VAL_TRAY_SOURCE_TRAY_1"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY, "Tray2", "tray-2", ValueEnum.VAL_TRAY_SOURCE_TRAY_2, "VAL_TRAY_SOURCE_TRAY_2"));
            // Manual feed is a tray value like the numbered trays, with its own value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY, "Manual", "manual", ValueEnum.VAL_TRAY_SOURCE_MANUAL, "VAL_TRAY_SOURCE_MANUAL"));

            // Print ticket: JobStapleAllDocuments as one feature.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_STAPLE, "None", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));
            // Under this single feature StapleTopLeft stands for VAL_FINISHING_1_STAPLE with core
            // id one-staple, while under FEAT_FINISHING_1_STAPLE below the same ticket id maps to
            // VAL_FINISHING_1_STAPLE_TL with core id top-left; which value a ticket option yields
            // depends on the feature it is read under.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_STAPLE, "StapleTopLeft", "one-staple", ValueEnum.VAL_FINISHING_1_STAPLE, "VAL_FINISHING_1_STAPLE"));
            // StapleDualLeft likewise means VAL_FINISHING_2_STAPLES here and
            // VAL_FINISHING_2_STAPLES_L under FEAT_FINISHING_2_STAPLES; other staple options such
            // as StapleTopRight have no row in this feature.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_STAPLE, "StapleDualLeft", "two-staples", ValueEnum.VAL_FINISHING_2_STAPLES, "VAL_FINISHING_2_STAPLES"));

            // Print ticket: JobStapleAllDocuments split into one staple and two staples (when the XCAP lists
            // one-staple-api). Both features are read from and written to the same ticket feature.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_1_STAPLE, "None", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));
            // The one-staple feature names corners only, so its core ids are bare positions such
            // as top-left.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_1_STAPLE, "StapleTopLeft", "top-left", ValueEnum.VAL_FINISHING_1_STAPLE_TL, "VAL_FINISHING_1_STAPLE_TL"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_1_STAPLE, "StapleTopRight", "top-right", ValueEnum.VAL_FINISHING_1_STAPLE_TR, "VAL_FINISHING_1_STAPLE_TR"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_1_STAPLE, "StapleBottomLeft", "bottom-left", ValueEnum.VAL_FINISHING_1_STAPLE_BL, "VAL_FINISHING_1_STAPLE_BL"));
            // Four corners give four values, and the None row above gives VAL_UNSPECIFIED with
            // core id unspecified.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_1_STAPLE, "StapleBottomRight", "bottom-right", ValueEnum.VAL_FINISHING_1_STAPLE_BR, "VAL_FINISHING_1_STAPLE_BR"));

            // The two-staple feature repeats the None row, so ticket id None and VAL_UNSPECIFIED
            // appear once in each of the three staple features.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_STAPLES, "None", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_STAPLES, "StapleDualLeft", "left", ValueEnum.VAL_FINISHING_2_STAPLES_L, "VAL_FINISHING_2_STAPLES_L"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_STAPLES, "StapleDualRight", "right", ValueEnum.VAL_FINISHING_2_STAPLES_R, "VAL_FINISHING_2_STAPLES_R"));
            // Core ids here are bare edges: left, right, top and bottom; the same strings recur in
            // the four-staple, center-staple and hole punch features with other values.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_STAPLES, "StapleDualTop", "top", ValueEnum.VAL_FINISHING_2_STAPLES_T, "VAL_FINISHING_2_STAPLES_T"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_STAPLES, "StapleDualBottom", "bottom", ValueEnum.VAL_FINISHING_2_STAPLES_B, "VAL_FINISHING_2_STAPLES_B"));

            // Print ticket: JobNUpAllDocumentsContiguously or DocumentNUp. The ticket id is the
            // pages-per-sheet count.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_PAGE_LAYOUT, "1", "1", ValueEnum.VAL_PAGE_LAYOUT_NUP_1, "VAL_PAGE_LAYOUT_NUP_1"));
            // Only 1, 2 and 4 pages per sheet have rows; a count such as 6 or 9 has no entry in
            // this feature.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_PAGE_LAYOUT, "2", "2", ValueEnum.VAL_PAGE_LAYOUT_NUP_2, "VAL_PAGE_LAYOUT_NUP_2"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_PAGE_LAYOUT, "4", "4", ValueEnum.VAL_PAGE_LAYOUT_NUP_4, "VAL_PAGE_LAYOUT_NUP_4"));

            // Print ticket: PageOrientation.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MS_ORIENTATION, "Portrait", "portrait", ValueEnum.VAL_MS_ORIENTATION_PORTRAIT, "VAL_MS_ORIENTATION_PORTRAIT"));
            // Each reverse form is a value of its own and gains a hyphen in its core id, e.g.
            // ReversePortrait becomes reverse-portrait.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MS_ORIENTATION, "Landscape", "landscape", ValueEnum.VAL_MS_ORIENTATION_LANDSCAPE, "VAL_MS_ORIENTATION_LANDSCAPE"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MS_ORIENTATION, "ReversePortrait", "reverse-portrait", ValueEnum.VAL_MS_ORIENTATION_REVERSE_PORTRAIT, "VAL_MS_ORIENTATION_REVERSE_PORTRAIT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MS_ORIENTATION, "ReverseLandscape", "reverse-landscape", ValueEnum.VAL_MS_ORIENTATION_REVERSE_LANDSCAPE, "VAL_MS_ORIENTATION_REVERSE_LANDSCAPE"));

            // Print ticket: JobPasscode (Print Schema keywords v1.1).
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MS_PIN_PRINTING, "On", "on", ValueEnum.VAL_PIN_PRINTING_ON, "VAL_PIN_PRINTING_ON"));
            // PIN printing has On and Off only, with no unspecified row.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MS_PIN_PRINTING, "Off", "off", ValueEnum.VAL_PIN_PRINTING_OFF, "VAL_PIN_PRINTING_OFF"));

            // XCAP job-level features and the API XML. The ticket id is the core id, as in
            // FeatureDictionary, and every feature holds VAL_UNSPECIFIED, whose core id "unspecified"
            // is written as specified="false".
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_HOLD_FOR_AUTHENTICATION, "user-id", "user-id", ValueEnum.VAL_HOLD_FOR_AUTHENTICATION_USER_ID, "VAL_HOLD_FOR_AUTHENTICATION_USER_ID"));
            // With the unspecified row beside user-id, this feature's value is either user-id or
            // not specified at all.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_HOLD_FOR_AUTHENTICATION, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Job type: normal-print and secure-print, plus unspecified on the next row.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_JOB_TYPE, "normal-print", "normal-print", ValueEnum.VAL_JOB_TYPE_NORMAL_PRINT, "VAL_JOB_TYPE_NORMAL_PRINT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_JOB_TYPE, "secure-print", "secure-print", ValueEnum.VAL_JOB_TYPE_SECURE_PRINT, "VAL_JOB_TYPE_SECURE_PRINT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_JOB_TYPE, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // The value none is distinct from VAL_UNSPECIFIED: it has its own core id "none",
            // while the unspecified row at the end of this group carries "unspecified".
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_BOOKLET, "none", "none", ValueEnum.VAL_FINISHING_BOOKLET_NONE, "VAL_FINISHING_BOOKLET_NONE"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_BOOKLET, "fold", "fold", ValueEnum.VAL_FINISHING_BOOKLET_FOLD, "VAL_FINISHING_BOOKLET_FOLD"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_BOOKLET, "fold-staple", "fold-staple", ValueEnum.VAL_FINISHING_BOOKLET_FOLD_STAPLE, "VAL_FINISHING_BOOKLET_FOLD_STAPLE"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_BOOKLET, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // on and off are this feature's own values, VAL_FINISHING_UNSPECIFIED_ON and _OFF,
            // separate from the shared VAL_UNSPECIFIED added at the end of the group.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_UNSPECIFIED, "on", "on", ValueEnum.VAL_FINISHING_UNSPECIFIED_ON, "VAL_FINISHING_UNSPECIFIED_ON"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_UNSPECIFIED, "off", "off", ValueEnum.VAL_FINISHING_UNSPECIFIED_OFF, "VAL_FINISHING_UNSPECIFIED_OFF"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_UNSPECIFIED, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Ticket id and core id are the same hyphenated phrase, and the value name shortens
            // print-inside to PI and print-outside to PO, e.g. c-fold-print-inside becomes
            // VAL_FINISHING_C_FOLD_PI.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "c-fold-print-inside", "c-fold-print-inside", ValueEnum.VAL_FINISHING_C_FOLD_PI, "VAL_FINISHING_C_FOLD_PI"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "c-fold-print-outside", "c-fold-print-outside", ValueEnum.VAL_FINISHING_C_FOLD_PO, "VAL_FINISHING_C_FOLD_PO"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "z-fold-print-inside", "z-fold-print-inside", ValueEnum.VAL_FINISHING_Z_FOLD_PI, "VAL_FINISHING_Z_FOLD_PI"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "z-fold-print-outside", "z-fold-print-outside", ValueEnum.VAL_FINISHING_Z_FOLD_PO, "VAL_FINISHING_Z_FOLD_PO"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "bi-fold-print-inside", "bi-fold-print-inside", ValueEnum.VAL_FINISHING_BI_FOLD_PI, "VAL_FINISHING_BI_FOLD_PI"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "bi-fold-print-outside", "bi-fold-print-outside", ValueEnum.VAL_FINISHING_BI_FOLD_PO, "VAL_FINISHING_BI_FOLD_PO"));
            // The multiple-sheets bi-fold rows add MULTI to the value name.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "bi-fold-multiple-sheets-print-inside", "bi-fold-multiple-sheets-print-inside", ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PI, "VAL_FINISHING_BI_FOLD_MULTI_PI"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "bi-fold-multiple-sheets-print-outside", "bi-fold-multiple-sheets-print-outside", ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO, "VAL_FINISHING_BI_FOLD_MULTI_PO"));
            // The half-sheet z-fold rows end with the bind edge as LB, RB, TB or BB in the value
            // name.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "z-fold-half-sheet-left-bind", "z-fold-half-sheet-left-bind", ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB, "VAL_FINISHING_Z_FOLD_HALFSHEET_LB"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "z-fold-half-sheet-right-bind", "z-fold-half-sheet-right-bind", ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB, "VAL_FINISHING_Z_FOLD_HALFSHEET_RB"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "z-fold-half-sheet-top-bind", "z-fold-half-sheet-top-bind", ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB, "VAL_FINISHING_Z_FOLD_HALFSHEET_TB"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "z-fold-half-sheet-bottom-bind", "z-fold-half-sheet-bottom-bind", ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB, "VAL_FINISHING_Z_FOLD_HALFSHEET_BB"));
            // The fold feature ends with 12 fold values plus this unspecified row, 13 rows in all.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_FOLD, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // on and the hole counts two-holes, three-holes and four-holes are values of one
            // feature; the positions for each count are in the separate 2-, 3- and 4-hole features
            // below.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH, "on", "on", ValueEnum.VAL_FINISHING_HOLE_PUNCH_ON, "VAL_FINISHING_HOLE_PUNCH_ON"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH, "two-holes", "two-holes", ValueEnum.VAL_FINISHING_2_HOLE_PUNCH, "VAL_FINISHING_2_HOLE_PUNCH"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH, "three-holes", "three-holes", ValueEnum.VAL_FINISHING_3_HOLE_PUNCH, "VAL_FINISHING_3_HOLE_PUNCH"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH, "four-holes", "four-holes", ValueEnum.VAL_FINISHING_4_HOLE_PUNCH, "VAL_FINISHING_4_HOLE_PUNCH"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // The positions map to value names not spelled out in the core id: left to
            // VAL_FINISHING_HOLE_PUNCH_PLLT, right to PRLB, top to PTLR and bottom to PBLL.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, "left", "left", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PLLT, "VAL_FINISHING_HOLE_PUNCH_PLLT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, "right", "right", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PRLB, "VAL_FINISHING_HOLE_PUNCH_PRLB"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, "top", "top", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PTLR, "VAL_FINISHING_HOLE_PUNCH_PTLR"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, "bottom", "bottom", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PBLL, "VAL_FINISHING_HOLE_PUNCH_PBLL"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // The 3-hole feature reuses the same four values with the same core ids as the 2-hole
            // feature, which keeps each shared value's core id equal across features.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, "left", "left", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PLLT, "VAL_FINISHING_HOLE_PUNCH_PLLT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, "right", "right", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PRLB, "VAL_FINISHING_HOLE_PUNCH_PRLB"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, "top", "top", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PTLR, "VAL_FINISHING_HOLE_PUNCH_PTLR"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, "bottom", "bottom", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PBLL, "VAL_FINISHING_HOLE_PUNCH_PBLL"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // The 4-hole feature repeats the same four position rows and the unspecified row once
            // more.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, "left", "left", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PLLT, "VAL_FINISHING_HOLE_PUNCH_PLLT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, "right", "right", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PRLB, "VAL_FINISHING_HOLE_PUNCH_PRLB"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, "top", "top", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PTLR, "VAL_FINISHING_HOLE_PUNCH_PTLR"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, "bottom", "bottom", ValueEnum.VAL_FINISHING_HOLE_PUNCH_PBLL, "VAL_FINISHING_HOLE_PUNCH_PBLL"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Coil punch has its own left and right values, VAL_FINISHING_COIL_PUNCH_PLLT and
            // _PRLB, not the hole punch ones, so core id left resolves differently under this
            // feature; it has no top or bottom rows.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_COIL_PUNCH, "on", "on", ValueEnum.VAL_FINISHING_COIL_PUNCH_ON, "VAL_FINISHING_COIL_PUNCH_ON"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_COIL_PUNCH, "left", "left", ValueEnum.VAL_FINISHING_COIL_PUNCH_PLLT, "VAL_FINISHING_COIL_PUNCH_PLLT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_COIL_PUNCH, "right", "right", ValueEnum.VAL_FINISHING_COIL_PUNCH_PRLB, "VAL_FINISHING_COIL_PUNCH_PRLB"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_COIL_PUNCH, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Four staples use the bare edges as core ids with VAL_FINISHING_4_STAPLES_* values,
            // distinct from the two-staple edge values above.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_STAPLES, "left", "left", ValueEnum.VAL_FINISHING_4_STAPLES_L, "VAL_FINISHING_4_STAPLES_L"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_STAPLES, "right", "right", ValueEnum.VAL_FINISHING_4_STAPLES_R, "VAL_FINISHING_4_STAPLES_R"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_STAPLES, "top", "top", ValueEnum.VAL_FINISHING_4_STAPLES_T, "VAL_FINISHING_4_STAPLES_T"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_STAPLES, "bottom", "bottom", ValueEnum.VAL_FINISHING_4_STAPLES_B, "VAL_FINISHING_4_STAPLES_B"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_4_STAPLES, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Center staple uses the same four edge strings once more, each tied to a
            // VAL_FINISHING_CENTER_STAPLE_* value.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, "left", "left", ValueEnum.VAL_FINISHING_CENTER_STAPLE_L, "VAL_FINISHING_CENTER_STAPLE_L"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, "right", "right", ValueEnum.VAL_FINISHING_CENTER_STAPLE_R, "VAL_FINISHING_CENTER_STAPLE_R"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, "top", "top", ValueEnum.VAL_FINISHING_CENTER_STAPLE_T, "VAL_FINISHING_CENTER_STAPLE_T"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, "bottom", "bottom", ValueEnum.VAL_FINISHING_CENTER_STAPLE_B, "VAL_FINISHING_CENTER_STAPLE_B"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Booklet has on, off and unspecified, separate from the finishing booklet values
            // above.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_BOOKLET, "on", "on", ValueEnum.VAL_BOOKLET_ON, "VAL_BOOKLET_ON"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_BOOKLET, "off", "off", ValueEnum.VAL_BOOKLET_OFF, "VAL_BOOKLET_OFF"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_BOOKLET, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // FEAT_OUTLINES has this single row, so VAL_UNSPECIFIED is its only value in the
            // table.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_OUTLINES, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // This unspecified row and the standard and high rows after the comment below all
            // belong to the one print quality feature, three rows in all.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_PRINT_QUALITY_LEVEL, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // Secure print and the private API settings: the XCAP print quality levels.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_PRINT_QUALITY_LEVEL, "standard", "standard", ValueEnum.VAL_PRINT_QUALITY_STANDARD, "VAL_PRINT_QUALITY_STANDARD"));
            // high is the second XCAP quality level beside standard; both ids are the same word.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_PRINT_QUALITY_LEVEL, "high", "high", ValueEnum.VAL_PRINT_QUALITY_HIGH, "VAL_PRINT_QUALITY_HIGH"));

            // The application UI mode has print as its only real value, plus unspecified.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_APPLICATION_UI_MODE, "print", "print", ValueEnum.VAL_APPLICATION_MODE_PRINT, "VAL_APPLICATION_MODE_PRINT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_APPLICATION_UI_MODE, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));

            // XCAP media weight: the printer's weights are added at run time (AddDynamicValue);
            // without the productivity pack, Light, Medium and Heavy are written as these weights.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION, "unspecified", "unspecified", ValueEnum.VAL_UNSPECIFIED, "VAL_UNSPECIFIED"));
            // Each weight string is both ticket id and core id, and the value names LIGHT, MEDIUM
            // and HEAVY follow the order 75 < 100 < 199.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION, "75", "75", ValueEnum.VAL_MEDIA_WEIGHT_LIGHT, "VAL_MEDIA_WEIGHT_LIGHT"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION, "100", "100", ValueEnum.VAL_MEDIA_WEIGHT_MEDIUM, "VAL_MEDIA_WEIGHT_MEDIUM"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION, "199", "199", ValueEnum.VAL_MEDIA_WEIGHT_HEAVY, "VAL_MEDIA_WEIGHT_HEAVY"));

            // Installable options: the host answers with a value core id.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_DEV_INSTALLABLE_PRODUCTIVITY_PACK, "not-installed", "not-installed", ValueEnum.VAL_PRODUCTIVITY_PACK_NOT_INSTALLED, "VAL_PRODUCTIVITY_PACK_NOT_INSTALLED"));

            // The core id user-id is the same string as FEAT_HOLD_FOR_AUTHENTICATION's user-id,
            // but the value here is a different member,
            // VAL_INSTALLABLE_HOLD_FOR_AUTHENTICATION_USER_ID.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_DEV_INSTALLABLE_HOLD_FOR_AUTHENTICATION, "user-id", "user-id", ValueEnum.VAL_INSTALLABLE_HOLD_FOR_AUTHENTICATION_USER_ID, "VAL_INSTALLABLE_HOLD_FOR_AUTHENTICATION_USER_ID"));

            // type-sb-bk is the only output delivery unit value in the table.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_DEV_INSTALLABLE_OUTPUT_DELIVERY_UNIT, "type-sb-bk", "type-sb-bk", ValueEnum.VAL_OUTPUT_DELIVERY_UNIT_TYPE_SB_BK, "VAL_OUTPUT_DELIVERY_UNIT_TYPE_SB_BK"));

            // Device status: the trays in the printer's status reply.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY_PAPER_PATH, "bypass", "bypass", ValueEnum.VAL_TRAY_PAPER_PATH_BYPASS, "VAL_TRAY_PAPER_PATH_BYPASS"));

            // post-fuser is the only fuser position value, as bypass above is the only paper path
            // value; neither feature has an unspecified row.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY_FUSER_POSITION, "post-fuser", "post-fuser", ValueEnum.VAL_TRAY_POST_FUSER, "VAL_TRAY_POST_FUSER"));

            // The tray status feature holds three values, ready, not-ready and open, with ticket
            // id equal to core id.
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY_STATUS, "ready", "ready", ValueEnum.VAL_INPUT_TRAY_STATUS_READY, "VAL_INPUT_TRAY_STATUS_READY"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY_STATUS, "not-ready", "not-ready", ValueEnum.VAL_INPUT_TRAY_STATUS_NOT_READY, "VAL_INPUT_TRAY_STATUS_NOT_READY"));
            AddDictionaryEntry(ValueDictionaryEntry.Create(FeatureEnum.FEAT_INPUT_TRAY_STATUS, "open", "open", ValueEnum.VAL_INPUT_TRAY_STATUS_OPEN, "VAL_INPUT_TRAY_STATUS_OPEN"));
        }
    }
}
