/*
 * Builds an XML adjustment file in memory from the module and its board, then writes it to disk on
 * a thread pool thread. SaveToFile hands off to Task.Run, whose worker creates the declaration and
 * the root with its file version, then adds a comment element, a general block (timestamp,
 * application, library, machine and OS data) and a board block. The board block holds the board
 * IDs, a configuration section and the calibration values. Every value is read from the held
 * module while the worker runs, not at construction, so changes made before the save starts appear
 * in the file.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using WelmeNo.Utility;

namespace WelmeNo.Models
{
    /// <summary>
    /// Writes the stored EEPROM adjustment values of one analog module to XML; an AI module gets
    /// every channel and range, any other module a single channel 0.
    /// </summary>
    public class XMLAdjustmentExporter : XMLExporter
    {
        /// <summary>
        /// Text written into the comment element that is the first child of the root.
        /// </summary>
        private const string _xmlCommentText = "CYNOTEC Adjustment file";
        /// <summary>
        /// Source of all board, configuration and adjustment data; the exporter only reads from it.
        /// </summary>
        private readonly AnalogModule _analogModule;

        public XMLAdjustmentExporter(AnalogModule analogModule)
        {
            _analogModule = analogModule;
        }

        /// <summary>
        /// Returns the task that writes the file; an exception thrown on the worker thread faults
        /// that task, so the caller sees it when awaiting.
        /// </summary>
        public Task SaveToFile(string fileName)
        {
            // The returned task finishes only when the file has been written, so awaiting it is
            // the way to know the file exists.
            return SaveSystemInfoAsync(fileName);
        }

        private async Task SaveSystemInfoAsync(string fileName)
        {
            // The lambda returns an int, so Task.Run yields a Task<int>; its result is dropped
            // here, and only completion or failure matters.
            await Task.Run(() => CreateAdjustmentXmlDocumentAsync(fileName));
        }

        /// <summary>
        /// Despite its name, this runs synchronously on the worker thread and always returns 0; any
        /// failure surfaces as an exception rather than a code.
        /// </summary>
        private int CreateAdjustmentXmlDocumentAsync(string fileName)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlDeclaration declaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            XmlElement xmlCalibrationNode = xmlDoc.CreateElement(XmlConstants.XmlCynotecCalibration);
            // The root carries the supported file version as an attribute, so a reader can check
            // it before parsing the rest.
            xmlCalibrationNode.SetAttribute(XmlConstants.XmlFileVersion, XmlConstants.SupportedFileVersion);

            // With no root element yet, DocumentElement is null, so the declaration is simply
            // appended first, ahead of the root.
            xmlDoc.InsertBefore(declaration, xmlDoc.DocumentElement);
            xmlDoc.AppendChild(xmlCalibrationNode);

            // The call order sets the element order in the file: comment, then general, then
            // board.
            AddXmlCommentElement(xmlDoc, xmlCalibrationNode);
            AddXmlGeneralElement(xmlDoc, xmlCalibrationNode);
            AddXmlBoardElement(xmlDoc, xmlCalibrationNode);

            // Writing happens only after the whole tree is built, so the file is never written
            // from a half-built document.
            SaveXmlDocument(fileName, xmlDoc);

            return 0;
        }

        private void SaveXmlDocument(string fileName, XmlDocument xmlDoc)
        {
            // Opening the writer by file name creates the file or overwrites an existing one.
            using (XmlTextWriter xWriter = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                // Together with the next two settings, each nesting level is indented by one tab
                // character.
                xWriter.IndentChar = '\t';
                xWriter.Indentation = 1;
                xWriter.Formatting = Formatting.Indented;
                xmlDoc.Save(xWriter);
                xWriter.Flush();
                xWriter.Close();
            }
        }

        private void AddXmlCommentElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlComment, _xmlCommentText);
        }

        private void AddXmlGeneralElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            XmlElement xmlGeneralNode = xmlDoc.CreateElement(XmlConstants.XmlGeneral);
            xmlParentNode.AppendChild(xmlGeneralNode);

            // Local time with no zone offset is recorded, so the value reflects the clock of the
            // machine that exported it.
            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlDateTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlAppName, AdqCommon.AppTitle);
            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlAppVersion, GetAppVersion());
            // This records the bitness of the running process, while the system type below records
            // the OS; a 32-bit process on a 64-bit OS writes "32 Bit" here and "64 Bit" there.
            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlAppType, (Environment.Is64BitProcess ? "64 Bit" : "32 Bit"));
            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlLibraryVersion, AdqCommon.FormatVersion(_analogModule.Board.LibraryVersion));
            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlMachineName, Environment.MachineName);
            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlOsVersion, Environment.OSVersion.ToString());
            AddXmlTextElement(xmlDoc, xmlGeneralNode, XmlConstants.XmlSystemType, (Environment.Is64BitOperatingSystem ? "64 Bit" : "32 Bit"));
        }

        private void AddXmlBoardElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            XmlElement xmlBoardNode = xmlDoc.CreateElement(XmlConstants.XmlBoard);
            // IDs are written as 0x-prefixed hex, with vendor and device as 4 digits and serial as
            // 8, which is the form the importer reads back for its board match.
            xmlBoardNode.SetAttribute(XmlConstants.XmlVendorId, $"0x{_analogModule.Board.VendorID:X4}");
            xmlBoardNode.SetAttribute(XmlConstants.XmlDeviceId, $"0x{_analogModule.Board.DeviceID:X4}");
            xmlBoardNode.SetAttribute(XmlConstants.XmlSerialNo, $"0x{_analogModule.Board.SerialNr:X8}");
            xmlParentNode.AppendChild(xmlBoardNode);

            AddXmlConfigurationElement(xmlDoc, xmlBoardNode);

            AddXmlAdjustmentValuesElement(xmlDoc, xmlBoardNode);
        }

        private void AddXmlConfigurationElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            XmlElement xmlConfigurationNode = xmlDoc.CreateElement(XmlConstants.XmlConfiguration);
            xmlParentNode.AppendChild(xmlConfigurationNode);

            AddXmlTextElement(xmlDoc, xmlConfigurationNode, XmlConstants.XmlBoardName, _analogModule.Board.BoardName);

            // The same AiModule check is made again when the channels are written, so
            // configuration fields and channel layout always agree on the module kind.
            if (_analogModule is AiModule)
            {
                AddXmlAiConfigurationElements(xmlDoc, xmlConfigurationNode, (AiModule)_analogModule);
            }
            else
            {
                // A module that is not AI still gets zero sample frequency and frame values, so
                // the configuration element keeps the same fields.
                AddXmlTextElement(xmlDoc, xmlConfigurationNode, XmlConstants.XmlSampleFrequencyHz, 0.ToString());
                AddXmlTextElement(xmlDoc, xmlConfigurationNode, XmlConstants.XmlNumberOfFrames, 0.ToString());
            }
            
            AddXmlTextElement(xmlDoc, xmlConfigurationNode, XmlConstants.XmlDriverName, _analogModule.Board.DriverName);
            AddXmlTextElement(xmlDoc, xmlConfigurationNode, XmlConstants.XmlDriverVersion, AdqCommon.FormatVersion(_analogModule.Board.DriverVersion));
        }

        private void AddXmlAiConfigurationElements(XmlDocument xmlDoc, XmlElement xmlParentNode, AiModule aiModule)
        {
            // The desired frequency is used, not a measured one; for example, 0 becomes the
            // default before formatting.
            double sampleFrequency = aiModule.DesiredSampleFrequency;
            // Values that are not set, meaning zero or less, are replaced by the defaults so the
            // file never records them.
            if (sampleFrequency <= 0.0)
            {
                sampleFrequency = Utility.AdjustmentCommon.DefaultSampleFrequency;
            }

            // Invariant culture keeps a '.' decimal separator whatever the machine locale; up to 9
            // fractional digits are kept, with trailing zeros dropped.
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlSampleFrequencyHz, string.Format(CultureInfo.InvariantCulture, "{0:0.#########}", sampleFrequency));

            uint numberOfFrames = aiModule.NumberOfFrames;
            if (numberOfFrames == 0)
            {
                numberOfFrames = AdjustmentCommon.DefaultNumberOfFrames;
            }

            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlNumberOfFrames, numberOfFrames.ToString());
        }

        private void AddXmlAdjustmentValuesElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            XmlElement xmlAdjustmentsNode = xmlDoc.CreateElement(XmlConstants.XmlCalibrationValues);
            // The calibration id is the name of the selected user adjustment; the importer only
            // accepts a block whose id matches this name.
            xmlAdjustmentsNode.SetAttribute(XmlConstants.XmlCalibrationId, AdqCommon.GetUserAdjustmentConstantName(_analogModule.SelectedUserAdjustment.Key));
            xmlParentNode.AppendChild(xmlAdjustmentsNode);

            AddXmlModuleElement(xmlDoc, xmlAdjustmentsNode);
        }

        private void AddXmlModuleElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            XmlElement xmlModuleNode = xmlDoc.CreateElement(XmlConstants.XmlModule);
            // Module, channel and range elements each carry their index as an attribute, so
            // positions are explicit in the file rather than implied by element order.
            xmlModuleNode.SetAttribute(XmlConstants.XmlIndex, _analogModule.ModuleIndex.ToString());
            xmlParentNode.AppendChild(xmlModuleNode);

            if (_analogModule is AiModule)
            {
                AddXmlAiChannelElements(xmlDoc, xmlModuleNode, (AiModule)_analogModule);
            }
            else
            {
                // Any analog module that is not AI is cast as AO and throws if it is some other
                // type.
                AddXmlAoChannelElement(xmlDoc, xmlModuleNode, (AoModule)_analogModule);
            }
        }

        private void AddXmlAiChannelElements(XmlDocument xmlDoc, XmlElement xmlParentNode, AiModule aiModule)
        {
            // Each channel gets its own element holding all ranges; for example, 4 channels with 2
            // ranges each give 4 channel elements and 8 range elements.
            for (uint channelIndex = 0; channelIndex < aiModule.NumberOfChannels; channelIndex++)
            {
                XmlElement xmlChannelNode = xmlDoc.CreateElement(XmlConstants.XmlChannel);
                xmlChannelNode.SetAttribute(XmlConstants.XmlIndex, channelIndex.ToString());
                xmlParentNode.AppendChild(xmlChannelNode);

                AddXmlAiRangeElements(xmlDoc, xmlChannelNode, aiModule, channelIndex);
            }
        }
        
        private void AddXmlAiRangeElements(XmlDocument xmlDoc, XmlElement xmlParentNode, AiModule aiModule, uint channelIndex)
        {
            for (uint rangeIndex = 0; rangeIndex < aiModule.NumberOfRanges; rangeIndex++)
            {
                XmlElement channelRangeNode = xmlDoc.CreateElement(XmlConstants.XmlRange);
                channelRangeNode.SetAttribute(XmlConstants.XmlIndex, rangeIndex.ToString());
                xmlParentNode.AppendChild(channelRangeNode);

                // The EEPROM values are requested for every channel and range pair, passing the
                // module's own index as the module argument.
                AdjustmentIoData adjustmentIoData = aiModule.GetAiAdjustmentValues(AdjustmentValueType.Eeprom, aiModule.ModuleIndex, channelIndex, rangeIndex);
                AddXmlDigitalValueElements(xmlDoc, channelRangeNode, adjustmentIoData);
            }
        }

        private void AddXmlAoChannelElement(XmlDocument xmlDoc, XmlElement xmlParentNode, AoModule aoModule)
        {
            // AO data is written under a single fixed channel 0, matching the lookup below, which
            // takes no channel index.
            const uint channelIndex = 0;
            XmlElement xmlChannelNode = xmlDoc.CreateElement(XmlConstants.XmlChannel);
            xmlChannelNode.SetAttribute(XmlConstants.XmlIndex, channelIndex.ToString());
            xmlParentNode.AppendChild(xmlChannelNode);

            AddXmlAoRangeElements(xmlDoc, xmlChannelNode, aoModule);
        }

        private void AddXmlAoRangeElements(XmlDocument xmlDoc, XmlElement xmlParentNode, AoModule aoModule)
        {
            for (uint rangeIndex = 0; rangeIndex < aoModule.NumberOfRanges; rangeIndex++)
            {
                XmlElement channelRangeNode = xmlDoc.CreateElement(XmlConstants.XmlRange);
                channelRangeNode.SetAttribute(XmlConstants.XmlIndex, rangeIndex.ToString());
                xmlParentNode.AppendChild(channelRangeNode);

                // Only the module index and range select the values here; the channel element
                // above is fixed at 0.
                AdjustmentIoData adjustmentIoData = aoModule.GetAoAdjustmentValues(AdjustmentValueType.Eeprom, aoModule.ModuleIndex, rangeIndex);
                AddXmlDigitalValueElements(xmlDoc, channelRangeNode, adjustmentIoData);
            }
        }

        /// <summary>
        /// Writes the two nominal and actual pairs in a fixed order, Nominal1, Actual1, Nominal2,
        /// Actual2, so the element order is the same for AI and AO ranges.
        /// </summary>
        private static void AddXmlDigitalValueElements(XmlDocument xmlDoc, XmlElement xmlParentNode, AdjustmentIoData adjustmentData)
        {
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlNominal1, adjustmentData.DigitalAdjValues.Nominal1.ToString());
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlActual1, adjustmentData.DigitalAdjValues.Actual1.ToString());
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlNominal2, adjustmentData.DigitalAdjValues.Nominal2.ToString());
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlActual2, adjustmentData.DigitalAdjValues.Actual2.ToString());
        }
    }
}
