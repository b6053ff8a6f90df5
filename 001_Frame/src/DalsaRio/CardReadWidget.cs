/*
 * Finds member cards for a view from a card reader, a payment code, a mobile number or a typed
 * card number, and returns them as CardInfoMeta with ReadSource set. AutoRead polls the first
 * configured reader on a background thread and hands the card to the caller's delegate, while
 * DeviceRead does one blocking read; both look the card up through CardOpera. QueryCardList and
 * FindCardNo classify the typed key with CardVerif.GetSourceType and then apply the flags from
 * SetAllowManual, SetAllowScanCode and SetNotVerifPass, which only affect lookups made after they
 * are called. Failures show as toasts on the owning view, except in the auto-read thread, which
 * stays silent.
 */
using System;
using ModuClientView;
using ModuInterCard;
using ModuHandleCard;
using ModuHandleDevice;
using TorteRia;
using ModuViewBox;
using ModuBase;
using ModuConfig;
using ModuHandleBase;
using ModuData;

namespace DalsaRio
{
    //读卡部件
    public class CardReadWidget
    {
        //自动读卡线程参数
        class AutoReadParam
        {
           /// <summary>
           /// Token of one auto-read run, compared with m_ThreadTime to tell whether this run is
           /// still the current one.
           /// </summary>
           public long Time;
           public DelegateReadCardEvent ReadCall;
           public DeviceInfoMeta DeviceInfo;
           public CardDeviceOpera CardDevice;
        }
        //读卡委托
        public delegate void DelegateReadCardEvent(CardInfoMeta CardInfo);
        //自动读卡线程
        static long m_ThreadTime = 0;
        /// <summary>
        /// m_ThreadTime and this lock are static, so every CardReadWidget shares them. AutoRead on
        /// any instance supersedes a run started by another, and AutoStop on any instance stops
        /// them all. Zero means no run is active.
        /// </summary>
        static Object m_Lock = new Object();

        ConnectManag m_Connect;
        IBaseHtmlInfo m_BaseView;
        CardOpera m_CardOpera;
        SyemOpera m_SyemOpera;

        /// <summary>
        /// All three flags start false and have one-way setters, so once enabled they stay on for
        /// the life of the widget.
        /// </summary>
        bool m_AllowManual = false;    //允许手动输入
        bool m_NotVerifPass = false;   //不校验密码
        bool m_AllowScanCode = false;  //允许扫码查询

        public CardReadWidget(IBaseHtmlInfo BaseView)
        {
            m_Connect = BaseView.GetConnect();
            m_BaseView = BaseView;

            m_CardOpera = new CardOpera(m_Connect);
            m_SyemOpera = new SyemOpera(m_Connect);
        }
        //允许手动输入
        public void SetAllowManual()
        {
            m_AllowManual = true;
        }
        //允许扫码查询
        public void SetAllowScanCode()
        {
            m_AllowScanCode = true;
        }
        //不校验密码
        public void SetNotVerifPass()
        {
            m_NotVerifPass = true;
        }
        //自动读卡
        public void AutoRead(DelegateReadCardEvent Call)
        {
            CardDeviceOpera Device = new CardDeviceOpera(m_Connect);
            // Only the first reader registered for this shop and computer is used; with none
            // registered, auto-read does nothing and shows no message.
            DeviceInfoList DeviceList = Device.GetCardDevice(Config.ShopNo, Config.ComputerMac);
            if (DeviceList.size() == 0) return;

            AutoReadParam Param = new AutoReadParam();
            Param.Time = sys.GetTimeStamp();
            Param.ReadCall = Call;
            Param.CardDevice = Device;
            Param.DeviceInfo = DeviceList.GetTop();
            lock (m_Lock)
            {
                // Publishing the new token makes any earlier run see a mismatch in IsAutoStop and
                // exit at its next check.
                m_ThreadTime = Param.Time;
            }
            // Runs on a plain background thread; the delegate is only called back through the
            // view's Invoke.
            System.Threading.Thread Thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(OnRunAutoRead));
            Thread.Start(Param);
        }
        //停止自动读卡
        public void AutoStop()
        {
            lock (m_Lock)
            {
                // Zero never matches a run's token, so every running loop ends at its next
                // IsAutoStop check; a read already in progress is not interrupted.
                m_ThreadTime = 0;
            }
        }
        /// <summary>
        /// Returns true when the run was stopped, superseded by a newer AutoRead, or the view is no
        /// longer shown; the view check is done outside the lock.
        /// </summary>
        bool IsAutoStop(long ThreadTime)
        {
            lock (m_Lock)
            {
                if (m_ThreadTime == 0) return true;
                if (m_ThreadTime != ThreadTime) return true;
            }
            if (!m_BaseView.IsShow()) return true;
            return false;
        }
        void OnRunAutoRead(Object obj)
        {
            AutoReadParam Param = obj as AutoReadParam;
            // Timing: 500 ms, a stop check, then 1000 ms before the first read. Each failed read
            // waits 1500 ms, so with 30 failures the thread lives about 0.5 + 1 + 30 × 1.5 = 46.5
            // s plus the time the reads take.
            System.Threading.Thread.Sleep(500);
            if (IsAutoStop(Param.Time)) return;

            //读卡
            string CardNo = null;
            System.Threading.Thread.Sleep(1000);
            for (int i = 0; i < 30; i++)
            {
                if (IsAutoStop(Param.Time)) return;
                if (!Param.CardDevice.ReadCard(Param.DeviceInfo, out CardNo))
                {
                    System.Threading.Thread.Sleep(1500);
                    continue;
                }
                break;
            }
            // Ends without a message if the loop leaves CardNo null.
            if (CardNo == null) return;

            //显示
            if (IsAutoStop(Param.Time)) return;
            // Stop is checked before the lookup and again before the callback because each step
            // takes time and the view may close meanwhile; an unknown card number ends the run
            // without a message.
            CardInfoMeta CardInfo = m_CardOpera.GetCardInfo(CardNo);
            if (CardInfo == null) return;
            CardInfo.ReadSource = CardSourceType.READ;

            if (IsAutoStop(Param.Time)) return;
            // The callback is passed to m_BaseView.Invoke instead of being called on this worker
            // thread.
            m_BaseView.Invoke(delegate()
            {
                Param.ReadCall(CardInfo);
            });
        }
        //设备读卡
        public bool DeviceRead(out CardInfoMeta CardInfo)
        {
            // Synchronous counterpart of AutoRead: one read on the first reader. It shows a toast
            // and returns false when no reader is set, when the read fails (with the device's
            // error text), or when the card number is unknown.
            CardInfo = null;
            CardDeviceOpera Device = new CardDeviceOpera(m_Connect);
            DeviceInfoList DeviceList = Device.GetCardDevice(Config.ShopNo, Config.ComputerMac);
            if (DeviceList.size() == 0)
            {
                ToastView.Show(m_BaseView, "请先设置读卡器！");
                return false;
            }

            string CardNo;
            if (!Device.ReadCard(DeviceList.GetTop(), out CardNo))
            {
                ToastView.Show(m_BaseView, "读卡失败！" + Device.GetErr());
                return false;
            }
            CardInfo = m_CardOpera.GetCardInfo(CardNo);
            if (CardInfo == null)
            {
                ToastView.Show(m_BaseView, "卡号" + CardNo + "不存在！");
                return false;
            }
            CardInfo.ReadSource = CardSourceType.READ;
            return true;
        }
        //查找卡片列表
        public CardInfoList QueryCardList(string CardKay)
        {
            // An empty key gives an empty list without any lookup.
            if (CardKay == "") return new CardInfoList();

            CardInfoList CardList = new CardInfoList();
            // Payment codes go through FindCardNo with IsScanCode false, so they may show toasts;
            // the result holds at most one card.
            if(CardVerif.GetSourceType(CardKay) == CardSourceType.CODE)
            {
                CardInfoMeta CardInfo;
                if (FindCardNo(CardKay, out CardInfo, false))
                {
                    CardList.Add(CardInfo);
                }
            }
            else
            {
                CardList = m_CardOpera.FindCardList(CardKay);
                // Fuzzy search runs only when the exact search finds nothing and the CardFindLike
                // setting is on; only the fuzzy results are filtered by FilterPayShopLimit for
                // this shop.
                if (CardList.size() == 0)
                {
                    if(m_SyemOpera.GetConfigBool("CardFindLike"))
                    {
                        CardList = m_CardOpera.LikeCardList(CardKay);
                        CardList = m_CardOpera.FilterPayShopLimit(CardList, Config.ShopNo);
                    }
                }
            }
            return CardList;
        }
        //查找卡片号码
        public bool FindCardNo(string CardKay, out CardInfoMeta CardInfo, bool IsScanCode = false)
        {
            // CardInfo stays null whenever false is returned. A source type other than CODE,
            // MOBILE or NO falls through to false with no toast.
            CardInfo = null;
            try
            {
                CardSourceType CardSource = CardVerif.GetSourceType(CardKay);

                //支付码
                if (CardSource == CardSourceType.CODE)
                {
                    SyemOpera Syem = new SyemOpera(m_Connect);
                    CardCodeOrder CodeOrder = new CardCodeOrder(m_Connect);
                    // Resolves the payment code to a card number, passing the CardPayCodeExpire
                    // setting as the expiry; an empty result means the code is unknown or expired.
                    string CardNo = CodeOrder.GetCardNo(CardKay, Syem.GetConfigInt("CardPayCodeExpire"));
                    if (CardNo == "")
                    {
                        ToastView.Show(m_BaseView, "支付码不存在 或 已过期！");
                        return false;
                    }
                    CardInfo = m_CardOpera.GetCardInfo(CardNo);
                    if (CardInfo == null)
                    {
                        ToastView.Show(m_BaseView, "卡号" + CardNo + "不存在！");
                        return false;
                    }
                    CardInfo.ReadSource = CardSource;
                    return true;
                }
                //手机号
                else if (CardSource == CardSourceType.MOBILE)
                {
                    CardInfoList CardList = m_CardOpera.FindMobile(CardKay);
                    // Mobile matches are filtered for this shop before the count check, so a
                    // number whose cards are all filtered out is reported as not found.
                    CardList = m_CardOpera.FilterPayShopLimit(CardList, Config.ShopNo);
                    if (CardList.size() == 0)
                    {
                        ToastView.Show(m_BaseView, "找不到对应的手机号！");
                        return false;
                    }

                    // A cancelled selection returns false without a toast.
                    CardInfo = SelectCard(CardList);
                    if (CardInfo == null) return false;

                    // The password step is skipped entirely when SetNotVerifPass was called.
                    if (!m_NotVerifPass)
                    {
                        if (!VerifMobilePass(CardInfo)) return false;
                    }

                    CardInfo.ReadSource = CardSource;
                    return true;
                }
                //卡号
                else if (CardSource == CardSourceType.NO)
                {
                    CardInfo = m_CardOpera.GetCardInfo(CardKay);
                    if (CardInfo == null)
                    {
                        ToastView.Show(m_BaseView, "卡号" + CardKay + "不存在！");
                        return false;
                    }


                    // A scanned card number counts as READ when the card's ReadType is AllCode, or
                    // is ScanCode with scan lookup allowed. Everything else follows the
                    // manual-entry rules: for example, a ScanCode card scanned while
                    // SetAllowScanCode was not called falls to the else branch, and without
                    // SetAllowManual it is rejected there.
                    if (CardInfo.ReadType == CardReadType.AllCode && IsScanCode)
                    {
                        CardSource = CardSourceType.READ;
                    }
                    else if ((CardInfo.ReadType == CardReadType.ScanCode && m_AllowScanCode) && IsScanCode)
                    {
                        CardSource = CardSourceType.READ;
                    }
                    else
                    {
                        // Without SetAllowManual, only cards whose ReadType is ReadOnly pass this
                        // check.
                        if (!m_AllowManual && CardInfo.ReadType != CardReadType.ReadOnly)
                        {
                            ToastView.Show(m_BaseView, "该卡不能手动输入卡号！");
                            return false;
                        }
                        // When passwords are checked, a card with no password must get one first
                        // if its type's PassType is NotEmpty; an unknown card type skips this
                        // step.
                        if (!m_NotVerifPass && sys.IsNullOrEmpty(CardInfo.CardPass))
                        {
                            CardTypeMeta TypeInfo = m_CardOpera.CardTypeInfo.GetInfo(CardInfo.CardType);
                            if(TypeInfo != null && TypeInfo.PassType == CardPassType.NotEmpty)
                            {
                                if (!SetNewPass(CardInfo))
                                {
                                    ToastView.Show(m_BaseView, "该卡没有密码，请先设置密码！");
                                    return false;
                                }
                            }
                        }
                    }

                    CardInfo.ReadSource = CardSource;
                    return true;
                }
            }
            catch (Exception err)
            {
                // An exception from any lookup becomes a toast; an empty message is shown as a
                // network error.
                if (sys.IsNullOrEmpty(err.Message))
                {
                    ToastView.Show(m_BaseView, "查找失败！网络错误");
                }
                else
                {
                    ToastView.Show(m_BaseView, "查找失败！" + err.Message);
                }
                return false;
            }
            return false;
        }
        //选择卡片
        CardInfoMeta SelectCard(CardInfoList CardList)
        {
            // A single match is returned without a dialog; a cancelled dialog gives null.
            if (CardList.size() == 1) return CardList.GetTop();

            CardSelectBox Dialog = new CardSelectBox(CardList);
            if (!Dialog.ShowDialog(m_BaseView)) return null;

            return Dialog.GetCardInfo();
        }
        //跳转设置密码
        bool SetNewPass(CardInfoMeta CardInfo)
        {
            //没有权限跳过
            if (!Config.Role.GetItemCheck("CardEdit", "Pass")) return false;

            // Without the CardEdit/Pass role right, false is returned before any dialog, and the
            // caller shows its own toast. The entered password is encrypted with
            // CardVerif.EncryptPass before EditPass sends it.
            CardPassEditBox Dialog = new CardPassEditBox(CardInfo);
            if (!Dialog.ShowDialog(m_BaseView, "请先设置密码")) return false;

            string Pass = Dialog.GetPass();
            string PassCode = CardVerif.EncryptPass(Pass);

            CardEditOrder Card = new CardEditOrder(m_Connect);
            if (!Card.EditPass(CardInfo, PassCode))
            {
                ToastView.Show(m_BaseView, "密码设置失败！");
                return false;
            }

            ToastView.Show(m_BaseView, "密码设置成功！");
            return true;
        }
        //校验手机密码
        bool VerifMobilePass(CardInfoMeta CardInfo)
        {
            // FindType decides how much a mobile lookup must prove. NoPass returns true, and
            // DefaultPass accepts a card with an empty password; both return before VerifPass is
            // set.
            CardTypeMeta TypeInfo = m_CardOpera.CardTypeInfo.GetInfo(CardInfo.CardType);
            if (TypeInfo.FindType == CardFindType.NoPass) return true;

            // Under any other FindType, a card with an empty password must have one set through
            // SetNewPass; a card that has a password must pass the verify dialog.
            if (CardInfo.CardPass == "")
            {
                if (TypeInfo.FindType == CardFindType.DefaultPass) return true;
                if (!SetNewPass(CardInfo))
                {
                    ToastView.Show(m_BaseView, "该卡没有密码，请先设置密码！");
                    return false;
                }
            }
            else
            {
                CardPassVerifBox Dialog = new CardPassVerifBox(CardInfo);
                if (!Dialog.ShowDialog(m_BaseView)) return false;
            }
            // Reached only after a password was newly set or confirmed in the dialog.
            CardInfo.VerifPass = true;
            return true;
        }
    }
}
