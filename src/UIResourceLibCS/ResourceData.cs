using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace UIResourceLibCS
{
    /// <summary>
    /// The items of a resource pack, in archive order.
    /// </summary>
    public class ResourceData : IEnumerable<RescBase>
    {
        private List<RescBase> m_lstItems = new List<RescBase>();

        internal void Add(RescBase item)
        {
            m_lstItems.Add(item);
        }

        public int Count
        {
            get { return m_lstItems.Count; }
        }

        public RescBase this[int nIndex]
        {
            get { return m_lstItems[nIndex]; }
        }

        /// <summary>
        /// The image of that name; null when there is none.
        /// </summary>
        public Image GetImage(string strName)
        {
            foreach (RescBase item in m_lstItems)
            {
                if (item is RescImage && item.Name == strName) return ((RescImage)item).Img;
            }
            return null;
        }

        /// <summary>
        /// The first config item; null when there is none.
        /// </summary>
        public RescConfig GetConfigFileStream()
        {
            foreach (RescBase item in m_lstItems)
            {
                if (item is RescConfig) return (RescConfig)item;
            }
            return null;
        }

        public void Dispose()
        {
            foreach (RescBase item in m_lstItems)
            {
                if (item is RescImage) ((RescImage)item).Img.Dispose();
            }
        }

        public IEnumerator<RescBase> GetEnumerator()
        {
            return m_lstItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
