/*
 * Lists the devices on the bus that are not compatible sources: upgradeable sources, incompatible
 * devices and unidentified devices, in that order, all taken from one IOConfigVisaDevices object.
 * A parallel row list maps each list view row back to its peer. The selected peer's type decides
 * which button is enabled: Identify for unidentified devices, Details for upgradeable and
 * incompatible ones. Identify first calls Clarify with 5; after a timeout it offers a retry with
 * 30, which the prompt calls a 30 second timeout. It then reports the outcome and rebuilds the
 * list when the device's kind was determined.
 */
namespace Agilent.BasebandStudio.IOConfig.Resources
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

	public class N5101APotentialPeerListViewController
	{
        #region Private members
        /// <summary>
        /// May be null; GetPotentialPeerList then yields no rows, so the dialog shows an empty
        /// list.
        /// </summary>
        private IOConfigVisaDevices m_visaDevices = null;
        private SingleRowSelectDetailsListViewAdapter m_potentialPeerListViewWrapper = null;
        private Button m_clarifyButton = null;
        private Button m_detailsButton = null;

        /// <summary>
        /// One N5101APotentialPeerListRowItem per list view row, in row order; SelectedPotentialPeer
        /// indexes it with the selected row index.
        /// </summary>
        private ArrayList m_n5101APotentialPeerListRowItemList = null;
        #endregion
        public N5101APotentialPeerListViewController(
            IOConfigVisaDevices visaDevices, ListView listView,
            Button clarifyButton, Button detailsButton)
        {
            m_visaDevices = visaDevices;
            m_potentialPeerListViewWrapper = new SingleRowSelectDetailsListViewAdapter(listView);
            m_clarifyButton = clarifyButton;
            m_detailsButton = detailsButton;

            m_n5101APotentialPeerListRowItemList = new ArrayList();

            PopulateListView();
            // Buttons are set from the current selection before any handler is attached, so the
            // initial fill needs no event.
            ManageListSelectionDependencies(SelectedPotentialPeer);

            listView.SelectedIndexChanged +=
                new EventHandler(HandleListView_SelectedIndexChanged);
            clarifyButton.Click +=
                new EventHandler(HandleClarifyButton_Click);
            detailsButton.Click +=
                new EventHandler(HandleDetailsButton_Click);
        }

        /// <summary>
        /// Returns null without a selection; otherwise the peer stored at the selected row's index
        /// in the parallel row list.
        /// </summary>
        public IOConfigN5101APotentialPeer SelectedPotentialPeer
        {
            get
            {
                IOConfigN5101APotentialPeer value = null;
                if (m_potentialPeerListViewWrapper.HasSelection)
                {
                    int index = m_potentialPeerListViewWrapper.SelectedIndex;
                    N5101APotentialPeerListRowItem rowItem =
                        (N5101APotentialPeerListRowItem)
                        m_n5101APotentialPeerListRowItemList[index];
                    value = rowItem.PotentialPeer;
                }
                else
                {
                    value = null;
                }
                return value;
            }
        }

        /// <summary>
        /// Runs on every selection change, including when the selection is cleared, so the buttons
        /// always match the current row.
        /// </summary>
        public void HandleListView_SelectedIndexChanged(object sender,
            System.EventArgs args)
        {
            ManageListSelectionDependencies(SelectedPotentialPeer);
        }

        /// <summary>
        /// Rebuilds the list from m_visaDevices so that it shows the current classification.
        /// </summary>
        public void HandleVisaDevices_MemberClarified(object sender, System.EventArgs args)
        {
            UpdateForNewPotentialPeerList();
        }

        /// <summary>
        /// Model or option results (compatible, wrong option, wrong model) mark the list for a
        /// rebuild, because the device has now been identified. A timeout or any other result
        /// leaves the list as it is, so the device stays listed as unidentified and can be tried
        /// again.
        /// </summary>
        private void HandleResultOfClarification(IOConfigClarifyResult result)
        {
            bool updateRequired = false;
            string message = null;
            if (result == IOConfigClarifyResult.N5101ACompatibleSource)
            {
                updateRequired = true;
                message = "This is a compatible instrument with the correct model number and option number.";
            }
            else if (result == IOConfigClarifyResult.NonN5101ACompatibleSource)
            {
                updateRequired = true;
                message = "This instrument has a non compatible option: the model number is correct, but the option number is incorrect.";
            }
            else if (result == IOConfigClarifyResult.NonSource)
            {
                updateRequired = true;
                message = "This is a non compatible instrument: the model number is incorrect.";
            }
            else if (result == IOConfigClarifyResult.TimedOut)
            {
                updateRequired = false;
                message = "This instrument cannot be identified.  "
                    + "Ensure that the instrument is on and connected properly, then try again.";

            }
            else
            {
                message = "An error occurred while trying to identify the instrument.";
                updateRequired = false;
            }

            // The modal message comes first, and the list is rebuilt only after the user dismisses
            // it.
            MessageBox.Show(message, "Identification results", MessageBoxButtons.OK, MessageBoxIcon.Information);

            if (updateRequired)
                UpdateForNewPotentialPeerList();
        }

        public void HandleClarifyButton_Click(object sender, System.EventArgs args)
        {
            IOConfigN5101APotentialPeer peer = SelectedPotentialPeer;
            // The guard means a selection of any other type, or none, does nothing even if the
            // button is clicked.
            if (peer != null && peer is IOConfigN5101APotentialPeerUnclarified)
            {
                IOConfigN5101APotentialPeerUnclarified unclarified = (IOConfigN5101APotentialPeerUnclarified) peer;

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Clarify runs on the UI thread and blocks it; the wait cursor shows this.
                IOConfigClarifyResult result = unclarified.Clarify(5);
                // A first timeout does not report a result. The user chooses whether to retry:
                // answering No shows nothing more and leaves the list unchanged. If the retry also
                // times out, HandleResultOfClarification shows its timeout message.
                if (result == IOConfigClarifyResult.TimedOut)
                {
                    DialogResult reallyClarify =
                        MessageBox.Show("The instrument timed out on the identification.  "
                            + "Would you like to try again with a 30 second timeout?",
                            "Identification results",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning);
                    if (reallyClarify == DialogResult.Yes)
                    {
                        result = unclarified.Clarify(30);

                        HandleResultOfClarification(result);
                    }
                }
                else
                {
                    HandleResultOfClarification(result);
                }
            }

            // Reached on every path, including no selection and a declined retry, so the cursor is
            // always restored.
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Details exist only for upgradeable and incompatible peers, which carry the model,
        /// serial, option and firmware values. Unidentified peers have no details to show.
        /// </summary>
        public void HandleDetailsButton_Click(object sender, System.EventArgs args)
        {
            IOConfigN5101APotentialPeer peer = this.SelectedPotentialPeer;
            if (peer != null)
            {
                if ((peer is IOConfigN5101APotentialPeerUpgradeable) ||
                    (peer is IOConfigN5101APotentialPeerIncompatible))
                {
                    // Defaults for every field; each branch below replaces them all with the
                    // peer's own values.
                    string description = "Unavailable";
                    string modelNumber = "Unavailable";
                    string serialNumber = "Unavailable";
                    string options = "Unavailable";
                    string firmwareRevision = "Unavailable";

                    if (peer is IOConfigN5101APotentialPeerUpgradeable)
                    {
                        IOConfigN5101APotentialPeerUpgradeable upgradeable =
                            (IOConfigN5101APotentialPeerUpgradeable) peer;
                        description = upgradeable.Description;
                        modelNumber = upgradeable.ModelNumber;
                        serialNumber = upgradeable.SerialNumber;
                        options = upgradeable.Options;
                        firmwareRevision = upgradeable.FirmwareRevision;
                    }
                    else if (peer is IOConfigN5101APotentialPeerIncompatible)
                    {
                        IOConfigN5101APotentialPeerIncompatible incompatible =
                            (IOConfigN5101APotentialPeerIncompatible) peer;
                        description = incompatible.Description;
                        modelNumber = incompatible.ModelNumber;
                        serialNumber = incompatible.SerialNumber;
                        options = incompatible.Options;
                        firmwareRevision = incompatible.FirmwareRevision;
                    }

                    SourceDetailsForm form = new SourceDetailsForm(
                        description,
                        modelNumber,
                        serialNumber,
                        options,
                        firmwareRevision);
                    form.ShowDialog();
                    form.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds a new list on each call in a fixed order: upgradeable, then incompatible, then
        /// unidentified, which is the order of the rows. With two upgradeable and one unidentified
        /// device, rows 0 and 1 are the upgradeable ones and row 2 is the unidentified one.
        /// </summary>
        private ArrayList GetPotentialPeerList()
        {
            ArrayList potentialPeerList = new ArrayList();

            if (m_visaDevices != null)
            {
                potentialPeerList.AddRange(m_visaDevices.UpgradeableSourceList);
                potentialPeerList.AddRange(m_visaDevices.IncompatibleVisaDeviceList);
                potentialPeerList.AddRange(m_visaDevices.UnclarifiedVisaDeviceList);
            }
            return potentialPeerList;
        }

        private void CreateColumnHeaders(int rowCount)
        {
            int widthOrFill = -1;
            if (rowCount == 0)
                widthOrFill = -2;

            m_potentialPeerListViewWrapper.ListView.Columns.Add("Description",
                widthOrFill, HorizontalAlignment.Left);
            m_potentialPeerListViewWrapper.ListView.Columns.Add("Type Description",
                widthOrFill, HorizontalAlignment.Left);
        }

        /// <summary>
        /// Clears the row list and the list view items together, then refills both from the same
        /// loop so their indexes stay aligned.
        /// </summary>
        private void PopulateListView()
        {
            ArrayList potentialPeers = GetPotentialPeerList();
            int displayCount = potentialPeers.Count;

            // All rows are collected into an array and handed to the list view in a single
            // AddRange call.
            ListViewItem[] items = new ListViewItem[displayCount];

            m_n5101APotentialPeerListRowItemList.Clear();
            m_potentialPeerListViewWrapper.ListView.Items.Clear();

            for (int i = 0; i < displayCount; i++)
            {
                IOConfigN5101APotentialPeer peer = (IOConfigN5101APotentialPeer)potentialPeers[i];
                ListViewItem item = new ListViewItem(peer.Description);
                item.SubItems.Add(peer.TypeDescription);
                items[i] = item;

                N5101APotentialPeerListRowItem rowItem =
                    new N5101APotentialPeerListRowItem(peer, item);
                m_n5101APotentialPeerListRowItemList.Add(rowItem);
            }

            m_potentialPeerListViewWrapper.ListView.Items.AddRange(items);
        }

        /// <summary>
        /// No selection, or a peer of any other type, disables both buttons. An unidentified peer
        /// enables only Identify, and an upgradeable or incompatible peer enables only Details.
        /// </summary>
        private void ManageListSelectionDependencies(IOConfigN5101APotentialPeer potentialPeerOrNull)
        {
            bool enableClarifyButton = false;
            bool enableDetailsButton = false;
            if (potentialPeerOrNull == null)
            {
                enableClarifyButton = false;
                enableDetailsButton = false;
            }
            else if (potentialPeerOrNull is IOConfigN5101APotentialPeerUnclarified)
            {
                enableClarifyButton = true;
                enableDetailsButton = false;
            }
            else if (
                (potentialPeerOrNull is IOConfigN5101APotentialPeerUpgradeable) ||
                (potentialPeerOrNull is IOConfigN5101APotentialPeerIncompatible))
            {
                enableClarifyButton = false;
                enableDetailsButton = true;
            }
            else
            {
                enableClarifyButton = false;
                enableDetailsButton = false;
            }
            m_clarifyButton.Enabled = enableClarifyButton;
            m_detailsButton.Enabled = enableDetailsButton;
        }

        /// <summary>
        /// Rebuilds the rows, then sets the buttons from whatever selection the adapter reports
        /// after the rebuild.
        /// </summary>
        private void UpdateForNewPotentialPeerList()
        {
            PopulateListView();
            ManageListSelectionDependencies(SelectedPotentialPeer);
        }
    }

    /// <summary>
    /// Pairs a potential peer with its list view item and rejects null for either, throwing
    /// ApplicationException.
    /// </summary>
    public class N5101APotentialPeerListRowItem
    {
        #region Private members
        private IOConfigN5101APotentialPeer m_potentialPeer = null;
        private ListViewItem m_listViewItem = null;
        #endregion

        public N5101APotentialPeerListRowItem(IOConfigN5101APotentialPeer potentialPeer, ListViewItem listViewItem)
        {
            if (potentialPeer == null)
                throw new System.ApplicationException("The passed "
                    + "IOConfigN5101APotentialPeer must be non-null.");

            m_potentialPeer = potentialPeer;

            if (listViewItem == null)
                throw new System.ApplicationException("The passed "
                    + "ListViewItem must be non-null.");

            m_listViewItem = listViewItem;
        }

        public IOConfigN5101APotentialPeer PotentialPeer
        {
            get { return m_potentialPeer; }
        }

        public ListViewItem ListViewItem
        {
            get { return m_listViewItem; }
        }
    }
}
