/*
 * Declares the factory that gives molecules their view: a container presentation from container
 * data, the builder that fills it, and option, spin and text tiles that each get the UI services.
 */
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Molecules;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// Creates the view's tiles and containers for the molecules.
    /// </summary>
    public interface IPresentationProvider
    {
        IContainerPresentation CreateContainerPresentation(MoleculeContainerData data);

        IContainerPresentationBuilder GetContainerPresentationBuilder();

        IOptionTile CreateOptionTile(OptionMoleculeData data, OptionFeatureDataBinding dataBinding, IUIServices uiServices);

        /// <summary>
        /// The overload is picked at compile time by the binding type, and boolean features also
        /// get an IOptionTile.
        /// </summary>
        IOptionTile CreateOptionTile(OptionMoleculeData data, BooleanFeatureDataBinding dataBinding, IUIServices uiServices);

        ISpinTile CreateSpinTile(SpinMoleculeData data, IntegerFeatureDataBinding dataBinding, IUIServices uiServices);

        ITextTile CreateTextTile(TextMoleculeData data, IUIServices uiServices);
    }
}
