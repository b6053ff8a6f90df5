/*
 * Base for every move-order type. Subclasses register their open-order fields through AddField in
 * the constructor. Callers then check the chosen values with VerifyParam, build the master with
 * GetNewMaster, and write master and detail with SaveOrder. FieldList is the shared state, and its
 * Kay values are the keys read from the parameter map. The move type given to the constructor is
 * stamped on every new master.
 */
using System;
using ModuBase;
using ModuData;
using ModuHandleBase;

namespace ModuHandleMove
{
    // 单据类型的管理：开单参数、新单主表、保存（Move_OrderMaster、Move_OrderDetail）
    public abstract class ManageBase
    {
        /// <summary>
        /// Holds the fields in the order the subclass constructor added them; VerifyParam and the
        /// opening screen both read this list.
        /// </summary>
        public BaseMetaList<MoveFieldMeta> FieldList = new BaseMetaList<MoveFieldMeta>();
        private MoveManageType m_MoveType;

        protected ManageBase(MoveManageType MoveType)
        {
            m_MoveType = MoveType;
        }

        protected void AddField(string Kay, string Name, MoveFieldType Type)
        {
            FieldList.Add(new MoveFieldMeta() { Kay = Kay, Name = Name, Type = Type });
        }

        // 商品模板可不选，其余参数必填
        public bool VerifyParam(smap Param, out string Err)
        {
            // The product template is skipped; any other field whose key holds an empty string in
            // Param fails the check.
            MoveFieldMeta Field = FieldList.FindItem(s => s.Type != MoveFieldType.ProdTemp && Param[s.Kay] == "");
            // The message names the failing field, e.g. a missing warehouse field named 入库仓库 gives
            // 请选择入库仓库！.
            Err = Field == null ? "" : "请选择" + Field.Name + "！";
            return Field == null;
        }

        // 未选入库门店的为入库单：本店入库，本店仓库为入库仓库
        public MoveMasterMeta GetNewMaster(string ShopNo, smap Param)
        {
            MoveMasterMeta Master = new MoveMasterMeta();
            // Copies the chosen parameters first, so the lines below overwrite SID, number, type,
            // shop and time whatever Param held.
            Master.SetValue(Param);
            Master.SID = sys.GetSID();
            // MoveNo is YD followed by a 15-digit time stamp down to milliseconds.
            Master.MoveNo = "YD" + DateTime.Now.ToString("yyMMddHHmmssfff");
            Master.MoveType = m_MoveType;
            Master.ShopNo = ShopNo;
            Master.OptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Three cases. If InShopNo is set, as for dispatch, the master is kept as is. If
            // InShopNo is empty and InDepNo is set, as for stock-take or requisition, only the
            // receiving shop is filled. If both are empty, as for purchase or transfer-in, the
            // warehouse chosen under OutDepNo becomes InDepNo.
            if (Master.InShopNo == "")
            {
                Master.InShopNo = ShopNo;
                if (Master.InDepNo != "") return Master;
                Master.InDepNo = Master.OutDepNo;
                Master.OutDepNo = "";
            }
            return Master;
        }

        public bool SaveOrder(ConnectManag Connect, MoveMasterMeta Master, BaseMetaList<MoveDetailMeta> Detail, out string Err)
        {
            // An order with no lines is refused before any SQL is built.
            Err = Detail.size() == 0 ? "单据没有商品！" : "";
            if (Err != "") return false;
            DBSql Sql = new DBSql();
            // Master and detail inserts go into one DBSql, so both tables are written by a single
            // ExecyteSQL call.
            HandleOpera.AddOrderSql(Sql, "Move_OrderMaster", Master.GetValue(), "Move_OrderDetail", Detail.ToVmap().CutKay("ProdNo,Qty,Price,Amt"));
            if (!Connect.GetServerDB().ExecyteSQL(Sql, true)) Err = "保存失败！";
            return Err == "";
        }
    }
}
