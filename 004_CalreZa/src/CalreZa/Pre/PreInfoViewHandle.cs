/*
 * Holds one editable pre-order and checks and saves it. PreInfoHandle keeps a single
 * PreInfoEntityMeta in m_Entity, which is null until one of the InitData overloads runs, so
 * InitData must come before GetViewData, SetUserValue, VerifPay, UserSave or StaySave. One
 * overload loads a stored order and its detail lines; the other starts a new shop-entered order
 * from a product list. VerifPay and UserSave run the same two checks: user info, then the making
 * shop. UserSave then reloads the stored order, checks the edit against it and saves the user
 * fields; StaySave passes products and user info to the stay-order service.
 */
using System;
using System.Drawing;
using ModuData;
using ModuBase;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCake;
using ModuConfig;

namespace CalreZa.Pre
{
    class PreInfoEntityMeta: PreUserMeta
    {
        public String SID { get; set; }

        public BuySourceType SourceType { get; set; }

        /// <summary>
        /// 最低消费,未选择时
        /// </summary>
        public Double Consume { get; set; }

        /// <summary>
        /// 创建门店
        /// </summary>
        public string ShopNo { get; set; }

        public ProdBuyList ProdList { get; set; }

        public Boolean IsPay { get; set; }

        /// <summary>
        /// [门店自取]
        /// </summary>
        public Boolean IsShopFin => UserDeliver == BuyDeliverType.门店自取;

        public Boolean IsMake => MakeType == PreMakeType.蛋糕;

        /// <summary>
        /// 日期
        /// </summary>
        public String UserFinDay
        {
            // When UserFinTime is empty this reads today's day; otherwise it reads the day part of
            // UserFinTime. The setter keeps the stored time of day and does nothing while
            // UserFinTime is empty, so a day set before any time is dropped.
            get { return sys.IsNullOrEmpty(UserFinTime) ? sys.GetDay() : sys.FormatDay(UserFinTime); }
            set { if (!sys.IsNullOrEmpty(UserFinTime)) UserFinTime = sys.FormatDay(value) + " " + sys.FormatTime(UserFinTime); }
        }

        /// <summary>
        /// 时间
        /// </summary>
        public String UserFinHour
        {
            // When UserFinTime is empty this reads "12:0:0". The setter keeps the stored day and
            // replaces only the time, and it is also ignored while UserFinTime is empty.
            get { return sys.IsNullOrEmpty(UserFinTime) ? "12:0:0" : sys.FormatTime(UserFinTime); }
            set { if (!sys.IsNullOrEmpty(UserFinTime)) UserFinTime = sys.FormatDay(UserFinTime) + " " + value; }
        }

        /// <summary>
        /// 配送费用,显示
        /// </summary>
        public String DeliverFeeText { get; set; }

        public Boolean IsImg => !sys.IsNullOrEmpty(UserImg);

        public Image GalleryImg { get; set; }

        public PreInfoEntityMeta()
        {
        }

        public PreInfoEntityMeta(smap item)
        {
            // Fills the properties from the key/value map, for example the master record values
            // passed in by InitData.
            SetValue(item);
        }
    }

    /// <summary>
    /// 预订订单
    /// </summary>
    class PreInfoHandle
    {
        private ConnectManag m_Connect;

        private SyemOpera m_SyemOpera;

        /// <summary>
        /// Null until InitData; every other public method reads it.
        /// </summary>
        private PreInfoEntityMeta m_Entity;

        public PreInfoHandle(ConnectManag Connect)
        {
            m_Connect = Connect;
            // Used for the config lookups in GetDefaultFinTime, VerifPay and StaySave.
            m_SyemOpera = new SyemOpera(Connect);
        }

        /// <summary>
        /// 读取,单据
        /// </summary>
        public void InitData(PreMasterMeta Master)
        {
            BuyPreQuery opera = new BuyPreQuery(m_Connect);
            // The entity starts as a copy of the stored master's values; the detail lines are then
            // loaded by the same SID. IsPay is false for a loaded order and true for a new one.
            m_Entity = new PreInfoEntityMeta(Master.GetValue());

            BaseMetaList<BuyDetailMeta> DetailMeta = opera.GetOrderDetail(Master.SID);
            m_Entity.ProdList = new ProdBuyList(DetailMeta.ToVmap());
            m_Entity.IsPay = false;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitData(ProdBuyList ProdList)
        {
            m_Entity = new PreInfoEntityMeta();
            // The default pickup time reads config, so it needs m_SyemOpera from the constructor.
            m_Entity.UserFinTime = GetDefaultFinTime();
            m_Entity.MakeShopNo = Config.ShopNo;
            m_Entity.FinShopNo = Config.ShopNo;
            m_Entity.UserDeliver = BuyDeliverType.门店自取;
            m_Entity.ProdList = ProdList;
            // Consume is taken from the list total once, here; later changes to ProdList do not
            // update it.
            m_Entity.Consume = ProdList.GetTotalAmt();
            m_Entity.ShopNo = Config.ShopNo;
            m_Entity.SourceType = BuySourceType.门市录入;
            m_Entity.IsPay = true;
        }

        /// <summary>
        /// 默认提货时间
        /// 21点前,提货时间为下一整点
        /// 21点及以后且允许当天提货:23点为当前时间,其他为下一整点
        /// 其他情况为明天上午9:00
        /// </summary>
        private String GetDefaultFinTime()
        {
            // Before 21:00 this returns the next whole hour today: at 14:35 it gives today + "
            // 15:00:00" (not zero padded, so 8:10 gives "9:00:00"). From 21:00, with FinToday on,
            // 21 or 22 o'clock gives the next hour, and 23 o'clock gives the current time because
            // hour + 1 would be 24. Otherwise it returns tomorrow at 9:00:00.
            if (DateTime.Now.Hour < 21)
            {
                return sys.GetDay() + " " + (DateTime.Now.Hour + 1).ToStr() + ":00:00";
            }
            else if (m_SyemOpera.GetConfigCheck("PreUserInfo", "FinToday"))
            {
                if (DateTime.Now.Hour == 23)
                {
                    return sys.GetTime();
                }
                else
                {
                    return sys.GetDay() + " " + (DateTime.Now.Hour + 1).ToStr() + ":00:00";
                }
            }
            return sys.GetDay(1) + " 9:00:00";
        }

        public PreInfoEntityMeta GetViewData() => m_Entity;

        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetUserValue(String Kay, String Value)
        {
            // Sets one field by key through the entity's SetValue, using the same map form as the
            // constructor.
            m_Entity.SetValue(new smap(Kay, Value));
        }

        /// <summary>
        /// 校验
        /// </summary>
        public Boolean VerifPay(out string Err)
        {
            BuyPreOrder opera = new BuyPreOrder(m_Connect);

            // DeliverPay is taken from the DeliveryFeePay config only when the delivery fee is
            // positive; with a zero fee it keeps its value.
            if (m_Entity.DeliverFee > 0) m_Entity.DeliverPay = m_SyemOpera.GetConfigBool("DeliveryFeePay");

            //检查资料
            if (!opera.VerifUserInfo(m_Entity, out Err)) return false;

            //检查提货仓
            CakePreInfoMeta Meta = new CakePreInfoMeta(m_Entity.ShopNo, Config.ShopNo, m_Entity.UserDeliver, m_Entity.SourceType);
            // The check gets the order's creating shop and the current config shop, plus delivery
            // type and source.
            if (!opera.VerifSurpMake(Meta, m_Entity, m_Entity.ProdList, out Err)) return false;

            return true;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public Boolean UserSave(out string Err)
        {
            // Unlike VerifPay, this does not set DeliverPay. It clears DeliverPlanNo for any
            // delivery type other than 配送员配送, then runs the same two checks before anything is
            // written.
            BuyPreOrder opera = new BuyPreOrder(m_Connect);

            //非配送员配送,清空配送单
            if (!(m_Entity.UserDeliver == BuyDeliverType.配送员配送)) m_Entity.DeliverPlanNo = "";

            //检查资料
            if (!opera.VerifUserInfo(m_Entity, out Err)) return false;

            //检查提货仓
            CakePreInfoMeta Meta = new CakePreInfoMeta(m_Entity.ShopNo, Config.ShopNo, m_Entity.UserDeliver, m_Entity.SourceType);
            if (!opera.VerifSurpMake(Meta, m_Entity, m_Entity.ProdList, out Err)) return false;

            //保存日志
            BuyFinOrder svrOpera = new BuyFinOrder(m_Connect);
            // The stored order is read again by SID so the edit can be checked against what is
            // saved; a missing order stops with an error.
            PreMasterMeta FinMaster = svrOpera.GetOrderInfo(m_Entity.SID);
            if (FinMaster == null) { Err = "读取单据失败"; return false; }

            //修改验证
            if (!svrOpera.VerifEditUser(FinMaster, m_Entity, out Err)) return false;

            // Only the PreUserMeta part of the entity is saved, together with the reloaded stored
            // order.
            if (!svrOpera.SaveUserInfo(FinMaster, new PreUserMeta(m_Entity.GetValue())))
            {
                Err = "保存失败!";
                return false;
            }
            return true;
        }

        public Boolean StaySave()
        {
            // With the PreStayNot config on, this returns false without calling the stay service;
            // otherwise it returns the service's result.
            if (m_SyemOpera.GetConfigBool("PreStayNot")) return false;

            PreUserMeta UserInfo = new PreUserMeta(m_Entity.GetValue());
            BuyStayOrder svrOpera = new BuyStayOrder(m_Connect);
            return svrOpera.PreStay(m_Entity.ProdList, UserInfo);
        }
    }
}
