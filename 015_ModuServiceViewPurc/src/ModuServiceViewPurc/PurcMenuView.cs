/*
 * Registers the purchasing module's navigation entry under the key Purc. It fills the menu groups
 * for suppliers and venders, purchase plans, orders with arrivals and returns, and payments, and
 * maps each item to the view type it opens.
 */
using System;

using ModuBase;
using ModuControl;
using ModuServiceView;

namespace ModuServiceViewPurc
{
    public class PurcMenuView : BaseMenu
    {
        public override NavMeta GetNav()
        {
            return new NavMeta("Purc", "采购管理");
        }

        protected override void Init()
        {
            CroupMeta Type = AddCroup("供应商管理");
            Type.Add("供应商类别", typeof(SuppCateView));
            Type.Add("供应商设置", typeof(SuppInfoView));
            Type.Add("厂家类别", typeof(VenderCateView));
            Type.Add("厂家设置", typeof(VenderInfoView));

            Type = AddCroup("采购计划");
            Type.Add("新开计划", typeof(PurcPlanEdit));
            // Items with check, update or confirm actions pass those AuthType values along with
            // the view type.
            Type.Add("计划管理", typeof(PurcPlanList), AuthType.Check);

            // 采购管理
            Type = AddCroup("采购订单");
            Type.Add("订单管理", typeof(PurcOrderList));
            Type.Add("到货管理", typeof(PurcArriveList), AuthType.Update, AuthType.Confirm);
            Type.Add("退货管理", typeof(PurcReturnList), AuthType.Update, AuthType.Confirm);

            Type = AddCroup("采购付款");
            Type.Add("付款账号", typeof(BankTypeView));
            Type.Add("付款管理", typeof(PurcPayList));
        }
    }
}
