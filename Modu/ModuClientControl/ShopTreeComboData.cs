/*
 * Supplies the shop picker with a flat list: one row per shop, keyed by ShopNo and shown by
 * ShopName, with no category data set.
 */
using ModuControl;
using ModuData;
using ModuHandleBase;

namespace ModuClientControl
{
    // 门店选择的数据（不分类）
    public class ShopTreeComboData : BaseTreeData
    {
        public ShopTreeComboData(ConnectManag Connect, ShopList Shop)
        {
            Kay = "ShopNo";
            Name = "ShopName";
            Data = Shop.ToVmap();
        }
    }
}
