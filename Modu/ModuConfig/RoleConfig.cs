/*
 * Read-only view over a role's item map; each getter reads the raw string and converts it to the
 * wanted type.
 */
using ModuBase;

namespace ModuConfig
{
    // 角色功能参数（项 → 值），如 DiscountMin、PriceEditUse、MoveTypeInfo
    public class RoleConfig
    {
        private smap m_Item;

        public RoleConfig(smap Item)
        {
            m_Item = Item;
        }

        public string GetItem(string Kay)
        {
            return m_Item[Kay];
        }

        public bool GetItemBool(string Kay)
        {
            // Accepts "1", or "true" in any case; any other text, such as "yes", is false.
            return m_Item[Kay] == "1" || m_Item[Kay].ToLower() == "true";
        }

        public int GetItemInt(string Kay)
        {
            return m_Item[Kay].ToInt();
        }

        public double GetItemDouble(string Kay)
        {
            return m_Item[Kay].ToDouble();
        }

        // 逗号分隔的值中含 Value
        public bool GetItemCheck(string Kay, string Value)
        {
            // Splits the item at commas and checks for an exact element; for example, item "A,B,C"
            // with Value "B" gives true.
            return sys.separ(m_Item[Kay], ',').find(Value);
        }
    }
}
