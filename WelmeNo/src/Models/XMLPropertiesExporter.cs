using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace WelmeNo.Models
{
    /// <summary>
    /// Class that exports information about all modules to an xml file.
    /// </summary>
    public class XMLPropertiesExporter : XMLExporter
    {
        /// <summary>
        /// File version number of CYNOTEC-Manager for saving of system info.
        /// </summary>
        private const string _supportedFileVersion = "1.0";

        /// <summary>
        /// XML general info: Comment/Description text.
        /// </summary>
        private const string _xmlCommentText = "CYNOTEC-Manager - CYNOTEC-Driver system info";

        /// <summary>
        /// The one and only ModuleLocator we are using.
        /// </summary>
        private ModuleLocator _moduleLocator;

        /// <summary>
        /// C'tor.
        /// </summary>
        /// <param name="moduleLocator">The one and only ModuleLocator we are using.</param>
        public XMLPropertiesExporter(ModuleLocator moduleLocator)
        {
            _moduleLocator = moduleLocator;
        }

        /// <summary>
        /// Save the properties of all boards and all modules
        /// to an xml file.
        /// </summary>
        /// <param name="fileName">Name of the file to save.</param>
        /// <returns>The task that writes the file; it faults with the error of a failed save.</returns>
        public System.Threading.Tasks.Task SaveToFile(string fileName)
        {
            return SaveSystemInfoAsync(fileName);
        }

        /// <summary>
        /// Start an asynchronous thread to save file data.
        /// </summary>
        /// <param name="fileName">Name of save file.</param>
        private async System.Threading.Tasks.Task SaveSystemInfoAsync(string fileName)
        {
            // The file is written on a thread-pool thread. SaveToFile returns this task, so the
            // caller awaits the complete file and sees a failure. The whole document is built and
            // saved inside the task, so the module locator is read from that background thread.
            await System.Threading.Tasks.Task.Run(() => CreateSystemInfoXmlDocumentAsync(fileName));
        }

        /// <summary>
        /// Create the system info xml document based on what we
        /// currently know about the Cynotec system (given by
        /// the module locator).
        /// Save the document to the given file.
        /// </summary>
        /// <param name="fileName">The file to save.</param>
        /// <returns>0 in case of success.</returns>
        private int CreateSystemInfoXmlDocumentAsync(string fileName)
        {
            XmlDocument xmlDoc = new XmlDocument();

            // XmlDocument accepts only "1.0" as the declaration version and throws for any other
            // value. This constant also fills the file-version attribute, so the two cannot be
            // changed independently.
            XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration(_supportedFileVersion, "utf-8", "yes");
            XmlElement xmlRoot = xmlDoc.CreateElement(XmlConstants.XmlCynotecSystemInfo);
            xmlRoot.SetAttribute(XmlConstants.XmlFileVersion, _supportedFileVersion);

            // DocumentElement is still null here, so the declaration is simply added as the first
            // child. The root is appended after it, which keeps the declaration ahead of the root
            // element as XML requires.
            xmlDoc.InsertBefore(xmlDeclaration, xmlDoc.DocumentElement);
            xmlDoc.AppendChild(xmlRoot);

            AddXmlGeneralElement(xmlDoc, xmlRoot);
            AddXmlSystemElement(xmlDoc, xmlRoot);

            SaveXmlDocument(fileName, xmlDoc);

            // The return value is always 0. Failures surface as exceptions from the calls above,
            // not as a return code.
            return 0;
        }

        /// <summary>
        /// Save the xml document to disk.
        /// </summary>
        /// <param name="fileName">Name of the file to save.</param>
        /// <param name="xmlDoc">Xml document instance to save.</param>
        private void SaveXmlDocument(string fileName, XmlDocument xmlDoc)
        {
            // Any existing file with this name is overwritten. The writer is disposed by the using
            // block even if saving throws.
            using (XmlTextWriter xtw = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                // This gives one tab per nesting level, so the file is readable by service staff
                // in a plain editor.
                xtw.IndentChar = '\t';
                xtw.Indentation = 1;
                xtw.Formatting = Formatting.Indented;

                xmlDoc.Save(xtw);
                xtw.Flush();
                xtw.Close();
            }
        }

        /// <summary>
        /// Add XML general info element.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        private void AddXmlGeneralElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            // The general info block describes the PC and runtime, and is written before the
            // hardware part.
            XmlElement xmlGeneralInfoNode = xmlDoc.CreateElement(XmlConstants.XmlGeneralInfo);
            xmlParentNode.AppendChild(xmlGeneralInfoNode);

            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlComment, _xmlCommentText);
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlAppVersion, GetAppVersion());
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlMachineName, Environment.MachineName);
            // This is local time with no time zone offset, so files from different machines are
            // only comparable if their zones are known.
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlDateTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlOsVersion, Environment.OSVersion.ToString());
            // The OS and process bitness are written separately, because a 32-bit process can run
            // on a 64-bit OS. Both matter for which driver library gets loaded.
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlSystemType, Environment.Is64BitOperatingSystem ? "64 Bit" : "32 Bit");
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlAppType, Environment.Is64BitProcess ? "64 Bit" : "32 Bit");
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlDotNetVersion, _moduleLocator.DotNetVersion);
            AddXmlTextElement(xmlDoc, xmlGeneralInfoNode, XmlConstants.XmlDotNetClrVersion, Environment.Version.ToString());
        }

        /// <summary>
        /// Add XML general info element about Cynotec system.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        private void AddXmlSystemElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {
            XmlElement xmlCynotecSystemNode = xmlDoc.CreateElement(XmlConstants.XmlCynotecSystem);
            xmlParentNode.AppendChild(xmlCynotecSystemNode);

            AddXmlVersionElement(xmlDoc, xmlCynotecSystemNode, XmlConstants.XmlLibraryVersion, _moduleLocator.LibraryVersion);
            AddXmlTextElement(xmlDoc, xmlCynotecSystemNode, XmlConstants.XmlLibraryPath, _moduleLocator.LibraryPath);

            // The boards container is always created, so a system without boards yields an empty
            // element rather than none.
            XmlElement xmlBoardsNode = xmlDoc.CreateElement(XmlConstants.XmlCynotecBoards);
            xmlCynotecSystemNode.AppendChild(xmlBoardsNode);

            AddXmlBoardsElement(xmlDoc, xmlBoardsNode);
        }

        /// <summary>
        /// Add list of all boards.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        private void AddXmlBoardsElement(XmlDocument xmlDoc, XmlElement xmlParentNode)
        {

            XmlElement xmlBoardNode;

            foreach (Board board in _moduleLocator.Boards)
            {
                xmlBoardNode = xmlDoc.CreateElement(XmlConstants.XmlBoard);
                // The board index is written as an attribute, so boards can be matched even though
                // element order follows the locator's list.
                xmlBoardNode.SetAttribute(XmlConstants.XmlIndex, board.BoardIndex.ToString());
                xmlParentNode.AppendChild(xmlBoardNode);

                AddXmlBoardElement(xmlDoc, xmlBoardNode, board);
            }
        }

        /// <summary>
        /// Add single board entry.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="board">Board that should be saved to xml document.</param>
        private void AddXmlBoardElement(XmlDocument xmlDoc, XmlElement xmlParentNode, Board board)
        {
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlBoardName, board.BoardName);
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlDescription, board.Description);
            // X4 pads to at least four hex digits without truncating. For example, 0x10EE stays
            // 0x10EE and 0x5 becomes 0x0005.
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlVendorId, string.Format("0x{0:X4}", board.VendorID));
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlDeviceId, string.Format("0x{0:X4}", board.DeviceID));
            // The serial number is padded to eight hex digits. For example, 255 becomes
            // 0x000000FF.
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlSerialNumber, string.Format("0x{0:X8}", board.SerialNr));
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlFirmwareVersion, board.FirmwareVersion.ToString());
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlDriverName, board.DriverName);
            AddXmlVersionElement(xmlDoc, xmlParentNode, XmlConstants.XmlDriverVersion, board.DriverVersion);
            // The numeric bus type goes into the value attribute in hex and the readable name into
            // the text, so unknown codes are still recorded.
            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlBusType, board.BusType, WelmeNo.Utility.AdqCommon.GetBusTypeName(board.BusType));

            // PCI location data is optional. When it is null the element is omitted rather than
            // written empty.
            if (board.BoardPciInfo != null)
            {
                AddBoardPciInfoElement(xmlDoc, xmlParentNode, board.BoardPciInfo);
            }

            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlNumberOfTtlVoltageLevels, board.NumberOfTTLVoltageLevels.ToString());

            // The level count is always written. The list and the current level are only added
            // when the count is positive, so a count of 0 means no TTL level elements follow.
            if (board.NumberOfTTLVoltageLevels > 0)
            {
                AddTtlVoltageLevels(xmlDoc, xmlParentNode, board.TTLVoltageLevelList, board.CurrentTTLVoltageLevel);
            }

            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlIsInstalledRemote, board.IsRemote, board.IsRemote.ToString());

            // The address is only meaningful for remote boards, so it is written only when
            // IsRemote is set.
            if (board.IsRemote)
            {
                AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlIpAddress, board.RemoteIPAddressOrHostName);
            }

            AddModulesElement(xmlDoc, xmlParentNode, board);
        }

        /// <summary>
        /// Add ttl voltage levels.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="voltageLevels">List of available TTL voltage levels.</param>
        /// <param name="currentVoltageLevel">Currently used TTL voltage level.</param>
        private void AddTtlVoltageLevels(XmlDocument xmlDoc, XmlElement xmlParentNode, List<uint> voltageLevels, uint currentVoltageLevel)
        {
            XmlElement xmlTtlVoltageLevelsNode = xmlDoc.CreateElement(XmlConstants.XmlTtlVoltageLevels);
            xmlParentNode.AppendChild(xmlTtlVoltageLevelsNode);

            foreach (uint voltageLevel in voltageLevels)
            {
                AddXmlTextAndValueElement(xmlDoc, xmlTtlVoltageLevelsNode, XmlConstants.XmlVoltageLevel, voltageLevel, WelmeNo.Utility.AdqCommon.GetTTLVoltageLevelText(CultureInfo.InvariantCulture, voltageLevel, string.Empty));
            }

            // The current level is attached to the board node, not inside the levels list, so it
            // sits beside the list as a sibling.
            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlCurrentTtlVoltageLevel, currentVoltageLevel, WelmeNo.Utility.AdqCommon.GetTTLVoltageLevelText(CultureInfo.InvariantCulture, currentVoltageLevel, string.Empty));
        }

        /// <summary>
        /// Add board PCI info element.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="pciInfo">PCI info for board.</param>
        private void AddBoardPciInfoElement(XmlDocument xmlDoc, XmlElement xmlParentNode, BoardPCIInfo pciInfo)
        {
            XmlElement xmlPciLocationInfoNode = xmlDoc.CreateElement(XmlConstants.XmlPciLocationInfo);
            xmlParentNode.AppendChild(xmlPciLocationInfoNode);

            AddXmlTextElement(xmlDoc, xmlPciLocationInfoNode, XmlConstants.XmlPciBusNumber, pciInfo.PciBusNumber.ToString());
            AddXmlTextElement(xmlDoc, xmlPciLocationInfoNode, XmlConstants.XmlPciDeviceNumber, pciInfo.PciDeviceNumber.ToString());
            AddXmlTextElement(xmlDoc, xmlPciLocationInfoNode, XmlConstants.XmlPciFunctionNumber, pciInfo.PciFunctionNumber.ToString());
        }

        /// <summary>
        /// Add list of all modules of a board.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="board">Board that holds the modules.</param>
        private void AddModulesElement(XmlDocument xmlDoc, XmlElement xmlParentNode, Board board)
        {
            // Like the boards container, the modules element is present even for a board with no
            // modules.
            XmlElement xmlModulesNode = xmlDoc.CreateElement(XmlConstants.XmlModules);
            xmlParentNode.AppendChild(xmlModulesNode);

            foreach (Module module in board.Modules)
            {
                XmlElement xmlModuleNode = xmlDoc.CreateElement(XmlConstants.XmlModule);
                xmlModuleNode.SetAttribute(XmlConstants.XmlIndex, module.ModuleIndex.ToString());
                xmlModulesNode.AppendChild(xmlModuleNode);

                AddXmlModuleElement(xmlDoc, xmlModuleNode, module);
            }
        }

        /// <summary>
        /// Add single module.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="module">Module to add to xml document.</param>
        private void AddXmlModuleElement(XmlDocument xmlDoc, XmlElement xmlParentNode, Module module)
        {
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlDescription, module.Description);
            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlModuleType, module.ModuleType, WelmeNo.Utility.AdqCommon.GetModuleTypeName(module.ModuleType));
            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlClockType, module.ClockType, WelmeNo.Utility.AdqCommon.GetClockTypeName(module.ClockType));
            // The invariant culture forces a dot as decimal separator. "0.######" keeps at most
            // six decimals and drops trailing zeros. For example, 33333333.3333333 becomes
            // "33333333.333333" and 1000000.0 becomes "1000000".
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlClockBaseFrequencyHz, String.Format(CultureInfo.InvariantCulture, "{0:0.######}", module.ClockBaseFrequencyHz));
            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlClockMinimumDivider, module.ClockMinimumDivider.ToString());

            // The maximum frequency is base frequency divided by minimum divider. For example,
            // 40000000 Hz / 2 = 20000000 Hz. With a divider of 0 the double division would give
            // Infinity, so the element is left out and only the divider of 0 is written.
            if (module.ClockMinimumDivider > 0)
            {
                AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlMaximumFrequencyHz, String.Format(CultureInfo.InvariantCulture, "{0:0.######}", (module.ClockBaseFrequencyHz / module.ClockMinimumDivider)));
            }

            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlInternalDataBufferSizeValues, module.InternalDataBufferSizeValues.ToString());

            ContinuousModule continuousModule;
            // The type checks form one exclusive else-if chain. A module that matches
            // DigitalModule never reaches the analog, counter, I2C or PWM branches. Reordering the
            // checks changes which data a module gets if these types share a base class. The
            // ContinuousModule check above is separate, so a continuous module still gets one of
            // the branches below.
            if ((continuousModule = (module as ContinuousModule)) != null)
            {
                // Trigger sources are only written for modules that report hardware trigger
                // support. Otherwise the trigger element is missing entirely.
                if (continuousModule.SupportsHardwareTrigger)
                {
                    // Boards with hardware trigger inputs
                    AddXmlTriggerInfoElement(xmlDoc, xmlParentNode, continuousModule.TriggerStartSource, continuousModule.TriggerStopSource, continuousModule.SupportsChannelListPerTrigger);
                }
            }

            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlIsIrqSource, module.IsIrqSource, WelmeNo.Utility.AdqCommon.GetYesNoText(module.IsIrqSource));

            DigitalModule digitalModule;
            if ((digitalModule = (module as DigitalModule)) != null)
            {
                AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlPortWidthBit, digitalModule.PortWidthBits.ToString());
                AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlIsTtl, digitalModule.IsTTL, WelmeNo.Utility.AdqCommon.GetYesNoText(digitalModule.IsTTL));
                AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlIsIsolated, digitalModule.IsIsolated, WelmeNo.Utility.AdqCommon.GetYesNoText(digitalModule.IsIsolated));

                DiModule diModule;
                // DiModule is tested before DioModule. A type that is both is written with digital
                // filters and treated only as a DiModule.
                if ((diModule = (module as DiModule)) != null)
                {
                    AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlNumberOfDigitalFilters, diModule.NumberOfFilters.ToString());

                    // The current filter time is written only with a non-empty filter list. The
                    // filter count is written in either case.
                    if (diModule.NumberOfFilters > 0)
                    {
                        AddXmlDigitalFilters(xmlDoc, xmlParentNode, diModule.FilterTimesList);
                        AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlCurrentFilterValuePs, diModule.CurrentFilterTimePs.ToString());
                    }

                    AddXmlMaxSampleFrequenciesElement(xmlDoc, xmlParentNode, diModule.MaximumSampleFrequencies);
                }
                else
                {
                    DioModule dioModule;
                    if ((dioModule = (module as DioModule)) != null)
                    {
                        AddXmlMaxSampleFrequenciesElement(xmlDoc, xmlParentNode, dioModule.MaximumSampleFrequencies);
                    }
                }
            }
            else
            {
                AiModule aiModule;
                if ((aiModule = (module as AiModule)) != null)
                {
                    // Maximum sample frequencies here are per channel count, and the ranges
                    // follow. Both are lists that may be empty, leaving an empty container
                    // element.
                    AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlSharedDataRate, aiModule.SharedDataRate, WelmeNo.Utility.AdqCommon.GetYesNoText(aiModule.SharedDataRate));
                    AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlRangeInfoPerChannel, aiModule.RangeInfoPerChannel, WelmeNo.Utility.AdqCommon.GetYesNoText(aiModule.RangeInfoPerChannel));
                    AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlNumberOfChannels, aiModule.NumberOfChannels.ToString());
                    AddXmlMaxSampleFrequenciesElement(xmlDoc, xmlParentNode, aiModule.MaximumSampleFrequencies);
                    AddXmlRangesElement(xmlDoc, xmlParentNode, aiModule.ModuleRanges);
                }
                else
                {
                    AoModule aoModule;
                    if ((aoModule = (module as AoModule)) != null)
                    {
                        AddXmlRangesElement(xmlDoc, xmlParentNode, aoModule.ModuleRanges);
                    }
                    else
                    {
                        CntrModule cntrModule;
                        if ((cntrModule = (module as CntrModule)) != null)
                        {
                            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlCounterType, cntrModule.CounterType, WelmeNo.Utility.AdqCommon.GetCounterTypeName(cntrModule.CounterType));
                            AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlCounterWidthBit, cntrModule.WidthBits.ToString());
                            AddXmlClockSourcesElement(xmlDoc, xmlParentNode, cntrModule.ClockSourceItems);
                            AddXmlMaxSampleFrequenciesElement(xmlDoc, xmlParentNode, cntrModule.MaximumSampleFrequencies);
                        }
                        else
                        {
                            I2cModule i2cModule;
                            if ((i2cModule = (module as I2cModule)) != null)
                            {
                                AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlSpeedBitsPerSecond, i2cModule.SpeedBitsPerSecond.ToString());
                                AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlSupports7BitAddresses, i2cModule.Supports7BitAddresses, WelmeNo.Utility.AdqCommon.GetYesNoText(i2cModule.Supports7BitAddresses));
                                AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlSupports10BitAddresses, i2cModule.Supports10BitAddresses, WelmeNo.Utility.AdqCommon.GetYesNoText(i2cModule.Supports10BitAddresses));
                            }
                            else
                            {
                                PwmModule pwmModule;
                                if ((pwmModule = (module as PwmModule)) != null)
                                {
                                    AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlPwmBaseFrequencyHz, String.Format(CultureInfo.InvariantCulture, "{0:0.######}", pwmModule.BaseFrequencyHz));
                                    AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlMinimumDivider, pwmModule.MinimumDivider.ToString());
                                    // The PWM maximum frequency is taken as the module reports it,
                                    // not computed here from base frequency and divider as it is
                                    // for the module clock.
                                    AddXmlTextElement(xmlDoc, xmlParentNode, XmlConstants.XmlMaximumFrequencyHz, String.Format(CultureInfo.InvariantCulture, "{0:0.######}", pwmModule.MaxFrequency));
                                }
                            }
                        }
                    }
                }
            }

            // The interrupt block is added last, after all type-specific data, and only for IRQ
            // sources. The IsIrqSource flag element above is always written, so a reader can tell
            // that the block is absent on purpose.
            if (module.IsIrqSource)
            {
                AddXmlInterruptInfo(xmlDoc, xmlParentNode, module.Irq);
            }
        }

        /// <summary>
        /// Add trigger info element.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="startSource">Mask of trigger start source conditions.</param>
        /// <param name="stopSource">Mask of trigger stop source conditions.</param>
        /// <param name="channelListPerTrigger">Channel list trigger support.</param>
        private void AddXmlTriggerInfoElement(XmlDocument xmlDoc, XmlElement xmlParentNode, uint startSource, uint stopSource, bool channelListPerTrigger)
        {
            XmlElement xmlTriggerInfoNode = xmlDoc.CreateElement(XmlConstants.XmlHardwareTriggerInfo);
            xmlParentNode.AppendChild(xmlTriggerInfoNode);

            AddXmlTextElement(xmlDoc, xmlTriggerInfoNode, XmlConstants.XmlTriggerStartSource, string.Format("0x{0:X8}", startSource));
            AddXmlTextElement(xmlDoc, xmlTriggerInfoNode, XmlConstants.XmlTriggerStopSource, string.Format("0x{0:X8}", stopSource));
            AddXmlTextAndValueElement(xmlDoc, xmlTriggerInfoNode, XmlConstants.XmlChannelListPerTrigger, channelListPerTrigger, WelmeNo.Utility.AdqCommon.GetYesNoText(channelListPerTrigger));
        }

        /// <summary>
        /// Add list of maximum sample frequencies.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="maximumSampleFrequencies">List of maximu sample frequencies per number of channels.</param>
        private void AddXmlMaxSampleFrequenciesElement(XmlDocument xmlDoc, XmlElement xmlParentNode, List<double> maximumSampleFrequencies)
        {
            XmlElement xmlMaxSampleFrequenciesNode = xmlDoc.CreateElement(XmlConstants.XmlMaximumSampleFrequencies);
            xmlParentNode.AppendChild(xmlMaxSampleFrequenciesNode);

            // The list position encodes the channel count: the first entry is for 1 channel, the
            // second for 2, and so on. For example, [1000000, 500000] is written as 1 channel at 1
            // MHz and 2 channels at 500 kHz. Removing or reordering entries would shift every
            // channel count after them.
            uint numChannels = 1;
            foreach (double maxSampleFreq in maximumSampleFrequencies)
            {
                AddXmlTextAndChannelsFrequencyElement(xmlDoc, xmlMaxSampleFrequenciesNode, XmlConstants.XmlMaximumSampleFrequency, numChannels, maxSampleFreq);

                numChannels++;
            }
        }

        /// <summary>
        /// Add list of available counter clock sources.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="clockSourceItems">List of counter clock sources.</param>
        private void AddXmlClockSourcesElement(XmlDocument xmlDoc, XmlElement xmlParentNode, Dictionary<uint, string> clockSourceItems)
        {
            XmlElement xmlCounterClockSourcesNode = xmlDoc.CreateElement(XmlConstants.XmlCounterClockSources);
            xmlParentNode.AppendChild(xmlCounterClockSourcesNode);

            // The output order follows the dictionary's enumeration order, which Dictionary does
            // not guarantee to be sorted by key.
            foreach (KeyValuePair<uint, string> item in clockSourceItems)
            {
                AddXmlTextAndValueElement(xmlDoc, xmlCounterClockSourcesNode, XmlConstants.XmlCounterClockSource, item.Key, item.Value);
            }
        }

        /// <summary>
        /// Add element for analogue module ranges.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="moduleRanges">List of module analogue ranges.</param>
        private void AddXmlRangesElement(XmlDocument xmlDoc, XmlElement xmlParentNode, List<AnalogModuleRange> moduleRanges)
        {
            XmlElement xmlRangesNode = xmlDoc.CreateElement(XmlConstants.XmlRanges);
            xmlParentNode.AppendChild(xmlRangesNode);

            foreach (AnalogModuleRange range in moduleRanges)
            {
                XmlElement xmlRangeNode = xmlDoc.CreateElement(XmlConstants.XmlRange);
                xmlRangeNode.SetAttribute(XmlConstants.XmlIndex, range.RangeIndex.ToString());
                xmlRangesNode.AppendChild(xmlRangeNode);

                AddXmlRangeElement(xmlDoc, xmlRangeNode, range);
            }
        }

        /// <summary>
        /// Add a single analog input range to xml document.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="range">Range to add to documnent.</param>
        private void AddXmlRangeElement(XmlDocument xmlDoc, XmlElement xmlParentNode, AnalogModuleRange range)
        {
            // The text shows the physical range, for example "-10...10" for PhysicalMin -10 and
            // PhysicalMax 10. The exact bounds go into the min/max attributes.
            string numericRange = string.Format(CultureInfo.InvariantCulture, "{0:0.######}...{1:0.######}", range.PhysicalMin, range.PhysicalMax);

            AddXmlTextAndValueElement(xmlDoc, xmlParentNode, XmlConstants.XmlPhysicalUnit, range.PhysicalUnit, WelmeNo.Utility.AdqCommon.GetPhysicalUnitName(range.PhysicalUnit));
            AddXmlTextAndMinMaxElement(xmlDoc, xmlParentNode, XmlConstants.XmlRangePhysical, range.PhysicalMin, range.PhysicalMax, numericRange);
            AddXmlTextAndMinMaxElement(xmlDoc, xmlParentNode, XmlConstants.XmlRangeDigital, range.DigitalMin, range.DigitalMax, range.DigitalRangeText);
        }

        /// <summary>
        /// Add maximum frequency node with number of channels attribute.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="nodeName">Name of this node.</param>
        /// <param name="numChannels">Number of channel for this frequency.</param>
        /// <param name="maxValue">Max frequency value.</param>
        private void AddXmlTextAndChannelsFrequencyElement(XmlDocument xmlDoc, XmlElement xmlParentNode, string nodeName, uint numChannels, double maxValue)
        {
            XmlElement xmlTextElement = xmlDoc.CreateElement(nodeName);
            xmlTextElement.SetAttribute(XmlConstants.XmlNumberOfChannels, numChannels.ToString());
            // The attribute keeps up to nine decimals for exact reading. The inner text is a
            // formatted value with the Hz unit for display.
            xmlTextElement.SetAttribute(XmlConstants.XmlValueMax, string.Format(CultureInfo.InvariantCulture, "{0:0.#########}", maxValue));
            xmlTextElement.InnerText = WelmeNo.Utility.AdqCommon.FormatDoubleValue(CultureInfo.InvariantCulture, maxValue, "Hz");

            xmlParentNode.AppendChild(xmlTextElement);
        }

        /// <summary>
        /// Add XML element with min/max node text.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="nodeName">Node name.</param>
        /// <param name="minValue">Attribute min value to add.</param>
        /// <param name="maxValue">Attribute max value to add.</param>
        /// <param name="nodeValue">Node inner text value to add.</param>
        private void AddXmlTextAndMinMaxElement(XmlDocument xmlDoc, XmlElement xmlParentNode, string nodeName, uint minValue, uint maxValue, string nodeValue)
        {
            XmlElement xmlTextElement = xmlDoc.CreateElement(nodeName);
            // Digital range bounds are unsigned raw values written in decimal, unlike the hex
            // value attributes elsewhere.
            xmlTextElement.SetAttribute(XmlConstants.XmlValueMin, minValue.ToString());
            xmlTextElement.SetAttribute(XmlConstants.XmlValueMax, maxValue.ToString());
            xmlTextElement.InnerText = nodeValue;

            xmlParentNode.AppendChild(xmlTextElement);
        }

        /// <summary>
        /// Add XML element with min/max node text.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="nodeName">Node name.</param>
        /// <param name="minValue">Attribute min value to add.</param>
        /// <param name="maxValue">Attribute max value to add.</param>
        /// <param name="nodeValue">Node inner text value to add.</param>
        private void AddXmlTextAndMinMaxElement(XmlDocument xmlDoc, XmlElement xmlParentNode, string nodeName, double minValue, double maxValue, string nodeValue)
        {
            XmlElement xmlTextElement = xmlDoc.CreateElement(nodeName);
            // Up to nine decimals in invariant culture, so -0.5 is written as "-0.5" on any
            // locale.
            xmlTextElement.SetAttribute(XmlConstants.XmlValueMin, string.Format(CultureInfo.InvariantCulture, "{0:0.#########}", minValue));
            xmlTextElement.SetAttribute(XmlConstants.XmlValueMax, string.Format(CultureInfo.InvariantCulture, "{0:0.#########}", maxValue));
            xmlTextElement.InnerText = nodeValue;

            xmlParentNode.AppendChild(xmlTextElement);
        }

        /// <summary>
        /// Add information about interrupt.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="irq">Module interrupt info.</param>
        private void AddXmlInterruptInfo(XmlDocument xmlDoc, XmlElement xmlParentNode, Irq irq)
        {
            XmlElement xmlInterruptNode = xmlDoc.CreateElement(XmlConstants.XmlInterrupt);
            xmlParentNode.AppendChild(xmlInterruptNode);

            AddXmlTextElement(xmlDoc, xmlInterruptNode, XmlConstants.XmlDescription, irq.Description);

            // Each interrupt capability element is written only when it is supported or non-zero.
            // A missing element means false or 0, and a present boolean element always has the
            // value True.
            if (irq.SupportsBitChange)
            {
                AddXmlTextAndValueElement(xmlDoc, xmlInterruptNode, XmlConstants.XmlBitChange, irq.SupportsBitChange, WelmeNo.Utility.AdqCommon.GetYesNoText(irq.SupportsBitChange));
            }

            if (irq.SupportsBitPatternCompare)
            {
                AddXmlTextAndValueElement(xmlDoc, xmlInterruptNode, XmlConstants.XmlBitPatternCompare, irq.SupportsBitPatternCompare, WelmeNo.Utility.AdqCommon.GetYesNoText(irq.SupportsBitPatternCompare));
            }

            if (irq.SupportsPortStatusError != 0)
            {
                // Written as 8 hex digits. For example, 5 is written as 0x00000005.
                AddXmlTextElement(xmlDoc, xmlInterruptNode, XmlConstants.XmlPortStatusError, string.Format("0x{0:X8}", irq.SupportsPortStatusError));
            }

            if (irq.SupportsFaultRecovery != 0)
            {
                AddXmlTextElement(xmlDoc, xmlInterruptNode, XmlConstants.XmlFaultRecovery, string.Format("0x{0:X8}", irq.SupportsFaultRecovery));
            }

            if (irq.SupportsExternal != 0)
            {
                AddXmlTextElement(xmlDoc, xmlInterruptNode, XmlConstants.XmlExternalIrq, string.Format("0x{0:X8}", irq.SupportsExternal));
            }
        }

        /// <summary>
        /// Add XML digital filter element.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="filterTimesList">List of filter settings.</param>
        private void AddXmlDigitalFilters(XmlDocument xmlDoc, XmlElement xmlParentNode, List<ulong> filterTimesList)
        {
            XmlElement xmlFiltersNode = xmlDoc.CreateElement(XmlConstants.XmlDigitalFiltersPs);
            xmlParentNode.AppendChild(xmlFiltersNode);

            // The index attribute is the zero-based position in the list. The inner text is the
            // filter time in the unit stored in the list.
            for (int i = 0; i < filterTimesList.Count; i++)
            {
                XmlElement xmlFilterValueNode = xmlDoc.CreateElement(XmlConstants.XmlFilterValue);
                xmlFilterValueNode.SetAttribute(XmlConstants.XmlIndex, i.ToString());
                xmlFilterValueNode.InnerText = filterTimesList[i].ToString();

                xmlFiltersNode.AppendChild(xmlFilterValueNode);
            }
        }

        /// <summary>
        /// Add XML double text element with value attribute.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="nodeName">Name of node.</param>
        /// <param name="attributeValue">Value attribute node value.</param>
        /// <param name="nodeValue">Inner node value.</param>
        private void AddXmlTextAndValueElement(XmlDocument xmlDoc, XmlElement xmlParentNode, string nodeName, bool attributeValue, string nodeValue)
        {
            XmlElement xmlElement = xmlDoc.CreateElement(nodeName);
            // bool.ToString yields "True" or "False" regardless of culture.
            xmlElement.SetAttribute(XmlConstants.XmlValue, attributeValue.ToString());
            xmlElement.InnerText = nodeValue;

            xmlParentNode.AppendChild(xmlElement);
        }

        /// <summary>
        /// Add XML double uint element with value attribute.
        /// The value attribute is added in hex.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="nodeName">Name of node.</param>
        /// <param name="attributeValue">Value attribute node value.</param>
        /// <param name="nodeValue">Inner node value.</param>
        private void AddXmlTextAndValueElement(XmlDocument xmlDoc, XmlElement xmlParentNode, string nodeName, uint attributeValue, string nodeValue)
        {
            XmlElement xmlElement = xmlDoc.CreateElement(nodeName);
            // Value attributes of this overload are always 8-digit hex. For example, 3 becomes
            // 0x00000003, and the text carries the readable name.
            xmlElement.SetAttribute(XmlConstants.XmlValue, string.Format("0x{0:X8}", attributeValue));
            xmlElement.InnerText = nodeValue;

            xmlParentNode.AppendChild(xmlElement);
        }

        /// <summary>
        /// Add XML version element.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <param name="xmlParentNode">Parent node in xml document.</param>
        /// <param name="nodeName">Node name.</param>
        /// <param name="version">Version.</param>
        private void AddXmlVersionElement(XmlDocument xmlDoc, XmlNode xmlParentNode, string nodeName, uint version)
        {
            XmlElement xmlElement = xmlDoc.CreateElement(nodeName);
            // The raw version goes in the attribute as 8-digit hex, and the readable form from
            // FormatVersion goes into the text, so both can be compared.
            xmlElement.SetAttribute(XmlConstants.XmlValue, string.Format("0x{0:X8}", version));
            xmlElement.InnerText = WelmeNo.Utility.AdqCommon.FormatVersion(version);

            xmlParentNode.AppendChild(xmlElement);
        }
    }
}
