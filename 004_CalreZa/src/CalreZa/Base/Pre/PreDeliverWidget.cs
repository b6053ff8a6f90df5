/*
 * Drives the delivery part of a pre-order view and writes each choice into the shared entity from
 * m_Inter. InitView loads the delivery plans for the configured shop and the entity's distinct
 * products, then wires the delivery-type radio, pickup-shop tile select, address edit and plan
 * combo box. Changing delivery type rebuilds the pickup-shop list and re-selects FinShopNo.
 * Changing the pickup shop or confirming an address recalculates fees through UpDeliverFee, which
 * stores the fee map that a later plan choice reads. InitView must run before UpDeliverFee,
 * because m_DeliveryList is only assigned there.
 */
using ModuBase;
using ModuClientControl;
using ModuCloud;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;
using ModuHandleCake;
using ModuHandleDelivery;
using DalsaRio;
using DaltaTorCard;
using ModuInterDelivery;
using ModuViewBox;
using TorteRia;
using System;

namespace CalreZa.Pre
{
    internal class PreDeliverWidget
    {
        private ConnectManag m_Connect;
        private IPreInfoData m_Inter;

        private CakePreOpera m_RuleOpera;
        private ShopOpera m_ShopOpera;
        private DeliveryOpera m_DeliveryOpera;
        private DeliveryPlanList m_DeliveryList;
        /// <summary>
        /// Fee text keyed by plan number, replaced on each UpDeliverFee that gets past its early
        /// returns; empty until then.
        /// </summary>
        private smap m_DeliveryFee = new smap();

        /// <summary>
        /// Null until the first confirmed address dialog, then holds the last chosen address.
        /// </summary>
        private LbsAddressMeta m_Address;

        public PreDeliverWidget(IPreInfoData Inter)
        {
            m_Inter = Inter;
            m_Connect = Inter.GetBaseView().m_Connect;
            m_ShopOpera = new ShopOpera(m_Connect);
            m_RuleOpera = new CakePreOpera(m_Connect);
            m_DeliveryOpera = new DeliveryOpera(m_Connect);
        }

        public void InitView(HtmlViewData HtmlView)
        {
            PreInfoEntityMeta Entity = m_Inter.GetEntity();

            m_DeliveryList = m_DeliveryOpera.GetPlanList(ModuConfig.Config.ShopNo, (int)Entity.SourceType, Entity.ProdList.Distinct(s => s.ProdNo));

            HtmlView.Widget.SetRadio("UserDeliver", OnUserDeliverChanged);
            HtmlView.Widget.SetTileSelect("FinShopNo", GetFinShopData(), OnFinShopChanged);

            // With no plans the address is a plain edit. With a single LocalAppoint plan it is
            // also plain, and the location is filled in. In every other case it is read-only and
            // filled only through the DeliverAddress dialog.
            if (m_DeliveryList.size() == 0)
            {
                HtmlView.Control.SetEdit("UserAddress", null);
            }
            else if (m_DeliveryList.size() == 1 && m_DeliveryList.GetTop().PlatType == DeliveryChannel.LocalAppoint)
            {
                HtmlView.Control.SetEdit("UserAddress", null);
                // UpDeliverFee returns early on an empty UserLocation, so this fixed coordinate
                // leaves only the UserAddress check in that method.
                Entity.UserLocation = "0.0,0.0";
            }
            else
            {
                HtmlView.Control.SetEdit("UserAddress", new HtmlEditStyle() { Readonly = true });
                HtmlView.Event.AddClick("DeliverAddress", OnDeliverAddress);
            }

            HtmlView.Control.SetEdit("UserFetchName", new HtmlEditStyle() { NullText = "姓名" });
            HtmlView.Edit.SetEdit("UserFetchMobile", new HtmlEditStyle() { NullText = "电话" });

            HtmlView.Widget.SetComboBox("DeliverPlanNo", m_DeliveryList.Tosmap(s => s.PlanNo, s => s.PlanName), OnDeliverPlanChanged);
        }


        private ShopTreeComboData GetFinShopData()
        {
            PreInfoEntityMeta Entity = m_Inter.GetEntity();

            CakePreInfoMeta PreInfo = new CakePreInfoMeta(Entity.ShopNo, ModuConfig.Config.ShopNo, Entity.UserDeliver, Entity.SourceType);
            ShopList ShopList = m_RuleOpera.GetFinShop(PreInfo, Entity.ProdList.Distinct(s => s.ProdNo));

            return new ShopTreeComboData(m_Connect, ShopList);
        }

        private void OnFinShopChanged(HtmlEventArgs Event, string Value)
        {
            UpDeliverFee();
            m_Inter.UpMakeShop();
        }

        private void OnUserDeliverChanged(HtmlEventArgs Event, string Value)
        {
            UpFinShop();
        }

        private void OnDeliverAddress(string ID, HtmlEventArgs Event)
        {
            PreInfoEntityMeta Entity = m_Inter.GetEntity();
         
            // The address dialog is centred on the making shop when the order is made centrally
            // (MakeType Make), otherwise on the pickup shop; UpDeliverFee picks ShopNo the same
            // way.
            string ShopNo = Entity.MakeType == PreMakeType.Make ? Entity.MakeShopNo : Entity.FinShopNo;
            if (ShopNo == "")
            {
                ToastView.Show(m_Inter.GetBaseView(), "请先选择 提货/生产 门店！");
                return;
            }

            ShopMeta ShopInfo = m_ShopOpera.GetShopInfo(ShopNo);
            if (ShopInfo == null)
            {
                ToastView.Show(m_Inter.GetBaseView(), "查找不到门店！");
                return;
            }
            else if (sys.IsNullOrEmpty(ShopInfo.Location))
            {
                ToastView.Show(m_Inter.GetBaseView(), "门店未设置经纬度！");
                return;
            }

            AddresInputBox Box = new AddresInputBox(ShopInfo.Location, m_Address);
            // Cancelling leaves the entity and m_Address unchanged.
            if (Box.ShowDialog(m_Inter.GetBaseView(), "送货地址选择") == false) return;

            m_Address = Box.GetAddress();
            // City and Address are joined with no separator, then Name and House follow after
            // commas.
            Entity.UserAddress = m_Address.City + m_Address.Address + "," + m_Address.Name + "," + m_Address.House;
            Entity.UserLocation = m_Address.Location;
            UpDeliverFee();
        }

        private void OnDeliverPlanChanged(HtmlEventArgs Event, string Value)
        {
            // Reads the map filled by the last UpDeliverFee, so the fee text follows the currently
            // chosen plan.
            m_Inter.GetEntity().DeliverFeeText = m_DeliveryFee[Value];
        }

        private void UpFinShop()
        {
            ShopTreeComboData ShopList = GetFinShopData();
            vmap ShopData = ShopList.Data;

            PreInfoEntityMeta Entity = m_Inter.GetEntity();
            // A FinShopNo that is still in the rebuilt list is kept. Otherwise: a one-entry list
            // selects that entry, a list containing the order's own ShopNo selects it, and
            // anything else clears the field. Example: FinShopNo "A" not offered, list {B, C}
            // including ShopNo "C" → "C".
            if (sys.IsNullOrEmpty(Entity.FinShopNo) || ShopData.FindKay("ShopNo", Entity.FinShopNo) < 0)
            {
                if (ShopData.size() == 1)
                {
                    Entity.FinShopNo = ShopData.GetTop()["ShopNo"];
                }
                else if (ShopData.FindKay("ShopNo", Entity.ShopNo) >= 0)
                {
                    Entity.FinShopNo = Entity.ShopNo;
                }
                else
                {
                    Entity.FinShopNo = "";
                }
            }

            // UpMakeShop runs after FinShopNo is settled because it builds the make-shop list from
            // FinShopNo; the view refresh comes last so it shows both updates.
            m_Inter.GetHtmlView().Widget.UpSource("FinShopNo", ShopList);
            m_Inter.UpMakeShop();
            m_Inter.UpViewData();
        }

        public void UpDeliverFee()
        {
            // Without plans, or without both address and location, the previous fee map and the
            // entity's fee fields are left as they were.
            if (m_DeliveryList.size() == 0) return;

            PreInfoEntityMeta Entity = m_Inter.GetEntity();
            if (sys.IsNullOrEmpty(Entity.UserAddress) || sys.IsNullOrEmpty(Entity.UserLocation)) return;

            DeliveryMeta Deliver = new DeliveryMeta();
            Deliver.ShopNo = Entity.MakeType == PreMakeType.Make ? Entity.MakeShopNo : Entity.FinShopNo;
            Deliver.PreShopNo = Entity.ShopNo;
            Deliver.ExchType = ExchType.Progress;
            Deliver.Consume = Entity.Consume;
            Deliver.UserLocation = Entity.UserLocation;
            Deliver.UserAddress = Entity.UserAddress;

            DeliveryHandle DeliveryCrud = new DeliveryHandle(m_Connect);
            // The fee is computed for the make or pickup shop chosen above, from the consume
            // amount, address, location and product list.
            m_DeliveryFee = DeliveryCrud.GetDeliverFee(Deliver, Entity.ProdList.ToVmap());

            if (m_DeliveryFee.size() == 0)
            {
                Entity.DeliverPlanNo = "";
                Entity.DeliverFeeText = "匹配不到配送方案";
            }
            else
            {
                // The first entry of the result becomes the selected plan and its fee text.
                string PlanNo = m_DeliveryFee.GetTop();

                Entity.DeliverPlanNo = PlanNo;
                Entity.DeliverFeeText = m_DeliveryFee[PlanNo];
            }
        }

    }
}
