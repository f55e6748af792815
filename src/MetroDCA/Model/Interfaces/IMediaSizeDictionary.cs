using System;
using System.Collections.Generic;

using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces
{
    /// <summary>
    /// Provides information about the physical dimensions of media sizes 
    /// as found in the data dictionaries Media Size category.
    /// </summary>
    public interface IMediaSizeDictionary
    {
        /// <summary>
        /// Gets the list of media sizes within the defined range
        /// </summary>
        /// <param name="xLower">minimum width</param>
        /// <param name="xUpper">maximum width</param>
        /// <param name="yLower">minimum height</param>
        /// <param name="yUpper">maximum height</param>
        /// <returns>list of EnumValues</returns>
        List<ValueEnum> GetMediaSizesWithinRange(int xLower, int xUpper, int yLower, int yUpper);

        /// <summary>
        /// Gets the list of media sizes outside the defined range
        /// </summary>
        /// <param name="xLower">minimum width</param>
        /// <param name="xUpper">maximum width</param>
        /// <param name="yLower">minimum height</param>
        /// <param name="yUpper">maximum height</param>
        /// <returns>list of EnumValues</returns>
        List<ValueEnum> GetMediaSizesOutsideRange(int xLower, int xUpper, int yLower, int yUpper);

        /// <summary>
        /// Gets the dimensions for a give media size
        /// </summary>
        /// <param name="size">the media size</param>
        /// <returns>a Tuple<x, y> containing values in hundredths of millimeter</returns>
        Tuple<int, int> GetDimensionsForSize(ValueEnum size);

        /// <summary>
        /// Gets the MediaSize given an x and a y dimensions
        /// </summary>
        /// <param name="x">width</param>
        /// <param name="y">height</param>
        /// <returns>the MediaSize which matches those dimensions</returns>
        ValueEnum GetMediaSizeFromDims(int x, int y);
    }
}
