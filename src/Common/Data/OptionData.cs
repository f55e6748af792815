/*
 * Describes one selectable option: its value id, display text, image, action, feature name and
 * flags for summary-only and default use. The copy constructor copies the values but shares the
 * StringData, ImageData and ActionData objects with the source, so a change to any of those
 * objects shows in both.
 */
using Obrefen.Printers.Extensions.MetroDCA;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class OptionData
    {
        public OptionData()
        {
        }

        public OptionData(OptionData other)
        {
            // other must not be null; a null argument throws on this first read.
            ValueEnum = other.ValueEnum;
            DisplayData = other.DisplayData;
            Image = other.Image;
            Action = other.Action;
            FeatureName = other.FeatureName;
            IsForSummaryPurposesOnly = other.IsForSummaryPurposesOnly;
            IsDefaultValue = other.IsDefaultValue;
        }

        public DataModelIdsClr.ValueEnum ValueEnum { get; set; }
        public StringData DisplayData { get; set; }
        public ImageData Image { get; set; }
        public ActionData Action { get; set; }
        public StringData FeatureName { get; set; }
        public bool IsForSummaryPurposesOnly { get; set; }
        public bool IsDefaultValue { get; set; }
    }
}
