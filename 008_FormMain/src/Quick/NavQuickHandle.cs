/*
 * Builds the three quick-menu tab models from permissions and server data. Each Get...Entity call
 * starts from NewEntity, which fills the same three-tab strip and marks the requested tab active,
 * and then adds buttons or info rows. Buttons come from the fixed m_ButtonList and are kept only
 * when the FunHandle permits that view. KPI figures and notices are queried from the server
 * database for the configured shop and the day from sys.GetDay(). GetButtonChecked offers the same
 * button list to the settings picker.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using DalsaRio;
using DaltaTorMain.Menu;

namespace DaltaTorMain.Quick
{
    // 快捷菜单数据：可打开的页面（按权限）、本店今日销售、今日通知
    public class NavQuickHandle
    {
        private BaseDB m_DB;
        private FunHandle m_FunHandle;
        /// <summary>
        /// Maps full view class names to button captions; the key is checked for permission and its
        /// last dot-separated part becomes the button ID.
        /// </summary>
        private smap m_ButtonList = new smap(
            "ModuClientViewMove.MoveOrderNew", "新开单据",
            "ModuClientViewCard.CardListQuery", "卡查询",
            "ModuClientViewChie.ChieInfoView", "客户",
            "ModuClientViewRare.RareShiftView", "班次交接");

        public NavQuickHandle(ConnectManag Connect, FunHandle Fun)
        {
            // All queries in this class run against the server database taken once here.
            m_DB = Connect.GetServerDB();
            m_FunHandle = Fun;
        }

        private QuickEntityMeta NewEntity(string Nav)
        {
            QuickEntityMeta Meta = new QuickEntityMeta() { NavList = new ItemEntityList() };
            foreach (var Item in new smap("Button", "快捷", "KPI", "业绩", "Warn", "提醒").each())
            {
                // Only the tab whose key equals Nav is active; a Nav matching no key leaves all
                // three tabs inactive.
                Meta.NavList.Add(new ItemEntityMeta(Item.Key, Item.Value) { IsActive = Item.Key == Nav });
            }
            return Meta;
        }

        public QuickEntityMeta GetButtonEntity()
        {
            QuickEntityMeta Meta = NewEntity("Button");
            foreach (var Item in m_ButtonList.each())
            {
                // For example, ModuClientViewCard.CardListQuery becomes a button with ID
                // CardListQuery and caption 卡查询, but only when permitted.
                if (m_FunHandle.IsFun(Item.Key)) Meta.ButtonList.Add(new ItemEntityMeta(sys.separ(Item.Key, '.').GetLast(), Item.Value));
            }
            return Meta;
        }

        public QuickEntityMeta GetKPIEntity()
        {
            QuickEntityMeta Meta = NewEntity("KPI");
            // COUNT without GROUP BY always returns one row and IFNULL turns an empty sum into 0,
            // so GetTop always has a row with both fields.
            smap Sale = m_DB.GetSqlQuery("SELECT COUNT(*) AS Num, IFNULL(SUM(Consume), 0) AS Amt FROM Buy_SaleMaster WHERE ShopNo = @ShopNo AND OptTime >= @Day", new smap("ShopNo", Config.ShopNo, "Day", sys.GetDay())).GetTop();
            Meta.InfoList.Add(new ItemEntityMeta(Sale["Num"], "今日单数"));
            // The amount text is parsed and re-formatted with two decimals, so 1234.5 shows as
            // 1234.50.
            Meta.InfoList.Add(new ItemEntityMeta(Sale["Amt"].ToDouble().ToString("0.00"), "今日销售额"));
            return Meta;
        }

        public QuickEntityMeta GetWarnEntity()
        {
            QuickEntityMeta Meta = NewEntity("Warn");
            // Rows with an empty ShopNo match as well as the shop's own; each notice becomes an
            // item with its content as ID and its title as name.
            foreach (smap Row in m_DB.GetSqlQuery("SELECT Title, Content FROM Note_Notice WHERE ShopNo IN ('', @ShopNo) AND CreateTime >= @Day ORDER BY NoteID", new smap("ShopNo", Config.ShopNo, "Day", sys.GetDay())).each())
            {
                Meta.InfoList.Add(new ItemEntityMeta(Row["Content"], Row["Title"]));
            }
            return Meta;
        }

        // 快捷设置：可选的快捷按钮
        public GroupCheckedParam GetButtonChecked()
        {
            mmap Data = new mmap();
            // The picker receives one group holding all four candidate buttons, without the
            // permission filter used by GetButtonEntity.
            Data.Add("快捷", m_ButtonList);
            return new GroupCheckedParam(Data);
        }
    }
}
