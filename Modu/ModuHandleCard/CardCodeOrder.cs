/*
 * Resolves a member pay code to its card number.
 */
using System;
using ModuBase;
using ModuData;

namespace ModuHandleCard
{
    // 会员支付码：Card_PayCode（会员端生成）
    public class CardCodeOrder
    {
        private BaseDB m_DB;

        public CardCodeOrder(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 生成不超过 Expire 秒的码对应的卡号，没有或过期为 ""
        public string GetCardNo(string PayCode, int Expire)
        {
            DBWhere Where = new DBWhere("PayCode", PayCode);
            // The window runs in local time from Expire seconds ago up to now, so Expire 60
            // accepts codes created within the last minute.
            Where.Add("CreateTime", DateTime.Now.AddSeconds(-Expire).ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            smap Info = m_DB.GetSqlTable("Card_PayCode", "CardNo", Where, null).GetTop();
            // Only the first matching row is used.
            return Info == null ? "" : Info["CardNo"];
        }
    }
}
