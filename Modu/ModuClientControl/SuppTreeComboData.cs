/*
 * Splits a shop's supplier tree into categories and suppliers. Rows whose SuppNo starts with "#"
 * become the category map from SuppNo to SuppName. The other rows are the selectable suppliers,
 * linked to a category through PareNo.
 */
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandlePurc;

namespace ModuClientControl
{
    // 门店可用的供应商，按供应商类别分页
    public class SuppTreeComboData : BaseTreeData
    {
        public SuppTreeComboData(ConnectManag Connect, string ShopNo)
        {
            vmap Tree = new PurcSuppOpera(Connect).GetSuppTreeData(ShopNo);
            CateKay = "PareNo";
            Kay = "SuppNo";
            Name = "SuppName";
            CateData = Tree.Where(s => s["SuppNo"].StartsWith("#")).Tosmap("SuppNo", "SuppName");
            Data = Tree.Where(s => !s["SuppNo"].StartsWith("#"));
        }
    }
}
