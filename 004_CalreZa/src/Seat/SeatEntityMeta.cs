/*
 * Supports the seat picker: SeatEntityMeta holds the chosen diner count and seat together with the
 * option list for each, and SeatSelectHandle fills and updates it. InitData must run first, since
 * it creates the data object every other method reads. Diner options come as a short or long list
 * with a More/Retract item to switch between them, and seat options come from the shop's
 * SeatNumber setting.
 */
using ModuBase;

namespace CalreZa.Seat
{
    //席位选择数据
    class SeatEntityMeta : BaseMeta
    {
        public int MealNum { get; set; }
        public ItemList MealList { get; set; }

        public string SeatNo { get; set; }
        public ItemList SeatList { get; set; }

        public class ItemMeta : BaseMeta
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public bool IsSelect { get; set; }
        }

        public class ItemList : BaseMetaList<ItemMeta>
        {
            public void Add(string Value, string Name)
            {
                Add(new ItemMeta
                {
                    Value = Value,
                    Name = Name,
                });
            }

            /// <summary>
            /// Single selection: every item is reset, and only items whose Value equals the
            /// argument end up selected; with no match none are.
            /// </summary>
            public void SetSelect(string Value)
            {
                foreach (var item in each())
                {
                    if (item.Value == Value)
                    {
                        item.IsSelect = true;
                    }
                    else
                    {
                        item.IsSelect = false;
                    }
                }
            }
        }
    }

    //席位选择
    class SeatSelectHandle
    {
        ModuHandleBase.SyemOpera m_SyemOpera;
        SeatEntityMeta m_SeatData;

        //构造函数
        public SeatSelectHandle(ModuData.ConnectManag Connect)
        {
            m_SyemOpera = new ModuHandleBase.SyemOpera(Connect);   
        }

        //初始数据
        public void InitData(ModuHandleBuy.BuySeatMeta SeatInfo)
        {
            m_SeatData = new SeatEntityMeta();
            m_SeatData.MealNum = SeatInfo.MealNum;
            m_SeatData.SeatNo = SeatInfo.SeatNo;

            // A count of 0 is treated as unset and defaults to 2 diners.
            if (m_SeatData.MealNum == 0)
                m_SeatData.MealNum = 2;

            // The short list covers 1 to 8, so a count of 9 or more needs the long list to appear
            // selected; e.g. 8 gets the short list, 9 the long one.
            m_SeatData.MealList = GetMealList(m_SeatData.MealNum < 9 ? 9 : 30);
            m_SeatData.MealList.SetSelect(BaseExtend.ToStr(m_SeatData.MealNum));

            m_SeatData.SeatList = GetSeatList();
            if (!sys.IsNullOrEmpty(m_SeatData.SeatNo))
            {
                m_SeatData.SeatList.SetSelect(m_SeatData.SeatNo);
            }
        }

        //获取视图数据
        public SeatEntityMeta GetViewData()
        {
            return m_SeatData;
        }


        //设置就餐人数
        public void SetMealNum(string MealNum)
        {
            if (MealNum == "More")
            {
                // Switching list length builds fresh items, so the rebuilt list shows no selection
                // while MealNum keeps its value.
                m_SeatData.MealList = GetMealList(30);
            }
            else if (MealNum == "Retract")
            {
                m_SeatData.MealList = GetMealList(9);
            }
            else
            {
                m_SeatData.MealNum = BaseExtend.ToInt(MealNum);
                m_SeatData.MealList.SetSelect(MealNum);
            }
        }

        //设置台位
        public void SetSeatNo(string SeatNo)
        {
            m_SeatData.SeatNo = SeatNo;
            m_SeatData.SeatList.SetSelect(SeatNo);
        }

        //获取食客列表
        SeatEntityMeta.ItemList GetMealList(int MaxNum)
        {
            SeatEntityMeta.ItemList Result = new SeatEntityMeta.ItemList();

            // MaxNum is exclusive: 9 gives 1 to 8 plus More, 30 gives 1 to 29 plus Retract.
            for (int i = 1; i < MaxNum; i++)
            {
                Result.Add(BaseExtend.ToStr(i), BaseExtend.ToStr(i) + "人");
            }

            if (MaxNum < 10)
            {
                Result.Add("More", "更多");
            }
            else
            {
                Result.Add("Retract", "收起");
            }
           
            return Result;
        }
    
        //获取座位列表
        SeatEntityMeta.ItemList GetSeatList()
        {
            SeatEntityMeta.ItemList Result = new SeatEntityMeta.ItemList();

            string Value =  m_SyemOpera.GetShopConfig(ModuConfig.Config.ShopNo, "SeatNumber");
            // An empty setting means no seats are offered.
            if (Value == "")
                return Result;
            // More than one comma-separated part means the setting lists seat names; a single part
            // is read as a seat count, e.g. "12" gives seats 1 to 12.
            vstring Seat = sys.separ(Value, ',', 0);
            if (Seat.size() > 1)
            {
                foreach (var item in Seat.each())
                {
                    Result.Add(item, item);
                }
            }
            else 
            {
                for (int i = 1; i <= BaseExtend.ToInt(Value); i++)
                {
                    Result.Add(BaseExtend.ToStr(i), BaseExtend.ToStr(i));
                }
            }
            return Result;

        }
        
    }

}
