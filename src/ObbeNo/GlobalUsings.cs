// Many files name ObbeNo.DataModelIdsClr.FeatureEnum/ValueEnum as DataModelIdsClr.X while importing
// only ObbeNo, and two files use ObbeNo.OptionWithStateCS without importing ObbeNo.
global using DataModelIdsClr = ObbeNo.DataModelIdsClr;
global using ObbeNo;
