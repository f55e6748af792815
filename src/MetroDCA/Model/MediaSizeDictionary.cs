/*
 * Builds a lookup from media-size value enums to page dimensions in hundredths of a millimetre,
 * taken from the print schema's media size options, and answers range and near-match queries
 * against it. Each query loops over every stored entry and calls SizeIsInRange, which accepts a
 * size in either orientation, so a landscape request can match a portrait entry. The same file
 * also pairs a print ticket feature name with a namespace enum and maps each namespace enum to the
 * namespace strings used for output.
 */
using System;
using System.Collections.Generic;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using System.Xml.Linq;
using ObbeNo;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Obrefen.Printers.Extensions.Common.Utility;


namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    public class MediaSizeDictionary : Interfaces.IMediaSizeDictionary
    {
        /// <summary>
        /// Keyed by the value enum found through the ValueDictionary; each tuple holds (width,
        /// height) in hundredths of a millimetre.
        /// </summary>
        private Dictionary<DataModelIdsClr.ValueEnum, Tuple <int, int>> _mediaSizeDictionary = new Dictionary<DataModelIdsClr.ValueEnum, Tuple <int, int>>();
        /// <summary>
        /// Both ends of each range are widened by 5, so a range of 21000 to 21000 accepts sizes
        /// from 20995 to 21005.
        /// </summary>
        private int FUDGE_FACTOR = 5;     // Allow the dimensions to fluctuate by 0.05 mm either way to allow a match
        
        public MediaSizeDictionary(DataModelIdsClr.FeatureEnum eFeature, IEnumerable<IPrintSchemaOption> options, ValueDictionary valueDictionary)
        {
            InitializeDictionary(eFeature, options, valueDictionary);
        }


        /// <summary>
        /// An option is stored only if it is a media size option and valueDictionary has an entry
        /// for it under eFeature. When two options map to the same value enum, the first one seen
        /// is kept and later ones are skipped.
        /// </summary>
        private void InitializeDictionary(DataModelIdsClr.FeatureEnum eFeature, IEnumerable<IPrintSchemaOption> options, ValueDictionary valueDictionary)
        {
            foreach (var option in options)
            {
                var mediaSizeOption = option as IPrintSchemaPageMediaSizeOption;
                if (mediaSizeOption != null)
                {
                    ValueDictionaryEntry dictionaryEntry = valueDictionary.GetEntryByTicketId(eFeature, ((IPrintSchemaElement)option).Name);
                    if (dictionaryEntry != null && !_mediaSizeDictionary.ContainsKey(dictionaryEntry.ValueEnum))
                    {
                        // The cast happens before the division, so microns become hundredths of a
                        // millimetre with truncation: 215900 becomes 21590, and 210005 becomes
                        // 21000.
                        int x = (int)mediaSizeOption.WidthInMicrons / 10;
                        int y = (int)mediaSizeOption.HeightInMicrons / 10;
                        _mediaSizeDictionary.Add(dictionaryEntry.ValueEnum, new Tuple<int, int>(x, y));
                    }
                }
            }
        }


        /// <summary>
        /// Bounds are inclusive. The first test checks width against the x range and height against
        /// the y range. The second test swaps them, so a 21000 x 29700 entry matches a request of x
        /// 29700, y 21000 as well as x 21000, y 29700.
        /// </summary>
        private bool SizeIsInRange(Tuple<int, int> size, int xLower, int xUpper, int yLower, int yUpper)
        {
            if ((xLower <= size.Item1) && (xUpper >= size.Item1) && (yLower <= size.Item2) && (yUpper >= size.Item2))
            {
                return true;
            }

            if ((xLower <= size.Item2) && (xUpper >= size.Item2) && (yLower <= size.Item1) && (yUpper >= size.Item1))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Returns an empty list when the dictionary is empty or no entry falls within the widened
        /// ranges.
        /// </summary>
        public List<DataModelIdsClr.ValueEnum> GetMediaSizesWithinRange(int xLower, int xUpper, int yLower, int yUpper)
        {
            List<DataModelIdsClr.ValueEnum> matches = new List<DataModelIdsClr.ValueEnum>();
            foreach (KeyValuePair<DataModelIdsClr.ValueEnum, Tuple<int, int>> entry in _mediaSizeDictionary)
            {
                if (SizeIsInRange(entry.Value, xLower - FUDGE_FACTOR, xUpper + FUDGE_FACTOR, yLower - FUDGE_FACTOR, yUpper + FUDGE_FACTOR))
                {
                    matches.Add(entry.Key);
                }
            }

            return matches;
        }


        /// <summary>
        /// Returns exactly the entries that GetMediaSizesWithinRange rejects for the same
        /// arguments, because it uses the same widened bounds.
        /// </summary>
        public List<DataModelIdsClr.ValueEnum> GetMediaSizesOutsideRange(int xLower, int xUpper, int yLower, int yUpper)
        {
            List<DataModelIdsClr.ValueEnum> matches = new List<DataModelIdsClr.ValueEnum>();
            foreach (KeyValuePair<DataModelIdsClr.ValueEnum, Tuple<int, int>> entry in _mediaSizeDictionary)
            {
                if (!SizeIsInRange(entry.Value, xLower - FUDGE_FACTOR, xUpper + FUDGE_FACTOR, yLower - FUDGE_FACTOR, yUpper + FUDGE_FACTOR))
                {
                    matches.Add(entry.Key);
                }
            }

            return matches;
        }


        public Tuple<int,int> GetDimensionsForSize(DataModelIdsClr.ValueEnum size)
        {
            Tuple<int, int> dimension = null;
            return dimension;
        }


        /// <summary>
        /// Match a given size
        /// </summary>
        /// <param name="ixDimInHundredthsOfMM">X dimension in hundredths of a mm</param>
        /// <param name="iyDimInHundredthsOfMM">Y dimension in hundredths of a mm</param>
        /// <returns>VAL_UNSPECIFIED if no match, matching size in ValueEnum if match found</returns>
        public DataModelIdsClr.ValueEnum GetMediaSizeFromDims(int ixDimInHundredthsOfMM, int iyDimInHundredthsOfMM)
        {
            // The tolerance is 51 hundredths of a millimetre on each side, wider than
            // FUDGE_FACTOR. For example, a request of 21000 x 29700 accepts entries between 20949
            // and 21051 wide.
            int nHundredthsOfMMFudge = 51;
            DataModelIdsClr.ValueEnum foundMediaSize = DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED;
            foreach (KeyValuePair<DataModelIdsClr.ValueEnum, Tuple<int, int>> entry in _mediaSizeDictionary)
            {
                if (SizeIsInRange(entry.Value,
                     ixDimInHundredthsOfMM - nHundredthsOfMMFudge,
                     ixDimInHundredthsOfMM + nHundredthsOfMMFudge,
                     iyDimInHundredthsOfMM - nHundredthsOfMMFudge,
                     iyDimInHundredthsOfMM + nHundredthsOfMMFudge))
                {
                    // The loop does not stop at the first match. When several entries fall within
                    // tolerance, the one enumerated last is returned.
                    foundMediaSize = entry.Key;
                }
            }

            return foundMediaSize;
        }
  }


    /// <summary>
    /// When we need to output something, we need to know what namespace
    /// the feature/value goes into. To simplify the common case where
    /// that won't change, we'll create a dictionary of known features
    /// and what namespace they should go into.
    /// </summary>
    class PrintTicketFeatureDescription
    {
        /// <summary>
        /// The setters are private, so the feature name and namespace cannot change after
        /// construction.
        /// </summary>
        public PrintTicketFeatureDescription(string feature, PrintTicketNamespace ticketNamespace)
        {
            this.FeatureName = feature;
            this.Namespace = ticketNamespace;
        }

        public string FeatureName { get; private set; }

        public PrintTicketNamespace Namespace { get; private set; }

        /// <summary>
        /// A new list is built on each call, so callers may modify it freely. The NS0000 case
        /// returns two namespace strings; every other handled case returns one.
        /// </summary>
        public static List<string> GetNamespace(PrintTicketNamespace eNamespace)
        {
            List<string> sNamespaces;

            switch (eNamespace)
            {
                case PrintTicketNamespace.PSK:
                    sNamespaces = new List<string>();
                    sNamespaces.Add("http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords");
                    return sNamespaces;

                case PrintTicketNamespace.NS0000:
                    sNamespaces = new List<string>();
                    sNamespaces.Add("http://xml.namespaces.obrefen.com/enterprise/print/driver/native/printSchemaPrivateKeywords/2006/11");
                    sNamespaces.Add("http://www.obrefen.com/printschema/2006");
                    return sNamespaces;

                case PrintTicketNamespace.PSF:
                    sNamespaces = new List<string>();
                    sNamespaces.Add("http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
                    return sNamespaces;

                case PrintTicketNamespace.XSI:
                    sNamespaces = new List<string>();
                    sNamespaces.Add("http://www.w3.org/2001/XMLSchema-instance");
                    return sNamespaces;

                case PrintTicketNamespace.XSD:
                    sNamespaces = new List<string>();
                    sNamespaces.Add("http://www.w3.org/2001/XMLSchema");
                    return sNamespaces;
                case PrintTicketNamespace.PSKV11:
                    sNamespaces = new List<string>();
                    sNamespaces.Add("http://schemas.microsoft.com/windows/2013/05/printing/printschemakeywordsv11");
                    return sNamespaces;
            }

            // An enum value with no matching case reaches this assert, and an empty list is then
            // returned so the caller still gets a list.
            ObrefenDebug.Assert(false, "Unreachable");
            return new List<string>();
        }
    }
}
