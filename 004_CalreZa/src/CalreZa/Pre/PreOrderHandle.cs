/*
 * Queries and checks pre-orders for the shop in Config.ShopNo. UpOrderList fills a cached list
 * that GetOrderEntity hands out, and the SID overload refreshes one cached row. Each Verif method
 * reloads the master record by SID and returns false, with a message in Err, when the order's
 * state or source bars the action. GetUserLog turns stored codes in the change log into readable
 * names. All helpers are built from the one ConnectManag given to the constructor.
 */
using ModuBase;
using ModuClientView;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using CalreZa.Prod;
using CalreZa.Take;
using ModuInterBuy;
using ModuInterPay;
using ModuViewBox;
using TorteRia;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CalreZa.Pre
{
    class PreOrderHandle
    {
        private ConnectManag m_Connect;
        private BuyPreQuery m_PreQuery;
        private BuyExtendOpera m_ExtendOpera;

        private ShopOpera m_ShopOpera;
        private SyemOpera m_SyemOpera;

        /// <summary>
        /// One instance for the handle's lifetime: UpOrderList clears and refills it rather than
        /// replacing it, so a list already returned by GetOrderEntity sees the new rows.
        /// </summary>
        private OrderEntityList m_OrderEntity = new OrderEntityList();

        public PreOrderHandle(ConnectManag Connect)
        {
            m_Connect = Connect;

            m_ShopOpera = new ShopOpera(Connect);
            m_SyemOpera = new SyemOpera(Connect);
            m_PreQuery = new BuyPreQuery(Connect);
            m_ExtendOpera = new BuyExtendOpera(Connect);
        }

        public OrderEntityList GetOrderEntity()
        {
            return m_OrderEntity;
        }

        /// <summary>
        /// The shop-level setting wins; zero or below falls back to the global key of the same
        /// name, e.g. shop 0 and global 30 gives 30. If both are unset the result can still be zero
        /// or below.
        /// </summary>
        public int GetQueryDayMax()
        {
            int DayMax = m_SyemOpera.GetShopConfigInt(Config.ShopNo, "ShopQueryDayMax");
            if (DayMax <= 0)
                DayMax = m_SyemOpera.GetConfigInt("ShopQueryDayMax");

            return DayMax;
        }


        /// <summary>
        /// Wait, Succe and Refund each load a fixed list for the shop; Order runs a query, either
        /// by DBWhere or by search text.
        /// </summary>
        public enum QueryMode
        {
            Wait,
            Succe,
            Refund,
            Order,
        }

        /// <summary>
        /// Loads rows for the chosen mode, attaches a DeliveryState to each row through DeliverSID,
        /// fills SourceName, then replaces the cached entity list.
        /// </summary>
        public void UpOrderList(QueryMode Mode, DBWhere Query, string Search)
        {
            vmap data;
            if (Mode == QueryMode.Wait)
            {
                data = m_PreQuery.GetWaitFinList(Config.ShopNo).ToVmap();
            }
            else if (Mode == QueryMode.Succe)
            {
                data = m_PreQuery.GetSucceFinList(Config.ShopNo).ToVmap();
            }
            else if (Mode == QueryMode.Refund)
            {
                data = m_PreQuery.GetRefundList(Config.ShopNo).ToVmap();
            }
            else 
            {
                // Only an exactly empty string uses the DBWhere filter; any other Search value,
                // null included, takes the text-search branch and ignores Query.
                if (Search == "")
                {
                    data = m_PreQuery.QueryPreList(Config.ShopNo, Query).ToVmap();
                }
                else 
                {
                    data = m_PreQuery.QueryPreList(Config.ShopNo, Search).ToVmap();
                } 
            }

            // Only rows with a non-empty DeliverSID, passed through Distinct on that key, are
            // looked up; AddExtend joins the results back onto every row through DeliverSID as
            // DeliveryState.
            var deliverState = m_PreQuery.GetDeliveryState(
                data.Where((s) => s["DeliverSID"] != "").Distinct("DeliverSID"));
            data.AddExtend("DeliverSID", "DeliveryState", deliverState);

            m_ExtendOpera.ExtendSourceName(data, "SourceName");

            // Clear before AddRange so rows from the previous mode do not remain.
            m_OrderEntity.clear();
            m_OrderEntity.AddRange(new OrderEntityList(data));
        }

        /// <summary>
        /// Refreshes one cached row from a fresh GetOrderInfo; an SID not in the cache is ignored.
        /// DeliveryState and SourceName are not recomputed here.
        /// </summary>
        public void UpOrderList(string SID)
        {
            var row = m_OrderEntity.FindItem((s) => s.SID == SID);
            if (row == null) return;

            row.SetValue(m_PreQuery.GetOrderInfo(SID));
        }


        /// <summary>
        /// Rewrites OldValue and NewValue in place: shop-number fields become shop names and
        /// MakeType codes go through the make-type map; other fields are left as stored.
        /// </summary>
        public vmap GetUserLog(string SID)
        {
            var data = m_PreQuery.GetPreUserLog(SID);

            foreach (var row in data.each())
            {
                if (row["FieldKay"] == "MakeShopNo" || row["FieldKay"] == "FinShopNo")
                {
                    row["OldValue"] = m_ShopOpera.GetShopName(row["OldValue"]);
                    row["NewValue"] = m_ShopOpera.GetShopName(row["NewValue"]);
                }
                else if (row["FieldKay"] == "MakeType")
                {
                    row["OldValue"] = BuyOpera.GetMakeTypeMap().Get(row["OldValue"]);
                    row["NewValue"] = BuyOpera.GetMakeTypeMap().Get(row["NewValue"]);
                }
            }

            return data;
        }

        /// <summary>
        /// Editing is allowed only in the Order, Wait or Make states; Finish and Repeal get their
        /// own messages and any other state gets a generic one.
        /// </summary>
        public bool VerifUserEdit(string SID, out string Err)
        {
            Err = "";

            PreMasterMeta Master = m_PreQuery.GetOrderInfo(SID);
            if (Master.State == PreStateType.Finish)
            {
                Err = "该单已提货无法修改!";
                return false;
            }
            else if (Master.State == PreStateType.Repeal)
            {
                Err = "该单已作废无法修改!";
                return false;
            }
            else if (!sys.IsIn(Master.State,
                PreStateType.Order, PreStateType.Wait, PreStateType.Make))
            {
                Err = "该单无法修改!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takeout sources are refused and pointed to the takeout screen; for all others
        /// BuyExtendOrder decides and supplies Err.
        /// </summary>
        public bool VerifFin(string SID, out string Err)
        {
            PreMasterMeta Master = m_PreQuery.GetOrderInfo(SID);
            if (sys.IsIn(Master.SourceType,
                BuySourceType.ShopTkaOut,
                BuySourceType.ShopTkaOutNat, BuySourceType.ShopTkaOutApp))
            {
                Err = "请到 前台->外卖订单 处理提货！";
                return false;
            }

            BuyExtendOrder Extend = new BuyExtendOrder(Config.ShopNo, m_Connect);
            if (!Extend.VerifFin(Master, out Err))
                return false;

            return true;
        }

        /// <summary>
        /// Cancel and refund apply the same rule: the three ShopTkaOut source types and the AiFood
        /// app are refused.
        /// </summary>
        public bool VerifCancel(string SID, out string Err)
        {
            Err = "";

            PreMasterMeta Master = m_PreQuery.GetOrderInfo(SID);

            if (sys.IsIn(Master.SourceType, BuySourceType.ShopTkaOut, BuySourceType.ShopTkaOutNat, BuySourceType.ShopTkaOutApp))
            {
                Err = "外卖订单无法主动作废！";
                return false;
            }
            else if (sys.IsIn(Master.SourceApp, BuySourceApp.AiFood))
            {
                Err = "商品识别订单，无法主动作废！";
                return false;
            }

            return true;
        }

        public bool VerifRefund(string SID, out string Err)
        {
            Err = "";

            PreMasterMeta Master = m_PreQuery.GetOrderInfo(SID);

            if (sys.IsIn(Master.SourceType, BuySourceType.ShopTkaOut, BuySourceType.ShopTkaOutNat, BuySourceType.ShopTkaOutApp))
            {
                Err = "外卖订单无法主动退货！";
                return false;
            }
            else if (sys.IsIn(Master.SourceApp, BuySourceApp.AiFood))
            {
                Err = "商品识别订单，无法主动退货！";
                return false;
            }

            return true;
        }

        /// <summary>
        /// The state checks run first, so a repealed or refunded takeout order gets the voided
        /// message. This takeout list also includes ShopTkaOutMini, which the cancel and refund
        /// checks do not.
        /// </summary>
        public bool VerifInvoice(string SID, out string Err)
        {
            Err = "";

            PreMasterMeta Master = m_PreQuery.GetOrderInfo(SID);
            if (Master.State == PreStateType.Repeal || Master.State == PreStateType.Refund)
            {
                Err = "订单已作废，无法开发票！";
                return false;
            }
            else if (Master.State != PreStateType.Finish)
            {
                Err = "订单未提货，无法开发票！";
                return false;
            }
            else if (sys.IsIn(Master.SourceType, BuySourceType.ShopTkaOut, BuySourceType.ShopTkaOutNat, BuySourceType.ShopTkaOutApp, BuySourceType.ShopTkaOutMini))
            {
                Err = "外卖订单，无法开发票！";
                return false;
            }
            else if (sys.IsIn(Master.SourceType, BuySourceType.SeeShopBuy))
            {
                Err = "该单无法开发票！";
                return false;
            }

            return true;
        }

        
    }
}
