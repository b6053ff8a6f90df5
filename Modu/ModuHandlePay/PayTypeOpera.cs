using ModuBase;
using ModuData;

namespace ModuHandlePay
{
    // 付款方式：Dict_PayType（State=1 在用）；0 现金 1 卡 2 券，99xx 扫码，97xx/98xx 第三方接口
    public class PayTypeOpera
    {
        private BaseDB m_DB;

        public PayTypeOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }
    }
}
