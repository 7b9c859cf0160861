/*
 * The card runtime: registering explorers, a simulated card published by another process
 * and found through discovery, each card at a port of its own, and the simulated card's I/O
 * through its session.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5101A.Pci;
using Agilent.BasebandStudio.N5101A.Remote;
using Agilent.BasebandStudio.N5101A.Runtime;
using Agilent.BasebandStudio.N5101A.Simulation;
using Xunit;

namespace Agilent.BasebandStudio.Tests
{
    /// <summary>
    /// Also supplies FindByName, which the fader tests use to reach a card published by another
    /// process.
    /// </summary>
    public class RuntimeTests
    {
        /// <summary>
        /// Mono's registry keeps key names in lower case, so the published session's name comes
        /// back from discovery in lower case; the name in the card's flash keeps its case.
        /// </summary>
        public static N5101AResource FindByName(string name)
        {
            // Searches every card that discovery finds through the currently registered explorers.
            foreach (N5101AResource card in N5101AExplorer.Discover())
            {
                if (string.Equals(card.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return card;
                }
            }
            // A null result means no card of that name is published. The tests use this to check
            // that a stopped card has gone.
            return null;
        }

        [Fact]
        public void RegisterExplorersRegistersThePciAndRemoteExplorersOnly()
        {
            using (new RegisteredExplorers())
            {
                // Adds an extra type beforehand, so the exact-list check below shows that the
                // program removed it and did not just append to it.
                N5101AExplorerServices.Register(typeof(RuntimeTests));
                // Run waits up to 60 seconds and fails on a nonzero exit code. The program changes
                // the registrations that this process then reads back.
                Programs.Run("RegisterExplorers.exe");

                // Order matters as well as membership: PCI first, then remote, and nothing else.
                Assert.Equal(new Type[] { typeof(PciMercuryExplorer), typeof(RemoteMercuryExplorer) },
                    N5101AExplorerServices.GetRegisteredTypes());
            }
        }

        [Fact]
        public void AfterDeregisterExplorersDiscoveryFindsNoCard()
        {
            using (new RegisteredExplorers())
            {
                using (new SimulatedCard("DeregisteredCard"))
                {
                    Assert.NotNull(FindByName("DeregisteredCard"));
                    // The other process's deregistration takes effect here too, so this process's
                    // discovery stops finding a card that is still published.
                    Programs.Run("DeregisterExplorers.exe");
                    Assert.Empty(N5101AExplorer.Discover());
                }
            }
        }

        [Fact]
        public void ACardPublishedByAnotherProcessIsFoundAndAnswersUntilStopped()
        {
            using (new RegisteredExplorers())
            {
                using (new SimulatedCard("RemoteCard"))
                {
                    N5101AResource card = FindByName("RemoteCard");
                    Assert.Equal("Simulated N5101A", card.Description);
                    // Finding by a discovered card's address must return a card at that same
                    // address.
                    Assert.Equal(card.Address, N5101AExplorer.Find(card.Address).Address);

                    // The session reaches the card in the other process. The name read from its
                    // flash keeps its case, unlike the discovered name.
                    N5101ASession session = card.CreateSession();
                    session.Open();
                    Assert.Equal("RemoteCard", session.Flash.UtilityArea.Name);
                    session.WriteU2Register(0x7750, 0x12345);
                    // A register written through the session reads back the same 64-bit value.
                    Assert.Equal(0x12345UL, session.ReadU2Register(0x7750));
                    session.Close();
                }
                // Once SimulatedCard has withdrawn the card, discovery no longer finds it.
                Assert.Null(FindByName("RemoteCard"));
            }

            // Each card that one process publishes listens at a port of its own. A plain connection
            // checks each: a remoting call would leave this process connected to itself on a port
            // that the cards of later tests take.
            MercurySimGasket first = new MercurySimGasket("FirstOfTwo");
            // Both gaskets are published by this one process. Each must get its own listening
            // port.
            MercurySimGasket second = new MercurySimGasket("SecondOfTwo");
            first.Start();
            second.Start();
            try
            {
                foreach (MercurySimGasket published in new MercurySimGasket[] { first, second })
                {
                    // The session info records the URL the card is published at. Its host and port
                    // are all a raw connection needs.
                    Uri url = new Uri(RemoteMercuryServices.GetSessionInfo(published.Name).ObjectUrl);
                    // The TcpClient constructor throws if nothing listens at that port, which
                    // fails the test.
                    new TcpClient(url.Host, url.Port).Close();
                }
            }
            finally
            {
                // Stopped in finally so that neither card stays published for later tests.
                first.Stop();
                second.Stop();
            }
        }

        [Fact]
        public void ASimulatedCardSessionDrivesTheClockedGasket()
        {
            // Everything here runs in this process, with no published card.
            MercurySimGasket gasket = new MercurySimGasket("LocalCard");
            InternalN5101ASession session = new RemoteMercurySessionAdapter(new SimulatedMercurySession(gasket));
            session.Open();

            session.RearPanelLed = true;
            session.AppSignal1ToU2 = true;
            session.TestRegister = 0xA5A55A5A;
            Assert.True(session.RearPanelLed);
            Assert.False(session.BoardLed);
            // Setting the signal through the session shows on the gasket's output 1.
            Assert.True(gasket.FromGasket.AppSignalOutput1);
            Assert.Equal(0xA5A55A5AU, session.TestRegister);

            Assert.False(session.AppSignal2FromU2);
            // After 100 ms this thread raises input 2 on the gasket, so the wait below has
            // something to end on.
            Thread sandbox = new Thread(delegate()
            {
                Thread.Sleep(100);
                MercurySimToGasket toGasket = new MercurySimToGasket();
                toGasket.AppSignalInput2 = true;
                gasket.ToGasket = toGasket;
            });
            sandbox.Start();
            // Waits for app signal 2 and blocks in End until the sandbox thread has raised it.
            session.EndWaitForAppSignalFromU2(session.BeginWaitForAppSignalFromU2(2, null));
            Assert.True(session.AppSignal2FromU2);

            // Reading through a second N5101AFlash shows that the bar code was written to the
            // gasket's flash, not just kept in the object, and that writing it left the name
            // intact.
            N5101AFlashUtilityArea utilityArea = new N5101AFlash(session).UtilityArea;
            Assert.Equal("LocalCard", utilityArea.Name);
            utilityArea.BarCode = "N5101A123456";
            Assert.Equal("N5101A123456", new N5101AFlash(session).UtilityArea.BarCode);
            Assert.Equal("LocalCard", utilityArea.Name);

            // The sandbox drives the gasket's clock for the register and streaming work that
            // follows. As a background thread it never keeps the test process alive.
            Thread clock = new Thread(new ThreadStart(new SimulatedN5101A.Sandbox(gasket).Run));
            clock.IsBackground = true;
            clock.Start();

            N5101ASession card = new N5101ASession(session);
            // 0x80000 and 0x00001 are written to two registers and must read back unchanged.
            card.WriteU2Register(0x7750, 0x80000);
            card.WriteU2Register(0x7758, 0x00001);
            Assert.Equal(0x80000UL, card.ReadU2Register(0x7750));
            Assert.Equal(0x00001UL, card.ReadU2Register(0x7758));

            // The outbound stream hands back all that went in, with no more values behind it.
            InternalStreamingBuffer toU2 = session.AllocStreamingBuffer(32 * 8);
            for (int i = 0; i < toU2.Bytes.Length; i++)
            {
                // The byte cast wraps the product, so index 37 holds 259 - 256 = 3, giving a
                // pattern with no simple repeat.
                toU2.Bytes[i] = (byte)(i * 7);
            }
            // The outbound stream finishes before the inbound read begins.
            session.EndStreamToU2(session.BeginStreamToU2(toU2, 0, toU2.Bytes.Length, null));
            InternalStreamingBuffer fromU2 = session.AllocStreamingBuffer(32 * 8);
            // Read on a background thread so that a stream that never ends fails the 30-second
            // Join instead of hanging the run.
            Thread reader = new Thread(delegate()
            {
                session.EndStreamFromU2(session.BeginStreamFromU2(fromU2, 0, fromU2.Bytes.Length, null));
            });
            reader.IsBackground = true;
            reader.Start();
            Assert.True(reader.Join(30000));
            // Equal compares the two arrays byte by byte, so the returned stream must match what
            // went out in both length and content.
            Assert.Equal(toU2.Bytes, fromU2.Bytes);
            session.Close();
        }
    }
}
