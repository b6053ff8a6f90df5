using ModuBase;
using ModuClientView;
using ModuCloud;
using ModuData;
using ModuHandleBase;
using ModuHandleCard;
using ModuHandleDevice;
using System;
using TorteRia;
using System.Windows.Forms;
using ModuViewBox;
using ModuViewBind;
using DalsaRio.Weigh;
using ModuInterCard;
using ModuControl;

namespace DalsaRio
{
    /// <summary>
    /// 键盘模式
    /// </summary>
    public enum KeyBoardMode
    {
        /// <summary>
        /// 英文输入
        /// </summary>
        Abc,
        /// <summary>
        /// 数字输入
        /// </summary>
        Number,
        /// <summary>
        /// 金额输入
        /// </summary>
        Amount,
        /// <summary>
        /// 小数输入
        /// </summary>
        Decimal
    }
}
