/*
 * Runs the production-shop part of a pre-order view and the customer image upload. UpMakeShop
 * decides whether the order is made centrally. When no make rule applies, MakeType becomes Shop
 * and the rule and make shop are cleared. Otherwise MakeType becomes Make, the rule number is
 * recorded, MakeShopNo is kept or re-chosen, and the tile select is refreshed with wait-count
 * badges. The IViewImgWidget members let ImgViewWidget read and write UserImg and GalleryImg on
 * the shared entity.
 */
using ModuBase;
using ModuClientControl;
using ModuControl;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCake;
using ModuViewBox;
using DalsaRio;
using DaltaTorCard;
using TorteRia;
using System.Collections.Generic;
using System.Linq;

namespace CalreZa.Pre
{
    internal class PreMakeWidget : IViewImgWidget
    {
        private ConnectManag m_Connect;
        private IPreInfoData m_Inter;

        private ShopOpera m_ShopOpera;
        private SyemOpera m_SyemOpera;
        private CakePreOpera m_RuleOpera;
        private ImgViewWidget m_ImgWidget;

        public PreMakeWidget(IPreInfoData Inter)
        {
            m_Inter = Inter;
            m_Connect = Inter.GetBaseView().m_Connect;

            m_ShopOpera = new ShopOpera(m_Connect);
            m_SyemOpera = new SyemOpera(m_Connect);
            m_RuleOpera = new CakePreOpera(m_Connect);
            m_ImgWidget = new ImgViewWidget(Inter.GetBaseView(), this);
        }

        public void InitView(HtmlViewData HtmlView)
        {
            HtmlView.Widget.SetRadio("MakeType", null);
            // No data source here; UpMakeShop supplies one through UpSource once a make rule
            // applies.
            HtmlView.Widget.SetTileSelect("MakeShopNo", (TreeSelectParam)null, OnMakeShopChanged);
            HtmlView.Format.SetDisplay("MakeShopNo", m_ShopOpera.GetShopMap());

            HtmlView.Event.AddClick("AddUserImg", OnAddUserImg);
            HtmlView.Event.AddClick("DelUserImg", OnDelUserImg);
        }

        private void OnMakeShopChanged(HtmlEventArgs Event, string Value)
        {
            // The fee is recalculated before the view refresh, because for Make orders
            // UpDeliverFee uses MakeShopNo.
            m_Inter.UpDeliverFee();
            m_Inter.UpViewData();
        }

        private void OnAddUserImg(string ID, HtmlEventArgs Event)
        {
            m_ImgWidget.UploadImg();
        }

        private void OnDelUserImg(string ID, HtmlEventArgs Event)
        {
            m_ImgWidget.DelImg();
        }

        private smap GetMakeWaitQty(ShopList ShopList)
        {
            vmap Data = ShopList.ToVmap();

            // When the PreMakeShop/WaitQty config check is off, an empty map is returned and no
            // badges are shown.
            if (m_SyemOpera.GetConfigCheck("PreMakeShop", "WaitQty") == false) return new smap();

            CakePreMakeQuery CakeQuery = new CakePreMakeQuery(m_Connect);
            return CakeQuery.GetShopDayWait(ShopList.Distinct(s => s.ShopNo));
        }

        private CakeRuleMakeMeta GetMakeRuleInfo()
        {
            PreInfoEntityMeta Entity = m_Inter.GetEntity();

            CakePreInfoMeta PreInfo = new CakePreInfoMeta(Entity.ShopNo, ModuConfig.Config.ShopNo, Entity.UserDeliver, Entity.SourceType);
            // Returns null when the order's products do not need central making; UpMakeShop treats
            // that as a shop-made order.
            if (!m_RuleOpera.IsPreMake(PreInfo, Entity.ProdList.Distinct(s => s.ProdNo))) return null;

            return m_RuleOpera.GetMakeRuleInfo(PreInfo, Entity.ProdList.Distinct(s => s.ProdNo));
        }

        private ShopList GetMakeShopList(CakeRuleMakeMeta RuleInfo)
        {
            PreInfoEntityMeta Entity = m_Inter.GetEntity();

            // The candidates depend on FinShopNo and UserFinTime, so both must be set before
            // UpMakeShop runs.
            ShopList List = m_RuleOpera.GetMakeShopList(RuleInfo, Entity.ShopNo, Entity.FinShopNo, Entity.UserFinTime);
            return List;
        }

        public void UpMakeShop()
        {
            PreInfoEntityMeta Entity = m_Inter.GetEntity();

            CakeRuleMakeMeta RuleInfo = GetMakeRuleInfo();
            if (RuleInfo == null)
            {
                Entity.MakeType = PreMakeType.Shop;
                Entity.MakeRule = "";
                Entity.MakeShopNo = "";
            }
            else
            {
                ShopList ShopList = GetMakeShopList(RuleInfo);

                Entity.MakeType = PreMakeType.Make;
                Entity.MakeRule = RuleInfo.RuleNo;
                // With an empty candidate list, MakeShopNo is left unchanged while the widget
                // source is still replaced.
                if (ShopList.size() > 0)
                {
                    // A current MakeShopNo that is still a candidate is kept. Otherwise MinWait
                    // takes the first shop in the list, and other rules take the shop
                    // GetLatelyShop returns for the order's ShopNo.
                    if (sys.IsNullOrEmpty(Entity.MakeShopNo) || ShopList.FindKay(s => s.ShopNo == Entity.MakeShopNo) < 0)
                    {
                        if (RuleInfo.MakeRule == CakeMakeRule.MinWait)
                        {
                            Entity.MakeShopNo = ShopList.GetTop().ShopNo;
                        }
                        else
                        {
                            Entity.MakeShopNo = m_RuleOpera.GetLatelyShop(Entity.ShopNo, ShopList).ShopNo;
                        }
                    }
                }

                TreeSelectParam Param = new TreeSelectParam(new ShopTreeComboData(m_Connect, ShopList));
                Param.Badge = GetMakeWaitQty(ShopList);
                m_Inter.GetHtmlView().Widget.UpSource("MakeShopNo", Param);
            }
        }

        string IViewImgWidget.GetPath()
        {
            return m_Inter.GetEntity().UserImg;
        }

        void IViewImgWidget.SetPath(string FileName)
        {
            m_Inter.GetEntity().UserImg = FileName;
        }

        void IViewImgWidget.SetImg(System.Drawing.Image Img)
        {
            m_Inter.GetEntity().GalleryImg = Img;
        }

    }
}
