/*
 * IO Config's real paths to the signal generators, through the VISA and ping stand-ins and the
 * stand-in SCPI instruments: discovery and identification, Display Hello, the source
 * side of validation and the ping before each TCP session.
 */
using System;
using System.Diagnostics;
using Agilent.BasebandStudio.IOConfig;
using Agilent.BasebandStudio.IOConfig.IP;
using Xunit;

namespace Agilent.BasebandStudio.Tests
{
    public class Instrument : IDisposable
    {
        /// <summary>
        /// An identity the tests expect discovery to treat as a compatible source.
        /// </summary>
        public const string Compatible = "Agilent Technologies,E4438C,US40000001,C.05.00";
        private Process _Process;

        public Instrument(string address, string identity, string options, string loopbackResult)
        {
            // Identity and options are quoted because they contain commas or spaces or may be
            // empty, and an empty options string must still arrive as its own argument.
            _Process = Programs.Start("ScpiInstrument.exe", address + " \"" + identity + "\" \"" + options + "\" " + loopbackResult);
            Assert.Contains("listening", _Process.StandardOutput.ReadLine());
        }

        /// <summary>
        /// Waits up to five seconds for the instrument to print that it got this line.
        /// </summary>
        public void Received(string line)
        {
            // Skips the instrument's other output lines until the wanted line arrives. Each read
            // has its own five-second limit, so the total wait can be longer than five seconds.
            while (true)
            {
                System.Threading.Tasks.Task<string> next = _Process.StandardOutput.ReadLineAsync();
                Assert.True(next.Wait(5000), "The instrument did not get: " + line);
                if (next.Result == "<- " + line)
                {
                    return;
                }
            }
        }

        public void Dispose()
        {
            // The instrument does not stop on its own. Waiting for exit makes sure it has ended
            // before Dispose returns.
            _Process.Kill();
            _Process.WaitForExit();
        }
    }

    public class VisaTests
    {
        private static IOConfigVisaDevices Discover(string resources)
        {
            Environment.SetEnvironmentVariable("AGVISA_RESOURCES", resources);
            return IOConfigExecutive.Create(1, true).Context.RediscoverVisaDevices();
        }

        [Fact]
        public void InstrumentsFoundThroughVisaAreSortedByIdentityAndOptionsAndIdentifiedLater()
        {
            using (new Instrument("127.0.0.2", Instrument.Compatible, "002,601", "PASS"))
            using (new Instrument("127.0.0.3", "Agilent Technologies,E8267C,US40000002,C.05.00", "002,003", "PASS"))
            using (new Instrument("127.0.0.4", "Agilent Technologies,34401A,MY40000003,1.0", "", "PASS"))
            {
                IOConfigVisaDevices devices = Discover("TCPIP0::127.0.0.2::INSTR;GPIB0::19::INSTR=127.0.0.3;TCPIP0::127.0.0.4::INSTR;TCPIP0::127.0.0.5::INSTR");
                Assert.Equal(new string[] { "TCPIP0::127.0.0.2::INSTR" }, IOConfigTests.Descriptions(devices.CompatibleSourceList));
                Assert.Equal(new string[] { "GPIB0::19::INSTR" }, IOConfigTests.Descriptions(devices.UpgradeableSourceList));
                Assert.Equal(new string[] { "TCPIP0::127.0.0.4::INSTR" }, IOConfigTests.Descriptions(devices.IncompatibleVisaDeviceList));
                Assert.Equal(new string[] { "TCPIP0::127.0.0.5::INSTR" }, IOConfigTests.Descriptions(devices.UnclarifiedVisaDeviceList));

                IOConfigN5101APeerSource compatible = (IOConfigN5101APeerSource)devices.CompatibleSourceList[0];
                Assert.Equal("E4438C", compatible.ModelNumber);
                // The options string the instrument sent as "002,601" is reported with a space
                // after the comma.
                Assert.Equal("002, 601", compatible.Options);
                IOConfigN5101APotentialPeerUpgradeable upgradeable = (IOConfigN5101APotentialPeerUpgradeable)devices.UpgradeableSourceList[0];
                Assert.Equal("US40000002", upgradeable.SerialNumber);

                IOConfigN5101APotentialPeerUnclarified silent = (IOConfigN5101APotentialPeerUnclarified)devices.UnclarifiedVisaDeviceList[0];
                Assert.Equal(IOConfigClarifyResult.TimedOut, silent.Clarify(1));
                using (new Instrument("127.0.0.5", Instrument.Compatible, "602", "PASS"))
                {
                    // Once an instrument answers, the same device clarifies as a compatible
                    // source.
                    Assert.Equal(IOConfigClarifyResult.N5101ACompatibleSource, silent.Clarify(1));
                }
                // A clarified device moves from the unclarified list to the end of the compatible
                // list.
                Assert.Empty(devices.UnclarifiedVisaDeviceList);
                Assert.Equal(new string[] { "TCPIP0::127.0.0.2::INSTR", "TCPIP0::127.0.0.5::INSTR" },
                    IOConfigTests.Descriptions(devices.CompatibleSourceList));
            }
        }

        [Fact]
        public void HelloIsShownAndClearedOnTheGeneratorsDisplay()
        {
            using (Instrument instrument = new Instrument("127.0.0.2", Instrument.Compatible, "601", "PASS"))
            {
                IOConfigN5101APeerSource source = (IOConfigN5101APeerSource)Discover("TCPIP0::127.0.0.2::INSTR").CompatibleSourceList[0];
                source.WriteToDisplay("Hello");
                // Received confirms that the SCPI text actually reached the generator. Resetting
                // the display sends an empty message.
                instrument.Received("DISPlay:MESSage \"Hello\"");
                source.ResetDisplay();
                instrument.Received("DISPlay:MESSage \"\"");
            }
        }

        [Fact]
        public void TheSourceLoopbackTestFollowsTheGeneratorsResult()
        {
            using (new Instrument("127.0.0.2", Instrument.Compatible, "601", "PASS"))
            using (Instrument failing = new Instrument("127.0.0.3", Instrument.Compatible, "601", "FAIL"))
            {
                // The second compatible source is the GPIB name mapped to the instrument that
                // reports FAIL.
                IOConfigVisaDevices devices = Discover("TCPIP0::127.0.0.2::INSTR;GPIB0::7::INSTR=127.0.0.3");
                Assert.True(((IOConfigN5101APeerSource)devices.CompatibleSourceList[0]).DoLvdsExternalFixtureLoopbackTest(false));
                Assert.False(((IOConfigN5101APeerSource)devices.CompatibleSourceList[1]).DoLvdsExternalFixtureLoopbackTest(true));
                // Confirms that the failing result came from the generator after it got the
                // loopback command.
                failing.Received(":diag:bbg:test:lvds LOOP");
            }
        }

        [Fact]
        public void PingAnswersForAReachableHostOnly()
        {
            Assert.True(IPUtilities.Ping("127.0.0.1"));
            // The .invalid name cannot resolve, so Ping returns false instead of throwing.
            Assert.False(IPUtilities.Ping("no-such-host.invalid"));

            TcpInstrumentIOSession session = new TcpInstrumentIOSession("no-such-host.invalid", 5025);
            // Connect to an unreachable host must not throw. It only leaves the session
            // unconnected.
            session.Connect();
            Assert.False(session.IsConnected);
        }
    }
}
