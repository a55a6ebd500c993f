/*
 * Wraps the NI-VISA resource manager to find, open, talk to and close one USB or GPIB instrument
 * at a time, and adds static helpers that turn instrument reply strings into doubles and doubles
 * into unit-labelled text. ConnectTo picks the session type from the search string, lists the
 * matching resources, insists on exactly one, and hands it to ConnectToResource, which opens it
 * through openSession and records the resource name. SessionType then routes Read, Write,
 * WriteQuery and Disconnect to whichever of the two session fields was opened, so a connect must
 * come before any of them. The same substring rule in getSessionTypeByConnectionString decides the
 * type both when searching and when opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NationalInstruments.VisaNS;
using System.Threading;
using System.Text.RegularExpressions;

namespace INSTRUMENTS
{
    public class Visa
    {
        /* Visa enables the connection between
         * 
         *      - All instruments with USB connectivity
         *      - All instruments with GPIB
         *      
         * We use the following properties and methods from Visa
         * 
         *      - No of instruments found
         *      - Type of session (USB or GPIB)
         *      - ConnectToResource(searchString) -> connects to resource and open session
         *      - Disconnect() -> closes a session and free occupied system resources
         *      - WriteQuery(string visaCmd) -> sends a query message to the device
         *      - ReadResponse() -> retrieves a result string from the device
         */
        UsbSession _usbSession = null;
        /// <summary>
        /// Only the field matching SessionType is used; openSession fills it and Disconnect
        /// disposes and nulls it.
        /// </summary>
        GpibSession _gpibSession = null;

        /// <summary>
        /// Filled from the USB session when one opens; a GPIB open leaves it unchanged.
        /// </summary>
        public string ModelName { get; set; }
        /// <summary>
        /// Holds the full resource name after a successful open and is cleared to empty by
        /// Disconnect.
        /// </summary>
        public string ActualConnectionString { get; private set; }
        /// <summary>
        /// Set from the connection string in ConnectTo and openSession; Disconnect leaves it
        /// unchanged.
        /// </summary>
        public VISA_SESSION_TYPE SessionType { get; private set; }

        public Visa()
        {
            this.ActualConnectionString = "";

            _usbSession = null;
            _gpibSession = null;
        }

        /* method to find and list all resources
         * reference: https://knowledge.ni.com/KnowledgeArticleDetails?id=kA03q000000YHi9CAG&l=de-DE
         * 
         */
        public List<string> FindResources(string instrSearchString = "")
        {
            ResourceManager visaRm = ResourceManager.GetLocalManager();

            try
            {
                // The "?*" pattern lists every resource VISA knows of; the filter keeps USB names
                // containing the search text, and the default empty text keeps all USB names
                // because every string contains the empty string.
                return visaRm.FindResources("?*").Where(r => r.StartsWith("USB") && r.Contains(instrSearchString)).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<string> FindGPIBResources(string instrSearchString = "")
        {
            ResourceManager visaRm = ResourceManager.GetLocalManager();

            try
            {
                // Same filter as FindResources, but for names starting with GPIB.
                return visaRm.FindResources("?*").Where(r => r.StartsWith("GPIB") && r.Contains(instrSearchString)).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Connects to a a resource from Visa.FindResources
        /// </summary>
        /// <param name="resource"></param>
        public void ConnectToResource(string resource)
        {
            try
            {
                openSession(resource);
                ActualConnectionString = resource;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Connects to an instrument and opens the session.
        /// Throws exception if no or more than one instrument matches the search string.
        /// </summary>
        public void ConnectTo(string instrSearchString)
        {
            List<string> resources = null;

            /* Identify the correct session type and search after the resource */
            SessionType = getSessionTypeByConnectionString(instrSearchString);
            // Every enum value is handled, so resources is filled or an exception is thrown before
            // the count checks below.
            switch (SessionType)
            {
                case VISA_SESSION_TYPE.USB:
                    resources = FindResources(instrSearchString);
                    break;
                case VISA_SESSION_TYPE.GPIB:
                    resources = FindGPIBResources(instrSearchString);
                    break;
                case VISA_SESSION_TYPE.NONE:
                    throw new Exception("Unsupported instrument type !");
            }

            /* Check, if exactly one instrument is found */
            if (resources.Count > 1)
            {
                throw new Exception("Visa found more than one instrument matching the search string !");
            }
            if (resources.Count == 0)
            {
                throw new Exception("Instrument '" + instrSearchString + "' not found !");
            }

            // Exactly one match remains here; its full resource name, not the search text, is what
            // gets opened and recorded.
            ConnectToResource(resources[0]);
        }

        public void Disconnect()
        {
            int iRetries = 10;

            // Only the session of the current type is disposed; with NONE nothing is released, but
            // the connection string is still cleared.
            switch (SessionType)
            {
                case VISA_SESSION_TYPE.USB:
                    // The body nulls the field, so the loop runs at most once, sleeping 100 ms
                    // after the dispose.
                    while (_usbSession != null && iRetries-- > 0)
                    {
                        ResourceManager visaRm = ResourceManager.GetLocalManager();
                        _usbSession.Dispose();
                        _usbSession = null;
                        Thread.Sleep(100);
                    }
                    break;

                case VISA_SESSION_TYPE.GPIB:
                    while ((_gpibSession != null) && (iRetries-- > 0))
                    {
                        ResourceManager visaRm = ResourceManager.GetLocalManager();
                        _gpibSession.Dispose();
                        _gpibSession = null;
                        Thread.Sleep(100);
                    }
                    break;
            }

            ActualConnectionString = "";
        }

        public string Read()
        {

            try
            {
                // Routing by SessionType means the matching session field must have been opened by
                // a connect first.
                switch (SessionType)
                {
                    case VISA_SESSION_TYPE.USB:
                        return _usbSession.ReadString();

                    case VISA_SESSION_TYPE.GPIB:
                        return _gpibSession.ReadString();

                    // NONE has no session, so the read returns an empty string without touching
                    // either field.
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Write(string cmd)
        {
            try
            {
                // With NONE no case matches and the command is not sent anywhere.
                switch (SessionType)
                {
                    case VISA_SESSION_TYPE.USB:
                        _usbSession.Write(cmd);
                        break;
                    case VISA_SESSION_TYPE.GPIB:
                        _gpibSession.Write(cmd);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string WriteQuery(string cmd)
        {
            try
            {
                // Writes the command and reads one reply on the same session, so the command
                // should be one that makes the instrument answer.
                switch (SessionType)
                {
                    case VISA_SESSION_TYPE.USB:
                        _usbSession.Write(cmd);
                        return _usbSession.ReadString();

                    case VISA_SESSION_TYPE.GPIB:
                        _gpibSession.Write(cmd);
                        return _gpibSession.ReadString();

                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Method to convert a visa result into a double.
        /// E.g.
        ///             "+5.93662344E-03\n" returns 0.00593662344
        /// </summary>        
        public static void ConvertVisaResultToDouble(string visaResult, out double dValue)
        {
            dValue = 0;
            RegexOptions options = RegexOptions.IgnoreCase;
            // group 1 contains - or +
            // group 2 contains vor devor the . -> e.g. 5
            // group 3 contains after the . -> e.g. 75
            // group 4 contains + or - -> exponent sign
            // group 5 contais two digit number -> exponent number
            Regex r = new Regex("([-+]?)(\\d+)[.](\\d+)[e]([-+])?(\\d{2})\\n", options);

            // For "+5.93662344E-03\n", IgnoreCase lets E match [e], giving groups "+", "5",
            // "93662344", "-" and "03"; the exponent must be exactly two digits followed by a
            // newline.
            Match m = r.Match(visaResult);
            if (m.Success == false || m.Groups.Count != 6) { 
                throw new Exception("Can not identify the string as a visa result, regular expression match fails !");
            }

            string wholeSign = m.Groups[1].ToString(); // + or -
            string beforeDot = m.Groups[2].ToString(); 
            string afterDot = m.Groups[3].ToString();
            string expSign = m.Groups[4].ToString();
            string expNumber = m.Groups[5].ToString();

            // Only digit strings are converted, so no decimal separator is parsed: 5 + 93662344 *
            // 10^-8 = 5.93662344.
            dValue = Convert.ToDouble(beforeDot) + Convert.ToDouble(afterDot) * Math.Pow(10, -1 * afterDot.Length);
            dValue = wholeSign.Equals("-") ? -1 * dValue : dValue;

            // An empty exponent sign counts as positive; 5.93662344 * 10^-3 gives 0.00593662344.
            double dExp = expSign.Equals("-") ? -1 * Convert.ToDouble(expNumber) : Convert.ToDouble(expNumber);
            dValue = dValue * Math.Pow(10, dExp);
        }

        /// <summary>
        /// Converts a double value according to its physical unit:
        /// 
        /// e.g. 1.2 -> "1.2 V" or 8.03e+006 -> "8030 kHz".
        /// </summary>
        /// <param name="value"></param>
        /// <param name="physicalUnit"></param>
        public static string ConvertDoubleToDisplayValue(double value, PHYSICAL_UNIT physicalUnit)
        {
            int iExponent = 0;
            string strUnit = "";

            // iExponent is the power of ten of the unit; the value is multiplied by 10^-iExponent
            // before the unit is appended.
            switch (physicalUnit)
            {
                case PHYSICAL_UNIT.Percent:
                    iExponent = -2; // 1 -> 100% => 1000 -> 1e-2 * 1000
                    strUnit = "%";
                    break;
                case PHYSICAL_UNIT.Volt:
                    iExponent = 0;
                    strUnit = "V";
                    break;
                case PHYSICAL_UNIT.kHz:
                    iExponent = 3;  // 666666 -> 666.666 kHz
                    strUnit = "kHz";
                    break;
                // All three PHYSICAL_UNIT values have cases, so this only catches values cast from
                // other integers.
                default:
                    iExponent = 0;
                    strUnit = "?";
                    break;
            }
            // Uses the current culture's default double formatting, e.g. 8030000 with kHz gives
            // "8030 kHz".
            return string.Format("{0} {1}", value * Math.Pow(10, -iExponent), strUnit);
        }

        private void openSession(string visaResource)
        {
            bool sessionOpen = false;
            bool dontRetry = false;

            SessionType = getSessionTypeByConnectionString(visaResource);

            ResourceManager manager = ResourceManager.GetLocalManager();
            // Every pass opens a session, sets dontRetry for NONE, or throws, so the body runs
            // once.
            do
            {
                try
                {
                    switch (SessionType)
                    {
                        case VISA_SESSION_TYPE.USB:
                            _usbSession = (UsbSession)manager.Open(visaResource);
                            ModelName = _usbSession.ModelName;
                            sessionOpen = true;
                            break;
                        case VISA_SESSION_TYPE.GPIB:
                            _gpibSession = (GpibSession)manager.Open(visaResource);
                            string resourceName = _gpibSession.ResourceName;
                            sessionOpen = true;
                            break;
                        default:
                            sessionOpen = false;
                            dontRetry = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any open or cast failure becomes a VisaException tagged RETRY that keeps the
                    // original as inner exception, so a caller can ask for the device to be
                    // powered and try again.
                    throw new VisaException("Please power up the instrument and wait for ready state !", ex, EXCEPTION_TYPE.RETRY);
                }
            } while (!sessionOpen && !dontRetry);

            // Reached only when the name gives NONE, i.e. it contains none of the substrings that
            // getSessionTypeByConnectionString checks.
            if (!sessionOpen)
                throw new VisaException("Could not connect to the device " + visaResource + " via Visa !");
        }

        private VISA_SESSION_TYPE getSessionTypeByConnectionString(string connString)
        {
            // The USB check runs first, so a name containing both "USB" and "GPIB" counts as USB;
            // the two model names count as USB even without "USB" in the string.
            if (connString.Contains("SDM36GB") || connString.Contains("SPD3") ||
                connString.Contains("USB"))
            {
                return VISA_SESSION_TYPE.USB;
            }
            else if (connString.Contains("GPIB")) {
                return VISA_SESSION_TYPE.GPIB;                
            }
            else
                return VISA_SESSION_TYPE.NONE;
        }
    }
}
