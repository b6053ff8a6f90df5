/*
 * Handles purchase arrival documents on top of the shared stock-document base. It saves details
 * together with vendor batch data, checks them against the purchase order and confirms them.
 * Saving and VerifSave come before VerifConfirm and ConfirmOrder. Confirmation passes its
 * purchase-order updates in the batch given to ConfirmStor, together with the per-product
 * quantities.
 */
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandlePurc
{
    // 采购到货（入库）单；确认时加库存，并记入采购订单的到货数、到货金额
    public class PurcArriveOrder : PurcStorOrder
    {
        /// <summary>
        /// Supplies purchase-order lines for the quantity check and for the arrived-state update.
        /// </summary>
        private PurcSuppOrder m_SuppOrder;

        public PurcArriveOrder(ConnectManag Connect) : base(Connect, PurcStorType.采购入库)
        {
            m_SuppOrder = new PurcSuppOrder(Connect);
        }

        public PurcStorMasterMeta GetOrderInfo(string SID)
        {
            return ReadMaster(SID);
        }

        public TList GetOrderDetail<TList>(string SID) where TList : BaseMetaList<PurcStorDetailMeta>, new()
        {
            TList List = new TList();
            List.AddRange(ReadDetail(SID));
            return List;
        }

        // 明细加上厂家批次资料与图片
        public void ExtendVenderInfo(string SID, PurcStorDetailList Detail)
        {
            // Both tables are read once for the whole document and then filtered by each line's
            // PID.
            vmap Vender = m_DB.GetSqlTable("Purc_StorVender", new DBWhere("SID", SID));
            vmap Resour = m_DB.GetSqlTable("Purc_StorResour", new DBWhere("SID", SID));
            foreach (PurcStorDetailMeta Item in Detail.each())
            {
                smap Info = Vender.Where(s => s["PID"] == Item.PID).GetTop();
                // Lines with no vendor row keep whatever VenderInfo they already had.
                if (Info == null) continue;
                Item.VenderInfo = new PurcStorVenderMeta() { ResourList = new ResourList(Resour.Where(s => s["PID"] == Item.PID)) };
                Item.VenderInfo.SetValue(Info);
            }
        }

        public BaseMetaList<PurcStorMasterMeta> QueryOrderList(DBWhere Where, string Order)
        {
            return new PurcStorMasterList(QueryStor(Where, Order));
        }

        public bool VerifSave(string SID, out string Err)
        {
            return VerifState(SID, false, out Err);
        }

        // 保存；有厂家资料的行另存厂家、图片，并以批号建批次（Track_ProdInfo）
        public bool SaveOrder(PurcStorMasterMeta Master, PurcStorDetailList Detail)
        {
            DBSql Sql = new DBSql();
            // Vendor and picture rows for the document are deleted first, so each save rewrites
            // them from the current lines.
            Sql.AddDel("Purc_StorVender", new DBWhere("SID", Master.SID));
            Sql.AddDel("Purc_StorResour", new DBWhere("SID", Master.SID));
            foreach (PurcStorDetailMeta Item in Detail.Where(s => s.VenderInfo != null).each())
            {
                // A new batch key is set on the line itself, so the detail saved afterwards
                // carries the same TrackSID as the Track_ProdInfo row.
                if (Item.TrackSID == "") Item.TrackSID = sys.GetSID();
                smap Kay = new smap("SID", Master.SID, "PID", Item.PID);
                smap Vender = Item.VenderInfo.GetValue();
                Vender.Add(Kay);
                vmap Resour = Item.VenderInfo.ResourList.ToVmap();
                Resour.AddExtend(Kay);
                Sql.AddInsert("Purc_StorVender", Vender);
                Sql.AddInsert("Purc_StorResour", Resour);
                // Delete then insert replaces the batch record, named by the vendor's MakeBatch.
                Sql.AddDel("Track_ProdInfo", new DBWhere("TrackSID", Item.TrackSID));
                Sql.AddInsert("Track_ProdInfo", new smap("TrackSID", Item.TrackSID, "TrackName", Item.VenderInfo.MakeBatch, "ProdNo", Item.ProdNo));
            }
            return SaveStor(Master, Detail, Sql);
        }

        // 确认前：已保存未确认；来自订单的，各商品入库数不超过订单待到货数
        public bool VerifConfirm(string SID, out string Err)
        {
            if (!VerifState(SID, true, out Err)) return false;
            PurcStorMasterMeta Master = ReadMaster(SID);
            // Quantities are totalled per product, so two lines of the same product are checked
            // together.
            map<string, double> Qty = ReadDetail(SID).GroupBy(s => s.ProdNo, s => s.Qty);
            foreach (PurcOrderDetailMeta Item in m_SuppOrder.GetOrderDetail(Master.OrderSID).each())
            {
                // The tolerance absorbs rounding. Ordered 10, arrived 6 and this document 5 gives
                // 5 > 4.000001, which fails. Only the last failing product's message is kept.
                if (Qty.Get(Item.ProdNo, 0) > Item.PurcQty - Item.ArriveQty + 0.000001) Err = "商品 " + Item.ProdName + " 入库数超过订单待到货数！";
            }
            return Err == "";
        }

        public bool ConfirmOrder(string SID)
        {
            PurcStorMasterMeta Master = ReadMaster(SID);
            map<string, double> Qty = ReadDetail(SID).GroupBy(s => s.ProdNo, s => s.Qty);
            DBSql Sql = new DBSql();
            if (Master.OrderSID != "")
            {
                BaseMetaList<PurcOrderDetailMeta> Order = m_SuppOrder.GetOrderDetail(Master.OrderSID);
                foreach (var Item in Qty.each())
                {
                    Sql.Add("UPDATE Purc_OrderDetail SET ArriveQty = ArriveQty + @Qty WHERE SID = @SID AND ProdNo = @ProdNo", new smap("Qty", Item.Value, "SID", Master.OrderSID, "ProdNo", Item.Key));
                }
                // Uses order lines read before this batch and adds this document's quantities.
                // Ordered 10, arrived 6 and now 4 leaves no line short, so ArriveState becomes 2
                // (到货完成); any short line gives 1.
                int State = Order.Where(s => s.ArriveQty + Qty.Get(s.ProdNo, 0) < s.PurcQty - 0.000001).size() == 0 ? 2 : 1;
                // The order's arrived amount grows by this document's Consume.
                Sql.Add("UPDATE Purc_OrderMaster SET ArriveSum = ArriveSum + @Amt, ArriveState = @State WHERE SID = @SID", new smap("Amt", Master.Consume, "State", State, "SID", Master.OrderSID));
            }
            return ConfirmStor(Master, Qty, Sql);
        }
    }
}
