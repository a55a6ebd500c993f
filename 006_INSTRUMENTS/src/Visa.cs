/*
 * Talks to USB instruments through NI-VISA: it lists USB resources whose names contain a search
 * string, opens one of them as the single session held in a private field, and sends or reads
 * strings over that session. Callers connect first, through ConnectTo or connectToResource, then
 * use Write, Read or WriteQuery, and finally Disconnect, which disposes the session and clears it.
 * Two static helpers turn a scientific-notation reply into a double and format a double with its
 * unit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

using NationalInstruments;
using NationalInstruments.VisaNS;
using System.Text.RegularExpressions;

namespace INSTRUMENTS
{
  public class Visa
  {
    public string ModelName { get; set; }
    public Visa() {}
    
    /// <summary>
    /// The pattern "?*" asks for every resource, and only names starting with "USB" and containing
    /// the search string are kept. With the default empty string, Contains is true for every name,
    /// so all USB resources are returned.
    /// </summary>
    public List<string> FindResources(string instrSearchString = "")
    {
      ResourceManager visaResourceManager = ResourceManager.GetLocalManager();
      List<string> resourceList;

      try
      {
        resourceList = visaResourceManager.FindResources("?*").Where(r => r.StartsWith("USB") && r.Contains(instrSearchString)).ToList();
      }
      catch (Exception e)
      {
        throw e;
      }

      return resourceList;
    }

    public void connectToResource(string resource)
    {
      try
      {
        openSession(resource);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Exactly one match is required; zero or several matches throw before any session is opened.
    /// </summary>
    public void ConnectTo(string instrSearchString)
    {
      List<string> resources = FindResources(instrSearchString);

      if (resources.Count > 1)
        throw new Exception("Visa found more than one instrument matching the search string !");

      if(resources.Count == 0)
        throw new Exception("Instrument '"+instrSearchString+"' not found !");

      connectToResource(resources[0]);
    }

    public void Disconnect()
    {
      int cTimeout = 10;
      // Tries at most ten times, 100 ms apart; a single pass sets the session field to null.
      while (_usbSession != null && cTimeout-- > 0)
      {
        ResourceManager visaResourceManager = ResourceManager.GetLocalManager();
        _usbSession.Dispose();
        _usbSession = null;
        Thread.Sleep(100);
      }
    }

    public string Read()
    {
      try
      {
        // This needs an open session; before a connect, or after Disconnect, the field is null and
        // the call throws.
        return _usbSession.ReadString();
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    public void Write(string cmd)
    {
      try
      {
        _usbSession.Write(cmd);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    public string WriteQuery(string cmd)
    {
      try
      {
        // The reply is read on the same session right after the write, so a command that yields no
        // reply leaves the read waiting.
        _usbSession.Write(cmd);
        return _usbSession.ReadString();
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    private UsbSession _usbSession = null;

    /// <summary>
    /// Accepts text such as "-1.25E+03\n", with a mandatory fraction, two exponent digits and a
    /// trailing newline; Groups.Count is 6 because group 0 is the whole match.
    /// </summary>
    public static void ConvertVisaResultToDouble(string visaResult, out double dValue)
    {
      dValue = 0.0;

      String sRegExp = @"([-+]?)(\d+)[.](\d+)[e]([-+])?(\d{2})\n";
      Regex r = new Regex(sRegExp, RegexOptions.IgnoreCase);

      Match m = r.Match(visaResult);
      if (!(m.Success && m.Groups.Count == 6))
        throw new Exception("Can not identify the string as a visa result, regular expression match fails !");

      string sSign = m.Groups[1].ToString();
      string sLeft = m.Groups[2].ToString();
      string sRight = m.Groups[3].ToString();
      string sSignExp = m.Groups[4].ToString();
      string sExp = m.Groups[5].ToString();

      // The fraction digits are scaled by their own count. For "1.25" this gives 1 + 25·10^-2 =
      // 1.25, and then the exponent 03 with sign "-" below yields -1250.
      dValue = Convert.ToDouble(sLeft) + Convert.ToDouble(sRight) * Math.Pow(10.0, (-1) * sRight.Length);
      dValue = sSign.Equals("-") ? -1.0 * dValue : dValue;
            
      double fExp = sSignExp.Equals("-") ? -1.0 * Convert.ToDouble(sExp) : Convert.ToDouble(sExp);
            
      dValue = dValue * Math.Pow(10.0, fExp);

    }

    public static string ConvertDoubleToDisplayValue(double value, PHYSICAL_UNIT physicalUnit)
    {
      int exponent = 0;
      string unitString = "";

      switch (physicalUnit)
      {
        case PHYSICAL_UNIT.Percent:
          exponent = -2;

          unitString = "%";
          break;
        case PHYSICAL_UNIT.Volt:
          exponent = 0;

          unitString = "V";
          break;

        case PHYSICAL_UNIT.kHz:
          exponent = 3;
          unitString = "kHz";
          break;

        default:
          exponent = 0;
          unitString = "?";
          break;

      }

      // The value is divided by 10^exponent: 0.5 as Percent shows "50 %", and 2500 as kHz shows
      // "2.5 kHz".
      return string.Format("{0} {1}", value * Math.Pow(10.0, -exponent), unitString) ;
    }

    private void openSession(string visaResource)
    {
      bool bTimeout = false;
      bool bConnected = false;

      ResourceManager visaResourceManager = ResourceManager.GetLocalManager();
      do
      {
        try
        {
          // The opened resource is cast to UsbSession, so a resource of another session type fails
          // here.
          _usbSession = (UsbSession)visaResourceManager.Open(visaResource);
          ModelName = _usbSession.ModelName;
          bConnected = true;
        }
        catch (Exception initException)
        {
          // The failure is kept as the inner exception and marked RETRY; the message asks the user
          // to power up the instrument.
          throw new VisaException("Please power up the instrument and wait for ready state !", initException, EXCEPTION_TYPE.RETRY);
        }
      }
      while (!bConnected && !bTimeout);

      if (!bConnected)
      {
        throw new VisaException("Could not connect to the device " + visaResource + " via Visa !");
      }
    }
  }

  public enum PHYSICAL_UNIT { Percent, Volt, kHz };
 }
