/*
 * Sets a list view up for picking one whole row in details view, and answers whether a row is
 * selected and which one, for the list view controllers.
 */
namespace Agilent.BasebandStudio.IOConfig.Resources
{
    using System.Windows.Forms;

    public class SingleRowSelectDetailsListViewAdapter
    {
        private ListView m_listView = null;

        public SingleRowSelectDetailsListViewAdapter(ListView listView)
        {
            m_listView = listView;
            m_listView.MultiSelect = false;
            m_listView.FullRowSelect = true;
            m_listView.View = View.Details;
        }

        public ListView ListView
        {
            get { return m_listView; }
        }

        public bool HasSelection
        {
            get { return m_listView.SelectedIndices.Count > 0; }
        }

        /// <summary>
        /// The selected row's index, or -1 without a selection.
        /// </summary>
        public int SelectedIndex
        {
            get { return HasSelection ? m_listView.SelectedIndices[0] : -1; }
        }
    }
}
