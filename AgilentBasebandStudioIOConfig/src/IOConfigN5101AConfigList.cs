/*
 * Wraps an ArrayList as a plain collection of IOConfigN5101AConfig objects that raises no events.
 * IOConfigN5101AConfigManager builds a fresh one each time its N5101AConfigList is read.
 */
using System;
using System.Collections;

namespace Agilent.BasebandStudio.IOConfig
{
	public class IOConfigN5101AConfigList : IEnumerable
	{
		#region Constructors
        
        public IOConfigN5101AConfigList()
		{
            m_arrayList = new ArrayList();
		}

        public IOConfigN5101AConfigList(int capacity)
        {
            m_arrayList = new ArrayList(capacity);
        }

		#endregion

		#region Properties

        /// <summary>
        /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the ArrayList.
        /// </summary>
        public IOConfigN5101AConfig this[int index] { get { return (IOConfigN5101AConfig)m_arrayList[index]; } }
        public int Count { get { return m_arrayList.Count; } }

		#endregion

		#region Methods

        public IEnumerator GetEnumerator()
        {
            return m_arrayList.GetEnumerator();
        }

        /// <summary>
        /// Duplicates and null are accepted.
        /// </summary>
        public void Add(IOConfigN5101AConfig config)
        {
            m_arrayList.Add(config);
        }

        public void AddRange(IOConfigN5101AConfig[] configs)
        {
            m_arrayList.AddRange(configs);
        }

        public bool Contains(IOConfigN5101AConfig config)
        {
            return m_arrayList.Contains(config);
        }

        /// <summary>
        /// Removes only the first match and silently ignores an item that is not present.
        /// </summary>
        public void Remove(IOConfigN5101AConfig config)
        {
            m_arrayList.Remove(config);
        }

		#endregion

        #region Members

        ArrayList m_arrayList;

        #endregion
	}
}
