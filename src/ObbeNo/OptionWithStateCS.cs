using System;
using System.Collections.Generic;
using System.Linq;

namespace ObbeNo
{
    /// <summary>
    /// Class that only has the value, and also returns whether the value is restricted or not. 
    /// </summary>
    public class OptionWithStateCS
    {
        private DataModelIdsClr.ValueEnum _value;
        private bool _isRestricted;

        /// <summary>
        /// IsRestricted starts false with this constructor. Value cannot change after construction,
        /// but IsRestricted can.
        /// </summary>
        public OptionWithStateCS(DataModelIdsClr.ValueEnum value)
        {
            _value = value;
        }

        public OptionWithStateCS(DataModelIdsClr.ValueEnum value,bool isRestricted )
        {
            _value = value;
            _isRestricted = isRestricted;
        }

        public bool IsRestricted
        {
            get { return _isRestricted; }
            set { _isRestricted = value; }
        }

        public DataModelIdsClr.ValueEnum Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Function to compare 2 lists and see if they are the same or not. 
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static bool Compare(List<OptionWithStateCS> list1, List<OptionWithStateCS> list2)
        {
            // Order matters: lists holding the same options in a different order compare unequal.
            // Two null lists are equal, one null list is not, and a null entry inside a list
            // throws.
            if ((list1 != null) && (list2 != null))
            {
                //If the length is different, they are return false. 
                if (list1.Count != list2.Count)
                {
                    return false;
                }

                // Both Value and IsRestricted must match at each index.
                for (int i = 0; i < list1.Count; i++)
                {
                    //Check if either the value of isRestricted is different and return false. 
                    if ((list1[i].Value != list2[i].Value) || (list1[i].IsRestricted != list2[i].IsRestricted))
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                if (list1 == null && list2 == null)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
