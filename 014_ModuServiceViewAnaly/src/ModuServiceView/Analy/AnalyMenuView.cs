/*
 * Builds the business-management navigation menu. GetNav gives the menu key and title. Init fills
 * four groups in order, and each entry pairs a caption with the view type registered for it.
 */
namespace ModuServiceViewAnaly
{
  /// <summary>
  /// 经营分析菜单
  /// </summary>
  public class AnalyMenuView : ModuServiceView.BaseMenu
  {
    /// <summary>
    /// 获取导航数据
    /// </summary>
    public override NavMeta GetNav()
    {
      return new NavMeta("Analy", "经营管理");
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    protected override void Init()
    {
      // 费用设置

      var Group = AddCroup("费用设置");

      // Each Add passes a Type, not an instance, so no view object is created while the menu is
      // built.
      Group.Add("费用类别", typeof(CostCateView));
      Group.Add("费用项目", typeof(CostInfoView));
      Group.Add("填报方案", typeof(CostPlanView));

      // 费用管理

      Group = AddCroup("费用管理");

      Group.Add("填报管理", typeof(CostListView));
      Group.Add("填报统计", typeof(CostReportView));

      // 业绩考核

      Group = AddCroup("业绩考核");

      Group.Add("考核管理", typeof(KpiPlanView));
      Group.Add("考核查询", typeof(KpiListView));

      // 短信发送

      Group = AddCroup("短信发送");

      Group.Add("短信充值", typeof(MsgCreditView));
      Group.Add("短信发送", typeof(MsgSendView));
      Group.Add("发送记录", typeof(MsgListView));
    }
  }
}
