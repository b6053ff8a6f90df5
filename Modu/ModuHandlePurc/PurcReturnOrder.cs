/*
 * Handles purchase return documents on the shared arrival/return base, with the type fixed to
 * 采购退货. Callers run VerifSave before SaveOrder and VerifConfirm before ConfirmOrder. On confirm,
 * one SQL batch marks the document confirmed, subtracts the returned quantities from depot stock,
 * and adds the return amount to the linked purchase order's ReturnSum. Both checks compare
 * quantities against the current depot stock.
 */
using ModuBase;
using ModuData;

namespace ModuHandlePurc
{
    // 采购退货单；确认时减库存，并记入采购订单的退货金额
    public class PurcReturnOrder : PurcStorOrder
    {
        public PurcReturnOrder(ConnectManag Connect) : base(Connect, PurcStorType.采购退货)
        {
        }

        // 从到货单退货：明细为到货单的
        public PurcStorDetailList NewDetailList(PurcStorMasterMeta Master)
        {
            // Reads the detail rows already stored under the given master's SID.
            return ReadDetail(Master.SID);
        }

        public PurcStorMasterMeta GetReOrderInfo(string SID)
        {
            return ReadMaster(SID);
        }

        public PurcStorDetailList GetReOrderDetail(string SID)
        {
            return ReadDetail(SID);
        }

        // 出库仓库必填；退货数不为负、合计大于 0、不超过仓库库存
        public bool VerifSave(PurcStorMasterMeta Master, PurcStorDetailList Detail, out string Err)
        {
            // Saved is false here, so a new unsaved document passes; only an already confirmed one
            // is rejected.
            if (!VerifState(Master.SID, false, out Err)) return false;
            if (Master.DepNo == "") Err = "请先选择一个出库仓库！";
            else if (Detail.Where(s => s.Qty < 0).size() > 0) Err = "退货数不能小于 0！";
            else if (Detail.GetSum(s => s.Qty) <= 0) Err = "请输入退货数！";
            else Err = VerifStore(Master.DepNo, Detail);
            return Err == "";
        }

        public bool SaveOrder(PurcStorMasterMeta Master, PurcStorDetailList Detail)
        {
            return SaveStor(Master, Detail, new DBSql());
        }

        public bool VerifConfirm(string SID, out string Err)
        {
            if (!VerifState(SID, true, out Err)) return false;
            // Stock is checked again at confirm time because it may have changed since the
            // document was saved.
            Err = VerifStore(ReadMaster(SID).DepNo, ReadDetail(SID));
            return Err == "";
        }

        public bool ConfirmOrder(string SID)
        {
            PurcStorMasterMeta Master = ReadMaster(SID);
            DBSql Sql = new DBSql();
            // Only a return linked to an order updates that order. Consume is the document total
            // that SaveStor stored.
            if (Master.OrderSID != "") Sql.Add("UPDATE Purc_OrderMaster SET ReturnSum = ReturnSum + @Amt WHERE SID = @SID", new smap("Amt", Master.Consume, "SID", Master.OrderSID));
            // Quantities are summed per product and then negated so the stock update lowers stock:
            // two lines of 3 and 2 become -5.
            return ConfirmStor(Master, ReadDetail(SID).GroupBy(s => s.ProdNo, s => -s.Qty), Sql);
        }

        // 各商品退货数不超过仓库库存，超过的返回提示
        private string VerifStore(string DepNo, PurcStorDetailList Detail)
        {
            // Fetches stock only for the distinct products on the document, in the chosen depot.
            smap Store = m_StoreOprea.GetDepotStore(DepNo, Detail.Distinct(s => s.ProdNo));
            foreach (var Item in Detail.GroupBy(s => s.ProdNo, s => s.Qty).each())
            {
                // Quantities are compared per product after summing duplicate lines. The 0.000001
                // tolerance absorbs floating-point error: returning 5 against a stock of 4.9999999
                // passes.
                if (Item.Value > Store[Item.Key].ToDouble() + 0.000001) return "商品 " + Detail.Where(s => s.ProdNo == Item.Key).GetTop().ProdName + " 退货数超过库存！";
            }
            return "";
        }
    }
}
