/*
 * Loads user adjustment values for one analog module and range from an XML calibration file into a
 * list supplied by the caller. ReadFromFile checks that the file exists, the root element name and
 * the file version, then hands each Board element to ReadXmlBoardElement. A board is accepted only
 * if its vendor ID, device ID and serial number match the module's board; its values are then
 * taken from the CalibrationValues element named after the module's selected user adjustment,
 * following module, channel and range elements down to one AdjustmentIoData per matching range.
 * The outcome and ErrorText are fields shared by these steps, and any exception becomes ErrorText
 * with a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WelmeNo.Utility;

namespace WelmeNo.Models
{
    public class XMLAdjustmentImporter
    {
        private readonly AnalogModule _analogModule;
        private readonly uint _rangeIndex;
        /// <summary>
        /// Set only while a Board element is read, so a file whose root has another name or no
        /// Board elements returns false.
        /// </summary>
        private bool _readSuccess;
        private ushort _vendorId;
        private ushort _deviceId;
        private uint _serialNo;

        /// <summary>
        /// Owned by the caller and filled in place, so results reach the caller through its own
        /// reference; after a failure it can still hold entries added before the failing step.
        /// </summary>
        private readonly List<AdjustmentIoData> _adjustmentData;

        public XMLAdjustmentImporter(AnalogModule analogModule, List<AdjustmentIoData> adjustmentData, uint rangeIndex)
        {
            _analogModule = analogModule;
            _rangeIndex = rangeIndex;
            _adjustmentData = adjustmentData;
        }

        public string ErrorText
        {
            get;
            private set;
        }

        public bool ReadFromFile(string fileName)
        {
            // Returns before the list is cleared, so the caller's list keeps its earlier contents.
            if (!File.Exists(fileName))
            {
                ErrorText = "The file could not be found. File name " + fileName;
                return false;
            }

            XmlDocument xmlDocIn = new XmlDocument();
            try
            {
                // Clearing precedes loading, so a parse failure leaves the list empty.
                _adjustmentData.Clear();
                xmlDocIn.Load(fileName);
                XmlElement xmlRootNode = xmlDocIn.DocumentElement;

                // Any other root name skips board parsing entirely.
                if (xmlRootNode.Name == XmlConstants.XmlCynotecCalibration)
                {
                    string fileVersion = xmlRootNode.GetAttribute(XmlConstants.XmlFileVersion);
                    // The version must equal the supported one exactly; a missing attribute reads
                    // as empty and is rejected.
                    if (string.IsNullOrEmpty(fileVersion) || fileVersion != XmlConstants.SupportedFileVersion)
                    {
                        ErrorText = $"The file version ({fileVersion}) found in file {fileName} is not supported by this program.";
                        return false;
                    }

                    XmlNode xmlBoardNode;

                    // Every Board element is read and each sets the success flag again, so the
                    // result reflects the last board while entries added by earlier boards stay in
                    // the list.
                    for (xmlBoardNode = xmlRootNode.FirstChild; xmlBoardNode != null; xmlBoardNode = xmlBoardNode.NextSibling)
                    {
                        if (xmlBoardNode.Name == XmlConstants.XmlBoard)
                        {
                            // Drops an error left by an earlier board before this one is checked.
                            ErrorText = string.Empty;
                            ReadXmlBoardElement(xmlBoardNode);
                        }
                    }
                }
                // Boards matched but no module, channel or range element matched the requested
                // module and range.
                if (_readSuccess && _adjustmentData.Count == 0)
                {
                    ErrorText = "No adjustment values found for the given module and range";
                    _readSuccess = false;
                }
            }
            catch (Exception e)
            {
                ErrorText = e.Message;
                _readSuccess = false;
            }
            return _readSuccess;
        }

        private void ReadXmlBoardElement(XmlNode xmlBoardNode)
        {
            // A missing attribute makes the indexer return null and the Value access throws;
            // ReadFromFile catches it and reports the message.
            string attrib = xmlBoardNode.Attributes[XmlConstants.XmlVendorId].Value;
            _vendorId = AdjustmentCommon.HexToUshort(attrib);

            attrib = xmlBoardNode.Attributes[XmlConstants.XmlDeviceId].Value;
            _deviceId = AdjustmentCommon.HexToUshort(attrib);

            attrib = xmlBoardNode.Attributes[XmlConstants.XmlSerialNo].Value;
            _serialNo = AdjustmentCommon.HexToUint(attrib);

            // Identity is checked before any values are read, so values from another board are
            // never added.
            _readSuccess = CheckSavedByGivenModule();

            if (!_readSuccess)
            {
                return;
            }

            bool foundCalibrationValues = false;

            // Calibration elements with other names are skipped; the first one whose name matches
            // ends the scan.
            for (XmlNode xmlNode = xmlBoardNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
            {
                if (xmlNode.Name == XmlConstants.XmlCalibrationValues)
                {
                    foundCalibrationValues = ReadXmlCalibrationValuesElement(xmlNode);

                    if (foundCalibrationValues || !_readSuccess)
                    {
                        return;
                    }
                }
            }

            if (!foundCalibrationValues)
            {
                ErrorText = "The selected user adjustment could not be found in the file.";
                _readSuccess = false;
            }
        }

        private bool ReadXmlCalibrationValuesElement(XmlNode xmlCalibrationValuesNode)
        {
            string attrib = xmlCalibrationValuesNode.Attributes[XmlConstants.XmlCalibrationId].Value;
            // The file stores the constant name of the adjustment, so the selected adjustment key
            // is turned into that name for comparison.
            string userAdjustmentName = AdqCommon.GetUserAdjustmentConstantName(_analogModule.SelectedUserAdjustment.Key);
            bool namesMatch = attrib == userAdjustmentName;

            if (namesMatch)
            {
                for (XmlNode xmlNode = xmlCalibrationValuesNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
                {
                    if (xmlNode.Name == XmlConstants.XmlModule)
                    {
                        attrib = xmlNode.Attributes[XmlConstants.XmlIndex].Value;
                        // A non-numeric index makes uint.Parse throw, ending the whole read
                        // through the catch in ReadFromFile.
                        if (uint.Parse(attrib) == _analogModule.ModuleIndex)
                        {
                            ReadXmlChannelElement(xmlNode);
                        }
                    }
                }
            }
            // Reports the name match even when no module, channel or range matched, which stops
            // the board scan; the empty-list check in ReadFromFile then reports that case.
            return namesMatch;
        }
        
        private void ReadXmlChannelElement(XmlNode xmlModuleNode)
        {
            for (XmlNode xmlNode = xmlModuleNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
            {
                if (xmlNode.Name == XmlConstants.XmlChannel)
                {
                    string attrib = xmlNode.Attributes[XmlConstants.XmlIndex].Value;
                    uint channelIndex = uint.Parse(attrib);

                    ReadXmlRangeElement(xmlNode, channelIndex);
                }
            }
        }

        private void ReadXmlRangeElement(XmlNode xmlChannelNode, uint channelIndex)
        {
            for (XmlNode xmlNode = xmlChannelNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
            {
                if (xmlNode.Name == XmlConstants.XmlRange)
                {
                    string attrib = xmlNode.Attributes[XmlConstants.XmlIndex].Value;
                    uint rangeIndex = uint.Parse(attrib);
                    // Only the range index given to the constructor is read; other ranges of the
                    // channel are ignored.
                    if (rangeIndex == _rangeIndex)
                    {
                        ReadXmlDigitalValueElements(xmlNode, channelIndex, rangeIndex);
                    }
                }
            }
        }

        private void ReadXmlDigitalValueElements(XmlNode xmlRangeNode, uint channelIndex, uint rangeIndex)
        {
            // One record per matching range element; any of the four value elements that is absent
            // leaves that field as the AdjustmentIoData constructor set it.
            var adjustmentIoData = new AdjustmentIoData(_analogModule.ModuleIndex, channelIndex, rangeIndex);

            for (XmlNode xmlNode = xmlRangeNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
            {
                if (xmlNode.Name == XmlConstants.XmlNominal1)
                {
                    adjustmentIoData.DigitalAdjValues.Nominal1 = uint.Parse(xmlNode.InnerText);
                }
                else if (xmlNode.Name == XmlConstants.XmlActual1)
                {
                    adjustmentIoData.DigitalAdjValues.Actual1 = uint.Parse(xmlNode.InnerText);
                }
                else if (xmlNode.Name == XmlConstants.XmlNominal2)
                {
                    adjustmentIoData.DigitalAdjValues.Nominal2 = uint.Parse(xmlNode.InnerText);
                }
                else if (xmlNode.Name == XmlConstants.XmlActual2)
                {
                    adjustmentIoData.DigitalAdjValues.Actual2 = uint.Parse(xmlNode.InnerText);
                }
            }

            _adjustmentData.Add(adjustmentIoData);
        }

        private bool CheckSavedByGivenModule()
        {
            // Checks run in the order vendor ID, device ID, serial number; the first mismatch sets
            // ErrorText with both values in hexadecimal and stops.
            if (_vendorId != _analogModule.Board.VendorID)
            {
                ErrorText = $"The vendor ID 0x{_vendorId:X4} of the file is different from the given vendor ID of the board: 0x{_analogModule.Board.VendorID:X4}";
                return false;
            }

            if (_deviceId != _analogModule.Board.DeviceID)
            {
                ErrorText = $"The device ID 0x{_deviceId:X4} of the file is different from the given device ID of the board: 0x{_analogModule.Board.DeviceID:X4}";
                return false;
            }

            if (_serialNo != _analogModule.Board.SerialNr)
            {
                ErrorText =
                    $"The serial number 0x{_serialNo:X8} of the file is different from the given serial number of the board: 0x{_analogModule.Board.SerialNr:X8}";
                return false;
            }

            return true;
        }
    }
}
