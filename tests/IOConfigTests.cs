/*
 * The configuration engine: IO Config in simulation from its settings file, on the real paths
 * with a card published by the simulation example, pairing and unpairing through
 * DiscoveryManager, validation and the tasks that follow it, and platform verification
 * with its error report.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using Agilent.BasebandStudio.IOConfig;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5101A.Remote;
using Agilent.BasebandStudio.Resources;
using Xunit;

namespace Agilent.BasebandStudio.Tests
{
    /// <summary>
    /// Simulation tests build their context from an IOConfigAppConfig; the others publish a
    /// SimulatedCard under RegisteredExplorers and use the real discovery paths.
    /// </summary>
    public class IOConfigTests
    {
        /// <summary>
        /// Forces simulation on whatever settings are passed, so callers set only the cards,
        /// pairings and instruments they care about.
        /// </summary>
        private static IOConfigContext SimulationContext(IOConfigAppConfig appConfig)
        {
            appConfig.UseSimulation = true;
            return IOConfigExecutive.Create(5, appConfig).Context;
        }

        /// <summary>
        /// Linear search by Name; returns null when no card has that name.
        /// </summary>
        private static IOConfigN5101A CardNamed(IOConfigContext context, string name)
        {
            foreach (IOConfigN5101A card in context.N5101As)
            {
                if (card.Name == name)
                {
                    return card;
                }
            }
            return null;
        }

        /// <summary>
        /// Each call runs a fresh VISA discovery and searches its compatible list by description;
        /// returns null if none matches.
        /// </summary>
        private static IOConfigN5101APeerSource CompatibleSource(IOConfigContext context, string visaResourceName)
        {
            foreach (IOConfigN5101APeerSource source in context.RediscoverVisaDevices().CompatibleSourceList)
            {
                if (source.Description == visaResourceName)
                {
                    return source;
                }
            }
            return null;
        }

        [Fact]
        public void InSimulationTheSavedSettingsGiveTheCardsPairingsAndInstruments()
        {
            // A new temporary directory becomes the working directory, so GetAppConfig finds no
            // settings file and Save writes one there; both are restored and removed in finally.
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = directory;
            try
            {
                Assert.Null(IOConfigAppConfig.GetAppConfig());
                IOConfigAppConfig saved = new IOConfigAppConfig();
                saved.UseSimulation = true;
                saved.N5101A_1_Name = "Bench card";
                saved.N5101A_2_IsRecognizedByWindows = false;
                // Card 1 is paired with simulated instrument 2, card 2 is not recognized and
                // instrument 4 is off; the assertions below check each of these.
                saved.N5101A_1_ConnectedInstrument = SimulatedInstrumentId.Instrument_2;
                saved.Instrument_4_IsOn = false;
                saved.Save();

                // No settings object is passed, so the executive has to take its settings from the
                // file just saved.
                IOConfigContext context = IOConfigExecutive.Create(5).Context;
                // A single card, because card 2 was saved as not recognized by Windows.
                IOConfigN5101A card = Assert.Single(context.N5101As);
                Assert.Equal("Bench card", card.Name);
                Assert.Equal("N5101A010101", card.BarCode);
                Assert.Equal("Simulated PCI Bus 99 Slot 1", card.Description);
                IOConfigN5101ASourceConfig pairing = (IOConfigN5101ASourceConfig)Assert.Single(card.ConfigManager.N5101AConfigList);
                Assert.Equal("Bench card & TCPIP0::SimulatedInstrument2:INST", pairing.Description);
                Assert.Equal("US70000002", pairing.Source.SerialNumber);

                // There is no VISA snapshot until discovery runs.
                Assert.Null(context.VisaDevicesSnapshot);
                IOConfigVisaDevices instruments = context.RediscoverVisaDevices();
                Assert.Equal(new string[] { "TCPIP0::SimulatedInstrument1:INST", "TCPIP0::SimulatedInstrument2:INST" },
                    Descriptions(instruments.CompatibleSourceList));
                Assert.Equal(new string[] { "TCPIP0::SimulatedInstrument3:INST" }, Descriptions(instruments.UpgradeableSourceList));
                // Instrument 4, saved as off, is listed as unclarified rather than left out.
                Assert.Equal(new string[] { "TCPIP0::SimulatedInstrument4:INST" }, Descriptions(instruments.UnclarifiedVisaDeviceList));
                Assert.Empty(instruments.IncompatibleVisaDeviceList);
            }
            finally
            {
                Environment.CurrentDirectory = before;
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// The lists can hold both peers and potential peers, whose Description lives on different
        /// types; any other element type throws InvalidCastException.
        /// </summary>
        public static string[] Descriptions(ArrayList peers)
        {
            ArrayList descriptions = new ArrayList();
            foreach (object peer in peers)
            {
                descriptions.Add(peer is IOConfigN5101APeer ? ((IOConfigN5101APeer)peer).Description : ((IOConfigN5101APotentialPeer)peer).Description);
            }
            return (string[])descriptions.ToArray(typeof(string));
        }

        [Fact]
        public void OnTheRealPathsACardIsReadFromItsFlashRenamedAndVerified()
        {
            using (new RegisteredExplorers())
            {
                using (new SimulatedCard("RealPathCard"))
                {
                    // The bar code is written through a runtime session before IO Config is
                    // created, so the card's bar code has to come from its flash.
                    N5101ASession session = RuntimeTests.FindByName("RealPathCard").CreateSession();
                    session.Flash.UtilityArea.BarCode = "N5101A777777";

                    IOConfigExecutive executive = IOConfigExecutive.Create(5, true);
                    IOConfigN5101A card = CardNamed(executive.Context, "RealPathCard");
                    Assert.Equal("N5101A777777", card.BarCode);
                    Assert.Equal("Simulated N5101A", card.Description);

                    // Names are cut to twenty-one characters when written to flash: "A name longer
                    // than twenty-one" becomes "A name longer than tw".
                    card.Name = "A name longer than twenty-one";
                    Assert.Equal("A name longer than tw", session.Flash.UtilityArea.Name);
                    // A new executive finds the card under the truncated name, so the name was
                    // stored on the card.
                    Assert.NotNull(CardNamed(IOConfigExecutive.Create(5, true).Context, "A name longer than tw"));

                    card.Led = true;
                    Assert.True(session.RearPanelLed);
                    Assert.True(card.Led);

                    // The last assertion reads the test register through the session after
                    // verification.
                    IOConfigPlatformVerificationDetails details = executive.CreatePlatformVerifier().Verify();
                    Assert.True(details.Passed);
                    Assert.Equal(1, details.N5101ACount);
                    Assert.Empty(details.CreateErrorReport());
                    Assert.Equal(0xA5A55A5AU, session.TestRegister);
                }
            }
        }

        [Fact]
        public void APairIsRegisteredOnceForOtherProgramsAndDeregisteredWhenRemoved()
        {
            using (new RegisteredExplorers())
            {
                using (new SimulatedCard("PairedCard"))
                {
                    // The card comes from the real paths and the source from a separate simulation
                    // context; the pairing joins the two.
                    IOConfigN5101A card = CardNamed(IOConfigExecutive.Create(5, true).Context, "PairedCard");
                    IOConfigN5101APeerSource source = CompatibleSource(SimulationContext(new IOConfigAppConfig()), "TCPIP0::SimulatedInstrument1:INST");

                    IOConfigN5101AConfig pairing = card.AddConfigurationWith(source);
                    try
                    {
                        // A second add of the same source throws, and the count stays at one.
                        Assert.Throws<ApplicationException>(delegate { card.AddConfigurationWith(source); });
                        Assert.Equal(1, card.ConfigManager.N5101AConfigListCount);

                        // MercurySourcePairExplorer finds the registered pair, with the card's
                        // address and the source's VISA name.
                        MercurySourcePairResource pair = (MercurySourcePairResource)Assert.Single(MercurySourcePairExplorer.Discover());
                        Assert.Equal(card.Address, pair.Mercury.Address);
                        Assert.Equal("TCPIP0::SimulatedInstrument1:INST", pair.MessengerSource.Address.VisaResourceName);

                        // A new executive picks the pairing up again.
                        IOConfigN5101A rediscovered = CardNamed(IOConfigExecutive.Create(5, true).Context, "PairedCard");
                        Assert.Equal("PairedCard & TCPIP0::SimulatedInstrument1:INST",
                            ((IOConfigN5101AConfig)Assert.Single(rediscovered.ConfigManager.N5101AConfigList)).Description);
                    }
                    finally
                    {
                        // Removed in finally so the registration does not outlive the test; the
                        // assertions after it check that the explorer and the card are both empty
                        // again.
                        card.RemoveConfiguration(pairing);
                    }
                    Assert.Empty(MercurySourcePairExplorer.Discover());
                    Assert.Equal(0, card.ConfigManager.N5101AConfigListCount);
                }
            }
        }

        [Fact]
        public void ValidatingPairingsRecordsTheOutcomeAndUpdatesTheTasks()
        {
            IOConfigAppConfig appConfig = new IOConfigAppConfig();
            // Only card 1 is paired, with instrument 1; card 2 stays unpaired.
            appConfig.N5101A_1_ConnectedInstrument = SimulatedInstrumentId.Instrument_1;
            IOConfigContext context = SimulationContext(appConfig);
            IOConfigTaskManager tasks = context.TaskManager;
            // Three tasks at the start, two of which are checked below.
            Assert.Equal(3, tasks.AllTaskListCount);
            Assert.Equal("Create initial configuration for N5101A named: N5101A020202",
                ((IOConfigTask)Assert.Single(tasks.CreateInitialN5101AConfigTaskList)).Description);

            IOConfigN5101AConfig passing = context.N5101As[0].ConfigManager.N5101AConfigList[0];
            Assert.Equal("Verify Configuration {N5101A010101 & TCPIP0::SimulatedInstrument1:INST}.",
                ((IOConfigTask)Assert.Single(tasks.VerifyN5101AConfigTaskList)).Description);
            // A passing validation records Passed and the time, and removes the verify task.
            Assert.True(passing.Validate());
            Assert.Equal(IOConfigTestStatus.Passed, passing.LastValidationAttemptSuccessful);
            // The recorded time is a string that DateTime.Parse reads back, and it must lie within
            // a minute of now.
            Assert.True(DateTime.Now - DateTime.Parse(passing.LastValidationAttemptDateTime) < TimeSpan.FromMinutes(1));
            Assert.Empty(tasks.VerifyN5101AConfigTaskList);

            // Instrument 2's LVDS loopback fails in the default settings.
            IOConfigN5101AConfig failing = context.N5101As[1].AddConfigurationWith(
                CompatibleSource(context, "TCPIP0::SimulatedInstrument2:INST"));
            // Pairing card 2 removes its initial-configuration task.
            Assert.Empty(tasks.CreateInitialN5101AConfigTaskList);
            Assert.False(failing.Validate());
            // Validated twice, yet exactly one troubleshoot task exists afterwards.
            Assert.False(failing.Validate());
            Assert.Equal(IOConfigTestStatus.Failed, failing.LastValidationAttemptSuccessful);
            IOConfigTask troubleshoot = (IOConfigTask)Assert.Single(tasks.TroubleshootN5101AConfigTaskList);

            context.N5101As[1].Name = "Renamed";
            // The task description follows the card's current name, not the name it had when the
            // task was made.
            Assert.Equal("Troubleshoot Configuration {Renamed & TCPIP0::SimulatedInstrument2:INST}.", troubleshoot.Description);

            // Confirming the number of cards leaves only the troubleshoot task; removing the
            // failing pairing then replaces it with an initial-configuration task under the new
            // name.
            context.NumN5101AsIsCorrect();
            Assert.Equal(1, tasks.AllTaskListCount);
            context.N5101As[1].RemoveConfiguration(failing);
            Assert.Equal("Create initial configuration for N5101A named: Renamed",
                ((IOConfigTask)Assert.Single(tasks.AllTaskList)).Description);
        }

        [Fact]
        public void PlatformVerificationReportsMissingCardsAndFailedTestRegisters()
        {
            IOConfigAppConfig appConfig = new IOConfigAppConfig();
            appConfig.UseSimulation = true;
            IOConfigExecutive executive = IOConfigExecutive.Create(5, appConfig);
            // With both simulated cards recognized, verification passes with two cards and an
            // empty report.
            IOConfigPlatformVerificationDetails found = executive.CreatePlatformVerifier().Verify();
            Assert.True(found.Passed);
            Assert.Equal(2, found.N5101ACount);
            Assert.Empty(found.CreateErrorReport());

            // The settings object is changed after the executive was created, and the next
            // verification sees the change.
            appConfig.N5101A_1_IsRecognizedByWindows = false;
            appConfig.N5101A_2_IsRecognizedByWindows = false;
            IOConfigPlatformVerificationDetails none = executive.CreatePlatformVerifier().Verify();
            Assert.False(none.Passed);
            StringCollection report = none.CreateErrorReport();
            Assert.Equal("Problem: The system cannot detect any N5101As.", report[0]);
            // With no cards the report has six lines, the first stating the problem.
            Assert.Equal(6, report.Count);

            RemoteMercuryServices.SessionInfo sessionInfo = new RemoteMercuryServices.SessionInfo();
            sessionInfo.ObjectUrl = "tcp://localhost:10999/Missing";
            sessionInfo.Description = "Unplugged N5101A";
            // A details object built by hand with one card whose test register failed: Passed
            // stays true, and the report has three lines, the first ending with the card's
            // description.
            IOConfigPlatformVerificationDetails failed = new IOConfigPlatformVerificationDetails();
            failed.N5101ACount = 1;
            failed.N5101ATestRegisterWriteReadbackStatusHashtable.Add(
                new N5101AResource(new RemoteMercuryResource("Missing", sessionInfo)), IOConfigTestStatus.Failed);
            Assert.True(failed.Passed);
            report = failed.CreateErrorReport();
            Assert.Equal(3, report.Count);
            Assert.EndsWith("test register of Unplugged N5101A", report[0]);
        }
    }
}
