/*
 * Hands out a PrintSource bound to the server database for the requested document type.
 */
using ModuData;

namespace ModuHandlePrint
{
    // 打印：按单据类型取打印数据源
    public class PrintOpera
    {
        private ConnectManag m_Connect;

        public PrintOpera(ConnectManag Connect)
        {
            m_Connect = Connect;
        }

        /// <summary>
        /// Each call builds a new source; nothing is cached.
        /// </summary>
        public PrintSource GetPrintSource(PrintOrderType Type)
        {
            return new PrintSource(m_Connect.GetServerDB(), Type);
        }
    }
}
