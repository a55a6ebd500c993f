/*
 * Tests INSTRUMENTS.Visa against the simulated multimeter: finding and connecting to it, measuring
 * the fixture current and parsing formatted readings. It also checks the exceptions for
 * unsupported, missing and unknown instruments. The measuring test sets a card current first and
 * clears it in a finally block, so a failing assertion does not leave it set for later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALLDAQ_DLL.Simulation;
using INSTRUMENTS;
using Xunit;

namespace ADQ.Tests.INSTRUMENTS
{
    /// <summary>
    /// INSTRUMENTS.Visa as the calibration tool uses it, against the simulated multimeter that is
    /// wired in series with the calibration fixture.
    /// </summary>
    public class VisaTests
    {
        [Fact]
        public void ConnectToMultimeter_MeasuresFixtureCurrent()
        {
            SimAdq4XCard card = SimFixture.Adq4XCards.First();
            Visa visa = new Visa();
            try
            {
                card.SetCurrent(0, 200);
                // The filter must match exactly one resource; Assert.Single fails otherwise and
                // returns that resource string.
                List<string> resources = visa.FindResources("SDM36FA");
                string multimeter = Assert.Single(resources);

                visa.ConnectToResource(multimeter);
                Assert.Equal(VISA_SESSION_TYPE.USB, visa.SessionType);
                Assert.Equal("SDM3065X", visa.ModelName);
                Assert.Equal(multimeter, visa.ActualConnectionString);

                // The reply is parsed into current, which must equal the fixture's return current
                // to six decimal places.
                Visa.ConvertVisaResultToDouble(visa.WriteQuery("MEAS:CURR:DC? 2A"), out double current);
                Assert.Equal(SimFixture.ReturnCurrent(), current, 6);

                visa.Disconnect();
                Assert.Equal("", visa.ActualConnectionString);
            }
            finally
            {
                card.SetCurrent(0, 0);
            }
        }

        [Fact]
        public void GetDoubleValueFromFormattedResult_GivesTheSignedValueInMilliunits()
        {
            // Results are scaled by 1000: +2.83280963E-03 is 0.00283280963 and gives 2.83280963,
            // while -1.25E+00 gives -1250.
            Tools.GetDoubleValueFromFormattedResult("+2.83280963E-03\n", out double value);
            Assert.Equal(2.83280963, value, 9);
            Tools.GetDoubleValueFromFormattedResult("-1.25000000E+00\n", out value);
            Assert.Equal(-1250.0, value, 9);
        }

        [Fact]
        public void ConnectTo_WithoutMatchingInstrument_Throws()
        {
            Visa visa = new Visa();

            // Assert.Throws matches the exact type, so both failures must be a plain Exception,
            // not a subclass such as VisaException.
            Exception unsupported = Assert.Throws<Exception>(() => visa.ConnectTo("SDM36FA"));
            Assert.Equal("Unsupported instrument type !", unsupported.Message);

            Exception notFound = Assert.Throws<Exception>(() => visa.ConnectTo("USB::NOTHERE"));
            Assert.Equal("Instrument 'USB::NOTHERE' not found !", notFound.Message);
        }

        [Fact]
        public void ConnectToResource_UnknownResource_ThrowsRetryWithStableMessage()
        {
            Visa visa = new Visa();

            VisaException ex = Assert.Throws<VisaException>(() => visa.ConnectToResource("USB0::0x0::0x0::NOPE::INSTR"));
            Assert.Equal(EXCEPTION_TYPE.RETRY, ex.ExceptionType);
            Assert.Contains("Please power up the instrument and wait for ready state !", ex.Message);
            // Reading Message twice must give the same text.
            Assert.Equal(ex.Message, ex.Message);
        }
    }
}
