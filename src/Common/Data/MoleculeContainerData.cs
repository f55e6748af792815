/*
 * Holds the layout settings of one settings container: its layout type, ids, per-column data, and
 * border, background, margin and spacing options. ColumnCount is derived only from
 * ContainerLayoutType.
 */
namespace Obrefen.Printers.Extensions.Common.Data
{
    public class MoleculeContainerData
    {
        public ContainerLayoutType ContainerLayoutType { get; set; }
        public string ContainerId { get; set;}
        public ContainerType ContainerType { get; set; }
        public string HelpId { get; set; }

        public int ColumnCount 
        { 
            get
            {
                // Double and scrolling double both give 2, three and four column give 3 and 4, and
                // any other layout type value falls back to 1.
                switch(this.ContainerLayoutType)
                {
                    case ContainerLayoutType.DOUBLE_COLUMN:
                        return 2;
                    case ContainerLayoutType.SCROLLING_DOUBLE_COLUMN:
                        return 2;
                    case ContainerLayoutType.THREE_COLUMN:
                        return 3;
                    case ContainerLayoutType.FOUR_COLUMN:
                        return 4;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Nothing here keeps Columns in step with ColumnCount: the list may be null or hold a
        /// different number of entries.
        /// </summary>
        public System.Collections.Generic.List<ColumnData> Columns { get; set; }

        public bool UseTransparentBorder { get; set; }
        public bool UseTransparentBackground { get; set; }
        public bool CollapseMarginsBetweenColumns { get; set; }
        public bool SuppressMargins { get; set; }
        public int LeftMargin { get; set; }
        public int RightMargin { get; set; }
        public int TopMargin { get; set; }
        public int BottomMargin { get; set; }
        public int Padding { get; set; }
        public int VerticalSpacing { get; set; }
    }
}
