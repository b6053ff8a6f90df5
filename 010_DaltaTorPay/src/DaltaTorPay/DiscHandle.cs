/*
 * Keeps the discount options and marks which ones are selected, reading both from the Disc part of
 * the shared BuyPayMoney. GetViewData builds the list on first use. SwitchDisc toggles one option
 * in the stored selection and recalculates payments. A later UpData call is needed to refresh the
 * IsSelect flags in the view list.
 */
using ModuHandleDisc;
using ModuHandleMoney;
using DalsaRio;
using ModuViewBind;
using ModuBase;
using ModuControl;
using ModuData;
using ModuHandleBase;
using DalsaRio.Markup;
using System.Linq;
using System.Windows.Forms;
using ModuViewBox;
using ModuHandleCard;
using ModuHandlePay;
using ModuHandleBuy;
using ModuConfig;

namespace DaltaTorPay {
    //////////////////////////////////////////////////////////////////////////////////////

    // 优惠方式管理类
    //
    //////////////////////////////////////////////////////////////////////////////////////
    class DiscHandle {
        //////////////////////////////////////////////////////////////////////////////////////
        private BuyPayMoney m_PayData;
        private DiscEntityList m_Entity = null;
        //////////////////////////////////////////////////////////////////////////////////////
        public DiscHandle(BuyPayMoney Money) {
            m_PayData = Money;
        }
        //--------------

        public DiscEntityList GetViewData() {
            if (m_Entity == null) UpData();
            return m_Entity;
        }

        public void UpData() {
            // The option list is built only once. If the source returns null, the method returns
            // with an empty list and skips both the selection pass and UpPayData.
            if (m_Entity == null) {
                m_Entity = new DiscEntityList();

                DiscInfoList DiscMap = m_PayData.Disc.GetDiscList();
                if (DiscMap == null) return;

                foreach (var cx in DiscMap.each()) {
                    m_Entity.Add(cx.GetValue());
                }
            }

            DiscSelectList SelectMap = m_PayData.Disc.GetSelectList();
            if (SelectMap != null) {
                smap Disc = SelectMap.Tosmap(p => p.PrefNo, p => p.PrefNo);

                // An option is marked selected when its PrefNo appears among the selected PrefNo
                // values; all others are cleared.
                m_Entity.ForEach(s => s.IsSelect = Disc.find(s.PrefNo));
            }

            m_PayData.UpPayData();
        }

        public void SwitchDisc(string PrefNo) {
            // Uses the IsSelect flags set by the last UpData to decide whether the option is
            // removed from or added to the selection.
            smap Select = m_Entity.Where(s => s.IsSelect).Tosmap(s => s.PrefNo, s => s.PrefName);

            if (Select.find(PrefNo)) {
                m_PayData.Disc.DelSelectList(PrefNo);
            }
            else {
                m_PayData.Disc.SetSelectList(PrefNo);
            }

            m_PayData.UpPayData();
        }
    }
}
