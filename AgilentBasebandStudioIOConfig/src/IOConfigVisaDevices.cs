/*
 * Base for a discovered-device set that sorts devices into four lists: compatible sources,
 * upgradeable sources, incompatible devices and unclarified devices. Subclasses replace all four
 * at once through Reset, which moves the Clarified subscriptions from the old unclarified devices
 * to the new ones. Each clarification is then raised once as MemberClarified, with the set as
 * sender.
 */
using System;
using System.Collections;


namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// A collection of VISA device details.
	/// </summary>
	public abstract class IOConfigVisaDevices
	{
		/// <summary>
		/// The getters hand out these lists by reference. After Reset they return the new lists,
		/// and references taken earlier go stale.
		/// </summary>
		private ArrayList _CompatibleSourceList = null;
		private ArrayList _UpgradeableSourceList = null;
		private ArrayList _IncompatibleVisaDeviceList = null;
		private ArrayList _UnclarifiedVisaDeviceList = null;

		public IOConfigVisaDevices()
		{
			_CompatibleSourceList = new ArrayList();
			_UpgradeableSourceList = new ArrayList();
			_IncompatibleVisaDeviceList = new ArrayList();
			_UnclarifiedVisaDeviceList = new ArrayList();
		}
		
		/// <summary>
		/// An ArrayList of compatible ESG or PSG RF sources.
		/// </summary>
		public ArrayList CompatibleSourceList
		{
			get
			{
				return _CompatibleSourceList;
			}
		}
		
		/// <summary>
		/// An ArrayList of upgradeable ESG or PSG RF sources.
		/// </summary>
		public ArrayList UpgradeableSourceList
		{
			get
			{
				return _UpgradeableSourceList;
			}
		}
		
		public ArrayList IncompatibleVisaDeviceList
		{
			get
			{
				return _IncompatibleVisaDeviceList;
			}
		}

		public ArrayList UnclarifiedVisaDeviceList
		{
			get
			{
				return _UnclarifiedVisaDeviceList;
			}
		}

		public void HandleUnclarified_Clarified ( object sender, EventArgs args )
		{
			this.OnMemberClarified( new EventArgs() );
		}

		public event EventHandler MemberClarified;

		protected virtual void OnMemberClarified ( EventArgs args )
		{
			if ( this.MemberClarified != null )
			{
				this.MemberClarified( this, args );
			}
		}

		protected void Reset ( ArrayList compatibleSourceList, ArrayList upgradeableSourceList, ArrayList incompatibleVisaDeviceList, ArrayList unclarifiedVisaDeviceList )
		{
			// A new delegate to the same method on the same object compares equal, so removing it
			// detaches the handlers added earlier.
			EventHandler handler = new EventHandler ( this.HandleUnclarified_Clarified );

			// Every element must be IOConfigN5101APotentialPeerUnclarified, or the cast throws.
			// The old devices are detached before the list is replaced, so they stop raising
			// MemberClarified.
			foreach ( IOConfigN5101APotentialPeerUnclarified device in this._UnclarifiedVisaDeviceList )
			{
				device.Clarified -= handler;
			}

			this._CompatibleSourceList = compatibleSourceList;
			this._UpgradeableSourceList = upgradeableSourceList;
			this._IncompatibleVisaDeviceList = incompatibleVisaDeviceList;
			this._UnclarifiedVisaDeviceList = unclarifiedVisaDeviceList;

			// A null unclarified list throws NullReferenceException here, after all four fields
			// have already been replaced.
			foreach ( IOConfigN5101APotentialPeerUnclarified device in this._UnclarifiedVisaDeviceList )
			{
				device.Clarified += new EventHandler( this.HandleUnclarified_Clarified );
			}
		}
	}
}
