/*
 * Builds the customer data used by the customer screen. FindChieData picks a customer list by
 * search text and shop setting, then adds each row's arrears and balance, matched on ChieNo.
 * GetChieEntity merges one customer's info and account values with pre-orders awaiting delivery
 * and buy orders awaiting payment into a ChieEntityMeta. VerifNewOrder runs the role, shop and
 * delivery-input checks in that order and stops at the first failure with a message. All six
 * operation objects share the connection given to the constructor.
 */
using ModuHandleChie;
using ModuHandleBase;
using ModuBase;
using ModuData;
using ModuConfig;
using TorteRia;

namespace DaltaTorChie.View
{
    //客户购买记录
    class BuyEntityMeta : ChieBuyMasterMeta
    {
        /// <summary>
        /// Amount still counted as bought: with Consume 120 and RefundSum 20, BuyAmt is 100.
        /// </summary>
        public double BuyAmt { get { return Consume - RefundSum; } }
        /// <summary>
        /// True for any nonzero PaySum, negative values included; false only at exactly 0.
        /// </summary>
        public bool IsPay { get { return PaySum == 0 ? false : true; } }
    }

    //客户等待送货预存记录
    class PreEntityMeta : ChiePreMasterMeta
    {
        /// <summary>
        /// True for any nonzero DeliSum; false only at exactly 0.
        /// </summary>
        public bool IsDeli { get { return DeliSum == 0 ? false : true; } }
    }

    //客户实体信息
    class ChieEntityMeta : ChieInfoMeta
    {
        //账户情况
        public double ArrearSum { get; set; }
        public double Balance { get; set; }

        //等待送货
        public BaseMetaList<PreEntityMeta> WaitDeli { get; set; }
        /// <summary>
        /// False both when WaitDeli was never set and when it is empty.
        /// </summary>
        public bool IsDeli { get { return WaitDeli != null && WaitDeli.size() > 0 ? true : false; } }
        public int DeliCount { get { return WaitDeli == null ? 0 : WaitDeli.size(); } }
        /// <summary>
        /// Passes null through instead of slicing when WaitDeli is null; otherwise returns
        /// WaitDeli.Slice(0, 5).
        /// </summary>
        public BaseMetaList<PreEntityMeta> DeliTop { get { return WaitDeli == null ? null : WaitDeli.Slice(0, 5); } }

        //等待付款
        public BaseMetaList<BuyEntityMeta> WaitPay { get; set; }
        /// <summary>
        /// Same null-or-empty rule as IsDeli, applied to WaitPay.
        /// </summary>
        public bool IsPay { get { return WaitPay != null && WaitPay.size() > 0 ? true : false; } }
        public int PayCount { get { return WaitPay == null ? 0 : WaitPay.size(); } }
        public BaseMetaList<BuyEntityMeta> PayTop { get { return WaitPay == null ? null: WaitPay.Slice(0, 5); } }
    }

    //客户信息处理
    class ChieInfoHandle
    {
        private SyemOpera m_SyemOpera;                              //系统业务操作
        private ChieOpera m_ChieOpera;                              //客户信息
        private ChieAccountOpera m_AccountOpera;                    //客户预存账户操作
        private ChieRuleOpera m_RuleOpera;                          //客户规则信息
        private ChiePreQuery m_PreQuery;                            //客户预存查询
        private ChieBuyQuery m_BuyQuery;                            //客户购买查询

        /// <summary>
        /// Every operation object is built on the same Connect.
        /// </summary>
        public ChieInfoHandle(ConnectManag Connect)
        {
            m_SyemOpera = new SyemOpera(Connect);
            m_ChieOpera = new ChieOpera(Connect);
            m_AccountOpera = new ChieAccountOpera(Connect);
            m_RuleOpera = new ChieRuleOpera(Connect);
            m_PreQuery = new ChiePreQuery(Connect);
            m_BuyQuery = new ChieBuyQuery(Connect);
        }

        //查询客户数据
        public vmap FindChieData(string Search)
        {
            //默认条件
            ChieInfoList ChieInfoList = new ChieInfoList();
            // Only the exact empty string loads this shop's own customers; any other value, null
            // included, is treated as search text.
            if (Search == "")
            {
                ChieInfoList = m_ChieOpera.GetShopChieList(Config.ShopNo);
            }
            else
            {
                // When ChieOtherShopHide is on, the search is limited to this shop; otherwise an
                // empty shop number is passed.
                if(m_SyemOpera.GetConfigBool("ChieOtherShopHide"))
                {
                    ChieInfoList = m_ChieOpera.QueryChieList(Search, Config.ShopNo);
                }
                else
                {
                    ChieInfoList = m_ChieOpera.QueryChieList(Search, "");
                }
            }

            //扩展欠款
            smap ArrearList = m_AccountOpera.GetArrear(ChieInfoList.Distinct(s => s.ChieNo));
            smap BalanceList = m_AccountOpera.GetBalance(ChieInfoList.Distinct(s => s.ChieNo));

            vmap DataMap = ChieInfoList.ToVmap();
            // Adds ArrearSum and Balance values to each row by matching its ChieNo against the two
            // lookups.
            DataMap.AddExtend("ChieNo", "ArrearSum", ArrearList);
            DataMap.AddExtend("ChieNo", "Balance", BalanceList);

            return DataMap;
        }

        //获取客户信息
        public ChieEntityMeta GetChieEntity(string ChieNo)
        {
            //客户信息
            ChieInfoMeta ChieInfo = m_ChieOpera.GetAllChieInfo(ChieNo);
            // A missing customer yields null, which the view reports as a load failure.
            if (ChieInfo == null) return null;

            //等待送货预存
            DBWhere MainWhere = new DBWhere("ChieNo", ChieInfo.ChieNo);
            // The query is scoped to this shop, and the result is further kept only where
            // FinShopNo is also this shop.
            BaseMetaList<ChiePreMasterMeta> WaitPreList = m_PreQuery.WaitOrderList(Config.ShopNo, MainWhere).Where(s => s.FinShopNo == Config.ShopNo);

            //等待付款购买记录单
            ChieBuyMasterList WaitBuytList = m_BuyQuery.WaitOrderList(Config.ShopNo, MainWhere);

            //获取账户信息
            ChieAccountMeta AccountMeta = m_AccountOpera.GetAccount(ChieInfo.ChieNo);

            //客户数据
            ChieEntityMeta Meta = new ChieEntityMeta();
            Meta.SetValue(ChieInfo.GetValue());
            // Account values are applied after the customer fields.
            Meta.SetValue(AccountMeta.GetValue());
            // Rebuilding through ToVmap turns the rows into the entity subclasses, so the template
            // can use IsDeli, BuyAmt and the other computed properties.
            Meta.WaitDeli = new BaseMetaList<PreEntityMeta>(WaitPreList.ToVmap());
            Meta.WaitPay = new BaseMetaList<BuyEntityMeta>(WaitBuytList.ToVmap());
            return Meta;
        }

        //获取客户信息
        public ChieInfoMeta GetChieInfo(string ChieNo)
        {
            return m_ChieOpera.GetAllChieInfo(ChieNo);
        }

        //检测操作权限
        private bool VerifOrderRole(string Kay)
        {
            // An empty ChieOrderInfo role item means no restriction, so every Kay passes.
            if (Config.Role.GetItem("ChieOrderInfo") == "") return true;
            if (Config.Role.GetItemCheck("ChieOrderInfo",Kay)) return true;
            return false;
        }

        //开单角色检测
        private bool VerifOrderLimit(ChieInfoMeta ChieInfo, string Kay)
        {
            //本店客户不受限制
            if (ChieInfo.ShopNo == Config.ShopNo) return true;

            //限制非本店客户操作
            if (!m_SyemOpera.GetConfigCheck("ChieBuyShopLimit", Kay)) return true;

            return false;
        }

        //验证开单前检查
        public bool VerifNewOrder(ChieInfoMeta ChieInfo,string Kay, out string Err)
        {
            // Err stays empty when every check passes.
            Err = "";

            //操作权限检测
            if (!VerifOrderRole(Kay))
            {
                Err = "没有操作权限！";
                return false;
            }

            //开单角色检测
            if (!VerifOrderLimit(ChieInfo, Kay))
            {
                Err = "客户所属门店 不是本店,无法开单！";
                return false;
            }

            //配送开单检测
            if (Kay == "Deli")
            {
                // Delivery orders can be opened by hand only when the shop's delivery input type
                // is 人工.
                if (m_RuleOpera.GetDeliInputType(Config.ShopNo) != ChieDeliInputType.人工)
                {
                    Err = "后台限制,无法手动开单！";
                    return false;
                }
            }

            return true;
        }
    }
}
