/*
 * Represents a confirmed pairing of the baseband card with one compatible source. The pairing is
 * validated by a loopback test in which the card loops its LVDS A port back internally and the
 * source drives the external fixture test. IOConfigN5101ASourceConfigList holds these pairings and
 * keeps an address registrar in step with them. Add registers the card/source address pair and
 * refuses duplicates, and Remove deregisters it. Both raise their event after the list has
 * changed.
 */
using System;
using System.Collections;
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// The confirmed pairing of one N5101A and one compatible instrument.
    /// </summary>
    public class IOConfigN5101ASourceConfig : IOConfigN5101AConfig
    {
        private IOConfigN5101APeerSource     _Source = null;

        private static readonly string       _ConfigClassDescription = "N5101A & Compatible Instrument";



        public IOConfigN5101ASourceConfig(IOConfigN5101A n5101A, IOConfigN5101APeerSource source) : base(n5101A)
        {
            if (source == null)
            {
                // Only the source is checked here; the card is handed to the base constructor.
                throw new ArgumentException("The passed IOConfigN5101APeerSource may not be null", "source");
            }

            _Source = source;
        }



        public IOConfigN5101APeerSource Source
        {
            get
            {
                return _Source;
            }
        }



        public override string Description
        {
            get
            {
                // The result is the card name, then " & ", then the source's VISA resource name.
                System.Text.StringBuilder description = new System.Text.StringBuilder(80);
                description.Append(this.N5101A.Name);
                description.Append(" & ");
                description.Append(Source.Description);
                return description.ToString();
            }
        }



        public override string ConfigClassDescription
        {
            get
            {
                return _ConfigClassDescription;
            }
        }




        public bool DoN5101ALvdsAAsLoopbackFixtureSourceDrivenLoopbackTest()
        {
            // The card's LVDS is reset both before and after the test. If the card cannot provide
            // the internal loopback, the source test is skipped and the result is false.
            N5101A.DoLvdsResetAfterLoopbackTest();
            
            bool passed = N5101A.ProvideLvdsAInternalLoopback();

            if (passed)
            {
                // false selects MESS mode on the non-simulated source, and the simulated source
                // ignores it.
                passed = Source.DoLvdsExternalFixtureLoopbackTest(false);
            }
            
            N5101A.DoLvdsResetAfterLoopbackTest(); 

            return passed;
        }



        protected override bool PerformValidation()
        {
            // Validating this pairing means running exactly the loopback test above.
            return DoN5101ALvdsAAsLoopbackFixtureSourceDrivenLoopbackTest();
        }

    }   
    
    



    public class IOConfigN5101ASourceConfigList : System.Collections.IEnumerable
    {
        System.Collections.ArrayList     m_arrayList;
        IOConfigAddressRegistrar         m_addressRegistrar;

        public event IOConfigN5101AConfigAddedOrRemovedEventHandler Added;       
        public event IOConfigN5101AConfigAddedOrRemovedEventHandler Removed;



        /// <summary>
        /// Initializes new instance
        /// </summary>
        public IOConfigN5101ASourceConfigList(IOConfigAddressRegistrar addressRegistrar)
        {
            m_arrayList         = new System.Collections.ArrayList();
            m_addressRegistrar  = addressRegistrar;
        }


        public IOConfigN5101ASourceConfig this[int index]
        {
            get
            {
                return (IOConfigN5101ASourceConfig) m_arrayList[index];
            }            
        }


        public int Count
        {
            get
            {
                return m_arrayList.Count;
            }
        }


        /// <summary>
        /// Implements System.Collections.IEnumerable.GetEnumerator()
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_arrayList.GetEnumerator();
        }



        public void Add(IOConfigN5101ASourceConfig config)
        {
            // The key is the card address together with the source address. The check runs before
            // any change, so a duplicate throws and leaves the registrar, the list and the events
            // untouched.
            MercurySourcePairAddress pair = new MercurySourcePairAddress(config.N5101A.Address, config.Source.Address);
            
            if (m_addressRegistrar.IsRegistered(pair))
            {
                throw new ApplicationException("This hardware configuration has already been defined.");
            }

            m_addressRegistrar.Register(pair);

            m_arrayList.Add(config);
            OnAdded(new IOConfigN5101AConfigAddedOrRemovedArgs(config));            
        }



        /// <summary>
        /// Skips the registrar, so the caller must already have registered the pair. Remove still
        /// deregisters it.
        /// </summary>
        public void AddAlreadyRegistered(IOConfigN5101ASourceConfig config)
        {
            m_arrayList.Add(config);
            OnAdded(new IOConfigN5101AConfigAddedOrRemovedArgs(config));            
        }



        public bool Contains(IOConfigN5101ASourceConfig config)
        {
            return m_arrayList.Contains(config);
        }



        public void Remove(IOConfigN5101ASourceConfig config)
        {
            // The pair is deregistered and Removed is raised even if the config was not in the
            // list, because ArrayList.Remove simply ignores a missing item.
            MercurySourcePairAddress pair = new MercurySourcePairAddress(config.N5101A.Address, config.Source.Address);
            
            m_addressRegistrar.Deregister(pair);

            m_arrayList.Remove(config);
            OnRemoved(new IOConfigN5101AConfigAddedOrRemovedArgs(config));
        }

        


        /// <summary>
        /// Raised after the list has changed, so handlers see the updated Count.
        /// </summary>
        protected void OnAdded(IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            if(Added != null)
            {
                Added(this, args);
            }
        }


        protected void OnRemoved(IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            if(Removed != null)
            {
                Removed(this, args);
            }
        }
    }
}
