/*
 * Tests OptionWithStateCS.Compare on option lists. Two lists match only when they hold equal
 * options in the same order with the same second constructor argument. Two nulls match each other.
 */
using System.Collections.Generic;
using ObbeNo;
using ObbeNo.DataModelIdsClr;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The option list comparison the finishing handlers use to tell whether a feature's options
    /// changed.
    /// </summary>
    public class OptionWithStateCSTests
    {
        private static List<OptionWithStateCS> List(params OptionWithStateCS[] options)
        {
            return new List<OptionWithStateCS>(options);
        }

        [Fact]
        public void CompareHoldsOrderAndRestrictionFlagAndNull()
        {
            OptionWithStateCS on = new OptionWithStateCS(ValueEnum.VAL_BOOKLET_ON);
            OptionWithStateCS off = new OptionWithStateCS(ValueEnum.VAL_BOOKLET_OFF);

            // A fresh instance with the same value matches, so options are compared by content,
            // not by reference.
            Assert.True(OptionWithStateCS.Compare(List(on, off), List(new OptionWithStateCS(ValueEnum.VAL_BOOKLET_ON), off)));
            Assert.False(OptionWithStateCS.Compare(List(on, off), List(off, on)));
            // Only the second constructor argument differs here, and that alone makes the lists
            // unequal.
            Assert.False(OptionWithStateCS.Compare(List(on, off), List(new OptionWithStateCS(ValueEnum.VAL_BOOKLET_ON, true), off)));
            Assert.True(OptionWithStateCS.Compare(null, null));
            // An empty list does not match null.
            Assert.False(OptionWithStateCS.Compare(List(), null));
        }
    }
}
