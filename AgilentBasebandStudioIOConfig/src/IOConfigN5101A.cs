/*
 * Defines the base for a card as the configuration tools see it: its address, its stored name and
 * bar code, its rear-panel light and its loopback tests, with a hardware or simulated subclass
 * supplying the card-specific parts. Each card owns one IOConfigN5101AConfigManager, built with
 * the address registrar the subclass passes in. The card subscribes to the manager's added,
 * removed and validated events and re-raises each one with itself as sender, so listeners only
 * need to watch the card. Configurations are added and removed through the card, which casts them
 * to the source-specific types held in the manager's list.
 */
using System;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.IOConfig
{
    public abstract class IOConfigN5101A
    {
        Address m_address = null;

        IOConfigN5101AConfigManager m_configManager = null;

        /// <summary>
        /// Both fields stay "Unavailable" until a subclass loads them with SilentLoadName or
        /// SilentLoadBarCode, or until Name is set.
        /// </summary>
        string m_name = "Unavailable";
        string m_barCode = "Unavailable";

        #region Constructors

        /// <summary>
        /// Subscribing here means manager events are forwarded from the moment the card exists.
        /// </summary>
        public IOConfigN5101A(Address address, 
            IOConfigAddressRegistrar addressRegistrar )
        {
            m_address = address;
            m_configManager = new IOConfigN5101AConfigManager(addressRegistrar);
            // register for source addition and removal
            m_configManager.ConfigAdded += new IOConfigN5101AConfigAddedOrRemovedEventHandler(HandleConfigAdded);
            m_configManager.ConfigRemoved += new IOConfigN5101AConfigAddedOrRemovedEventHandler(HandleConfigRemoved);
            m_configManager.ConfigValidated += new IOConfigN5101AConfigValidatedEventHandler(HandleConfigValidated);
        }
        #endregion

        #region Properties

        public IOConfigN5101AConfigManager ConfigManager { get { return m_configManager; } }

        public string Name
        {
            // Names longer than 21 characters are cut to their first 21; for example, a
            // 25-character value keeps characters 0 to 20. Only an actual change is persisted and
            // announced, so assigning the current name does nothing. A null value throws at the
            // Length check.
            set
            {
                string name;
                if (value.Length > 21)
                    name = value.Substring(0, 21);
                else
                    name = value;

                if (name != m_name)
                {
                    m_name = name;
                    // PersistName runs before NameChanged, so listeners such as
                    // IOConfigN5101AConfig see the name already stored. If PersistName throws,
                    // m_name keeps the new value and NameChanged is not raised.
                    PersistName(m_name);
                    OnNameChanged(new EventArgs());
                }
            }
            
            get { return m_name; }
        }

        public abstract string Description { get; }
        public string BarCode { get { return m_barCode; } }

        public Address Address { get { return m_address; } }

        public abstract bool Led { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// peer must be an IOConfigN5101APeerSource, or the cast throws InvalidCastException before
        /// anything is added. The new configuration is returned so the caller can, for example,
        /// validate it.
        /// </summary>
        public IOConfigN5101AConfig AddConfigurationWith(IOConfigN5101APeer peer)
        {
            IOConfigN5101APeerSource source = (IOConfigN5101APeerSource)peer;

            IOConfigN5101ASourceConfig n5101ASourceConfig = new IOConfigN5101ASourceConfig(this, source);
            ConfigManager.N5101ASourceConfigList.Add(n5101ASourceConfig);

            return n5101ASourceConfig;
        }

        /// <summary>
        /// config must be an IOConfigN5101ASourceConfig or the cast throws; a null config passes
        /// the cast unchanged.
        /// </summary>
        public void RemoveConfiguration(IOConfigN5101AConfig config)
        {
            IOConfigN5101ASourceConfig n5101ASourceConfig = (IOConfigN5101ASourceConfig)config;
            ConfigManager.N5101ASourceConfigList.Remove(n5101ASourceConfig);
        }

        #endregion

        #region Public EventHandlers

        /// <summary>
        /// A fresh args object carries the same configuration, so handlers see this card, not the
        /// manager, as sender.
        /// </summary>
        public void HandleConfigAdded(object sender, IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            OnConfigAdded(new IOConfigN5101AConfigAddedOrRemovedArgs(args.Config));
        }

        public void HandleConfigRemoved(object sender, IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            OnConfigRemoved(new IOConfigN5101AConfigAddedOrRemovedArgs(args.Config));
        }

        public void HandleConfigValidated(object sender, IOConfigN5101AConfigValidatedEventArgs args)
        {
            OnConfigValidated(new IOConfigN5101AConfigValidatedEventArgs(args.Config, args.Passed));
        }

        #endregion

        #region Public Events

        public event EventHandler NameChanged;
        public event IOConfigN5101AConfigAddedOrRemovedEventHandler ConfigAdded;
        public event IOConfigN5101AConfigAddedOrRemovedEventHandler ConfigRemoved;
        public event IOConfigN5101AConfigValidatedEventHandler ConfigValidated;

        #endregion 

        #region Public Methods Which Must Be Implemented By Child

        /// <summary>
        /// The hardware subclass loads a test image into U2 and compares register writes with
        /// readbacks. The simulated subclass returns its configured flags.
        /// </summary>
        public abstract bool DoLvdsAExternalFixtureLoopbackTest();
        public abstract bool ProvideLvdsAInternalLoopback();
        public abstract void DoLvdsResetAfterLoopbackTest();

        #endregion

        #region Non-public Methods

        /// <summary>
        /// Sets the field without persisting it or raising NameChanged, for values just read from
        /// the card or from settings.
        /// </summary>
        protected void SilentLoadName(string name)
        {
            m_name = name;
        }

        protected void SilentLoadBarCode(string barCode)
        {
            m_barCode = barCode;
        }

        protected abstract void PersistName(string name);

        #endregion

        #region Protected Event Invokers

        protected void OnNameChanged(EventArgs e)
        {
            if (NameChanged != null)
            {
                NameChanged(this, e);
            }
        }

        protected void OnConfigAdded(IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            if (ConfigAdded != null)
            {
                ConfigAdded(this, args);
            }
        }

        protected void OnConfigRemoved(IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            if (ConfigRemoved != null)
            {
                ConfigRemoved(this, args);
            }
        }

        protected void OnConfigValidated(IOConfigN5101AConfigValidatedEventArgs args)
        {
            if (ConfigValidated != null)
            {
                ConfigValidated(this, args);
            }
        }
        #endregion
    }
}
