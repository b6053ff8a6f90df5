/*
 * Asks for a split quantity in a small dialog and accepts it only when it is greater than zero and
 * less than the total passed to the constructor. OnConfirm is registered as the confirm callback.
 * After a valid entry GetSplitQty returns that value; otherwise it stays 0.
 */
using System.Windows.Forms;
using ModuBase;
using ModuControl;
using ModuViewBind;
using ModuViewForm;
using ModuViewBox;
using ModuServiceView;

namespace ModuServiceViewPurc
{
    /// <summary>
    /// 商品拆分窗口
    /// </summary>
    class PurcProdSplitView : BaseBox
    {
        private FormSimpEdit m_ViewFrom;

        private double       m_SumQty = 0;
        private double       m_SplitQty = 0 ;


        public PurcProdSplitView(double SumQty)
        {
            m_SumQty = SumQty;
        }

        protected override  bool Show()
        {
            m_ViewFrom    = new FormSimpEdit("商品拆分");
            InitBind();

            m_ViewFrom.SetViewSize(250, 150);
            //为输入框绑定确定回调事件
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            return AddDialog(m_ViewFrom);
        }

        public double GetSplitQty()
        {
            return m_SplitQty;
        }
        private void InitBind()
        {
           ViewBind nViewBind =new  ViewBind();
           nViewBind.AddField(new FieldEdit("拆分数", "SplitQty", FieldEdit.TextType.InputText));         
           m_ViewFrom.Init(nViewBind);
           // The field starts at 0, which OnConfirm refuses until the user enters a larger value.
           m_ViewFrom.SetData(new smap("SplitQty", "0"));
        }

        private bool OnConfirm()
        {
           double nSplitQty = m_ViewFrom.GetFieldValue("SplitQty").ToDouble();
           
           // With a total of 10, entries 0 and 10 are refused with a toast, and 4 is stored.
           if (nSplitQty <= 0)
           {
               return ToastView.Show(m_ViewFrom, "拆分数必须大于 0 !");
           }

           if (nSplitQty >= m_SumQty )
           {
               return ToastView.Show(m_ViewFrom, "拆分数必须小于 " + m_SumQty.ToStr() + " !");              
           }
           m_SplitQty = nSplitQty;
           return true;
        }      
    }
}
