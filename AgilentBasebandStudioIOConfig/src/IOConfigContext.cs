/*
 * Bundles the result of one discovery pass: the N5101A cards found, a snapshot of VISA devices,
 * and the explorer used to refresh that snapshot. It also holds a task manager built over the card
 * array. IOConfigExecutive creates it with a null snapshot, so VisaDevicesSnapshot stays null
 * until RediscoverVisaDevices runs.
 */
namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigContext.
	/// </summary>
	public class IOConfigContext
	{
		private IOConfigN5101A[] m_n5101As = null;
		private IOConfigVisaDevices m_visaDevices = null;
		private IOConfigVisaDeviceExplorer m_visaDeviceExplorer = null;

		IOConfigTaskManager m_taskManager;

		//------------------------------------------
		// Constructor(s) and factory method(s)
		//------------------------------------------
		public IOConfigContext(IOConfigN5101A[] n5101As, IOConfigVisaDevices visaDevices, IOConfigVisaDeviceExplorer visaDeviceExplorer)
		{
			m_n5101As = n5101As;
			m_visaDevices = visaDevices;
			m_visaDeviceExplorer = visaDeviceExplorer;
			// The task manager gets the same array reference, so it works on exactly the cards
			// this context exposes.
			m_taskManager = new IOConfigTaskManager(m_n5101As);
		}

		public IOConfigN5101A[] N5101As
		{
			get { return m_n5101As; }
		}

		public IOConfigVisaDevices VisaDevicesSnapshot
		{
			get { return m_visaDevices; }
		}

		public IOConfigTaskManager TaskManager
		{
			get { return m_taskManager; }
		}

		public void NumN5101AsIsCorrect()
		{
			TaskManager.NumDetectN5101AIsCorrect();
		}

		public IOConfigVisaDevices RediscoverVisaDevices()
		{
			// Replaces the stored snapshot, so later VisaDevicesSnapshot reads return this new
			// result.
			m_visaDevices = m_visaDeviceExplorer.DiscoverVisaDevices();
			return  m_visaDevices;
		}
	}
}
