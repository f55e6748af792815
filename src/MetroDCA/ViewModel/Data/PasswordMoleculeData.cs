/*
 * Builds a feature identifier and a label from the password-molecule-data child of the given
 * element. If reading throws, the exception is swallowed and the properties keep whatever was set
 * before the failure.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data {
using System.Xml.Linq;

using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Data;

public class PasswordMoleculeData {
    public PasswordMoleculeData(XElement xMoleculeElement) {
        this.InitializeFromXml(xMoleculeElement);
    }

    private void InitializeFromXml(XElement xMoleculeElement) {
        try {
            // Element returns null when this child is missing, and that null is passed on to
            // DataUtility unchanged.
            XElement xMain = xMoleculeElement.Element("password-molecule-data");

            this.Feature    = DataUtility.ReadFeatureFromParentElement(xMain);
            this.Label      = DataUtility.ReadLabelFromParentElement(xMain);
        } catch {
        }
    }

    public FeatureIdentifierClr Feature {
        get; set;
    }

    public StringData Label {
        get; set;
    }
}
}
