/*
 * Collects the loopback test results from troubleshooting a card-and-generator pairing and turns
 * them into a text report. There are four fixture tests: card LVDS, card, generator and generator
 * LVDS. Each has a first-try and a second-try status that start as Untested, plus one combined
 * flag that is true if either try passed. Callers set the statuses, often through Convert, and the
 * complete-test flag before asking for a report. CreateReport matches these five flags against
 * fixed patterns to name a probable cause, then lists every try.
 */
using System;
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.IOConfig
{
    public class IOConfigN5101ASourceConfigTroubleshootingDetails
    {
        /// <summary>
        /// The bar code and serial number are only echoed in the first two report lines; a null
        /// value is concatenated as empty text.
        /// </summary>
        private string                    m_n5101ABarCode                       = null;
        private string                    m_sourceSerialNumber                  = null;

        /// <summary>
        /// Holds the end-to-end result through card, generator and cable. Only the last two
        /// probable-cause patterns and the "Complete Test" report line read it.
        /// </summary>
        private bool                      m_completeLoopbackTestStatus          = false;

        /// <summary>
        /// Untested means the try was not run, and ConvertForDisplay prints it as not applicable.
        /// </summary>
        private IOConfigTestStatus        m_n5101ALvdsLoopbackFixtureTestOneStatus = IOConfigTestStatus.Untested;
        private IOConfigTestStatus        m_n5101ALvdsLoopbackFixtureTestTwoStatus = IOConfigTestStatus.Untested;
        private IOConfigTestStatus        m_n5101ALoopbackFixtureTestOneStatus  = IOConfigTestStatus.Untested;
        private IOConfigTestStatus        m_n5101ALoopbackFixtureTestTwoStatus  = IOConfigTestStatus.Untested;

        private IOConfigTestStatus        m_sourceLvdsLoopbackFixtureTestOneStatus = IOConfigTestStatus.Untested;
        private IOConfigTestStatus        m_sourceLvdsLoopbackFixtureTestTwoStatus = IOConfigTestStatus.Untested;
        private IOConfigTestStatus        m_sourceLoopbackFixtureTestOneStatus  = IOConfigTestStatus.Untested;
        private IOConfigTestStatus        m_sourceLoopbackFixtureTestTwoStatus  = IOConfigTestStatus.Untested;



        public IOConfigN5101ASourceConfigTroubleshootingDetails(string n5101ABarCode, string sourceSerialNumber) : base()
        {
            m_n5101ABarCode       = n5101ABarCode;
            m_sourceSerialNumber  = sourceSerialNumber;
        }



        public bool CompleteLoopbackTestStatus
        {
            get
            {
                return m_completeLoopbackTestStatus;
            }
            set
            {
                m_completeLoopbackTestStatus = value;
            }
        }



        public IOConfigTestStatus N5101ALvdsLoopbackFixtureTestOneStatus
        {
            get
            {
                return m_n5101ALvdsLoopbackFixtureTestOneStatus;
            }
            set
            {
                m_n5101ALvdsLoopbackFixtureTestOneStatus = value;
            }
        }


        public IOConfigTestStatus N5101ALvdsLoopbackFixtureTestTwoStatus
        {
            get
            {
                return m_n5101ALvdsLoopbackFixtureTestTwoStatus;
            }
            set
            {
                m_n5101ALvdsLoopbackFixtureTestTwoStatus = value;
            }
        }


        public bool N5101ALvdsLoopbackFixtureTestStatus
        {
            get
            {
                // The test counts as passed if either try passed. For example, One Failed and Two
                // Passed gives true. Two Untested statuses give false, because Untested is not
                // Passed.
                if ((m_n5101ALvdsLoopbackFixtureTestOneStatus != IOConfigTestStatus.Passed) 
                    &&
                    (m_n5101ALvdsLoopbackFixtureTestTwoStatus != IOConfigTestStatus.Passed) )
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }



        public IOConfigTestStatus N5101ALoopbackFixtureTestOneStatus
        {
            get
            {
                return m_n5101ALoopbackFixtureTestOneStatus;
            }
            set
            {
                m_n5101ALoopbackFixtureTestOneStatus = value;
            }
        }


        public IOConfigTestStatus N5101ALoopbackFixtureTestTwoStatus
        {
            get
            {
                return m_n5101ALoopbackFixtureTestTwoStatus;
            }
            set
            {
                m_n5101ALoopbackFixtureTestTwoStatus = value;
            }
        }


        public bool N5101ALoopbackFixtureTestStatus
        {
            get
            {
                // The same either-try rule applies to the card test without LVDS.
                if ((m_n5101ALoopbackFixtureTestOneStatus != IOConfigTestStatus.Passed) 
                    &&
                    (m_n5101ALoopbackFixtureTestTwoStatus != IOConfigTestStatus.Passed) )
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }



        public IOConfigTestStatus SourceLvdsLoopbackFixtureTestOneStatus
        {
            get
            {
                return m_sourceLvdsLoopbackFixtureTestOneStatus;
            }
            set
            {
                m_sourceLvdsLoopbackFixtureTestOneStatus = value;
            }
        }


        public IOConfigTestStatus SourceLvdsLoopbackFixtureTestTwoStatus
        {
            get
            {
                return m_sourceLvdsLoopbackFixtureTestTwoStatus;
            }
            set
            {
                m_sourceLvdsLoopbackFixtureTestTwoStatus = value;
            }
        }


        public bool SourceLvdsLoopbackFixtureTestStatus
        {
            get
            {
                // The same either-try rule applies to both generator tests, here and below.
                if ((m_sourceLvdsLoopbackFixtureTestOneStatus != IOConfigTestStatus.Passed) 
                    &&
                    (m_sourceLvdsLoopbackFixtureTestTwoStatus != IOConfigTestStatus.Passed) )
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }



        public IOConfigTestStatus SourceLoopbackFixtureTestOneStatus
        {
            get
            {
                return m_sourceLoopbackFixtureTestOneStatus;
            }
            set
            {
                m_sourceLoopbackFixtureTestOneStatus = value;
            }
        }


        public IOConfigTestStatus SourceLoopbackFixtureTestTwoStatus
        {
            get
            {
                return m_sourceLoopbackFixtureTestTwoStatus;
            }
            set
            {
                m_sourceLoopbackFixtureTestTwoStatus = value;
            }
        }


        public bool SourceLoopbackFixtureTestStatus
        {
            get
            {
                if ((m_sourceLoopbackFixtureTestOneStatus != IOConfigTestStatus.Passed) 
                    &&
                    (m_sourceLoopbackFixtureTestTwoStatus != IOConfigTestStatus.Passed) )
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }



        public static IOConfigTestStatus Convert(bool passed)
        {
            // The Passed starting value is always overwritten: true maps to Passed and false to
            // Failed. Untested is never produced here.
            IOConfigTestStatus status = IOConfigTestStatus.Passed;

            if (passed)
            {
                status = IOConfigTestStatus.Passed;
            }
            else
            {
                status = IOConfigTestStatus.Failed;
            }

            return status;
        }



        public string[] CreateReport()
        {
            string probableCauseString = null;

            // The patterns are checked in order and the first match wins. This one matches when
            // both LVDS tests, whose report labels include the Digital Bus Cable, fail while both
            // plain fixture tests pass.
            if ((N5101ALvdsLoopbackFixtureTestStatus == false) && 
                (N5101ALoopbackFixtureTestStatus == true)      && 
                (SourceLoopbackFixtureTestStatus == true)      && 
                (SourceLvdsLoopbackFixtureTestStatus == false))
            {
                probableCauseString = "Digital Bus cable";
            }
            else if ((N5101ALvdsLoopbackFixtureTestStatus == false) && 
                     (N5101ALoopbackFixtureTestStatus == false)     && 
                     (SourceLoopbackFixtureTestStatus == true)      && 
                     (SourceLvdsLoopbackFixtureTestStatus == true))
            {
                probableCauseString = "N5101A PCI card";
            }
            else if ((N5101ALvdsLoopbackFixtureTestStatus == true) && 
                     (N5101ALoopbackFixtureTestStatus == true)     && 
                     (SourceLoopbackFixtureTestStatus == false)      && 
                     (SourceLvdsLoopbackFixtureTestStatus == false))
            {
                probableCauseString = "Signal Generator";
            }
            else if ((N5101ALvdsLoopbackFixtureTestStatus == false) && 
                     (N5101ALoopbackFixtureTestStatus == false)     && 
                     (SourceLoopbackFixtureTestStatus == false)      && 
                     (SourceLvdsLoopbackFixtureTestStatus == false))
            {
                probableCauseString = "Loopback Fixture";
            }
            else if ((CompleteLoopbackTestStatus == false) && 
                     (N5101ALvdsLoopbackFixtureTestStatus == true) && 
                     (N5101ALoopbackFixtureTestStatus == true)     && 
                     (SourceLoopbackFixtureTestStatus == true)      && 
                     (SourceLvdsLoopbackFixtureTestStatus == true))
            {
                probableCauseString = "Digital Bus cable";
            }
            else if ((CompleteLoopbackTestStatus == true) && 
                     (N5101ALvdsLoopbackFixtureTestStatus == true) && 
                     (N5101ALoopbackFixtureTestStatus == true)     && 
                     (SourceLoopbackFixtureTestStatus == true)      && 
                     (SourceLvdsLoopbackFixtureTestStatus == true))
            {
                probableCauseString = "None";
            }
            else
            {
                // Any mixed pattern lands here. For example, only the card LVDS test failing while
                // the other three pass matches no branch above.
                probableCauseString = "Digital Bus connections";
            }

            // Lines are added in a fixed order: identity, probable cause, complete test, then
            // tests 1 to 4. Empty strings separate the groups.
            System.Collections.Specialized.StringCollection list = new System.Collections.Specialized.StringCollection();
            list.Add("N5101A Bar Code:  " + m_n5101ABarCode);
            list.Add("Signal Generator Serial Number:  " + m_sourceSerialNumber);

            list.Add(string.Empty);            
            list.Add("PROBABLE CAUSE OF FAILURE:  " + probableCauseString);
            list.Add(string.Empty);

            list.Add("Complete Test:  N5101A, Signal Generator and Digital Bus Cable");
            // The complete test has only one flag, so only a first try is listed.
            list.Add("First try:  " + (CompleteLoopbackTestStatus == true ? "Passed" : "Failed"));

            list.Add(string.Empty);
            list.Add("Test 1:  N5101A, Digital Bus Cable and Loopback Fixture");
            // The first-try line is always printed; an Untested first try shows the N/A text.
            list.Add("First try:  " + ConvertForDisplay(N5101ALvdsLoopbackFixtureTestOneStatus));
            // only report on the second try if the result is failure
            if (N5101ALvdsLoopbackFixtureTestOneStatus == IOConfigTestStatus.Failed)
            {
                list.Add("Second try:  " + ConvertForDisplay(N5101ALvdsLoopbackFixtureTestTwoStatus));
            }


            list.Add(string.Empty);
            list.Add("Test 2:  N5101A and Loopback Fixture");
            list.Add("First try:  " + ConvertForDisplay(N5101ALoopbackFixtureTestOneStatus));
            // only report on the second try if the result is failure
            if (N5101ALoopbackFixtureTestOneStatus == IOConfigTestStatus.Failed)
            {
                list.Add("Second try:  " + ConvertForDisplay(N5101ALoopbackFixtureTestTwoStatus));
            }

            list.Add(string.Empty);
            list.Add("Test 3:  Signal Generator and Loopback Fixture");
            list.Add("First try:  " + ConvertForDisplay(SourceLoopbackFixtureTestOneStatus));
            // only report on the second try if the result is failure
            if (SourceLoopbackFixtureTestOneStatus == IOConfigTestStatus.Failed)
            {
                list.Add("Second try:  " + ConvertForDisplay(SourceLoopbackFixtureTestTwoStatus));
            }


            list.Add(string.Empty);
            list.Add("Test 4:  Signal Generator, Digital Bus Cable and Loopback Fixture");
            list.Add("First try:  " + ConvertForDisplay(SourceLvdsLoopbackFixtureTestOneStatus));
            // only report on the second try if the result is failure
            if (SourceLvdsLoopbackFixtureTestOneStatus == IOConfigTestStatus.Failed)
            {
                list.Add("Second try:  " + ConvertForDisplay(SourceLvdsLoopbackFixtureTestTwoStatus));
            }


            // StringCollection keeps the order in which lines were added, so the returned array
            // reads top to bottom.
            string[] rtn = new string[list.Count];
            list.CopyTo(rtn, 0);
            return rtn;
        }
        
        
        
        private string ConvertForDisplay(IOConfigTestStatus status)
        {
            string rtn = null;

            if (status == IOConfigTestStatus.Untested)
            {
                // Untested gives this fixed text. Any other status prints its enum member name,
                // such as Passed or Failed.
                rtn = "N/A (since previous test Passed)";
            }
            else
            {
                rtn = status.ToString();
            }

            return rtn;
        }

    }
}
