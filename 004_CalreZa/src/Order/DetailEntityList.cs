/*
 * Builds the sections of an order detail view as a list of DetailEntityMeta entries, each tagged
 * with a DetailItemType that says which kind of section it is. Each Add method appends exactly one
 * entry: products and gifts are stored as passed in, payments are wrapped item by item, progress
 * steps are derived from the order's state and make type, and order fields become label/value
 * rows. The detail widget clears and refills the list, so the order of its calls is the order of
 * the sections.
 */
using ModuBase;
using ModuHandleBuy;
using ModuHandleGive;
using ModuHandlePay;
using ModuViewBind;
using TorteRia;
using TorteRia.Extend;

namespace CalreZa.Order
{
    //订单详情条目列表
    class DetailEntityList : BaseMetaList<DetailEntityMeta>
    {
        //添加商品
        public void AddProd(BaseMetaList<BuyDetailMeta> ProdList)
        {
            // The whole product list goes into one Prod entry; it is not split into one entry per
            // product.
            Add(new DetailEntityMeta
            {
                Type = DetailItemType.Prod,
                ProdList = ProdList,
            });
        }

        //添加赠送
        public void AddGive(GiveDetailList GiveList)
        {
            Add(new DetailEntityMeta
            {
                Type = DetailItemType.Give,
                GiveList = GiveList
            });
        }

        //添加支付
        public void AddPay(PayList PayList)
        {
            // Each payment is wrapped in a PayItemMeta that copies the payment's field values for
            // binding and keeps the source PayMeta in Item.
            BaseMetaList<DetailEntityMeta.PayItemMeta> Temp = new BaseMetaList<DetailEntityMeta.PayItemMeta>();
            foreach (PayMeta PayItem in PayList.each())
            {
                var Item = new DetailEntityMeta.PayItemMeta();
                Item.SetValue(PayItem.GetValue());
                Item.Item = PayItem;
                Temp.Add(Item);
            }

            Add(new DetailEntityMeta
            {
                Type = DetailItemType.Pay,
                PayList = Temp
            });
        }

        //添加订单进度
        public void AddStep(PreMasterMeta Master)
        {
            // Every step list starts with a finished reservation step; the branches below add
            // either a void step, or an optional production step followed by a pickup or return
            // step. Example: a Returned order with MakeType Make yields 预订 done, 生产 done, 退货 done.
            BaseMetaList<DetailEntityMeta.StepMeta> Temp = new BaseMetaList<DetailEntityMeta.StepMeta>();

            Temp.Add(new DetailEntityMeta.StepMeta
            {
                Name = "预订",
                IsFinish = true
            });

            if (Master.State == PreStateType.Cancel)
            {
                Temp.Add(new DetailEntityMeta.StepMeta
                {
                    Name = "作废",
                    IsFinish = true
                });
            }
            else
            {
                // Production shows only for Make orders; it is unfinished while the order is
                // Normal and finished in any other non-cancelled state.
                if (Master.MakeType == PreMakeType.Make)
                {
                    if (Master.State == PreStateType.Normal)
                    {
                        Temp.Add(new DetailEntityMeta.StepMeta
                        {
                            Name = "生产",
                            IsFinish = false
                        });
                    }
                    else
                    {
                        Temp.Add(new DetailEntityMeta.StepMeta
                        {
                            Name = "生产",
                            IsFinish = true
                        });
                    }
                }

                if (Master.State == PreStateType.Normal)
                {
                    Temp.Add(new DetailEntityMeta.StepMeta
                    {
                        Name = "提货",
                        IsFinish = false
                    });
                }
                else if (Master.State == PreStateType.Returned)
                {
                    Temp.Add(new DetailEntityMeta.StepMeta
                    {
                        Name = "退货",
                        IsFinish = true
                    });
                }
                else
                {
                    // Any state other than Normal, Returned or Cancel counts as picked up.
                    Temp.Add(new DetailEntityMeta.StepMeta
                    {
                        Name = "提货",
                        IsFinish = true
                    });
                }
            }

            // UserImg is copied here so the gallery loader can fetch an image for this step entry.
            Add(new DetailEntityMeta
            {
                Type = DetailItemType.Step,
                StepList = Temp,
                UserImg = Master.UserImg,
            });
        }

        //添加订单
        public void AddOrder(BuyMasterMeta Master, smap Column)
        {
            var Item = new BaseMetaList<DetailEntityMeta.OrderMeta>();
            smap Data = Master.GetValue();
            // Column maps keys of the master's value map to display labels; a row is emitted only
            // for keys whose value is non-empty, so an empty UserAddress produces no 送货地址 row.
            foreach (var cItem in Column.each())
            {
                if (Data[cItem.Key] == "")
                    continue;
                Item.Add(new DetailEntityMeta.OrderMeta
                {
                    Name = cItem.Value,
                    Value = Data[cItem.Key],
                });
            }

            Add(new DetailEntityMeta
            {
                Type = DetailItemType.Order,
                OrderList = Item,
            });

        }

    }
}
