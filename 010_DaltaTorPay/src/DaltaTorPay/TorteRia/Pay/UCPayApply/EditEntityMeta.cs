/*
 * Keyboard-bound entity for the payment number entry screen. The PayNo code picks the mode: "0" is
 * cash, "1" is card, "2" is ticket, and PayTypeOpera decides the code-type payments.
 */
using ModuBase;
using ModuHandlePay;
using DalsaRio;
using System.Windows.Forms;

namespace DaltaTorPay
{
    /// <summary>
    /// 实体:输入编号
    /// </summary>
    internal class EditEntityMeta : KeyBoardEntityMeta
    {
        public string PayTip { get; set; }

        public string PayEnter { get; set; }

        public string PayNo { get; set; }

        public bool IsCash => PayNo == "0";

        public bool IsTicket => PayNo == "2";

        public bool IsCard => PayNo == "1";

        public bool IsCode => PayTypeOpera.IsPayCode(PayNo);

        /// <summary>
        /// True when the primary monitor is at least 960 pixels tall.
        /// </summary>
        public bool IsMaxSize => SystemInformation.PrimaryMonitorSize.Height >= 960;
    }
}
