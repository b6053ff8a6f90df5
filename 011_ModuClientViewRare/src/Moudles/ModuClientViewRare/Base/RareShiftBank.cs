/*
 * Shows the dialog where the user confirms the shift hand-in. It binds the RareShiftCashList
 * passed in by its caller to a TouchHtmlList. Each row gets a BankNo combo box filled from the
 * shop's bank map.
 */
using ModuConfig;
using ModuBase;
using ModuHandleRare;
using ModuData;
using TorteRia;
namespace DaltaTorRare
{
    class RareShiftBank : BaseHtmlView
    {          
        TouchHtmlList m_ViewFrom;
        RareCashOpera m_CashOpera;
        RareShiftCashList m_ShiftList;
        public RareShiftBank(RareShiftCashList ShiftList)
        {
            m_ShiftList = ShiftList;
        }
        public override void InitControl()
        {
            m_ViewFrom = new TouchHtmlList(this,"交接确认");
            InitBind();
            SetFromSize(700,650);
            AddViewFrom(m_ViewFrom);
        }
        private void InitBind()
        {
            m_CashOpera = new RareCashOpera(m_Connect);
            HtmlListData Data = m_ViewFrom.GetHtmlList();
            // The "无存款" entry has an empty key and is placed first in the bank choices.
            Data.Widget.SetComboBox("BankNo",m_CashOpera.GetBankMap(Config.ShopNo).Mixin("","无存款",MixinPosit.Front),null);
            Data.BindData(m_ShiftList);
        }
    }
}
