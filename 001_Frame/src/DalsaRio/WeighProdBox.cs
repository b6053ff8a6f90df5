/*
 * Dialog that captures a product's net weight. A Windows Forms timer polls the scale every 200 ms
 * and subtracts the product's pack weight from each reading. A reading that is positive and stable
 * enough confirms the dialog by itself; otherwise the shown weight follows the scale. The user can
 * also type a weight and confirm with Enter or the Confirm button. Every path ends in OnConfirm,
 * which accepts only a positive weight, and OnDispose stops the timer.
 */
using ModuBase;
using ModuData;
using ModuDevice;
using ModuHandleBase;
using ModuHandleCard;
using ModuHandleDevice;
using DalsaRio.Weigh;
using ModuViewBind;
using ModuViewBox;
using TorteRia;
using System;
using System.Windows.Forms;

namespace DalsaRio
{
    /// <summary>
    /// 商品称重框
    /// </summary>
    class WeighProdBox : BaseHtmlView
    {
        /// <summary>
        /// 视图窗体
        /// </summary>
        private TouchHtmlView m_ViewFrom = null;
        /// <summary>
        /// 商品信息
        /// </summary>
        private ProdMeta m_ProdInfo = null;
        /// <summary>
        /// 称重实体
        /// </summary>
        private WeighEntityMeta m_Entity = null;
        /// <summary>
        /// 称重时间
        /// </summary>
        private System.Windows.Forms.Timer m_WeighTime = null;

        /// <summary>
        /// 商品称重框
        /// </summary>
        /// <param name="ProdInfo">商品信息</param>
        public WeighProdBox(ProdMeta ProdInfo)
        {
            m_ProdInfo = ProdInfo;
            m_Entity = new WeighEntityMeta();
            // The price comes from the product and the weight starts at 0, so the bound Amt starts
            // at 0.
            m_Entity.Price = ProdInfo.Price;
            m_Entity.Weigh = 0;
        }
        /// <summary>
        /// 获取重量
        /// </summary>
        public double GetWeigh()
        {
            // Returns the net weight, rounded to three places when it came from the scale, or
            // whatever the editor posted last.
            return m_Entity.Weigh;
        }

        /// <summary>
        /// InitBind runs before InitWeigh, so the view is bound before the first timer tick can
        /// refresh it.
        /// </summary>
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlView(this, m_ProdInfo.ProdName);
            m_ViewFrom.SetStyle(HtmlDialogStyle.Style3);
            InitBind();
            InitWeigh();
            SetFromSize(550, 400);
            AddViewFrom(m_ViewFrom);
        }

        /// <summary>
        /// 初始绑定
        /// </summary>
        private void InitBind()
        {
            HtmlViewData html = m_ViewFrom.GetHtmlView();
            // Pressing Enter in the weight field confirms, which allows a typed weight to be
            // entered.
            html.Edit.SetEdit("Weigh", new HtmlEditStyle() { OnKeyDown = OnKeyDownEvent });
            html.Focus.SetDefaultFocus("Weigh");
            m_ViewFrom.AddClick("Confirm", OnConfirm);
            m_ViewFrom.BindData(m_Entity);
        }

        /// <summary>
        /// 初始称重
        /// </summary>
        private void InitWeigh()
        {
            // A Windows Forms timer raises Tick on the UI thread, so the tick handler can update
            // the view directly.
            m_WeighTime = new System.Windows.Forms.Timer();
            m_WeighTime.Tick += OnTimeTick;
            // At 200 ms the scale is read five times per second.
            m_WeighTime.Interval = 200;
            m_WeighTime.Start();
        }

        private void OnTimeTick(object sender, EventArgs e)
        {
            ScaleData Data = ScaleFactory.GetData(); //获取重量
            if (Data == null) return; //无数据
            // A raw reading of exactly 0 is skipped, so the display keeps its last value when the
            // scale is empty.
            if (Data.Weight == 0) return; //无数据
            // Net weight is the gross reading minus the packaging. For example, 1.250 minus 0.050
            // gives 1.200.
            double Weigh = Data.Weight - m_ProdInfo.PackWeigh;
            // The net weight must be positive and StableNum at least 3 before the dialog confirms
            // by itself.
            if (Weigh > 0 && Data.StableNum > 2)
            {
                m_Entity.Weigh = Math.Round(Weigh, 3);
                OnConfirm("", null);
            }
            else if (!sys.IsEqual(m_Entity.Weigh, Weigh))
            {
                // Keeps three decimals, so 1.23456 becomes 1.235.
                m_Entity.Weigh = Math.Round(Weigh, 3);
                m_ViewFrom.RefreshData();
            }
        }
        /// <summary>
        /// 键值按下事件
        /// </summary>
        /// <param name="Kay">绑定值</param>
        /// <param name="Value">改变值</param>
        /// <param name="KeyCode">按下键</param>
        private void OnKeyDownEvent(string Kay, string Value, Keys KeyCode)
        {
            if (KeyCode != Keys.Return) return;
            OnConfirm("", null);
        }
        /// <summary>
        /// 确定事件
        /// </summary>
        /// <param name="ID">控件ID</param>
        /// <param name="Event">事件参数</param>
        private void OnConfirm(string ID, HtmlEventArgs Event)
        {
            // Posting the editor first copies any typed weight into m_Entity before it is checked.
            m_ViewFrom.PostEditor();
            // A weight of zero or less shows a toast and keeps the dialog open.
            if (m_Entity.Weigh <= 0)
            {
                ToastView.Show(this, "重量必须大于 0 ！");
            }
            else HideView(true);
        }
        /// <summary>
        /// 释放控件
        /// </summary>
        protected override void OnDispose()
        {
            // The null check covers a box that is disposed before InitControl created the timer.
            if (m_WeighTime != null)
            {
                m_WeighTime.Stop();
                m_WeighTime.Dispose();
            }
        }
    }
}
