/*
 * Owns a card's list of source configurations and passes its events upward. The constructor builds
 * the IOConfigN5101ASourceConfigList with the registrar it is given and listens to the list's
 * Added and Removed events. On Added it also subscribes to that configuration's Validated event,
 * and on Removed it unsubscribes, so validation results are forwarded only for configurations
 * still in the list. Each event is re-raised with the manager as sender, and the owning
 * IOConfigN5101A re-raises it once more.
 */
namespace Agilent.BasebandStudio.IOConfig
{
    public class IOConfigN5101AConfigManager
    {
        #region Constructors

        public IOConfigN5101AConfigManager(IOConfigAddressRegistrar addressRegistrar)
        {
            m_n5101ASourceConfigList = new IOConfigN5101ASourceConfigList(addressRegistrar);
            m_n5101ASourceConfigList.Added += new IOConfigN5101AConfigAddedOrRemovedEventHandler(HandleN5101AConfigAdded);
            m_n5101ASourceConfigList.Removed += new IOConfigN5101AConfigAddedOrRemovedEventHandler(HandleN5101AConfigRemoved);
        }

        #endregion

        #region Properties

        public IOConfigN5101ASourceConfigList N5101ASourceConfigList { get { return m_n5101ASourceConfigList; } }

        public int N5101AConfigListCount
        {
            get
            {
                return N5101ASourceConfigList.Count;
            }
        }

        /// <summary>
        /// Every read returns a new list copied from the source list, so adding to or removing from
        /// the result leaves the manager unchanged.
        /// </summary>
        public IOConfigN5101AConfigList N5101AConfigList
        {
            get
            {
                IOConfigN5101AConfigList configList = new IOConfigN5101AConfigList();

                foreach (IOConfigN5101AConfig config in N5101ASourceConfigList)
                {
                    configList.Add(config);
                }

                return configList;
            }

        }

        #endregion 

        #region Public Event Handlers


        public void HandleN5101AConfigAdded(object sender, IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            // If the same configuration is reported as added twice, it is subscribed twice and
            // each of its validations is forwarded twice.
            args.Config.Validated += new IOConfigN5101AConfigValidatedEventHandler(HandleN5101AValidated);
            OnConfigAdded(new IOConfigN5101AConfigAddedOrRemovedArgs(args.Config));
        }

        public void HandleN5101AConfigRemoved(object sender, IOConfigN5101AConfigAddedOrRemovedArgs args)
        {
            // Removing with a new delegate works because delegate removal matches on target and
            // method, not on the delegate instance.
            args.Config.Validated -= new IOConfigN5101AConfigValidatedEventHandler(HandleN5101AValidated);
            OnConfigRemoved(new IOConfigN5101AConfigAddedOrRemovedArgs(args.Config));
        }

        public void HandleN5101AValidated(object sender, IOConfigN5101AConfigValidatedEventArgs args)
        {
            // OnConfigValidated ignores its sender parameter, so listeners always see the manager
            // as sender.
            OnConfigValidated(this, new IOConfigN5101AConfigValidatedEventArgs(args.Config, args.Passed));
        }

        #endregion

        #region Public Events

        public event IOConfigN5101AConfigAddedOrRemovedEventHandler ConfigAdded;
        public event IOConfigN5101AConfigAddedOrRemovedEventHandler ConfigRemoved;
        public event IOConfigN5101AConfigValidatedEventHandler ConfigValidated;

        #endregion

        #region Protected Events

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

        protected void OnConfigValidated(object sender, IOConfigN5101AConfigValidatedEventArgs args)
        {
            if (ConfigValidated != null)
            {
                ConfigValidated(this, args);
            }
        }
        #endregion

        #region Members

        IOConfigN5101ASourceConfigList m_n5101ASourceConfigList;

        #endregion
    }
}
