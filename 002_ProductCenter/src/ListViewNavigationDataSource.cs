/*
 * Stores items grouped by category keys and serves them one item per page for the list-view
 * navigation. The constructor fixes the set of keys from the given key-to-name dictionary and
 * gives each key an empty list. AddData fills those lists, and ClearData empties them without
 * removing keys. Each read first checks the key against categories and then indexes dataSource,
 * which works because the constructor gave both dictionaries the same keys. Page numbers are
 * 1-based, so page n is the nth item added to that category.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Items per category are kept in insertion order, and one item counts as one page, so the page
    /// range of a category is 1 to its item count.
    /// </summary>
    internal class ListViewNavigationDataSource
    {
        /// <summary>
        /// 变量categories
        /// </summary>
        private Dictionary<string, string> categories;
        /// <summary>
        /// 变量dataSource
        /// </summary>
        private Dictionary<string, List<object>> dataSource;

        /// <summary>
        /// 实例化ListViewNavigationDataSource类，初始化对象中的所有字段
        /// </summary>
        /// <param name="categories">变量categories</param>
        public ListViewNavigationDataSource(Dictionary<string, string> categories)
        {
            this.categories = categories;
            // Each key gets its own empty list up front, so AddData, GetData and the page methods
            // can index dataSource directly once categories confirms the key.
            this.dataSource = new Dictionary<string, List<object>>();
            foreach (KeyValuePair<string, string> pair in categories)
            {
                this.dataSource.Add(pair.Key, new List<object>());
            }
        }

        /// <summary>
        /// 返回分类名
        /// </summary>
        /// <param name="categoryIndex"></param>
        /// <returns></returns>
        public string GetCategoryName(string categoryIndex)
        {
            // An unknown key yields an empty string rather than an exception.
            if (categories.ContainsKey(categoryIndex))
            {
                return categories[categoryIndex];
            }
            return String.Empty;
        }

        /// <summary>
        /// 返回分类索引
        /// </summary>
        /// <returns></returns>
        public List<string> GetCategoryIndexes()
        {
            return categories.Keys.ToList();
        }

        /// <summary>
        /// 新增实体至指定分类
        /// </summary>
        /// <param name="categoryIndex"></param>
        /// <param name="data"></param>
        public void AddData(string categoryIndex, object data)
        {
            // An unknown key is ignored silently and the item is dropped; duplicates are allowed
            // and each takes its own page.
            if (categories.ContainsKey(categoryIndex))
            {
                dataSource[categoryIndex].Add(data);
            }
        }

        /// <summary>
        /// 清空全部实体
        /// </summary>
        public void ClearData()
        {
            foreach (KeyValuePair<string, List<object>> pair in dataSource)
            {
                // Only the lists are emptied; the keys stay, so categories and dataSource keep
                // matching keys.
                pair.Value.Clear();
            }
        }

        /// <summary>
        /// 返回指定分类以及指定页数的实体
        /// </summary>
        /// <param name="categoryIndex"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public object GetData(string categoryIndex, int page)
        {
            if (categories.ContainsKey(categoryIndex))
            {
                List<object> dataPerPage = dataSource[categoryIndex];
                // Example: with 3 items, page 2 returns the item at index 1. Page 0, a negative
                // page or page 4 returns null, and so does any page of an empty category.
                if (page >= 1 && page <= dataPerPage.Count && dataSource[categoryIndex].Count > 0)
                {
                    return dataSource[categoryIndex][page - 1];
                }
            }
            return null;
        }

        /// <summary>
        /// 返回指定分类下全部实体
        /// </summary>
        /// <param name="categoryIndex"></param>
        /// <returns></returns>
        public List<object> GetPageData(string categoryIndex)
        {
            if (categories.ContainsKey(categoryIndex))
            {
                // The stored list itself is returned, not a copy, so changes made through it show
                // up in later reads.
                return dataSource[categoryIndex];
            }
            return new List<object>();
        }

        /// <summary>
        /// 返回所有分类下全部实体
        /// </summary>
        /// <returns></returns>
        public List<object> GetAllData()
        {
            List<object> allData = new List<object>();

            // Lists are concatenated in the dictionary's enumeration order, each keeping its
            // insertion order.
            foreach (KeyValuePair<string, List<object>> pair in dataSource)
            {
                allData.AddRange(pair.Value);
            }

            return allData;
        }

        /// <summary>
        /// 返回指定分类下的最小分页
        /// </summary>
        /// <param name="categoryIndex"></param>
        /// <returns></returns>
        public int GetMinPage(string categoryIndex)
        {
            if (categories.ContainsKey(categoryIndex))
            {
                // Both branches give 1, so the first page is 1 for every key, known or not.
                return 1;
            }
            return 1;
        }

        /// <summary>
        /// 返回指定分类下的最大分页
        /// </summary>
        /// <param name="categoryIndex"></param>
        /// <returns></returns>
        public int GetMaxPage(string categoryIndex)
        {
            // Example: 5 items give 5. An empty or unknown category gives 1, which keeps the
            // "current/max" display at "1/1" rather than "1/0".
            if (categories.ContainsKey(categoryIndex) && dataSource[categoryIndex].Count > 0)
            {
                return dataSource[categoryIndex].Count;
            }
            return 1;
        }
    }
}
