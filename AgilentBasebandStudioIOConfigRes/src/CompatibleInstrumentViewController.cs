/*
 * Drives the main list of compatible instruments. It fills a list view from the context's current
 * device snapshot and keeps a parallel row list in the same order, so a selected row index maps
 * back to its peer. It enables and relabels the buttons as the selection changes. Details and
 * double-click open a modal details form for source instruments. The hello button writes text to,
 * or clears, the selected instrument's display and flips a per-peer flag. Search opens the search
 * dialog while listening for newly identified devices, and refresh rediscovers devices before
 * rebuilding the list; every rebuild resets the buttons to their no-selection state.
 */
namespace Agilent.BasebandStudio.IOConfig.Resources
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>
    /// Creates no controls of its own: it attaches handlers to the list view and buttons it is
    /// given. Those controls must already exist when it is built, and their event subscriptions
    /// keep the instance alive.
    /// </summary>
    public class CompatibleInstrumentViewController
    {
        #region Private members
        /// <summary>
        /// Read afresh on every rebuild, search and refresh rather than cached, so a snapshot the
        /// context replaces is picked up the next time the list is built.
        /// </summary>
        private IOConfigContext m_context = null;
        private Button m_detailsButton = null;
        private Button m_displayHelloButton = null;
        private Button m_instrumentSearchButton = null;
        private Button m_refreshButton = null;

        private SingleRowSelectDetailsListViewAdapter m_compatibleInstrumentListViewWrapper = null;
        /// <summary>
        /// Holds one CompatibleInstrumentListRowItem per list view row, in row order.
        /// SelectedCompatibleInstrument indexes it with the list view's selected index, so it must
        /// always be cleared and refilled together with the list view items.
        /// </summary>
        private ArrayList m_compatibleInstrumentListRowItemList = null;
        #endregion

        public CompatibleInstrumentViewController(IOConfigContext context,
            ListView compatibleInstrumentListView, Button detailsButton,
            Button displayHelloButton, Button instrumentSearchButton, Button refreshButton)
        {
            m_context = context;
            m_compatibleInstrumentListViewWrapper = new SingleRowSelectDetailsListViewAdapter(compatibleInstrumentListView);
            m_detailsButton = detailsButton;
            m_displayHelloButton = displayHelloButton;
            m_instrumentSearchButton = instrumentSearchButton;
            m_refreshButton = refreshButton;

            m_compatibleInstrumentListRowItemList = new ArrayList();

            // The list is filled before any handler is attached, so the initial fill never runs
            // the selection handler; the buttons start disabled because a fresh list has nothing
            // selected.
            PopulateListView();
            ManageListSelectionDependencies(false);

            compatibleInstrumentListView.SelectedIndexChanged +=
                new EventHandler(HandleCompatibleInstrumentListView_SelectedIndexChanged);
            compatibleInstrumentListView.DoubleClick +=
                new EventHandler(HandleCompatibleInstrumentListView_DoubleClick);
            m_detailsButton.Click +=
                new EventHandler(HandleDetailsButton_Click);
            m_displayHelloButton.Click +=
                new EventHandler(HandleDisplayHelloButton_Click);
            m_instrumentSearchButton.Click +=
                new EventHandler(HandleInstrumentSearchButton_Click);
            m_refreshButton.Click +=
                new EventHandler(HandleRefreshButton_Click);
        }

        public SingleRowSelectDetailsListViewAdapter ListViewWrapper
        {
            get { return m_compatibleInstrumentListViewWrapper; }
        }

        public bool HasSelectedCompatibleInstrument
        {
            get
            {
                return m_compatibleInstrumentListViewWrapper.HasSelection;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected. Otherwise it maps the selected row into the
        /// parallel row list: selecting the third row gives index 2 and returns the peer stored in
        /// element 2.
        /// </summary>
        public IOConfigN5101APeer SelectedCompatibleInstrument
        {
            get
            {
                IOConfigN5101APeer peer = null;
                if (HasSelectedCompatibleInstrument)
                {
                    int index = m_compatibleInstrumentListViewWrapper.SelectedIndex;
                    CompatibleInstrumentListRowItem rowItem =
                        (CompatibleInstrumentListRowItem) m_compatibleInstrumentListRowItemList[index];
                    peer = rowItem.CompatibleInstrument;
                }
                return peer;
            }
        }

        private void CreateColumnHeaders(int rowCount)
        {
            int widthOrFill = -1;
            if (rowCount == 0)
                widthOrFill = -2;

            m_compatibleInstrumentListViewWrapper.ListView.Columns.Add("Description",
                widthOrFill, HorizontalAlignment.Left);
            m_compatibleInstrumentListViewWrapper.ListView.Columns.Add("Instrument Type",
                widthOrFill, HorizontalAlignment.Left);
        }


        private void PopulateListView()
        {
            // With no snapshot there is nothing to show, and the current list view items and row
            // list are left as they are.
            if (m_context.VisaDevicesSnapshot == null)
                return;

            ArrayList compatibleInstruments =
                m_context.VisaDevicesSnapshot.CompatibleSourceList;
            int displayCount = compatibleInstruments.Count;


            m_compatibleInstrumentListViewWrapper.ListView.Items.Clear();
            m_compatibleInstrumentListRowItemList.Clear();

            // Rows are collected into an array and handed to the list view in a single AddRange
            // call instead of one Add per row.
            ListViewItem[] items = new ListViewItem[displayCount];
            for (int i = 0; i < displayCount; i++)
            {
                IOConfigN5101APeer peer = (IOConfigN5101APeer)compatibleInstruments[i];
                ListViewItem item = new ListViewItem(peer.Description);
                item.SubItems.Add(peer.TypeDescription);
                items[i] = item;

                // Element i of the row list and row i of the list view describe the same peer,
                // which is what the index lookup in SelectedCompatibleInstrument relies on.
                CompatibleInstrumentListRowItem rowItem =
                    new CompatibleInstrumentListRowItem(peer, item);
                m_compatibleInstrumentListRowItemList.Add(rowItem);
            }

            m_compatibleInstrumentListViewWrapper.ListView.Items.AddRange(items);
        }

        /// <summary>
        /// Details needs any selection. The hello button also needs the selected peer to be a
        /// source, the only type the hello handler can write to.
        /// </summary>
        private void ManageListSelectionDependencies(bool hasSelection)
        {
            m_detailsButton.Enabled = hasSelection;
            m_displayHelloButton.Enabled = hasSelection && 
                ((SelectedCompatibleInstrument is IOConfigN5101APeerSource));
        }

        /// <summary>
        /// Rebuilding recreates every row, so the previous selection is gone and both buttons are
        /// disabled until the user selects again.
        /// </summary>
        public void UpdateForNewCompatibleInstrumentList()
        {
            PopulateListView();
            ManageListSelectionDependencies(false);
        }

        /// <summary>
        /// Only a source peer supplies the model, serial, option and firmware values the details
        /// form shows; for any other selected type this opens nothing.
        /// </summary>
        private void DisplaySelectedInstrumentDetails()
        {
            if (HasSelectedCompatibleInstrument && 
                (SelectedCompatibleInstrument is IOConfigN5101APeerSource))
            {
                IOConfigN5101APeerSource peerSource =
                    (IOConfigN5101APeerSource) SelectedCompatibleInstrument;
                SourceDetailsForm form = new SourceDetailsForm(
                    peerSource.Description,
                    peerSource.ModelNumber,
                    peerSource.SerialNumber,
                    peerSource.Options,
                    peerSource.FirmwareRevision);
                // ShowDialog blocks until the user closes the details form.
                form.ShowDialog();
                form.Dispose();
            }
        }

        private void HandleCompatibleInstrumentListView_SelectedIndexChanged(object sender,
            System.EventArgs args)
        {
            // The label is set from the newly selected source's hello flag before enablement is
            // updated, so it matches that instrument. When the new selection is not a source, the
            // old label stays, but the button is disabled.
            if (SelectedCompatibleInstrument is IOConfigN5101APeerSource)
            {
                IOConfigN5101APeerSource peerSource =
                    (IOConfigN5101APeerSource) SelectedCompatibleInstrument;
                m_displayHelloButton.Text = (peerSource.HasDisplayHello) ?
                    "&Clear Hello" : "Display He&llo";
            }

            ManageListSelectionDependencies(HasSelectedCompatibleInstrument);
        }

        private void HandleCompatibleInstrumentListView_DoubleClick(object sender,
            System.EventArgs args)
        {
            DisplaySelectedInstrumentDetails();
        }

        private void HandleDetailsButton_Click(object sender,
            System.EventArgs args)
        {
            DisplaySelectedInstrumentDetails();
        }

        /// <summary>
        /// Toggles the greeting: when hello is shown it writes an empty string, otherwise it writes
        /// Hello. The flag and label change only after the write succeeds, so a failed write leaves
        /// both as they were.
        /// </summary>
        private void HandleDisplayHelloButton_Click(object sender,
            System.EventArgs args)
        {
            if (HasSelectedCompatibleInstrument && 
                (SelectedCompatibleInstrument is IOConfigN5101APeerSource))
            {
                IOConfigN5101APeerSource peerSource =
                    (IOConfigN5101APeerSource) SelectedCompatibleInstrument;
                // The wait cursor covers the bus write, which runs on the UI thread.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                try
                {
                    peerSource.WriteToDisplay(peerSource.HasDisplayHello ? "" : "Hello");
                }
                catch(Exception)
                {
                    // The error names the VISA resource of the instrument that could not be
                    // reached.
                    MessageBox.Show("Could not communicate with " + peerSource.Address.VisaResourceName,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                peerSource.HasDisplayHello = !peerSource.HasDisplayHello;
                m_displayHelloButton.Text = (peerSource.HasDisplayHello) ?
                    "&Clear Hello" : "Display He&llo";
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// MemberClarified is handled only while the modal search dialog is open, so identifying a
        /// device there rebuilds this list straight away. Removing the handler afterwards stops the
        /// snapshot from calling this controller later. A null snapshot is passed to the dialog as
        /// is.
        /// </summary>
        private void HandleInstrumentSearchButton_Click(object sender,
            System.EventArgs args)
        {
            IOConfigVisaDevices visaDevices = m_context.VisaDevicesSnapshot;
            EventHandler handler = new EventHandler(HandleVisaDevices_MemberClarified);
            if (visaDevices != null)
            {
                visaDevices.MemberClarified += handler;
            }
            FindMoreInstrumentsForm form = new FindMoreInstrumentsForm(visaDevices);
            // ShowDialog blocks until the search dialog closes, so the handler is removed only
            // once searching is finished.
            form.ShowDialog();
            form.Dispose();
            if (visaDevices != null)
            {
                visaDevices.MemberClarified -= handler;
            }
        }

        private void HandleVisaDevices_MemberClarified(object sender, System.EventArgs args)
        {
            UpdateForNewCompatibleInstrumentList();
        }

        private void HandleRefreshButton_Click(object sender,
            System.EventArgs args)
        {
            // Shows a placeholder row and forces an immediate repaint. Rediscovery runs on the UI
            // thread, so without Refresh the list would not redraw until it returns.
            m_compatibleInstrumentListViewWrapper.ListView.Items.Clear();
            m_compatibleInstrumentListViewWrapper.ListView.Items.Add(new ListViewItem("Refreshing list of instruments..."));
            m_compatibleInstrumentListViewWrapper.ListView.Refresh();
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            m_context.RediscoverVisaDevices();
            // The rebuild clears the list view, which also removes the placeholder row.
            UpdateForNewCompatibleInstrumentList();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Pairs a compatible peer with the list view item created for it.
    /// </summary>
    public class CompatibleInstrumentListRowItem
    {
        #region Private members
        private IOConfigN5101APeer m_compatibleInstrument = null;
        private ListViewItem m_listViewItem = null;
        #endregion

        public CompatibleInstrumentListRowItem(
            IOConfigN5101APeer compatibleInstrument, ListViewItem listViewItem)
        {
            m_compatibleInstrument = compatibleInstrument;
            m_listViewItem = listViewItem;
        }

        public IOConfigN5101APeer CompatibleInstrument
        {
            get { return m_compatibleInstrument; }
        }

        public ListViewItem ListViewItem
        {
            get { return m_listViewItem; }
        }
    }
}
