/*
 * Keeps one product's unit rows, with the base unit at index 0 and rate 1, and converts rows and
 * prices between units. Lookups by unit type or by order type fall back to that base row, so each
 * method always finds a unit to use.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 商品的单位：基本单位（Dict_ProdInfo.Unit，比率 1）与 Dict_ProdUnit 的其它单位（比率 = 含基本单位数）
    public class ProdUnitMeta
    {
        private vmap m_Unit;
        private double m_Price;         //基本单位单价

        public ProdUnitMeta(string BaseUnit, vmap Unit)
        {
            // The base row is built here, so m_Unit[0] exists even when Dict_ProdUnit has no rows
            // for the product.
            m_Unit = new vmap() { new smap("UnitType", "0", "UnitName", BaseUnit, "UnitRate", "1", "OrderType", "") };
            m_Unit.AddRange(Unit);
        }

        public void SetPrice(double Price)
        {
            m_Price = Price;
        }

        public double GetPrice(ProdUnitType Type)
        {
            // A base price of 2.5 with a unit of rate 20 gives 50.
            return m_Price * GetRate(Type);
        }

        // 商品没有该单位时取基本单位
        private smap GetUnit(ProdUnitType Type)
        {
            return m_Unit.Where(s => s["UnitType"] == sys._i(Type)).GetTop() ?? m_Unit[0];
        }

        internal double GetRate(ProdUnitType Type)
        {
            return GetUnit(Type)["UnitRate"].ToDouble();
        }

        // 单据类别的默认单位
        internal ProdUnitType GetOrderUnit(ProdUnitOrderType Type)
        {
            // Takes the first unit, in m_Unit order, whose comma-separated OrderType list holds
            // this order type's number.
            smap Info = m_Unit.Where(s => sys.separ(s["OrderType"], ',').find(sys._i(Type))).GetTop() ?? m_Unit[0];
            return (ProdUnitType)Info["UnitType"].ToInt();
        }

        // 行的数量列与单价由行的当前单位（UnitType 列）换到 Type 单位
        internal void SetRowUnit(smap Row, ProdUnitType Type, vstring Column)
        {
            smap Unit = GetUnit(Type);
            // Rate is the old rate over the new one. Going from a box of rate 20 to the base unit
            // gives 20, so 3 boxes become 60 and a box price of 40 becomes 2.
            double Rate = GetRate((ProdUnitType)Row["UnitType"].ToInt()) / Unit["UnitRate"].ToDouble();
            // Empty cells stay empty instead of becoming 0.
            foreach (string Kay in Column) if (Row[Kay] != "") Row[Kay] = (Row[Kay].ToDouble() * Rate).ToStr();
            if (Row["Price"] != "") Row["Price"] = (Row["Price"].ToDouble() / Rate).ToStr();
            Row["UnitType"] = Unit["UnitType"];
            Row["ProdUnit"] = Unit["UnitName"];
        }

        // 包装规格，如 "1箱=20袋"
        internal string GetFormat()
        {
            vstring Result = new vstring();
            foreach (smap Unit in m_Unit.Where(s => s["UnitType"] != "0").each()) Result.Add("1" + Unit["UnitName"] + "=" + Unit["UnitRate"].ToDouble().ToStr() + m_Unit[0]["UnitName"]);
            return Result.ToStr(",");
        }
    }
}
