/*
 * Answers cake-preorder questions from Cake_MakeRule and the shop list: whether products must be
 * made ahead, which shops may make them, and which of those shops to pick for a given shop.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleCake
{
    // 蛋糕预订的制作规则：Cake_MakeRule（ProdNo 规则商品，MakeShop 可制作门店，逗号分隔）
    public class CakePreOpera
    {
        private BaseDB m_DB;
        private ShopOpera m_ShopOpera;

        public CakePreOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
            m_ShopOpera = new ShopOpera(Connect);
        }

        // 可取货门店：全部门店
        public ShopList GetFinShop(CakePreInfoMeta PreInfo, vstring ProdNo)
        {
            return m_ShopOpera.GetShopList();
        }

        public bool IsPreMake(CakePreInfoMeta PreInfo, vstring ProdNo)
        {
            // True as soon as any rule row matches one of the products.
            return GetMakeRuleInfo(PreInfo, ProdNo) != null;
        }

        public CakeRuleMakeMeta GetMakeRuleInfo(CakePreInfoMeta PreInfo, vstring ProdNo)
        {
            // When several rows match, the row that comes first by RuleNo is used.
            smap Info = m_DB.GetSqlTable("Cake_MakeRule", new DBWhere("ProdNo", ProdNo), "RuleNo").GetTop();
            if (Info == null) return null;
            CakeRuleMakeMeta Rule = new CakeRuleMakeMeta();
            Rule.SetValue(Info);
            return Rule;
        }

        public ShopList GetMakeShopList(CakeRuleMakeMeta Rule, string ShopNo, string FinShop, string FinTime)
        {
            // Keeps only the shops whose ShopNo appears in the rule's MakeShop list; the shop and
            // time arguments are not read.
            return m_ShopOpera.GetShopList().FilterKay(s => s.ShopNo, sys.separ(Rule.MakeShop, ','));
        }

        // 离门店最近的：本店在列就是本店，否则第一个
        public ShopMeta GetLatelyShop(string ShopNo, ShopList List)
        {
            // Example: ShopNo A with list [B, A] gives A, and with list [B, C] gives B.
            return List.FindItem(s => s.ShopNo == ShopNo) ?? List.GetTop();
        }
    }
}
