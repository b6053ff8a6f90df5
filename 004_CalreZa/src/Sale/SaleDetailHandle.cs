/*
 * Keeps the product list of a sale being entered and turns it into numbered rows for display.
 * InitData hands in the ProdBuyList that every later call reads and edits, so it must run first;
 * the add, quantity and set methods change that list, and UpEntity rebuilds the DetailEntityList
 * rows from it. Row arguments are indexes into this product list. The sale DepNo is looked up once
 * at construction and passed to every product add.
 */
using ModuConfig;
using ModuData;
using ModuHandleBase;
using ModuHandleBuy;

namespace CalreZa.Sale
{
    class SaleDetailHandle
    {
        ProdOpera m_ProdOpera;
        ProdBuyList m_ProdList;
        string m_DepNo;
        DetailEntityList m_Entity;

        //构造函数
        public SaleDetailHandle(ConnectManag Connect)
        {
            m_ProdOpera = new ProdOpera(Connect);
            // DepNo is fixed for the shop in Config when the handle is built.
            m_DepNo = new BuyOpera(Connect).GetSaleDepNo(Config.ShopNo);
            m_Entity = new DetailEntityList();
        }

        //初始化数据
        public void InitData(ProdBuyList ProdList)
        {
            m_ProdList = ProdList;
        }

        //获取订单实体
        public DetailEntityList GetEntity()
        {
            return m_Entity;
        }
        
        //获取部门编号
        public string GetDepNo()
        {
            return m_DepNo;
        }

        //获取套餐商品数据
        DetailEntityMeta.PackItemList GetPackData(PackProdList PackProd)
        {
            DetailEntityMeta.PackItemList Result = new DetailEntityMeta.PackItemList();
            foreach (var item in PackProd.each()) 
            {
                var cItem = new DetailEntityMeta.PackItemMeta(item.GetValue());
                cItem.ProdName = m_ProdOpera.GetProdName(item.ProdNo);
                if (item.TastList != null) 
                {
                    cItem.ProdTast = item.TastList.GetTastName();
                }
                Result.Add(cItem);
            }

            return Result;
        }

        //更新订单实体
        public void UpEntity()
        {
            m_Entity.clear();
            // DellZero runs before numbering, so each Row equals the item's index in the product
            // list as it stands afterwards, the same index GetViewSiderData and the setters take.
            m_ProdList.DellZero();

            int Row = 0;
            foreach (var cItem in m_ProdList.each())
            {
                DetailEntityMeta Item = new DetailEntityMeta(cItem.GetValue());
                Item.Row = Row++;
                // Pack rows get their contents with looked-up names and taste names; other rows
                // carry the item's own taste list.
                if (cItem.BuyType == ProdBuyType.Pack)
                {
                    Item.PackData = GetPackData(cItem.PackProd);
                }
                else 
                {
                    Item.TastData = cItem.TastList;
                }
                m_Entity.Add(Item);
            }
        }

        //获取订单滑出数据
        public SiderEntityMeta GetViewSiderData(int Row)
        {
            // Out-of-range rows, such as -1 or size(), yield an empty side entry instead of an
            // indexing error.
            if (Row >= 0 && Row < m_ProdList.size())
            {
                return new SiderEntityMeta(m_ProdList[Row].GetValue());
            }
            else
            {
                return new SiderEntityMeta();
            }
        }

        //获取商品条目
        public ProdBuyMeta GetProdItem(int Row)
        {
            return m_ProdList[Row];
        }

        //设置商品条目
        public void SetProdItem(int Row, ProdBuyMeta Item)
        {
            m_ProdList[Row] = Item;
        }
        

        //添加商品
        public int AddProdItem(ModuHandleBase.ProdMeta Info, double Qty)
        {
            int Row = m_ProdList.Add(m_DepNo, Info, Qty);
            return Row;
        }

        //添加商品
        public int AddProdItem(ModuHandleBase.ProdMeta Info, ProdTastItemList Tast, double Qty)
        {
            int Row = m_ProdList.Add(m_DepNo, Info, Tast);
            // This Add takes no quantity, so any count other than 1 is applied afterwards; e.g.
            // Qty 3 sets the new row's count to 3.
            if (Qty != 1)
                m_ProdList[Row].SetItemCnt(Qty);
            return Row;
        }

        //添加组合商品
        public int AddPackItem(ModuHandleBase.PackInfoMeta Info, PackProdList Prod, double Qty)
        {
            int Row = m_ProdList.Add(m_DepNo, Info, Prod);
            if (Qty != 1)
                m_ProdList[Row].SetItemCnt(Qty);
            return Row;
        }

        //快速修改数量
        public void QuickProdQty(int Row, string Cmd)
        {
            // Row is indexed before Cmd is checked, so it must be valid even for Clear; unknown
            // commands change nothing.
            ProdBuyMeta Item = m_ProdList[Row];
            if (Cmd == "Add")
            {
                Item.AddItemCnt(1);
            }
            else if (Cmd == "Sub")
            {
                Item.AddItemCnt(-1);
            }
            else if (Cmd == "Delete")
            {
                // Delete only sets the count to 0; the row stays in the list.
                Item.SetItemCnt(0);
            }
            else if (Cmd == "Clear") 
            {
                m_ProdList.clear();
            }
        }

        //设置商品数量
        public void SetProdQty(int Row, double Cnt)
        {
            ProdBuyMeta Item = m_ProdList[Row];
            Item.SetItemCnt(Cnt);
        }

        //设置商品列表
        public void SetProdList(ProdBuyList ProdList)
        {
            // Refills the existing list object instead of replacing it, so code holding that
            // object sees the new contents.
            m_ProdList.clear();
            m_ProdList.AddRange(ProdList);
        }

        //获取商品列表
        public ProdBuyList GetProdList()
        {
            return m_ProdList;
        }
        
    }
}
