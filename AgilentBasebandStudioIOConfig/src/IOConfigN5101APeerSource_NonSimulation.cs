/*
 * Drives a real signal generator over VISA. Each operation runs the same steps in order: take the
 * shared resource, open a new I/O session to the address, send SCPI text, close the session, then
 * release the resource. The object is built from one of two things. A single clarified device also
 * fills SourceDetails. A card-and-source pair uses its messenger-source address and leaves the
 * details empty. _CreatedOnPair records which of the two resource objects was supplied, and every
 * acquire and release branches on it.
 */
using System;
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
    internal class IOConfigN5101APeerSource_NonSimulation : IOConfigN5101APeerSource
    {
        private ClarifiedVisaDeviceResource  _ClarifiedVisaDeviceResource = null;
        private MercurySourcePairResource    _MercurySourcePairResource   = null;

        /// <summary>
        /// Exactly one of the two resource fields above is set by a constructor, and this flag says
        /// which one.
        /// </summary>
        private bool                         _CreatedOnPair               = false;



        public IOConfigN5101APeerSource_NonSimulation(ClarifiedVisaDeviceResource resource) : base(resource.Address)
        {
            _ClarifiedVisaDeviceResource = resource;
            // Details are read from the clarified resource now, so the identity properties hold
            // real values from construction.
            Mount(_ClarifiedVisaDeviceResource);
            _CreatedOnPair = false;
        }


        public IOConfigN5101APeerSource_NonSimulation(MercurySourcePairResource pair) : base(pair.Address.MessengerSource)
        {
            _MercurySourcePairResource = pair;
            // Mount is not called here, so SourceDetails stays null and Manufacturer and the other
            // identity properties report "Unavailable".
            _CreatedOnPair = true;
        }



        public override void WriteToDisplay(string message)
        {
            // acquire the mercury resource in shared mode, if you can
            this.AcquireResource();

            // now actually write to the display
            InstrumentIOSession writer = CreateSession();
            if (writer != null)
            {
                // For example, the message Ready produces DISPlay:MESSage "Ready". The 80 is only
                // the starting capacity, so longer messages still fit.
                System.Text.StringBuilder commandToWrite = new System.Text.StringBuilder("DISPlay:MESSage ", 80);
                commandToWrite.Append("\"");
                commandToWrite.Append(message);
                commandToWrite.Append("\"");
                
                writer.Connect();
                // Timeout_sec is in seconds, so the default 5 gives 5000 ms.
                writer.TimeoutInMs = Timeout_sec*1000;
                writer.WriteLine(commandToWrite.ToString());
                writer.Close();
            }

            // release the mercury resource, if you own it
            this.ReleaseResource();
        }

        
        public override void ResetDisplay()
        {
            // acquire the mercury resource in shared mode, if you can
            this.AcquireResource();

            // now actually write to the display
            InstrumentIOSession writer = CreateSession();
            if (writer != null)
            {                
                writer.Connect();
                writer.TimeoutInMs = Timeout_sec*1000;
                // Sending an empty quoted string clears the text that WriteToDisplay put on the
                // instrument.
                writer.WriteLine("DISPlay:MESSage \"\"");
                writer.Close();
            }

            // release the mercury resource, if you own it
            this.ReleaseResource();
        }


        public override bool DoLvdsExternalFixtureLoopbackTest(bool isLoopback)
        {
            AcquireResource();

            bool passed = false;

            InstrumentIOSession doLvdsLoopbackSession = CreateSession();
            doLvdsLoopbackSession.Connect();
            // This session uses a fixed 10000 ms timeout and does not read Timeout_sec.
            doLvdsLoopbackSession.TimeoutInMs = 10000;
            doLvdsLoopbackSession.WriteLine(":diag:bbg:fmwr:pers \"Test\"");

            // isLoopback selects LOOP mode; otherwise MESS is sent. The card-driven pairing test
            // passes false.
            if (isLoopback)
            {
                doLvdsLoopbackSession.WriteLine(":diag:bbg:test:lvds LOOP");                
            }
            else
            {
                doLvdsLoopbackSession.WriteLine(":diag:bbg:test:lvds MESS");                
            }


            // Polls for the result up to three times. A reply of PASS or FAIL ends the loop at
            // once. Any other reply counts as one try and waits 500 ms. For example, the replies
            // "", "" and PASS return true after two pauses. Three unrecognized replies return
            // false after about 1.5 s of pauses. Matching is exact and case-sensitive.
            int count = 0;
            bool success = false;
            while (success == false &&
                   count < 3)
            {

                doLvdsLoopbackSession.WriteLine(":diag:bbg:test:res?");
                string validation = doLvdsLoopbackSession.ReadLine();
                
                if (validation == "PASS")
                {
                    success = true;
                    passed  = true;
                }
                else if (validation == "FAIL")
                {
                    success = true;
                    passed = false;
                }
                else
                {
                    success = false;
                    passed  = false;
                    count++;


                    // pause before the next try
                    System.Threading.Thread.Sleep(500);
                }
            }

            // The session is closed before the resource is released, in the same order as the
            // display methods.
            doLvdsLoopbackSession.Close();



            ReleaseResource();

            
            return passed;
        }


        public override bool LoadDetails()
        {   
            // Returns false. Details for this type come only from Mount, in the clarified-resource
            // constructor.
            return false;
        }



        
        private InstrumentIOSession CreateSession()
        {
            // A new session is made on every call; nothing caches it between operations.
            return InstrumentIO.Create(this.Address.VisaResourceName);
        }



        private bool AcquireResource()
        {
            bool success = false;

            if (_CreatedOnPair)
            {
                // Both resource kinds are given a zero TimeSpan as the wait.
                success = _MercurySourcePairResource.Acquire(new TimeSpan(0));
            }
            else
            {
                success = _ClarifiedVisaDeviceResource.Acquire(new TimeSpan(0));
            }

            return success;
        }



        private void ReleaseResource()
        {
            if (_CreatedOnPair)
            {
                _MercurySourcePairResource.Release();
            }
            else
            {
                _ClarifiedVisaDeviceResource.Release();
            }
        }




        private void Mount(ClarifiedVisaDeviceResource resource)
        {
            SourceDetails = new IOConfigSourceDetails(resource);
        }

    }
}
