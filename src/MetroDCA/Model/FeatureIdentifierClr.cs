using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using System.Xml.Linq;
using ObbeNo;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Obrefen.Printers.Extensions.Common.Utility;




namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    /// <summary>
    /// Each Value in the PrintTicket is contained in a TAG whose position within the tree determines some of its meaning. 
    /// We construct a FeatureIdentifierClr to turn this XML into a flat structure we can use as a dictionary
    /// If the schema change, this will have to change. If we need to support multiple schema, we can serialize different 
    /// versions of this as appropriate.
    /// </summary>
    public class FeatureIdentifierClr
    {
        /// <summary>
        /// Feature path from the outermost ancestor down to the leaf; the order is part of the
        /// identity.
        /// </summary>
        private List<DataModelIdsClr.FeatureEnum> _feature = new List<DataModelIdsClr.FeatureEnum>();

        public FeatureIdentifierClr() { }

        public FeatureIdentifierClr(DataModelIdsClr.FeatureEnum eFeature) 
        {
            _feature.Add(eFeature);
        }

        /// <summary>
        /// The parent is added first so that the leaf always ends the list.
        /// </summary>
        public FeatureIdentifierClr(DataModelIdsClr.FeatureEnum eParentFeature, DataModelIdsClr.FeatureEnum eFeature)
        {
            _feature.Add(eParentFeature);
            _feature.Add(eFeature);
        }

        public FeatureIdentifierClr(DataModelIdsClr.FeatureEnum eGrandParentFeature, DataModelIdsClr.FeatureEnum eParentFeature, DataModelIdsClr.FeatureEnum eFeature)
        {
            _feature.Add(eGrandParentFeature);
            _feature.Add(eParentFeature);
            _feature.Add(eFeature);
        }   

        public string DisplayString { get { return _feature.ToString(); } }


        /// <summary>
        /// Read a set of features from a string. Each feature is separated by a "/"
        /// This is used to convert from a PrintTicket XML element to a dictionary element
        /// </summary>
        public static FeatureIdentifierClr ConstructFromXmlFeatureElement(string sXml)
        {
            FeatureIdentifierClr fi = new FeatureIdentifierClr();

            // Each slash-separated segment becomes one path entry, in order, so "a/b" yields two
            // entries. Empty segments from doubled or edge slashes are still passed to the
            // converter.
            string[] asXml = sXml.Split('/');

            foreach (string s in asXml)
            {
                fi._feature.Add(DataModelIdsClr.DataModelIds.ConvertFeatureEnumString(s));
            }

            return fi;
        }

        /// <summary>
        /// Throws InvalidOperationException when the path is empty, which is the case for an
        /// instance made with the parameterless constructor and never filled.
        /// </summary>
        public DataModelIdsClr.FeatureEnum GetLeafFeatureEnum()
        {
            return _feature.Last();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            FeatureIdentifierClr fs = obj as FeatureIdentifierClr;
            if (fs == null)
            {
                return false;
            }


            // Paths are equal only with the same length and the same features in the same
            // positions; the same features in another order do not match.
            if (_feature.Count != fs._feature.Count) { return false; }

            for (int i = 0; i < _feature.Count; i++)
            {
                if (_feature[i] != fs._feature[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Typed overload with the same comparison as the object override, without the cast.
        /// </summary>
        public bool Equals(FeatureIdentifierClr fs)
        {
            if (fs == null)
            {
                return false;
            }


            if (this._feature.Count != fs._feature.Count) { return false; }

            for (int i = 0; i < _feature.Count; i++)
            {
                if (_feature[i] != fs._feature[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return this._feature.ToString().GetHashCode();
        }

    }
}
