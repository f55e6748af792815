/*
 * Builds a fixed table of print-feature entries so that callers can move between four keys for the
 * same feature: a Print Schema keyword such as "PageMediaSize", a hyphenated core name such as
 * "media-size-name", a FeatureEnum value, and that value's name as a string. The constructor fills
 * the private list once through CreateEntries. After that, each lookup walks the list from the
 * start and returns the first entry whose key is equal, or null if none matches. Because the first
 * match wins, the order of the Add calls decides which entry a lookup returns when two entries
 * share a key. Each entry also records where its value comes from, what kind of value it is, and
 * which data model it belongs to.
 */
using System.Collections.Generic;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
   /// <summary>
   /// An instance holds nothing but its own entry list. Two dictionaries built separately are
   /// therefore independent, and none of the members shown here changes the table after
   /// construction.
   /// </summary>
   public class FeatureDictionary
   {
      #region Private members     

      /// <summary>
      /// Keeps the entries in the order CreateEntries adds them, which matters because every
      /// GetEntryBy method returns the first hit. Only CreateEntries adds to the list and nothing
      /// removes from it, so its contents stay fixed once the constructor returns.
      /// </summary>
      private readonly List<FeatureDictionaryEntry> _entries = new List<FeatureDictionaryEntry>();

      #endregion

      #region Public enums

      /// <summary>
      /// Identifies the data model being accessed.
      /// </summary>
      public enum DataModelMode
      {
         /// <summary>
         /// Identifies the job or document data model.
         /// </summary>
         DOCUMENT,

         /// <summary>
         /// Identifies the device data model.
         /// </summary>
         DEVICE,

         /// <summary>
         /// Used for the internal brokered job ticket data model.
         /// </summary>
         DOCUMENT_AND_DEVICE
      };

      /// <summary>
      /// Identifies the source of the feature.
      /// </summary>
      public enum SourceEnum
      {
         /// <summary>
         /// The feature is defined in the ticket.
         /// </summary>
         TICKET,

         /// <summary>
         /// The feature is defined in the property bag.
         /// </summary>
         PROPERTY_BAG,

         /// <summary>
         /// The feature is defined in the XCAP.
         /// </summary>
         XCAP,

         /// <summary>
         /// The feature is defined in the UI.
         /// </summary>
         UI,
      };

      /// <summary>
      /// Describes the kind of value an entry carries. Most entries in this table use OPTION, and
      /// the few that don't are noted under the values below.
      /// </summary>
      public enum SyntaxEnum
      {
         /// <summary>
         /// A choice from a set of named values; every entry in CreateEntries that isn't listed
         /// under the other three values uses it.
         /// </summary>
         OPTION,
         /// <summary>
         /// A whole number, used by the copies entry and the "media-weight-metric" entry.
         /// </summary>
         INTEGER,
         /// <summary>
         /// Free text, used by the "job-password" entry and the "xdrv-pin-printing-string" entry.
         /// </summary>
         STRING,
         /// <summary>
         /// Used only by the two N-up entries, which share the core id "xdrv-page-layout".
         /// </summary>
         PAGES_PER_SHEET
      }
      #endregion


      /// <summary>
      /// Initializes a new instance of the <see cref="FeatureDictionary"/> class.
      /// </summary>
      public FeatureDictionary()
      {
         // The table is built eagerly, so a lookup on a new instance already sees every entry.
         // CreateEntries must run only once per instance: a second run would append a second copy
         // of each entry, and the lookups would still return the first copies.
         CreateEntries();
      }

      /// <summary>
      /// Gets the entry by ticket identifier.
      /// </summary>
      /// <param name="sTicketId">The ticket identifier.</param>
      /// <returns></returns>
      public FeatureDictionaryEntry GetEntryByTicketId(string sTicketId)
      {
         // A linear scan, so a miss compares against every entry before giving up. The table is
         // small and is built once, so the cost stays predictable.
         foreach (FeatureDictionaryEntry entry in _entries)
         {
            // String == compares by value, ordinally and case-sensitively, so "pagemediasize" does
            // not match "PageMediaSize". A null argument throws nothing and matches only an entry
            // whose ticket id is null.
            if (entry.PrintTicketId == sTicketId)
            {
               // Ticket ids differ even where other keys repeat. For example, "DocumentNUp" and
               // "JobNUpAllDocumentsContiguously" each reach their own entry here, which the
               // core-id and enum lookups can't do.
               return entry;
            }
         }
         // Null means the ticket id is not in the table, so callers must check for it before using
         // the result.
         return null;
      }

      /// <summary>
      /// Gets the entry by core identifier.
      /// </summary>
      /// <param name="sCoreId">The core identifier.</param>
      /// <returns></returns>
      public FeatureDictionaryEntry GetEntryByCoreId(string sCoreId)
      {
         // Core ids are not unique. Both N-up entries use "xdrv-page-layout", so for that key this
         // scan always stops at the JobNUpAllDocumentsContiguously entry and never reaches the
         // DocumentNUp one.
         foreach (FeatureDictionaryEntry entry in _entries)
         {
            // Ordinal, case-sensitive value comparison, the same as the ticket-id lookup.
            // "Media-Size-Name" would miss the "media-size-name" entry.
            if (entry.CoreId == sCoreId)
            {
               // The first entry in Add order wins, so moving an Add call in CreateEntries can
               // change what this lookup returns for a shared core id.
               return entry;
            }
         }
         // Null when no entry has this core id; callers must handle it.
         return null;
      }

      /// <summary>
      /// Gets the entry by feature enum.
      /// </summary>
      /// <param name="eFeature">The feature enum.</param>
      /// <returns></returns>
      public FeatureDictionaryEntry GetEntryByFeatureEnum(FeatureEnum eFeature)
      {
         // FeatureEnum values repeat. FEAT_FINISHING_STAPLE is given to both the
         // JobStapleAllDocuments entry and the xdrvFinishingStaple entry, so this lookup returns
         // the JobStapleAllDocuments one because it is added first. FEAT_PAGE_LAYOUT likewise
         // returns the JobNUpAllDocumentsContiguously entry.
         foreach (FeatureDictionaryEntry entry in _entries)
         {
            // Enum values are compared by their underlying value, so this needs no string handling
            // and has no case issues.
            if (entry.FeatureEnum == eFeature)
            {
               return entry;
            }
         }
         // Null when the enum value has no entry in the table.
         return null;
      }

      /// <summary>
      /// Gets the entry by string feature enum.
      /// </summary>
      /// <param name="sFeatureEnum">The string feature enum.</param>
      /// <returns></returns>
      public FeatureDictionaryEntry GetEntryByEnumString(string sFeatureEnum)
      {
         // Matches the stored name string, not the FeatureEnum, and the two can disagree. The
         // JobStapleAllDocuments entry stores "FEAT_MS_PT_STAPLE" for FEAT_FINISHING_STAPLE, so a
         // search for "FEAT_FINISHING_STAPLE" skips it and returns the later xdrvFinishingStaple
         // entry. That is a different result from GetEntryByFeatureEnum for the same feature.
         foreach (FeatureDictionaryEntry entry in _entries)
         {
            // Ordinal, case-sensitive comparison; "feat_copies" does not find the FEAT_COPIES
            // entry.
            if (entry.FeatureEnumString == sFeatureEnum)
            {
               return entry;
            }
         }
         // Null when no entry stores this name string.
         return null;
      }
      /// <summary>
      /// Each call passes, in order, the ticket keyword, the core name, the FeatureEnum, that
      /// enum's name string, the source, the syntax and the data model. If a new entry reuses a key
      /// that is already present, its position decides whether lookups by that key can reach it.
      /// </summary>
      private void CreateEntries()
      {
         // Duplex is looked up under the core name "sides" and the enum FEAT_SIDES_IMAGED. This is
         // one of several entries where the ticket keyword and the core name share no wording, so
         // the two can't be derived from each other.
         _entries.Add(FeatureDictionaryEntry.Create("JobDuplexAllDocumentsContiguously", "sides", FeatureEnum.FEAT_SIDES_IMAGED, "FEAT_SIDES_IMAGED", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));

         // Collation: read from the ticket as one choice out of a set of options, in the document
         // data model.
         _entries.Add(FeatureDictionaryEntry.Create("DocumentCollate", "sheet-collate", FeatureEnum.FEAT_COLLATION, "FEAT_COLLATION", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));


         // Colour output is keyed under "color-effects-type" on the core side, while the ticket
         // keyword names output colour.
         _entries.Add(FeatureDictionaryEntry.Create("PageOutputColor", "color-effects-type", FeatureEnum.FEAT_COLOR_EFFECTS, "FEAT_COLOR_EFFECTS", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));


         // These three media entries, size, type and colour, follow the same ticket, option and
         // document pattern, each with its own core name.
         _entries.Add(FeatureDictionaryEntry.Create("PageMediaSize", "media-size-name", FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "FEAT_MEDIA_SIZE_OPTION", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));


         // The core name "media-type-api" and the enum FEAT_EFFECTIVE_MEDIA_TYPE differ in wording
         // from the ticket keyword PageMediaType.
         _entries.Add(FeatureDictionaryEntry.Create("PageMediaType", "media-type-api", FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, "FEAT_EFFECTIVE_MEDIA_TYPE", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));


         _entries.Add(FeatureDictionaryEntry.Create("PageMediaColor", "media-color", FeatureEnum.FEAT_MEDIA_COLOR, "FEAT_MEDIA_COLOR", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));


         // This entry and the DocumentNUp entry below share the core name and the FeatureEnum.
         // Lookups by "xdrv-page-layout", FEAT_PAGE_LAYOUT or "FEAT_PAGE_LAYOUT" therefore always
         // return this entry, because it comes first.
         _entries.Add(FeatureDictionaryEntry.Create("JobNUpAllDocumentsContiguously", "xdrv-page-layout", FeatureEnum.FEAT_PAGE_LAYOUT, "FEAT_PAGE_LAYOUT", SourceEnum.TICKET, SyntaxEnum.PAGES_PER_SHEET, DataModelMode.DOCUMENT));


         // Reachable on its own only through GetEntryByTicketId("DocumentNUp"); the other three
         // lookups stop at the entry above.
         _entries.Add(FeatureDictionaryEntry.Create("DocumentNUp", "xdrv-page-layout", FeatureEnum.FEAT_PAGE_LAYOUT, "FEAT_PAGE_LAYOUT", SourceEnum.TICKET, SyntaxEnum.PAGES_PER_SHEET, DataModelMode.DOCUMENT));


         // The enum string "FEAT_MS_PT_STAPLE" is not the name of the FeatureEnum passed here. As
         // a result, GetEntryByFeatureEnum(FEAT_FINISHING_STAPLE) finds this entry, while
         // GetEntryByEnumString("FEAT_FINISHING_STAPLE") passes over it.
         _entries.Add(FeatureDictionaryEntry.Create("JobStapleAllDocuments", "xdrv-ms-pt-staple", FeatureEnum.FEAT_FINISHING_STAPLE, "FEAT_MS_PT_STAPLE", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // The password is read from the property bag as free text, not from the ticket, even
         // though it has a ticket keyword.
         _entries.Add(FeatureDictionaryEntry.Create("JobSimpleSecurePrint", "job-password", FeatureEnum.FEAT_JOB_PASSWORD, "FEAT_JOB_PASSWORD", SourceEnum.PROPERTY_BAG, SyntaxEnum.STRING, DataModelMode.DOCUMENT));
         // Copies is one of only two INTEGER entries, so its value is a whole number rather than
         // an option.
         _entries.Add(FeatureDictionaryEntry.Create("JobCopiesAllDocuments", "copies", FeatureEnum.FEAT_COPIES, "FEAT_COPIES", SourceEnum.TICKET, SyntaxEnum.INTEGER, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("JobIdentification", "xdrv-job-identification", FeatureEnum.FEAT_JOB_IDENTIFICATION, "FEAT_JOB_IDENTIFICATION", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("PageOrientation", "xdrv-ms-orientation", FeatureEnum.FEAT_MS_ORIENTATION, "FEAT_MS_ORIENTATION", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("PageInputBin", "input-tray", FeatureEnum.FEAT_INPUT_TRAY, "FEAT_INPUT_TRAY", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // This entry and the next form a pair: this one holds the PIN-printing option, and the
         // following entry holds the PIN itself as free text.
         _entries.Add(FeatureDictionaryEntry.Create("JobPasscode", "xdrv-pin-printing", FeatureEnum.FEAT_MS_PIN_PRINTING, "FEAT_MS_PIN_PRINTING", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("JobPasscodeString", "xdrv-pin-printing-string", FeatureEnum.FEAT_MS_PIN_PRINTING_STRING, "FEAT_MS_PIN_PRINTING_STRING", SourceEnum.TICKET, SyntaxEnum.STRING, DataModelMode.DOCUMENT));
         // From here through the tray entries, the ticket id and the core name are the same string
         // and the source is XCAP. Either lookup finds the entry with the same argument.
         _entries.Add(FeatureDictionaryEntry.Create("job-type-api", "job-type-api", FeatureEnum.FEAT_JOB_TYPE, "FEAT_JOB_TYPE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("print-quality-level", "print-quality-level", FeatureEnum.FEAT_PRINT_QUALITY_LEVEL, "FEAT_PRINT_QUALITY_LEVEL", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("job-password-encryption", "job-password-encryption", FeatureEnum.FEAT_JOB_PASSWORD_ENCRYPTION, "FEAT_JOB_PASSWORD_ENCRYPTION", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("hold-for-authentication", "hold-for-authentication", FeatureEnum.FEAT_HOLD_FOR_AUTHENTICATION, "FEAT_HOLD_FOR_AUTHENTICATION", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("application-ui-mode-api", "application-ui-mode-api", FeatureEnum.FEAT_APPLICATION_UI_MODE, "FEAT_APPLICATION_UI_MODE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // The two tray entries carry extra tray detail alongside the ticket's PageInputBin entry,
         // each under its own FeatureEnum.
         _entries.Add(FeatureDictionaryEntry.Create("tray-paper-path", "tray-paper-path", FeatureEnum.FEAT_INPUT_TRAY_PAPER_PATH, "FEAT_INPUT_TRAY_PAPER_PATH", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("tray-fuser-position", "tray-fuser-position", FeatureEnum.FEAT_INPUT_TRAY_FUSER_POSITION, "FEAT_INPUT_TRAY_FUSER_POSITION", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // This entry and the next store an empty enum string and come from the ticket. Find them
         // by ticket id, core name or FeatureEnum rather than by enum string.
         _entries.Add(FeatureDictionaryEntry.Create("xdrvMediaWeightOption", "xdrv-media-weight-option", FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION, "", SourceEnum.TICKET, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // The core name "media-weight-metric" differs from the ticket id "xdrvMediaWeight", and
         // this is the only entry besides copies with INTEGER syntax.
         _entries.Add(FeatureDictionaryEntry.Create("xdrvMediaWeight", "media-weight-metric", FeatureEnum.FEAT_MEDIA_WEIGHT, "", SourceEnum.TICKET, SyntaxEnum.INTEGER, DataModelMode.DOCUMENT));
         // The finishing entries from here to xdrvFinishingUnspecified all come from XCAP as
         // document-model options, and each has its own core name ending in "-api".
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishingBooklet", "booklet-finishing-api", FeatureEnum.FEAT_FINISHING_BOOKLET, "FEAT_FINISHING_BOOKLET", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishingFold", "fold-api", FeatureEnum.FEAT_FINISHING_FOLD, "FEAT_FINISHING_FOLD", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // Found by ticket id, core name or "FEAT_FINISHING_STAPLE".
         // GetEntryByFeatureEnum(FEAT_FINISHING_STAPLE) never returns it, because the
         // JobStapleAllDocuments entry shares that enum and is added earlier.
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishingStaple", "staple-api", FeatureEnum.FEAT_FINISHING_STAPLE, "FEAT_FINISHING_STAPLE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishingHolePunch", "hole-punch-api", FeatureEnum.FEAT_FINISHING_HOLE_PUNCH, "FEAT_FINISHING_HOLE_PUNCH", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishing1Staple", "one-staple-api", FeatureEnum.FEAT_FINISHING_1_STAPLE, "FEAT_FINISHING_1_STAPLE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishingCenterStaple", "center-staple-api", FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, "FEAT_FINISHING_CENTER_STAPLE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishing2Staples", "two-staples-api", FeatureEnum.FEAT_FINISHING_2_STAPLES, "FEAT_FINISHING_2_STAPLES", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishing4Staples", "four-staples-api", FeatureEnum.FEAT_FINISHING_4_STAPLES, "FEAT_FINISHING_4_STAPLES", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishing2HolePunch", "two-hole-punch-api", FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, "FEAT_FINISHING_2_HOLE_PUNCH", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishing3HolePunch", "three-hole-punch-api", FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, "FEAT_FINISHING_3_HOLE_PUNCH", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishing4HolePunch", "four-hole-punch-api", FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, "FEAT_FINISHING_4_HOLE_PUNCH", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishingCoilPunch", "coil-punch-api", FeatureEnum.FEAT_FINISHING_COIL_PUNCH, "FEAT_FINISHING_COIL_PUNCH", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // The last XCAP finishing entry before the UI group. Its FeatureEnum is unique, so all
         // four lookups reach it.
         _entries.Add(FeatureDictionaryEntry.Create("xdrvFinishingUnspecified", "unspecified-finishing-api", FeatureEnum.FEAT_FINISHING_UNSPECIFIED, "FEAT_FINISHING_UNSPECIFIED", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // The seven entries from here to uiMultiZFold are the only ones with source UI. All are
         // document-model options with unique keys.
         _entries.Add(FeatureDictionaryEntry.Create("uiBasicFinishing", "ui-basic-finishing", FeatureEnum.FEAT_UI_BASIC_FINISHING, "FEAT_UI_BASIC_FINISHING", SourceEnum.UI, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("uiAdvancedFinishing", "ui-advanced-finishing", FeatureEnum.FEAT_UI_ADVANCED_FINISHING, "FEAT_UI_ADVANCED_FINISHING", SourceEnum.UI, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("uiBookletFinishing", "ui-booklet-finishing", FeatureEnum.FEAT_UI_BOOKLET_FINISHING, "FEAT_UI_BOOKLET_FINISHING", SourceEnum.UI, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // The multi-finishing UI entries use "xdrv-ui-multi-finishing-" core names, unlike the
         // three "ui-...-finishing" entries above.
         _entries.Add(FeatureDictionaryEntry.Create("uiBindingEdge", "xdrv-ui-multi-finishing-bind-edge", FeatureEnum.FEAT_UI_MULTI_FINISHING_BIND_EDGE, "FEAT_UI_MULTI_FINISHING_BIND_EDGE", SourceEnum.UI, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("uiMultiStaple", "xdrv-ui-multi-finishing-staple", FeatureEnum.FEAT_UI_MULTI_FINISHING_STAPLE, "FEAT_UI_MULTI_FINISHING_STAPLE", SourceEnum.UI, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("uiMultiPunch", "xdrv-ui-multi-finishing-punch", FeatureEnum.FEAT_UI_MULTI_FINISHING_PUNCH, "FEAT_UI_MULTI_FINISHING_PUNCH", SourceEnum.UI, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         _entries.Add(FeatureDictionaryEntry.Create("uiMultiZFold", "xdrv-ui-multi-finishing-z-fold", FeatureEnum.FEAT_UI_MULTI_FINISHING_Z_FOLD, "FEAT_UI_MULTI_FINISHING_Z_FOLD", SourceEnum.UI, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // Booklet and outlines come back to XCAP as the source. FEAT_BOOKLET is a separate enum
         // from FEAT_FINISHING_BOOKLET, so the two booklet entries don't shadow each other.
         _entries.Add(FeatureDictionaryEntry.Create("xdrvBooklet", "booklet-api", FeatureEnum.FEAT_BOOKLET, "FEAT_BOOKLET", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // Last XCAP document-model entry before the device-option entries.
         _entries.Add(FeatureDictionaryEntry.Create("xdrvOutlines", "outlines-api", FeatureEnum.FEAT_OUTLINES, "FEAT_OUTLINES", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // The enum string here matches this entry's own FeatureEnum name, so it differs from
         // the fax-out entry below. From here on the entries
         // describe installed device options: they use the DEVICE data model, and the ticket id
         // and core id are the same string.
         _entries.Add(FeatureDictionaryEntry.Create("installable-fax-email-notification-actual", "installable-fax-email-notification-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_FAX_EMAIL_NOTIFICATION, "FEAT_DEV_INSTALLABLE_FAX_EMAIL_NOTIFICATION", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         // This entry can be found by ticket id, core id, FeatureEnum or enum string.
         _entries.Add(FeatureDictionaryEntry.Create("installable-fax-out-actual", "installable-fax-out-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_FAX_OUT, "FEAT_DEV_INSTALLABLE_FAX_OUT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         // Like the fax entries above, each device entry through installable-envelope-media-actual
         // repeats one string as both ticket id and core name, ends in "-actual", and uses an enum
         // named FEAT_DEV_INSTALLABLE_*.
         _entries.Add(FeatureDictionaryEntry.Create("installable-hole-punch-unit-actual", "installable-hole-punch-unit-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_HOLE_PUNCH_UNIT, "FEAT_DEV_INSTALLABLE_HOLE_PUNCH_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-input-paper-trays-actual", "installable-input-paper-trays-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_INPUT_PAPER_TRAYS, "FEAT_DEV_INSTALLABLE_INPUT_PAPER_TRAYS", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-job-storage-actual", "installable-job-storage-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_JOB_STORAGE, "FEAT_DEV_INSTALLABLE_JOB_STORAGE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-output-delivery-unit-actual", "installable-output-delivery-unit-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_OUTPUT_DELIVERY_UNIT, "FEAT_DEV_INSTALLABLE_OUTPUT_DELIVERY_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-output-bin-side-actual", "installable-output-bin-side-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_OUTPUT_BIN_SIDE, "FEAT_DEV_INSTALLABLE_OUTPUT_BIN_SIDE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         // The core name says "perfect-binder", while the enum is
         // FEAT_DEV_INSTALLABLE_PERF_BINDER_UNIT. Lookups must use each key exactly as stored.
         _entries.Add(FeatureDictionaryEntry.Create("installable-perfect-binder-actual", "installable-perfect-binder-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_PERF_BINDER_UNIT, "FEAT_DEV_INSTALLABLE_PERF_BINDER_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-phaser-module-actual", "installable-phaser-module-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_PHASER_MODULE, "FEAT_DEV_INSTALLABLE_PHASER_MODULE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-print-engine-actual", "installable-print-engine-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_PRINT_ENGINE, "FEAT_DEV_INSTALLABLE_PRINT_ENGINE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-product-family-actual", "installable-product-family-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_PRODUCT_FAMILY, "FEAT_DEV_INSTALLABLE_PRODUCT_FAMILY", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-productivity-pack-actual", "installable-productivity-pack-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_PRODUCTIVITY_PACK, "FEAT_DEV_INSTALLABLE_PRODUCTIVITY_PACK", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-ram-disk-actual", "installable-ram-disk-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_RAM_DISK, "FEAT_DEV_INSTALLABLE_RAM_DISK", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-secure-digital-card-actual", "installable-secure-digital-card-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_SECURE_DIGITAL_CARD, "FEAT_DEV_INSTALLABLE_SECURE_DIGITAL_CARD", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-square-fold-trimmer-actual", "installable-square-fold-trimmer-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_SQUARE_FOLD_TRIMMER, "FEAT_DEV_INSTALLABLE_SQUARE_FOLD_TRIMMER", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-tri-fold-actual", "installable-tri-fold-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_TRI_FOLD, "FEAT_DEV_INSTALLABLE_TRI_FOLD", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-booklet-module-actual", "installable-booklet-module-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_BOOKLET_MODULE, "FEAT_DEV_INSTALLABLE_BOOKLET_MODULE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-coil-punch-unit-actual", "installable-coil-punch-unit-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_COIL_PUNCH_UNIT, "FEAT_DEV_INSTALLABLE_COIL_PUNCH_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-duplex-unit-actual", "installable-duplex-unit-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_DUPLEX_UNIT, "FEAT_DEV_INSTALLABLE_DUPLEX_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-enhanced-image-quality-actual", "installable-enhanced-image-quality-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_ENHANCED_IMAGE_QUALITY, "FEAT_DEV_INSTALLABLE_ENHANCED_IMAGE_QUALITY", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-envelope-tray-actual", "installable-envelope-tray-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_ENVELOPE_TRAY, "FEAT_DEV_INSTALLABLE_ENVELOPE_TRAY", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-finisher-dfa-actual", "installable-finisher-dfa-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_FINISHER_DFA, "FEAT_DEV_INSTALLABLE_FINISHER_DFA", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-hard-drive-actual", "installable-hard-drive-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_HARD_DRIVE, "FEAT_DEV_INSTALLABLE_HARD_DRIVE", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         // Another entry where the core wording, "heavy-duty-media-kit", differs from the enum
         // name FEAT_DEV_INSTALLABLE_HEAVYWEIGHT_PAPER_UNIT.
         _entries.Add(FeatureDictionaryEntry.Create("installable-heavy-duty-media-kit-actual", "installable-heavy-duty-media-kit-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_HEAVYWEIGHT_PAPER_UNIT, "FEAT_DEV_INSTALLABLE_HEAVYWEIGHT_PAPER_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-high-capacity-feeder-actual", "installable-high-capacity-feeder-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_HIGH_CAPACITY_FEEDER, "FEAT_DEV_INSTALLABLE_HIGH_CAPACITY_FEEDER", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-high-capacity-stacker-actual", "installable-high-capacity-stacker-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_HIGH_CAPACITY_STACKER, "FEAT_DEV_INSTALLABLE_HIGH_CAPACITY_STACKER", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-inserter-unit-actual", "installable-inserter-unit-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_INSERTER_UNIT, "FEAT_DEV_INSTALLABLE_INSERTER_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-mailbox-unit-actual", "installable-mailbox-unit-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_MAILBOX_UNIT, "FEAT_DEV_INSTALLABLE_MAILBOX_UNIT", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-memory-actual", "installable-memory-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_MEMORY, "FEAT_DEV_INSTALLABLE_MEMORY", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         // This device entry is distinct from the document-model "hold-for-authentication" entry.
         // Their core names differ by the "installable-" prefix and "-actual" suffix, and their
         // FeatureEnums differ.
         _entries.Add(FeatureDictionaryEntry.Create("installable-hold-for-authentication-actual", "installable-hold-for-authentication-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_HOLD_FOR_AUTHENTICATION, "FEAT_DEV_INSTALLABLE_HOLD_FOR_AUTHENTICATION", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         _entries.Add(FeatureDictionaryEntry.Create("installable-envelope-media-actual", "installable-envelope-media-actual", FeatureEnum.FEAT_DEV_INSTALLABLE_ENVELOPE_MEDIA, "FEAT_DEV_INSTALLABLE_ENVELOPE_MEDIA", SourceEnum.XCAP, SyntaxEnum.OPTION, DataModelMode.DEVICE));
         // After the device block, this entry and the next use the DOCUMENT data model again and
         // read their values from the property bag.
         _entries.Add(FeatureDictionaryEntry.Create("xdrvPdl", "xdrv-driver-pdl", FeatureEnum.FEAT_DRIVER_PDL, "FEAT_DRIVER_PDL", SourceEnum.PROPERTY_BAG, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
         // Last entry. Its ticket id and core name are the same string, so both lookups find it
         // with one argument.
         _entries.Add(FeatureDictionaryEntry.Create("annotation-name-api", "annotation-name-api", FeatureEnum.FEAT_ANNOTATION_NAME, "FEAT_ANNOTATION_NAME", SourceEnum.PROPERTY_BAG, SyntaxEnum.OPTION, DataModelMode.DOCUMENT));
      }
   }
}
