/*
 * A dialog that edits the delivery details of a purchase order. Show builds the form fields, then
 * preloads any saved delivery info for the order, then registers OnConfirm and opens the dialog.
 * InitData creates m_SuppOrder, which OnConfirm later uses, so the steps must run in that order.
 */
using ModuBase;
using ModuControl;
using ModuHandlePurc;
using ModuServiceView;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 采购物流编辑控件
    /// </summary>
    class PurcDeliveryEdit:BaseBox
    {
        private FormSimpEdit m_ViewFrom;
        private PurcSuppOrder m_SuppOrder;
        private PurcOrderMasterMeta m_OrderInfo;

        public PurcDeliveryEdit(PurcOrderMasterMeta Master)
        {
            m_OrderInfo = Master;
        }

        protected override bool Show()
        {
            m_ViewFrom = new FormSimpEdit("物流信息");

            InitBind();
            // Must come after InitBind, because SetData fills fields that the bind has just
            // created.
            InitData();

            m_ViewFrom.SetViewSize(600,400);
            m_ViewFrom.SetConfirmtCall(OnConfirm);

            return base.AddDialog(m_ViewFrom);
        }

        private void InitBind()
        {

            ViewBind Bind = new ViewBind();

            Bind.AddField(new FieldComboBox("发货方式", "DeliveryType", PurcOpera.GetDeliveryTypeMap(),
                new FieldComboBox.ItemStyle { DefaultOne = true }));
            Bind.AddField(new FieldEdit("物流公司", "DeliveryCompany"));
            Bind.AddField(new FieldEdit("物流单号","DeliveryNo"));
            Bind.AddField(new FieldEdit("联系人", "ContactName"));
            Bind.AddField(new FieldEdit("联系电话", "ContactMobile"));
            Bind.AddField(new FieldMemo("备注", "Remark"));
            
            m_ViewFrom.Init(Bind);
        }

        private void InitData()
        {
            m_SuppOrder = new PurcSuppOrder(m_Connect);

            PurcDeliveryInfoMeta Meta = m_SuppOrder.GetDeliveryInfo(m_OrderInfo);
            // A null result means no delivery info is saved yet, and the form stays blank.
            if( Meta!=null )
            {
                m_ViewFrom.SetData(Meta.GetValue());
            }
        }

        private bool OnConfirm()
        {
            smap Info = m_ViewFrom.GetData();
            PurcDeliveryInfoMeta Delivery=new PurcDeliveryInfoMeta(Info);

            if( !m_SuppOrder.SaveDelivery(m_OrderInfo,Delivery ) )
            {
                // On a failed save, the result of ToastView.Show is returned in place of true.
                return ToastView.Show(m_ViewFrom, "修改物流信息失败!");
            }

            return true;

        }


    }
}
