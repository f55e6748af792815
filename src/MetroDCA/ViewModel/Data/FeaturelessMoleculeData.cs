/*
 * Reads the presentation style for a featureless molecule from the presentation element inside its
 * featureless-molecule-data child, mapping the text "extended-status" to STATUS. Any other text
 * leaves Presentation unchanged, and a missing element is caught and ignored.
 */
using System.Xml.Linq;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data
{
    /// <summary>
    /// Holds additional data that needs to be sent to StatusDisplay for FMMF only.
    /// </summary>
    public class FeaturelessMoleculeData
    {
        public enum PresentationType
        {
            STATUS
        }

        public PresentationType Presentation { get; set; }

        public FeaturelessMoleculeData(XElement xMoleculeElement)
        {
            InitializeFromXml(xMoleculeElement);
        }

        private void InitializeFromXml(XElement xMoleculeElement)
        {
            try
            {
            XElement xElement = xMoleculeElement.Element("featureless-molecule-data");
                string presentation = xElement.Element("presentation").Value;
                // STATUS is the enum's only member and so also its default, meaning Presentation
                // ends up STATUS whether or not the text matches.
                switch (presentation)
                {
                    case "extended-status":
                        Presentation = PresentationType.STATUS;
                        break;
                }
            }
            catch
            {
            }

        }

    }
}
