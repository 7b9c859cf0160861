/*
 * Builds the four device lists that the base IOConfigVisaDevices exposes from real discovery
 * results. It wraps each entry of an IOConfigVisaSources list in a matching peer, upgradeable,
 * incompatible or unclarified object. It keeps the object it was built from, rebuilds all four
 * lists each time a member is clarified and only then raises the event, so handlers see the
 * latest classification. The rebuilt lists go to the base class through Reset in a fixed order.
 */
using System;
using System.Collections;

using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// Summary description for IOConfigVisaDevices.
    /// </summary>
    internal class IOConfigVisaDevices_NonSimulation : IOConfigVisaDevices
    {
        /// <summary>
        /// All sources in all lists.
        /// </summary>
        private IOConfigVisaSources _VisaSources = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="visaSources"></param>
        public IOConfigVisaDevices_NonSimulation(IOConfigVisaSources visaSources)
        {
            // Kept so the lists can be rebuilt from the same source collections, with their
            // updates, whenever a member is clarified.
            _VisaSources = visaSources;
            Mount(visaSources);
        }
		
		/// <summary>
        /// Remounts the device lists and raises the MemberClarified event.
        /// </summary>
        /// <param name="args">
        /// The args to provide.
        /// </param>
        protected override void OnMemberClarified(EventArgs args)
        {
            // Rebuilding first means event handlers run after the new lists are in place. Swapping
            // the two calls would let handlers read the lists as they were before the
            // clarification.
            Mount(_VisaSources);
            base.OnMemberClarified(args);
        }

        private void Mount(IOConfigVisaSources visaSources)
        {
            // Translate All lists...
            // Create a list of N5101APeerSources.
            ArrayList compatibleSourceList = new ArrayList(visaSources.MessengerSources.Count);
            IOConfigN5101APeerSource visaSource;
            // The foreach casts each MessengerSources entry to ClarifiedVisaDeviceResource, so an
            // entry of any other type would throw InvalidCastException.
            foreach(ClarifiedVisaDeviceResource clarifiedAcmSource in visaSources.MessengerSources)//translation
            {//this foreach loop is a type transformation or translation
                visaSource = new IOConfigN5101APeerSource_NonSimulation(clarifiedAcmSource);
                compatibleSourceList.Add(visaSource);
            }

            // Create a list of N5101APotentialPeerUpgradables.
            ArrayList upgradeableSourceList = new ArrayList(visaSources.NonMessengerSources.Count);
            IOConfigN5101APotentialPeerUpgradeable upgradeableSource;
            foreach(ClarifiedVisaDeviceResource compatibleNonAcmSource in visaSources.NonMessengerSources)
            {
                upgradeableSource = new IOConfigN5101APotentialPeerUpgradeable(compatibleNonAcmSource);
                upgradeableSourceList.Add(upgradeableSource);
            }

            // Create an arraylist of N5101APotentialPeerIncompatibles...
            ArrayList incompatibleSourceList = new ArrayList(visaSources.NonSources.Count);
            IOConfigN5101APotentialPeerIncompatible incompatibleSource;
            foreach(ClarifiedVisaDeviceResource incompatibleSourceResource in visaSources.NonSources)
            {
                incompatibleSource = new IOConfigN5101APotentialPeerIncompatible(incompatibleSourceResource);
                incompatibleSourceList.Add(incompatibleSource);
            }

            // Create an arraylist of N5101APotentialPeerUnclarifieds...
            ArrayList unclarifiedVisaDeviceList = new ArrayList(visaSources.UnclarifiedVisaDevices.Count);
            IOConfigN5101APotentialPeerUnclarified unclarifiedVisaDevice;
            foreach(VisaDeviceResource unclarifiedVisaDeviceResource in visaSources.UnclarifiedVisaDevices)
            {
                // Unlike the other three wrappers, the unclarified one also receives the shared
                // visaSources collection.
                unclarifiedVisaDevice = new IOConfigN5101APotentialPeerUnclarified_NonSimulation(visaSources, unclarifiedVisaDeviceResource);
                unclarifiedVisaDeviceList.Add(unclarifiedVisaDevice);
            }

            // Reset reffed Collections...
            //reset is inherited from IOConfigVisaDevices base class
            Reset(
                compatibleSourceList
                , upgradeableSourceList
                , incompatibleSourceList
                , unclarifiedVisaDeviceList
                );
        }
    }
}
