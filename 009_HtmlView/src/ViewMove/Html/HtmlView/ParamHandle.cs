/*
 * Owns the parameter entity behind the new-document screen and rebuilds its fields from the
 * per-type manage definition. GetTypeEntity lists the move types available for a retail or a
 * management business, optionally cut down by a role setting. UpMoveType must run before
 * GetParamData or NewMaster, because it sets the MoveType and FieldList they read. NewFieldItem
 * picks each field's edit type and options. When the hand type, inventory, relation or out-shop
 * field changes, UpParamData refills the dependent shop, department, template and related-document
 * fields on the same entity. GetParamData flattens the fields into a key/value map, and NewMaster
 * validates that map through the manage object before creating the master record.
 */
using System;
using ModuData;
using ModuBase;
using ModuConfig;
using ModuBusin;
using ModuHandleBase;
using ModuHandleMove;
using ModuHandleCorp;
using ModuHandlePurc;

namespace DaltaTorMove
{
    /// <summary>
    /// 业务参数处理
    /// </summary>
    class ParamHandle
    {
        /// <summary>
        /// 接口
        /// </summary>
        private ConnectManag m_Connect;

        /// <summary>
        /// 配送操作
        /// </summary>
        private MoveOpera m_MoveOpera;

        /// <summary>
        /// 配送查询
        /// </summary>
        private MoveQuery m_MoveQuery;

        /// <summary>
        /// 门店操作
        /// </summary>
        private ShopOpera m_ShopOpera;

        /// <summary>
        /// 供应商操作
        /// </summary>
        private PurcSuppOpera m_SuppOpera;

        /// <summary>
        /// 部门人员
        /// </summary>
        private UserDepOpera m_UserDepOpera;

        /// <summary>
        /// 数据信息
        /// </summary>
        private ParamEntityMeta m_Entity;

        /// <summary>
        /// 初始创建
        /// </summary>
        public ParamHandle(ConnectManag Connect)
        {
            // Every operation object shares this one connection.
            m_Connect = Connect;
            m_MoveOpera = new MoveOpera(m_Connect);
            m_MoveQuery = new MoveQuery(m_Connect);
            m_ShopOpera = new ShopOpera(m_Connect);
            m_SuppOpera = new PurcSuppOpera(m_Connect);
            m_UserDepOpera = new UserDepOpera(m_Connect);
            // A single entity instance is kept for the handler's lifetime. UpMoveType replaces its
            // FieldList but never the object itself, so views bound through GetParamEntity keep a
            // valid reference.
            m_Entity = new ParamEntityMeta();
        }

        /// <summary>
        /// 获得类型数据
        /// </summary>
        public TypeEntityMeta GetTypeEntity()
        {
            // This empty map is always overwritten by one of the two branches below.
            smap Data = new smap();
            if(BusinOpera.GetBusinType(m_Connect.GetBusinNo()) == BusinType.Retail)
            {
                Data = MoveOpera.GetMoveTypeMap(MoveOpera.QueryType.Retail);
            }
            else
            {
                Data = MoveOpera.GetMoveTypeMap(MoveOpera.QueryType.Maneg);
            }
            //指定类型
            String s = Config.Role.GetItem("MoveTypeInfo");
            // A non-empty "MoveTypeInfo" role item narrows the type map through CutKay. An empty
            // item leaves every type of the business kind.
            if(!sys.IsNullOrEmpty(s))
            {
                Data = Data.CutKay(s);
            }
            // The TypeEntityMeta constructor marks a default active item.
            return new TypeEntityMeta(Data);
        }

        /// <summary>
        /// 取得数据信息
        /// </summary>
        public ParamEntityMeta GetParamEntity()
        {
            return m_Entity;
        }

        /// <summary>
        /// 更新类型
        /// </summary>
        public void UpMoveType(MoveManageType MoveType)
        {
            //定义数据
            m_Entity.MoveType = MoveType;
            // A new list is built on every type change, so values from the previous type are
            // discarded.
            m_Entity.FieldList = new BaseMetaList<FieldEntityMeta>();
            //取得管理
            ManageBase Manage = MoveOpera.FindManage(MoveType);
            foreach (MoveFieldMeta Field in Manage.FieldList.each())
            {
                // Manage fields of type Null are skipped here, so the Null branch in NewFieldItem
                // is never reached from this loop.
                if (Field.Type == MoveFieldType.Null) continue;
                m_Entity.FieldList.Add(NewFieldItem(MoveType, Field));
            }
        }

        /// <summary>
        /// 创建字段
        /// </summary>
        private FieldEntityMeta NewFieldItem(MoveManageType MoveType, MoveFieldMeta Field)
        {
            //数据初始
            FieldEntityMeta Item = new FieldEntityMeta();
            Item.SetValue(Field);
            //字段定义
            if (Field.Type == MoveFieldType.Hand)
            {
                //处理数据
                smap Map = m_MoveOpera.GetShopHandTypeMap(MoveType, Config.ShopNo, m_UserDepOpera.GetDepotRole().ToStr(","));
                // More than three options become a select menu, and three or fewer become radio
                // buttons. For example, 4 hand types give a popup select, while 3 give radio
                // buttons.
                if (Map.size() > 3)
                {
                    Item.SetSelect(Map);
                }
                else
                {
                    Item.SetRadio(Map);
                }
            }
            else if (Field.Type == MoveFieldType.Inven)
            {
                //处理数据
                smap Map;
                //取得店铺盘点
                if(m_UserDepOpera.GetUserModu() == UserModuType.Retail)
                {
                    // For retail users, the shop's inventory list is filtered by the inventory
                    // types the user may make. Other users get the list scoped to their depot
                    // roles, joined with commas.
                    Map = m_MoveOpera.QueryInvenList(Config.ShopNo, "").FilterKay(
                        s => s.InvenNo,
                        m_UserDepOpera.GetMakeInvenType()).Tosmap(
                        s => s.InvenNo,
                        s => s.InvenName);
                }
                else
                {
                    Map = m_MoveOpera.QueryInvenList(
                        Config.ShopNo,
                        m_UserDepOpera.GetDepotRole().ToStr(",")).Tosmap(
                        s => s.InvenNo,
                        s => s.InvenName);
                }
                if (Map.size() > 3)
                {
                    Item.SetSelect(Map);
                }
                else
                {
                    Item.SetRadio(Map);
                }
            }
            else if (Field.Type == MoveFieldType.OutShop)
            {
                Item.EditType = FieldEntityType.Shop;
            }
            else if (Field.Type == MoveFieldType.OutDep)
            {
                // The out department is fixed to the configured shop. Info holds the one
                // number/name pair, and Value is the shop number, so GetParamData sends the shop
                // number.
                Item.SetFixed(Config.ShopNo, m_ShopOpera.GetShopName(Config.ShopNo));
            }
            else if (Field.Type == MoveFieldType.InShop)
            {
                // Only the edit type is set here. The radio options arrive later through SetRadio,
                // called from UpHandData, UpInvenData or UpDepData.
                Item.EditType = FieldEntityType.Radio;
            }
            else if (Field.Type == MoveFieldType.InDep)
            {
                Item.EditType = FieldEntityType.Radio;
            }
            else if (Field.Type == MoveFieldType.ShopSupp)
            {
                Item.EditType = FieldEntityType.Supp;
            }
            else if (Field.Type == MoveFieldType.ProdTemp)
            {
                // Templates are first loaded without a hand type. UpHandData reloads them with the
                // chosen hand type.
                Item.SetRadio(m_MoveOpera.GetProdTempMap(Config.ShopNo, MoveType));
            }
            else if (Field.Type == MoveFieldType.Null)
            {
            }
            else if(Field.Type == MoveFieldType.RelateSID)
            {
                // The related-document list is filled later by SetMove in UpHandData or
                // UpRelateData.
                Item.EditType = FieldEntityType.Move;
            }
            else if (Field.Type == MoveFieldType.RelateNo)
            {
                Item.EditType = FieldEntityType.Move;
            }
            return Item;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpParamData(FieldEntityMeta Field)
        {
            // Only changes to these five field types trigger a refill. Every other change just
            // keeps the new value.
            if(Field.Type == MoveFieldType.Hand)
            {
                UpHandData(m_Entity);
            }
            if (Field.Type == MoveFieldType.Inven) UpInvenData(m_Entity);
            if (Field.Type == MoveFieldType.RelateNo) UpRelateData(Field, m_Entity);
            if (Field.Type == MoveFieldType.RelateSID) UpRelateData(Field, m_Entity);
            if (Field.Type == MoveFieldType.OutShop) UpDepData(Field, m_Entity);
        }

        /// <summary>
        /// 更新处理数据
        /// </summary>
        private void UpHandData(ParamEntityMeta Param)
        {
            MoveManageType Type = Param.MoveType;
            // GetHandType reads the "HandType" field, returning its active radio option if it has
            // one and its Value otherwise.
            String HandType = Param.GetHandType();
            smap DepMap, ProdTempMap;
            //分配配送
            if (Type == MoveManageType.ToAllot || Type == MoveManageType.AllotOut)
            {
                // For the allot types, InShopNo becomes a shop picker filled with the shops
                // returned for this hand type, and the InDepNo options are reset to an empty radio
                // list.
                Param.FindField("InShopNo").SetShop(m_MoveOpera.GetHandInShop(Config.ShopNo, Type, HandType).ToVmap());
                Param.SetRadio("InDepNo", new smap());
            }
            else if (Type == MoveManageType.AllotIn)
            {

                // For AllotIn, the assignment list has its shop and depot numbers replaced through
                // the shop and depot maps. A DetailSum of Amt is attached per SID. OutShopDep is
                // then built as "shop(depot)", for example "North" and "Main" give "North(Main)".
                vmap Data = m_MoveQuery.QueryAssignList(Config.ShopNo, HandType).ToVmap();
                Data = Data.ReplaceValue("OutShopNo", m_ShopOpera.GetShopMap());
                Data = Data.ReplaceValue("OutDepNo", m_ShopOpera.GetDepotMap());
                Data.AddExtend("SID", "DetailSum", m_MoveQuery.GetDetailSum(Data.Tovstring("SID"), "Amt"));
                Data.ForEach(s => s["OutShopDep"] = s["OutShopNo"] + "(" + s["OutDepNo"] + ")");
                // The column map pairs each data key with its display heading for the
                // related-document list popup.
                Param.FindField("RelateSID").SetMove(
                    new smap("MoveNo", "单号", "RelateNo", "配送单", "DetailSum", "金额", "OptTime", "开单时间", "OutShopDep", "出库门店"),
                    Data);
            }
            //取得数据
            DepMap = m_MoveOpera.GetHandDepMap(Type, HandType, Config.ShopNo);
            //权限过滤
            if(m_UserDepOpera.GetUserModu() == UserModuType.Retail && Type == MoveManageType.ReceiveIn)
            {

            }
            else
            {
                // The depot-role filter applies to every case except a retail user opening
                // ReceiveIn.
                DepMap = m_UserDepOpera.FilterDepotRole(DepMap);
            }
            //取得数据
            if(Type == MoveManageType.CurrStore || Type == MoveManageType.ReceiveIn)
            {
                // CurrStore and ReceiveIn fill the in-depot options, and every other type fills
                // the out-depot options.
                Param.SetRadio("InDepNo", DepMap);
            }
            else
            {
                Param.SetRadio("OutDepNo", DepMap);
            }
            ProdTempMap = m_MoveOpera.GetProdTempMap(Config.ShopNo, Type, HandType);
            Param.SetRadio("ProdTempNo", ProdTempMap);
        }

        /// <summary>
        ///  更新盘点数据
        /// </summary>
        private void UpInvenData(ParamEntityMeta Param)
        {
            String HandType = Param.GetHandType();
            smap DepMap = m_MoveOpera.GetInvenDepMap(HandType, Config.ShopNo);
            // Only non-retail users have the inventory depots filtered by their depot roles.
            if (m_UserDepOpera.GetUserModu() != UserModuType.Retail)
            {
                DepMap = m_UserDepOpera.FilterDepotRole(DepMap);
            }
            Param.SetRadio("InDepNo", DepMap);
        }

        /// <summary>
        /// 更新部门数据
        /// </summary>
        public void UpDepData(FieldEntityMeta Field, ParamEntityMeta Param)
        {
            MoveManageType Type = Param.MoveType;
            String HandType = Param.GetHandType();
            // The field's key decides which depot list is refilled, so this works only for fields
            // keyed InShopNo or OutShopNo.
            if(Field.Kay == "InShopNo")
            {
                smap DepMap = m_MoveOpera.GetHandInDepMap(Type, HandType, Field.Value);
                Param.SetRadio("InDepNo", DepMap);
            }
            else if(Field.Kay == "OutShopNo")
            {
                smap OutDepMap = m_MoveOpera.GetHandDepMap(Type, HandType, Field.Value);
                Param.SetRadio("OutDepNo", OutDepMap);
            }
        }

        /// <summary>
        /// 更新关联数据
        /// </summary>
        private void UpRelateData(FieldEntityMeta Field, ParamEntityMeta Param)
        {
            MoveManageType Type = Param.MoveType;
            String HandType = Param.GetHandType();
            //入库操作
            if(Type == MoveManageType.BuyIn)
            {
                // Only BuyIn is handled. The changed field's value filters the buy-in list, and
                // the InShopNo numbers are replaced with names.
                vmap Data = m_MoveQuery.QueryBuyInList(Config.ShopNo, Field.Value).ToVmap();
                Data = Data.ReplaceValue("InShopNo", m_ShopOpera.GetShopMap());
                Param.FindField("RelateSID").SetMove(
                    new smap("MoveNo", "单号", "OptTime", "开单时间", "InShopNo", "入库门店"),
                    Data);
            }
        }

        /// <summary>
        /// 取得数据信息
        /// </summary>
        public smap GetParamData()
        {
            // A radio field contributes its active option, and any other field contributes its
            // Value. Fields with no radio and a null Value are left out, while select fields that
            // were reset to "" are sent as empty.
            smap Param = new smap();
            foreach (FieldEntityMeta Item in m_Entity.FieldList.each())
            {
                //部门数据
                if (Item.Radio != null)
                {
                    Param.Add(Item.Kay, Item.Radio.GetActive());
                }
                else if (Item.Value != null)
                {
                    Param.Add(Item.Kay, Item.Value);
                }
            }
            return Param;
        }

        /// <summary>
        /// 创建主表
        /// </summary>
        public MoveMasterMeta NewMaster(smap Param, out String Err)
        {
            // MoveType comes from the last UpMoveType call.
            ManageBase Manage = MoveOpera.FindManage(m_Entity.MoveType);
            //验证数据
            if (!Manage.VerifyParam(Param, out Err)) return null;
            //创建处理
            return Manage.GetNewMaster(Config.ShopNo, Param);
        }
    }
}
