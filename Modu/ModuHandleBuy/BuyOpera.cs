/*
 * Reads the shop and global settings used by checkout and checks products for tracking batches.
 * The static methods give display names for order states, make types and the customer fields
 * logged on edits.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleBuy
{
    // 收银公共：门店销售仓（门店参数 SaleDepNo）、整单取整（SaleRoundTyep）、追溯校验、状态名称
    public class BuyOpera
    {
        private BaseDB m_DB;
        private SyemOpera m_SyemOpera;

        public BuyOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_SyemOpera = new SyemOpera(Connect);
        }

        public string GetSaleDepNo(string ShopNo)
        {
            return m_SyemOpera.GetShopConfig(ShopNo, "SaleDepNo");
        }

        public SaleRoundTyep GetRoundTyep()
        {
            return (SaleRoundTyep)m_SyemOpera.GetConfigInt("SaleRoundTyep");
        }

        // 追溯级别（TrackLevelType）非 0 时，商品须建有批次（Track_ProdInfo）
        public bool VerifProdTrack(string ShopNo, ProdBuyList ProdList, out string Err)
        {
            Err = "";
            if (m_SyemOpera.GetConfigInt("TrackLevelType") == 0) return true;
            // One query covers every distinct product on the list, so duplicate lines add no extra
            // lookups.
            vstring Track = m_DB.GetSqlTable("Track_ProdInfo", "ProdNo", new DBWhere("ProdNo", ProdList.Distinct(s => s.ProdNo)), null).Tovstring("ProdNo");
            // Only Sale lines must have a batch; other buy types pass, and the first failing line
            // is named in the error.
            ProdBuyMeta Item = ProdList.FindItem(s => s.BuyType == ProdBuyType.Sale && !Track.find(s.ProdNo));
            if (Item != null) Err = "商品 " + Item.ProdName + " 没有追溯批次！";
            return Item == null;
        }

        public static map<string, string> GetStateTypeMap()
        {
            map<string, string> Map = new map<string, string>();
            // Codes 0–3 and 5–7 have names; a state of 4 has no entry.
            foreach (var Item in new smap("0", "已下单", "1", "待制作", "2", "制作中", "3", "备货中", "5", "已提货", "6", "已作废", "7", "已退货").each()) Map.Add(Item.Key, Item.Value);
            return Map;
        }

        public static map<string, string> GetMakeTypeMap()
        {
            map<string, string> Map = new map<string, string>();
            Map.Add(sys._i(PreMakeType.Shop), "门店现货");
            Map.Add(sys._i(PreMakeType.Make), "工厂制作");
            return Map;
        }

        public static smap GetPreUserLogMap()
        {
            // Keys are the same twelve columns that BuyFinOrder.SaveUserInfo writes to
            // Buy_PreUserLog, so each logged FieldKay has a label.
            return new smap("UserName", "顾客", "UserMobile", "电话", "UserFinTime", "提货时间", "UserAddress", "地址", "MakeType", "制作方式", "FinShopNo", "提货门店", "MakeShopNo", "制作门店", "UserMemoStr", "备注", "UserFetchName", "提货人", "UserFetchMobile", "提货人电话", "UserDeliver", "配送方式", "UserLocation", "位置");
        }
    }
}
