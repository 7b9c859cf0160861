/*
 * The troubleshooting report from loopback-test results, and the resource trees of the
 * faders and the hard disc streamer built from registered addresses, with the acquiring
 * and addressing rules they rest on.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Agilent.BasebandStudio.IOConfig;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5101A.Pci;
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.Visa;
using Xunit;

namespace Agilent.BasebandStudio.Tests
{
    /// <summary>
    /// Groups the troubleshooting-report tests with the fader and streamer tests; the fader and
    /// streamer tests rely on RegisteredExplorers and SimulatedCard, which other tests use too, so
    /// runs must stay serial as the assembly attribute makes them.
    /// </summary>
    public class ResourceTests
    {
        /// <summary>
        /// Builds details for one fixed bar code and serial number, setting the complete-test flag
        /// and the first try of the four fixture tests. The report prints cardLvds as Test 1, card
        /// as Test 2, source as Test 3 and sourceLvds as Test 4. Second tries are left as the
        /// constructor set them.
        /// </summary>
        private static IOConfigN5101ASourceConfigTroubleshootingDetails Details(bool complete,
            IOConfigTestStatus cardLvds, IOConfigTestStatus card, IOConfigTestStatus source, IOConfigTestStatus sourceLvds)
        {
            IOConfigN5101ASourceConfigTroubleshootingDetails details =
                new IOConfigN5101ASourceConfigTroubleshootingDetails("N5101A010101", "US70000001");
            details.CompleteLoopbackTestStatus = complete;
            details.N5101ALvdsLoopbackFixtureTestOneStatus = cardLvds;
            details.N5101ALoopbackFixtureTestOneStatus = card;
            details.SourceLoopbackFixtureTestOneStatus = source;
            details.SourceLvdsLoopbackFixtureTestOneStatus = sourceLvds;
            return details;
        }

        [Fact]
        public void TheTroubleshootingReportNamesTheProbableCauseAndListsEveryTry()
        {
            IOConfigTestStatus passed = IOConfigTestStatus.Passed;
            IOConfigTestStatus failed = IOConfigTestStatus.Failed;

            // In this case the complete test failed, Tests 1 and 4 failed, and Tests 2 and 3
            // passed, which points at the cable shared by Tests 1 and 4.
            IOConfigN5101ASourceConfigTroubleshootingDetails cable = Details(false, failed, passed, passed, failed);
            // Convert(false) yields the status the report prints as Failed. This gives Test 1 a
            // second try in the report, while Test 4's second try is never set and is printed as
            // N/A.
            cable.N5101ALvdsLoopbackFixtureTestTwoStatus = IOConfigN5101ASourceConfigTroubleshootingDetails.Convert(false);
            string[] report = cable.CreateReport();
            Assert.Equal(new string[] {
                "N5101A Bar Code:  N5101A010101",
                "Signal Generator Serial Number:  US70000001",
                "",
                "PROBABLE CAUSE OF FAILURE:  Digital Bus cable",
                "",
                "Complete Test:  N5101A, Signal Generator and Digital Bus Cable",
                "First try:  Failed",
                "",
                "Test 1:  N5101A, Digital Bus Cable and Loopback Fixture",
                "First try:  Failed",
                "Second try:  Failed",
                "",
                "Test 2:  N5101A and Loopback Fixture",
                "First try:  Passed",
                "",
                "Test 3:  Signal Generator and Loopback Fixture",
                "First try:  Passed",
                "",
                "Test 4:  Signal Generator, Digital Bus Cable and Loopback Fixture",
                "First try:  Failed",
                "Second try:  N/A (since previous test Passed)" }, report);

            // A second try that passes clears the card's LVDS test, leaving the generator's.
            cable.N5101ALvdsLoopbackFixtureTestTwoStatus = passed;
            // Changing only Test 1's second try moves the cause from the cable to the connections.
            // Test 4 still counts as failed.
            Assert.Equal("PROBABLE CAUSE OF FAILURE:  Digital Bus connections", cable.CreateReport()[3]);

            // Tests 1 and 2, the card's two tests, failed, while the generator's two passed.
            Assert.Equal("PROBABLE CAUSE OF FAILURE:  N5101A PCI card", Details(false, failed, failed, passed, passed).CreateReport()[3]);
            // Tests 3 and 4, the generator's two tests, failed.
            Assert.Equal("PROBABLE CAUSE OF FAILURE:  Signal Generator", Details(false, passed, passed, failed, failed).CreateReport()[3]);
            // All four failing points at the one thing every fixture test shares.
            Assert.Equal("PROBABLE CAUSE OF FAILURE:  Loopback Fixture", Details(false, failed, failed, failed, failed).CreateReport()[3]);
            // Every fixture test passed but the complete test failed, so the blame falls on the
            // cable again.
            Assert.Equal("PROBABLE CAUSE OF FAILURE:  Digital Bus cable", Details(false, passed, passed, passed, passed).CreateReport()[3]);
            // Only a passed complete test gives None.
            Assert.Equal("PROBABLE CAUSE OF FAILURE:  None", Details(true, passed, passed, passed, passed).CreateReport()[3]);
        }

        [Fact]
        public void FadersAndStreamersAreBuiltFromTheirRegisteredAddresses()
        {
            // Replaces the explorer registrations with the PCI and remote explorers for this test,
            // and puts the earlier ones back on leaving.
            using (new RegisteredExplorers())
            {
                // Starts a separate process that publishes a card named FaderCard. The card is
                // withdrawn when this block ends, after the addresses below are deregistered.
                using (new SimulatedCard("FaderCard"))
                {
                    Address card = RuntimeTests.FindByName("FaderCard").Address;
                    // No card is published at this PCI address. Channel 1 is built on it to show
                    // what a fader holds when its card is missing.
                    Address absent = new PciMercuryAddress(3, 7);
                    // Channel 0 pairs the published card with GPIB0::19, and channel 1 pairs the
                    // absent card with GPIB0::20.
                    DualChannelFaderAddress dual = new DualChannelFaderAddress(card, "GPIB0::19::INSTR", absent, "GPIB0::20::INSTR");
                    SingleChannelFaderAddress single = new SingleChannelFaderAddress(card, "TCPIP0::127.0.0.2::INSTR");
                    HardDiscStreamerAddress streamer = new HardDiscStreamerAddress(card, "TCPIP0::127.0.0.3::INSTR");
                    // These registrations are what the explorers below discover from. The finally
                    // block removes them so later discovery does not see them.
                    DiscoveryManager.RegisterAddress(dual);
                    DiscoveryManager.RegisterAddress(single);
                    DiscoveryManager.RegisterAddress(streamer);
                    try
                    {
                        // Assert.Single fails unless exactly one dual-channel fader is discovered.
                        DualChannelFaderResource fader = (DualChannelFaderResource)Assert.Single(DualChannelFaderExplorer.Discover());
                        Assert.Equal(dual, fader.Address);
                        // Children lists the two channels in order, so Channel1 is the entry at
                        // index 1.
                        Assert.Equal(2, fader.Children.Count);
                        Assert.Same(fader.Channel1, fader.Children[1]);
                        Assert.Equal(card, fader.Channel0.MercurySourcePair.Mercury.Address);
                        Assert.Equal("GPIB0::19::INSTR", fader.Channel0.MercurySourcePair.MessengerSource.Address.VisaResourceName);
                        // The missing card leaves Mercury null, yet the channel's messenger source
                        // is still built from its VISA name.
                        Assert.Null(fader.Channel1.MercurySourcePair.Mercury);
                        Assert.Equal("GPIB0::20::INSTR", fader.Channel1.MercurySourcePair.MessengerSource.Address.VisaResourceName);

                        SingleChannelFaderResource singleFader = (SingleChannelFaderResource)Assert.Single(SingleChannelFaderExplorer.Discover());
                        Assert.Equal("TCPIP0::127.0.0.2::INSTR", singleFader.Channel0.MercurySourcePair.MessengerSource.Address.VisaResourceName);
                        HardDiscStreamerResource hardDisc = (HardDiscStreamerResource)Assert.Single(HardDiscStreamerExplorer.Discover());
                        Assert.Equal(streamer, hardDisc.Address);
                        Assert.Equal(card, hardDisc.MercurySourcePair.Mercury.Address);

                        // Holding the fader holds every device under it, the missing card aside.
                        Assert.True(fader.Acquire(TimeSpan.Zero));
                        // This source hangs under the channel whose card is absent, so acquiring
                        // it depends on the fader alone.
                        Resource source = fader.Channel1.MercurySourcePair.MessengerSource;
                        // While the fader is held, another thread cannot acquire the source within
                        // 50 ms.
                        Assert.False(AcquiredElsewhere(source));
                        fader.Release();
                        // After the release, the same attempt from another thread succeeds.
                        Assert.True(AcquiredElsewhere(source));
                    }
                    finally
                    {
                        // Deregistering by the same address objects undoes each registration. This
                        // runs even when an assert above fails.
                        DiscoveryManager.DeregisterAddress(dual);
                        DiscoveryManager.DeregisterAddress(single);
                        DiscoveryManager.DeregisterAddress(streamer);
                    }
                    // Discovery no longer builds the fader. The check on a freshly built, equal
                    // address shows that registration is matched by value, not by reference.
                    Assert.Empty(DualChannelFaderExplorer.Discover());
                    Assert.False(DiscoveryManager.IsRegistered(new SingleChannelFaderAddress(card, "TCPIP0::127.0.0.2::INSTR")));
                }
            }
        }

        /// <summary>
        /// Tries to acquire the resource from a second thread with a 50 ms limit, then calls
        /// Release whatever the result. Join makes sure the flag is written before it is read.
        /// </summary>
        private static bool AcquiredElsewhere(Resource resource)
        {
            bool acquired = false;
            Thread other = new Thread(delegate()
            {
                acquired = resource.Acquire(TimeSpan.FromMilliseconds(50));
                resource.Release();
            });
            other.Start();
            other.Join();
            return acquired;
        }

        [Fact]
        public void AddressesAreEqualByTypeAndParts()
        {
            // Typed as the base Address so that the comparisons below go through its equality.
            Address card = new PciMercuryAddress(99, 101);
            // A pair built from a VISA name string equals one built from a VisaDeviceAddress with
            // the same name, and separately built cards with equal numbers count as the same card.
            Assert.Equal(new MercurySourcePairAddress(new PciMercuryAddress(99, 101), "GPIB0::19::INSTR"),
                new MercurySourcePairAddress(card, new VisaDeviceAddress("GPIB0::19::INSTR")));
            // Equal PCI addresses must also give equal hash codes.
            Assert.Equal(new PciMercuryAddress(99, 101).GetHashCode(), card.GetHashCode());
            Assert.NotEqual(new MercurySourcePairAddress(card, "GPIB0::19::INSTR"), new MercurySourcePairAddress(card, "GPIB0::20::INSTR"));
            // Addresses of different types are unequal even with the same card and VISA name.
            // NotEqual<Address> makes both compare as the base type.
            Assert.NotEqual<Address>(new FadingChannelAddress(card, "GPIB0::19::INSTR"), new HardDiscStreamerAddress(card, "GPIB0::19::INSTR"));
            // A VISA address whose text resembles the PCI numbers is still not equal to the PCI
            // address, because the types differ.
            Assert.NotEqual<Address>(new VisaDeviceAddress("PCI::99::101"), card);
            // A pair cannot be built without a card address.
            Assert.Throws<ArgumentNullException>(delegate { new MercurySourcePairAddress(null, "GPIB0::19::INSTR"); });
        }
    }
}
