/*
 * Supplier lookup data, built either from all suppliers or from a given list.
 */
using ModuBase;
using ModuData;
using ModuHandlePurc;
using ModuViewBind;

namespace ModuServiceControl
{
    // 供应商下拉数据：全部供应商或给定的列表
    public class PurcSuppLookUp : LookUpData
    {
        public PurcSuppLookUp(ConnectManag Connect) : this(new PurcSuppOpera(Connect).SuppInfo.GetMap().ToVmap("SuppNo", "SuppName"))
        {
        }

        public PurcSuppLookUp(PurcSuppList List) : this(List.ToVmap())
        {
        }

        /// <summary>
        /// Both public constructors end here, with SuppNo as the value and SuppName as the display.
        /// </summary>
        private PurcSuppLookUp(vmap Data) : base(Data, "SuppNo", "SuppName", new smap("SuppNo", "供应商编号", "SuppName", "供应商名称"))
        {
        }
    }
}
