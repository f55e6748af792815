using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces
{
    /// <summary>
    /// Provides the methods which are used to set the model easily and efficiently followingthe rules 
    /// encoded for elements in the xml definition 
    /// </summary>
    internal interface IModelFeatureManager 
    {
        /// <summary>
        /// Set the restrict flag defined in the Model xml for the associated model feature
        /// </summary>
        /// <param name="isRestricted">if false, model value is restored to what it was 
        /// before being set to restrict</param>
        void SetFeatureRestricted(bool isRestricted); 
    }

}
