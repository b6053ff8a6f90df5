/*
 * Splits an in-memory vmap into fixed-size pages numbered from 0. SetData keeps the caller's vmap
 * rather than a copy.
 */
using System;

namespace ModuBase
{
    // 内存分页
    public class MemoryPage
    {
        private int m_PageSize;
        private vmap m_Data = new vmap();

        public MemoryPage(int PageSize)
        {
            m_PageSize = PageSize;
        }

        public void SetData(vmap Data)
        {
            m_Data = Data;
        }

        public int GetPageSum()
        {
            // Rounds up: 25 rows at size 10 give 3 pages. PageSize must be positive.
            return (m_Data.size() + m_PageSize - 1) / m_PageSize;
        }

        public vmap GetPageData(int Page)
        {
            vmap Result = new vmap();
            int Start = Page * m_PageSize;
            for (int i = Start; i < Math.Min(Start + m_PageSize, m_Data.size()); i++) Result.Add(m_Data[i]);
            return Result;
        }

        // 指定页，页号越界时取首页或末页
        public vmap NumPage(int Page)
        {
            // Page 7 of 3 gives page 2. With no data the page sum is 0, so page 0 is used and the
            // result is empty.
            return GetPageData(Math.Max(0, Math.Min(Page, GetPageSum() - 1)));
        }
    }
}
