/*
 * Keeps the state of one card launch, in the entity the page binds to. It checks that state and
 * turns it into a card record and a launch order. There are two paths. In one, SetCardInfo loads
 * an existing card found by its number. In the other, SetCardType picks a type for a brand-new
 * card. NewCardInfo must then succeed before Launch is given its result. EmptyEntity replaces the
 * entity after a launch, so a view bound to the old object has to bind again.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using DalsaRio;
using TorteRia;
using System;

namespace DaltaTorCard.Widget
{
    /// <summary>
    /// 发卡页面处理
    /// </summary>
    class LaunchHandle
    {
        private ConnectManag m_Connect;
        private SyemOpera m_SyemOpera = null;
        private CardOpera m_CardOpera = null;
        private CardVerif m_CardVerif;
        private CardLaunchOrder m_LaunchOrder;
        private LaunchEntityMeta m_Entity;


        public LaunchHandle(ConnectManag Connect)
        {
            m_Connect = Connect;

            m_SyemOpera = new SyemOpera(Connect);
            m_CardVerif = new CardVerif(Connect);
            m_CardOpera = new CardOpera(Connect);
            m_LaunchOrder = new CardLaunchOrder(Connect);
            m_Entity = NewEntity();
        }

        /// <summary>
        /// Fetches the shop's issue types each time, so a fresh entity also refreshes the IssueList
        /// radio data.
        /// </summary>
        private LaunchEntityMeta NewEntity()
        {
            LaunchEntityMeta Item = new LaunchEntityMeta();
            Item.IssueList = new RadioEntityList("IssueList", m_CardOpera.GetShopIssueType(Config.ShopNo));
            return Item;
        }

        /// <summary>
        /// 当前实体
        /// </summary>
        public LaunchEntityMeta GetEntity() => m_Entity;
        /// <summary>
        /// 覆盖当前实体
        /// </summary>
        public LaunchEntityMeta EmptyEntity()
        {
            m_Entity = NewEntity();
            return m_Entity;
        }

        /// <summary>
        /// 设置权益
        /// </summary>
        public void SetIncome(IncomeEntityMeta Income)
        {
            m_Entity.Income = Income;
        }


        /// <summary>
        /// 获取权益
        /// </summary>
        public IncomeEntityMeta GetIncome() => m_Entity.Income;

        /// <summary>
        /// 设置卡信息
        /// </summary>
        public bool SetCardInfo(string CardNo,out string Err)
        {
            var Card = m_CardOpera.GetCardInfo(CardNo);
            if (Card == null)
            {
                Err = "卡号" + CardNo + "不存在！";
                return false;
            }

            if (!m_CardVerif.VerifLaunch(Card, Config.ShopNo , out Err)) return false;

            var CardType = m_CardOpera.CardTypeInfo.GetInfo(Card.CardType);
            if (CardType == null)
            {
                Err = "查找不到卡类型！";
                return false;
            }

            m_Entity.TypeNo = CardType.TypeNo;
            m_Entity.CardType = CardType;
            m_Entity.CardNo = Card.CardNo;
            m_Entity.CardInfo = Card;
            m_Entity.Income = null;
            return true;
        }


        /// <summary>
        /// 切换卡类型
        /// </summary>
        public bool SetCardType(string TypeNo, out string Err)
        {
            Err = "";
            var CardType = m_CardOpera.CardTypeInfo.GetInfo(TypeNo);
            if (CardType == null)
            {
                Err = "查找不到卡类型！";
                return false;
            }

            m_Entity.TypeNo = CardType.TypeNo;
            m_Entity.CardType = CardType;
            m_Entity.CardNo = "";
            m_Entity.CardInfo = null;
            m_Entity.Income = null;
            return true;
        }

        /// <summary>
        /// Lists 80 years counting down from 2023, from 2023 to 1944. Each year is grouped under
        /// Year / 10; for example, 1987 goes under 198. Category labels are made every ten years
        /// from 2023 as (Cate % 10) * 10, passed through sys._FixNum with a width of 2 and followed
        /// by the year suffix. For example, 198 is labeled 80 followed by that suffix.
        /// </summary>
        public TreeSelectParam GetBirthYear()
        {
            var o = new TreeSelectParam();
            o.Data = new vmap();
            for (int i = 0; i < 80; i++)
            {
                var Year = 2023 - i;
                var Item = new smap();
                Item["Kay"] = Year.ToStr();
                Item["Name"] = Year.ToStr();
                Item["Cate"] = (Year / 10).ToStr();
                o.Data.Add(Item);
            }

            o.CateData = new smap();
            for (int i = 0; i < 80; i += 10)
            {
                var Cate = (2023 - i) / 10;
                o.CateData.Add(Cate.ToStr(), sys._FixNum((Cate % 10) * 10, 2) + "年");
            }
            return o;
        }

        /// <summary>
        /// Builds month-day keys such as "5-3", grouped by month. February allows 29 days, so a
        /// leap-day birthday can be picked. These keys are later joined to a year in NewCardInfo.
        /// </summary>
        public TreeSelectParam GetBirthDay()
        {
            var o = new TreeSelectParam();
            o.CateData = new smap();
            o.Data = new vmap();
            for (int i = 1; i <= 12; i++)
            {
                o.CateData.Add(i.ToStr(), i.ToStr() + "月");
                int DayNum = 31;
                if (i == 2) DayNum = 29;
                if (sys.IsIn(i, 4, 6, 9, 11)) DayNum = 30;

                for (int j = 1; j <= DayNum; j++)
                {
                    var Item = new smap();
                    Item["Kay"] = i.ToStr() + "-" +  j.ToStr();
                    Item["Name"] = i.ToStr() + "-" + j.ToStr();
                    Item["Cate"] = i.ToStr();
                    o.Data.Add(Item);
                }
            }
            return o;
        }

        /// <summary>
        /// Checks these in order: the card number is present, then the mobile format. For a new
        /// launch, the number must not already exist, a type must be chosen and a mobile must be
        /// given. When CardLaunchMobile is on, the number must also equal the mobile. For an
        /// existing card, a lookup must have been made, and the number in the field must still
        /// match it, ignoring case.
        /// </summary>
        private bool VerifLaunch(out string Err)
        {
            Err = "";
            var CardNo = m_Entity.CardNo;
            var CardType = m_Entity.CardType;
            if (sys.IsNullOrEmpty(CardNo))
            {
                Err = "请先输入卡号！";
                return false;
            }
            if (!CardVerif.VerifMobile(m_Entity.Mobile))
            {
                Err = "手机号错误！";
                return false;
            }

            if (m_Entity.Launch == CardLaunchType.Launch)
            {
                //验证是否存在卡
                var Info = m_CardOpera.GetCardInfo(CardNo);
                if (Info != null)
                {
                    Err = "卡号" + CardNo + "已经存在！";
                    return false;
                }

                if (CardType == null)
                {
                    Err = "请先选择一个卡类型！";
                    return false;
                }

                if (sys.IsNullOrEmpty(m_Entity.Mobile))
                {
                    Err = "必须输入手机号码！";
                    return false;
                }

                if (m_SyemOpera.GetConfigBool("CardLaunchMobile"))
                {
                    if (CardNo != m_Entity.Mobile)
                    {
                        Err = "卡号必须为手机号码！";
                        return false;
                    }
                }
            }
            else
            {
                if (m_Entity.CardInfo == null)
                {
                    Err = "请先点击查找卡！";
                    return false;
                }

                if (CardNo.ToUpper() != m_Entity.CardInfo.CardNo.ToUpper())
                {
                    Err = "卡号不匹配！";
                    return false;
                }
            }


            //卡密码
            if (CardType.PassType == CardPassType.Init && sys.IsNullOrEmpty(m_Entity.CardPass))
            {
                Err = "必须输入卡密码！";
                return false;
            }

            //生日验证
            if (!sys.IsNullOrEmpty(m_Entity.BirthYear) || !sys.IsNullOrEmpty(m_Entity.BirthDay))
            {
                if (sys.IsNullOrEmpty(m_Entity.BirthYear) || sys.IsNullOrEmpty(m_Entity.BirthDay))
                {
                    Err = "请输入完整生日！";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only for a new launch with CardLaunchMobile on: an empty mobile is replaced by the card
        /// number when that number passes the mobile check. In every other case the entered mobile
        /// is kept.
        /// </summary>
        private string GetMobile()
        {
            if (m_Entity.Launch != CardLaunchType.Launch) return m_Entity.Mobile;
            if (!m_SyemOpera.GetConfigBool("CardLaunchMobile")) return m_Entity.Mobile;
            //验证和替换卡的手机号开关
            if (sys.IsNullOrEmpty(m_Entity.Mobile) && CardVerif.VerifMobile(m_Entity.CardNo))
            {
                return m_Entity.CardNo;
            }
            return m_Entity.Mobile;
        }


        /// <summary>
        /// 创建一个新卡
        /// </summary>
        public CardInfoMeta NewCardInfo(out string Err)
        {
            if (!VerifLaunch(out Err)) return null;
            m_Entity.Mobile = GetMobile();

            CardInfoMeta Info;
            if (m_Entity.Launch == CardLaunchType.Launch)
            {
                Info = m_LaunchOrder.NewCardInfoMeta(m_Entity.CardNo, m_Entity.TypeNo);
            }
            else
            {
                Info = m_Entity.CardInfo;
            }

            Info.CardID = CardLaunchOrder.NewCardID(Info);
            // Copies only the listed personal fields from the page entity onto the record.
            Info.SetValue(m_Entity.GetValue("Name,Sex,Mobile,IDCard,Address"));
            if (!sys.IsNullOrEmpty(m_Entity.BirthYear) && !sys.IsNullOrEmpty(m_Entity.BirthDay))
            {
                // Joins the year and the month-day key; for example, "1990" and "5-3" give
                // "1990-5-3".
                Info.BirthDate = m_Entity.BirthYear + "-" + m_Entity.BirthDay;
            }
            if (!sys.IsNullOrEmpty(m_Entity.CardPass))
            {
                // The password is stored encrypted, and only when one was set; otherwise the
                // record keeps what it already had.
                Info.CardPass = CardVerif.EncryptPass(m_Entity.CardPass);
            }

            if (!m_LaunchOrder.VerifCard(Info, out Err)) return null;
            
            return Info;
        }

        /// <summary>
        /// Submits the order built for the current path: a Launch order for new cards, and a Device
        /// order otherwise. Expects a record from NewCardInfo.
        /// </summary>
        public bool Launch(CardInfoMeta CardInfo)
        {
            LaunchOrderMeta Order;
            if (m_Entity.Launch == CardLaunchType.Launch)
            {
                Order = m_LaunchOrder.NewOrderMeta(CardLaunchType.Launch);
            }
            else
            {
                Order = m_LaunchOrder.NewOrderMeta(CardLaunchType.Device);
            }
            return m_LaunchOrder.Launch(CardInfo, Order);
        }

    }
}
