/*
 * Carries one snapshot of the navigation state for the CategoryChanged event: the category key,
 * the 1-based page and the item found for that page. MsListViewNavigation2 builds a new instance
 * on each refresh from its current fields, and the properties are plain read/write with no checks.
 */
using System;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// 为MsListViewNavigation2事件CategoryChanged提供数据
    /// </summary>
    internal class ListViewNavigationEventArgs
    {
        /// <summary>
        /// Holds the key into the navigation data source, not the displayed category name.
        /// </summary>
        private string currentCategoryIndex;
        private int currentPage;
        /// <summary>
        /// Holds the single item stored at the current page, or null when that page has no item.
        /// </summary>
        private object currentData;

        /// <summary>
        /// 获取或设置变量currentCategoryIndex
        /// </summary>
        public string CurrentCategoryIndex
        {
            get
            {
                return currentCategoryIndex;
            }
            set
            {
                currentCategoryIndex = value;
            }
        }

        /// <summary>
        /// 获取或设置变量currentPage
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;
            }
        }

        /// <summary>
        /// 获取或设置变量currentData
        /// </summary>
        public object CurrentData
        {
            get
            {
                return currentData;
            }
            set
            {
                currentData = value;
            }
        }

        /// <summary>
        /// 实例化ListViewNavigationEventArgs类，重置为默认值
        /// </summary>
        public ListViewNavigationEventArgs()
            : this(String.Empty, 0, null)
        {
        }

        /// <summary>
        /// 实例化ListViewNavigationEventArgs类，初始化对象中的所有字段
        /// </summary>
        /// <param name="currentCategoryIndex">变量currentCategoryIndex</param>
        /// <param name="currentPage">变量currentPage</param>
        /// <param name="currentData">变量currentData</param>
        public ListViewNavigationEventArgs(string currentCategoryIndex, int currentPage, object currentData)
        {
            // The parameterless constructor routes here with an empty key, page 0 and no data.
            // Page 0 lies outside the 1-based range the navigation uses.
            this.currentCategoryIndex = currentCategoryIndex;
            this.currentPage = currentPage;
            this.currentData = currentData;
        }
    }
}
