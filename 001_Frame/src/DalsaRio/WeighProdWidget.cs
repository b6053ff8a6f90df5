/*
 * Gets a net sale weight for a product. The constructor points the scale factory at the status
 * scale registered for this shop and computer. GetWeigh opens the scale, looks up the product's
 * peel-box list using the current reading, and subtracts the pack weight. If that result is not
 * positive, it asks the user through WeighProdBox. WeighQtyMeta carries the weight and box list
 * back, and a null result means no positive weight was obtained.
 */
using ModuBase;
using ModuClientView;
using ModuData;
using ModuDevice;
using ModuHandleBase;
using ModuHandleCard;
using ModuHandleDevice;
using DalsaRio;
using DalsaRio.Weigh;
using ModuViewBind;
using TorteRia;

namespace DalsaRio
{
    /// <summary>
    /// 称重数量数据
    /// </summary>
    public class WeighQtyMeta
    {
        /// <summary>
        /// 重量
        /// </summary>
        public double Weigh = 0;
        /// <summary>
        /// 削皮箱数量表
        /// </summary>
        public ProdBoxList BoxList = null;
        /// <summary>
        /// 称重数量数据
        /// </summary>
        /// <param name="Weigh">称重数量</param>
        public WeighQtyMeta(double Weigh)
        {
            // BoxList stays null with this constructor.
            this.Weigh = Weigh;
        }
        /// <summary>
        /// 称重数量数据
        /// </summary>
        /// <param name="Weigh">称重数量</param>
        /// <param name="BoxList">削皮箱数量表</param>
        public WeighQtyMeta(double Weigh, ProdBoxList BoxList)
        {
            this.Weigh = Weigh;
            this.BoxList = BoxList;
        }
    }
    /// <summary>
    /// 商品称重框
    /// </summary>
    public class WeighProdWidget
    {
        /// <summary>
        /// 基础视图
        /// </summary>
        private IBaseHtmlInfo m_BaseView = null;
        /// <summary>
        /// 扣皮操作
        /// </summary>
        private ProdPeelOpera m_PeelOpera = null;

        /// <summary>
        /// 商品称重框
        /// </summary>
        /// <param name="BaseView">基础视图</param>
        public WeighProdWidget(IBaseHtmlInfo BaseView)
        {
            m_BaseView = BaseView;
            // The peel operation and the scale lookup share the connection from the base view.
            m_PeelOpera = new ProdPeelOpera(BaseView.GetConnect());
            InitScale(BaseView.GetConnect());
        }

        /// <summary>
        /// 初始化连接
        /// </summary>
        /// <param name="Connect">连接管理</param>
        private void InitScale(ConnectManag Connect)
        {
            DeviceOpera DeviceOpera = new DeviceOpera(Connect);
            // Takes the first status scale listed for this shop and computer MAC; GetTop yields
            // null when none is registered.
            DeviceInfoMeta DeviceInfo = DeviceOpera.GetDeviceList(ModuConfig.Config.ShopNo, ModuConfig.Config.ComputerMac, DeviceHardType.StatusScale).GetTop();
            // When no scale is registered, the factory is not initialised by this widget.
            if (DeviceInfo == null) return;
            ScaleFactory.Init(DeviceInfo);
        }
        /// <summary>
        /// 获取称重
        /// </summary>
        /// <param name="ProdInfo">销售商品信息</param>
        public WeighQtyMeta GetWeigh(ProdMeta ProdInfo)
        {
            ScaleFactory.Open();
            // The box list is looked up with the gross scale reading, before the pack weight is
            // removed.
            ProdBoxList BoxList = m_PeelOpera.GetBoxList(ModuConfig.Config.ShopNo, ProdInfo.ProdNo, ScaleFactory.GetWeight());
            // The scale is read again for the weight itself. For example, 2.0 minus a pack weight
            // of 0.1 gives 1.9.
            double Weigh = ScaleFactory.GetWeight() - ProdInfo.PackWeigh;
            if(Weigh <= 0)
            {
                // Falls back to the dialog only when the direct reading gives no positive net
                // weight.
                Weigh = ShowWeighView(ProdInfo);
            }
            // A cancelled or zero-weight dialog ends here, so callers must handle a null result.
            if (Weigh <= 0) return null;
            return new WeighQtyMeta(Weigh, BoxList);
        }
        /// <summary>
        /// 显示称重界面
        /// </summary>
        /// <param name="ProdInfo">商品信息</param>
        private double ShowWeighView(ProdMeta ProdInfo)
        {
            WeighProdBox WeighView = new WeighProdBox(ProdInfo);
            // Closing the dialog without confirming returns 0, which GetWeigh turns into null.
            if (!WeighView.ShowDialog(m_BaseView, ProdInfo.ProdName)) return 0;
            return WeighView.GetWeigh();
        }
    }
}
