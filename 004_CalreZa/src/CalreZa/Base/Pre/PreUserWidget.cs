/*
 * Sets up the customer part of a pre-order view: name, mobile, pickup date and hour, quick fill
 * from cached orders, memo with preset remarks, and a tag dialog. When the FinTimeEdit config
 * check is on, the pickup hour is a free time editor. Otherwise it is a tree select of half-hour
 * slots grouped into four periods of the day, with GetSurpHour badges showing the make shop's
 * remaining capacity per slot. Quick fill copies a cached order into the entity and refreshes the
 * view.
 */
using ModuBase;
using ModuClientControl;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCake;
using ModuHandleDict;
using ModuHandleMarket;
using DalsaRio;
using ModuViewBox;
using TorteRia;
using System.Linq;

namespace CalreZa.Pre
{
    internal class PreUserWidget
    {
        private ConnectManag m_Connect;
        private IPreInfoData m_Inter;

        private SyemOpera m_SyemOpera;
        private MarketTagOpera m_TagOpera;
        private CakeCapaOpera m_CapaOpera;

        public PreUserWidget(IPreInfoData Inter)
        {
            m_Inter = Inter;
            m_Connect = Inter.GetBaseView().m_Connect;

            m_SyemOpera = new SyemOpera(m_Connect);
            m_TagOpera = new MarketTagOpera(m_Connect);
            m_CapaOpera = new CakeCapaOpera(m_Connect);
        }

        public void InitView(HtmlViewData HtmlView)
        {
            HtmlView.Control.SetEdit("UserName");
            HtmlView.Edit.SetEdit("UserMobile");

            HtmlView.Widget.SetDate("UserFinDay");

            if (m_SyemOpera.GetConfigCheck("PreUserInfo", "FinTimeEdit") == true)
            {
                HtmlView.Widget.SetTime("UserFinHour");
            }
            else
            {
                HtmlView.Widget.SetTreeSelect("UserFinHour", OnFinHourParam);
            }

            HtmlView.Widget.SetSelect("UserQuick", "", OnUserQuickData, OnUserQuickChanged);
            HtmlView.Control.SetMemoEdit("UserMemoStr");
            // The memo offers the remark list stored for pre-orders as pick-able text.
            HtmlView.Widget.SetTextSelect("UserMemoStr", new RemarOpera(m_Connect).GetRemarList(RemarType.PreOrder));

            HtmlView.Event.AddClick("TagItem", OnTagItem);
        }

        private TreeSelectParam OnFinHourParam()
        {
            vmap HourData = new vmap();

            // Hours 6 to 23 give 36 slots. Hours below 12 go to period 1, 12–13 to 2, 14–18 to 3
            // and 19 and later to 4. Example: Hour 13 adds slots named "13:00" and "13:30" in
            // period 2.
            for (int Hour = 6; Hour < 24; Hour++)
            {
                string CateKay = "";
                if (Hour < 12) CateKay = "1";
                if (Hour >= 12 && Hour < 14) CateKay = "2";
                if (Hour >= 14 && Hour < 19) CateKay = "3";
                if (Hour >= 19) CateKay = "4";

                HourData.Add(new smap("Kay", sys._FixNum(Hour, 2) + ":00:00", "Name", Hour.ToString() + ":00", "Cate", CateKay));
                HourData.Add(new smap("Kay", sys._FixNum(Hour, 2) + ":30:00", "Name", Hour.ToString() + ":30", "Cate", CateKay));
            }

            TreeSelectParam Param = new TreeSelectParam();
            Param.CateData = new smap("1", "上午", "2", "中午", "3", "下午", "4", "晚上");
            Param.Data = HourData;
            // Badge keys use the same _FixNum-based format as the slot keys above, so each badge
            // lines up with its slot.
            Param.Badge = GetSurpHour();
            return Param;
        }

        private smap GetSurpHour()
        {
            if (m_SyemOpera.GetConfigCheck("PreUserInfo", "FinTimeEdit") == true) return null;

            PreInfoEntityMeta Entity = m_Inter.GetEntity();
            // Badges need a requested time, a make shop, a Make order and a capacity plan for that
            // shop and time; failing any of these returns null and shows no badges.
            if (Entity.UserFinTime == "" || Entity.MakeShopNo == "") return null;
            if (Entity.MakeType != PreMakeType.Make) return null;
            if (m_CapaOpera.GetPlanInfo(Entity.MakeShopNo, Entity.UserFinTime) == null) return null;

            CakePreInfoMeta PreInfo = new CakePreInfoMeta(Entity.ShopNo, ModuConfig.Config.ShopNo, Entity.UserDeliver, Entity.SourceType);
            // Quantities are grouped per product number; a zero result means nothing counts
            // against capacity, so no badges are shown.
            double MakeNum = m_CapaOpera.GetMakeNum(PreInfo, Entity.ProdList.GroupBy(s => s.ProdNo, s => s.ItemCnt));
            if (MakeNum == 0) return null;

            smap SurpData = m_CapaOpera.GetSurpMake(Entity.MakeShopNo, Entity.UserFinTime);
            smap Data = new smap();
            for (int Hour = 6; Hour < 24; Hour++)
            {
                // Capacity is keyed by minute of the day as text. Example: 14:30 reads key "870"
                // (14 × 60 + 30).
                double Num1 = SurpData[(Hour * 60).ToStr()].ToDouble();
                double Num2 = SurpData[(Hour * 60 + 30).ToStr()].ToDouble();

                // A slot shows its remaining number only when it can hold the whole order.
                // Example: MakeNum 3 with 5 left shows "5"; with 2 left it shows the not-makeable
                // text.
                if (Num1 >= MakeNum)
                {
                    Data.Add(sys._FixNum(Hour, 2) + ":00:00", Num1.ToStr());
                }
                else
                {
                    Data.Add(sys._FixNum(Hour, 2) + ":00:00", "不可生产");
                }
                if (Num2 >= MakeNum)
                {
                    Data.Add(sys._FixNum(Hour, 2) + ":30:00", Num2.ToStr());
                }
                else
                {
                    Data.Add(sys._FixNum(Hour, 2) + ":30:00", "不可生产");
                }
            }

            return Data;
        }

        private smap OnUserQuickData()
        {
            BuyCachePre PreInfo = new BuyCachePre(m_Connect);
            PreUserCacheList Data = PreInfo.QueryPreList(ModuConfig.Config.ShopNo);
            // Each cached order is listed under its SID and labelled with the name and mobile
            // joined by a space.
            return Data.Tosmap(s => s.SID, s => s.UserName + " " + s.UserMobile);
        }

        private void OnUserQuickChanged(HtmlEventArgs Event, string Value)
        {
            BuyCachePre PreInfo = new BuyCachePre(m_Connect);

            PreUserCacheMeta Info = PreInfo.GetOrderInfo(Value);
            // An unknown entry changes nothing; otherwise the cached order overwrites the entity's
            // fields before the view refresh.
            if (Info == null) return;

            m_Inter.GetEntity().SetValue(Info);
            m_Inter.UpViewData();
        }

        private void OnTagItem(string ID, HtmlEventArgs Event)
        {
            PreInfoEntityMeta Entity = m_Inter.GetEntity();

            PreTagView PreTag = new PreTagView(Entity.TagItem);
            // Cancelling keeps the existing TagItem.
            if (PreTag.ShowDialog(m_Inter.GetBaseView()) == false) return;

            Entity.TagItem = PreTag.GetTagValue();
        }

    }

}
