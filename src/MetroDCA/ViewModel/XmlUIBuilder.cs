/*
 * Builds molecule containers from the UI description in UIData.xml in the app package. The first
 * BuildUI call starts an asynchronous load and returns null; once parsing finishes, the load
 * itself builds, registers and activates the container that was asked for. Later calls build
 * synchronously from the cached document: the container element gives layout and type, each
 * column's molecule references are resolved against molecule-definitions, created by their type
 * attribute, and kept unless they report they need not exist. Every built container is registered
 * with the shared IUIServices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Windows.Storage;
using Windows.ApplicationModel;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Molecules;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Utility;


namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel
{
    public class XmlUIBuilder : IUIBuilder
    {
        /// <summary>
        /// Parsed UIData.xml, null until ReadDataFile finishes; BuildUI uses that null to decide
        /// whether to load first, and every later build reads from it.
        /// </summary>
        private XDocument _uiDataDocument;
        /// <summary>
        /// Handed to every molecule and container created here, and receives each finished
        /// container through AddMoleculeContainer.
        /// </summary>
        private IUIServices _uiServices;

        public XmlUIBuilder(IUIServices uiServices)
        {
            this._uiServices = uiServices;
        }

        /// <summary>
        /// Runs as async void, so BuildUI cannot await it or observe its failures. After parsing it
        /// builds the container whose request triggered the load and activates it, because BuildUI
        /// returned null for that request.
        /// </summary>
        async private void ReadDataFile(string sContainerId)
        {
            StorageFolder installedLocation = Package.Current.InstalledLocation;
            StorageFile dataFile = await installedLocation.GetFileAsync("UIData.xml");
            string dataFileContents = await FileUtility.ReadAllText(dataFile);
            // Assigned before building so that BuildMoleculeContainer and the factory methods can
            // read the document's sections.
            _uiDataDocument = XDocument.Parse(dataFileContents);
            MoleculeContainer moleculeContainer = BuildMoleculeContainer(sContainerId);
            if (moleculeContainer != null)
            {
                moleculeContainer.Activate();
            }
        }

        /// <summary>
        /// Returns null both when no container has the id and when any step throws; both cases
        /// raise a debug toast instead of propagating.
        /// </summary>
        private MoleculeContainer BuildMoleculeContainer(string sContainerId)
        {
            try
            {
                // first, find out the container type
                IEnumerable <XElement> container = from mc in _uiDataDocument.Root.Element("molecule-containers").Descendants("molecule-container")
                                                    where (string)mc.Attribute("id") == sContainerId
                                                    select mc;

                // Any() runs the query; an id with no matching molecule-container gives an empty
                // sequence.
                if (container == null || !container.Any())
                {
                    // container not found! this is a bug
                    ObrefenDebug.ToastAssert(false, "Unable to find container with id=" + sContainerId + " in the UI Data.");
                    return null;
                }

                // container found, create a new instance
                MoleculeContainer moleculeContainer = new MoleculeContainer(new MoleculeContainerData()
                {
                    ContainerId = sContainerId,
                    ContainerLayoutType = GetContainerLayoutType(container.First()),
                    ContainerType = GetContainerType(container.First())
                }, _uiServices);

                // walk the list of columns
                IEnumerable<XElement>  columnElements = container.Descendants("column");
                // Columns are taken from every element matching the id, while layout and type come
                // from the first match only. Indexes start at 0 in document order, and AddColumn
                // is called for an index before any molecule is added to it.
                int nColumnIndex = 0;
                foreach (var column in columnElements)
                {
                    moleculeContainer.AddColumn(nColumnIndex);
                    // Descendants also picks up molecule references nested deeper inside the
                    // column.
                    IEnumerable<XElement> columnMolecules = (from moleculeReference in column.Descendants("molecule") select moleculeReference);
                    // For each reference the definition with the same id is looked up; the first
                    // match wins, and if none matches First() throws, so the catch below abandons
                    // the whole container and returns null with nothing registered.
                    foreach (var molecule in columnMolecules)
                    {
                        // we need to find the molecule definition from the molecule definitions section
                        XElement moleculeData = (from moleculedefinition in _uiDataDocument.Root.Element("molecule-definitions").Descendants("molecule")
                                                 where (string)moleculedefinition.Attribute("id") == (string)molecule.Attribute("id")
                                                 select moleculedefinition).First();

                        // the molecule definition has the molecule type
                        // create molecule here and add it to the moleculeContainer
                        IMolecule createdMolecule = CreateMolecule(moleculeData, (string)molecule.Attribute("id"));

                        // don't add the molecule if it doesn't need to exist
                        if ((createdMolecule != null) &&
                            (createdMolecule.NeedsToExist() != MoleculeBase.NeedsToExistEnum.NO))
                        {
                            // Molecules reporting NO are dropped while any other NeedsToExist
                            // value keeps them; the null that CreateMolecule returns for an
                            // unknown type is also skipped.
                            moleculeContainer.AddMolecule(nColumnIndex, createdMolecule);
                        }
                    }
                    // Incremented even when every molecule in the column was dropped, so indexes
                    // stay aligned with column positions.
                    nColumnIndex++;
                }

                // Registered under the requested id only after all columns were built without an
                // exception.
                _uiServices.AddMoleculeContainer(sContainerId, moleculeContainer);

                return moleculeContainer;
            }
            catch (Exception ex)
            {
                // The exception text reaches only the debug toast; callers just see null.
                ObrefenDebug.ToastAssert(false, "Exception thrown initializing container " + sContainerId + ". Exception message: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// A missing container-layout-type attribute makes Attribute return null and .Value throw,
        /// which the callers' try blocks catch.
        /// </summary>
        private ContainerLayoutType GetContainerLayoutType(XElement xContainerElement)
        {
            string strContainerLayoutType = xContainerElement.Attribute("container-layout-type").Value;
            // Covers both "single-column" and any unrecognised string; matching is case-sensitive,
            // so "Double-Column" toasts and falls back to SINGLE_COLUMN.
            ContainerLayoutType clt = ContainerLayoutType.SINGLE_COLUMN;

            switch (strContainerLayoutType)
            {
                case "double-column":
                    clt = ContainerLayoutType.DOUBLE_COLUMN;
                    break;
                case "scrolling-double-column":
                    clt = ContainerLayoutType.SCROLLING_DOUBLE_COLUMN;
                    break;
                case "scrolling-column":
                    clt = ContainerLayoutType.SCROLLING_COLUMN;
                    break;
                case "group-box":
                    clt = ContainerLayoutType.GROUP_BOX;
                    break;
                case "dock-panel":
                    clt = ContainerLayoutType.DOCK_PANEL;
                    break;
                case "stretch-column":
                    clt = ContainerLayoutType.STRETCH_COLUMN;
                    break;
                case "single-column":
                    break;
                default:
                    ObrefenDebug.ToastAssert(false, "unknown container layout type: " + strContainerLayoutType);
                    break;
            }

            return clt;
        }

        private ContainerType GetContainerType(XElement xContainerElement)
        {
            var strContainerType = xContainerElement.Attribute("container-type").Value;
            // MOLECULE is both the value for "molecule" and the fallback, after a toast, for any
            // unrecognised container-type string.
            var contType = ContainerType.MOLECULE;

            switch (strContainerType)
            {
                case "molecule":
                    break;
                case "main-window":
                    contType = ContainerType.MAIN_WINDOW;
                    break;
                case "dialog":
                    contType = ContainerType.DIALOG;
                    break;
                case "tab":
                    contType = ContainerType.TAB;
                    break;
                case "extension":
                    contType = ContainerType.EXTENSION;
                    break;
                default:
                    ObrefenDebug.ToastAssert(false, "unknown container type: " + strContainerType);
                    break;
            }

            return contType;
        }

        /// <summary>
        /// Dispatches on the definition's type attribute to one factory per kind; an unknown type
        /// toasts and returns null, which the caller skips instead of failing the container.
        /// </summary>
        private IMolecule CreateMolecule(XElement moleculeData, string sMoleculeId)
        {
            // A definition with no type attribute throws here, failing the whole container in the
            // caller.
            var moleculeType = moleculeData.Attribute("type").Value;

            switch (moleculeType)
            {
                case "option-molecule":
                    return CreateOptionMolecule(moleculeData, sMoleculeId);
                case "password-molecule":
                    return CreatePasswordMolecule(moleculeData, sMoleculeId);
                case "spin-molecule":
                    return CreateSpinMolecule(moleculeData, sMoleculeId);
                case "secure-print-molecule":
                    return CreateSecurePrintMolecule(moleculeData, sMoleculeId);
                case "text-molecule":
                    return CreateTextMolecule(moleculeData, sMoleculeId);
                case "summary-molecule":
                    return CreateSummaryMolecule(moleculeData, sMoleculeId);
                case "sub-category-molecule":
                    return CreateSubCategoryMolecule(moleculeData, sMoleculeId);
                case "featureless-molecule":
                    return CreateFeaturelessMolecule(moleculeData, sMoleculeId);
                default:
                    ObrefenDebug.ToastAssert(false, "Trying to create unsupported molecule type" + moleculeData.Attribute("type").Value);
                    break;
            }

            return null;
        }
                
        /// <summary>
        /// Each factory wraps the definition element in its data class and gives the molecule the
        /// shared IUIServices.
        /// </summary>
        private IMolecule CreateFeaturelessMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {

            FeaturelessMoleculeData moleculeData = new FeaturelessMoleculeData(xMoleculeElement);
            IMolecule mol = new FeaturelessMolecule(moleculeData, _uiServices);

            return mol;
        }

        private IMolecule CreateOptionMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {
            
            // Option and summary molecules also receive the option-definitions section, which is
            // null if the document has no such element.
            OptionMoleculeData moleculeData = new OptionMoleculeData(xMoleculeElement, _uiDataDocument.Root.Element("option-definitions"), null);
            IMolecule mol = new OptionMolecule(moleculeData, _uiServices);

            return mol;
        }

        private IMolecule CreatePasswordMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {
            
            PasswordMoleculeData moleculeData = new PasswordMoleculeData(xMoleculeElement);
            IMolecule mol = new PasswordMolecule(moleculeData, _uiServices);

            return mol;
        }

        private IMolecule CreateTextMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {
            
            TextMoleculeData moleculeData = new TextMoleculeData(xMoleculeElement, null);
            IMolecule mol = new TextMolecule(moleculeData, _uiServices);

            return mol;
        }

        private IMolecule CreateSpinMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {
            SpinMoleculeData moleculeData = new SpinMoleculeData(xMoleculeElement, null);
            IMolecule mol = new SpinMolecule(moleculeData, _uiServices);

            return mol;
        }

        private IMolecule CreateSecurePrintMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {

            SecurePrintMoleculeData moleculeData = new SecurePrintMoleculeData(xMoleculeElement);
            IMolecule mol = new SecurePrintMolecule(moleculeData, _uiServices);

            return mol;
        }

        private IMolecule CreateSummaryMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {

            // Same option-definitions section as option molecules use.
            SummaryMoleculeData moleculeData = new SummaryMoleculeData(xMoleculeElement, _uiDataDocument.Root.Element("option-definitions"));
            IMolecule mol = new SummaryMolecule(moleculeData, _uiServices);

            return mol;
        }

        private IMolecule CreateSubCategoryMolecule(System.Xml.Linq.XElement xMoleculeElement, string sMoleculeId)
        {

            SubCategoryMoleculeData moleculeData = new SubCategoryMoleculeData(xMoleculeElement);
            IMolecule mol = new SubCategoryMolecule(moleculeData, _uiServices);

            return mol;
        }

        /// <summary>
        /// Returns null on the first call because loading has only just started; that container is
        /// built and activated by ReadDataFile once parsing completes. Later calls return the
        /// container without calling Activate, so activating it is left to the caller.
        /// </summary>
        public global::Obrefen.Printers.Extensions.Common.Molecules.MoleculeContainer BuildUI(string sContainerId)
        {
            // if the data file is already loaded, go ahead with constructing the UI. otherwise,
            // read the data file.
            if (_uiDataDocument == null)
            {
                ReadDataFile(sContainerId);
                return null;
            }
            else
            {
                return BuildMoleculeContainer(sContainerId);
            }
        }

        /// <summary>
        /// Reads only the container element's id, layout and type, building no molecules and
        /// registering nothing. Called before the data file is loaded, the null document makes the
        /// query throw, the empty catch swallows it without a toast, and null is returned.
        /// </summary>
        public MoleculeContainerData GetDataForContainer(string sContainerId)
        {
            try
            {
                // first, find out the container type
                IEnumerable<XElement> container = from mc in _uiDataDocument.Root.Element("molecule-containers").Descendants("molecule-container")
                                                  where (string)mc.Attribute("id") == sContainerId
                                                  select mc;

                // An unknown id toasts and returns null.
                if (container == null || !container.Any())
                {
                    // container not found! this is a bug
                    ObrefenDebug.ToastAssert(false, "Unable to find container data with id=" + sContainerId + " in the UI Data.");
                    return null;
                }

                // container found, create a new instance
                return new MoleculeContainerData()
                {
                    ContainerId = sContainerId,
                    ContainerLayoutType = GetContainerLayoutType(container.First()),
                    ContainerType = GetContainerType(container.First())
                };
            }
            catch
            {
            }

            // Reached only when an exception was swallowed above.
            return null;
        }
    }
}
