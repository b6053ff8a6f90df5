/*
 * Loads unit data for many products at once and converts data rows between units. GetUnitList
 * reads Dict_ProdUnit and Dict_ProdInfo for a set of ProdNo values and builds one ProdUnitMeta per
 * product. The public methods either choose a target unit for each row (the order default, the
 * base unit or a given type) and pass it to ProdUnitMeta.SetRowUnit, or they read rates and
 * formats.
 */
using System;
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 商品单位换算：行内数量按基本单位保存，显示时换到单据的单位（UnitType、ProdUnit 列记下当前单位）
    public class ProdUnitOpera
    {
        private BaseDB m_DB;

        public ProdUnitOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 单位类别名
        public static smap GetProdUnitMap()
        {
            return new smap("0", "基本单位", "1", "包装单位");
        }

        private map<string, ProdUnitMeta> GetUnitList(vstring ProdNo)
        {
            map<string, ProdUnitMeta> Result = new map<string, ProdUnitMeta>();
            // Each table is queried once for the whole key set, and each product's unit rows are
            // split out in the loop. Products absent from Dict_ProdInfo get no entry even if they
            // have unit rows.
            vmap Unit = m_DB.GetSqlTable("Dict_ProdUnit", new DBWhere("ProdNo", ProdNo), "UnitType");
            foreach (smap Prod in m_DB.GetSqlTable("Dict_ProdInfo", "ProdNo,Unit", new DBWhere("ProdNo", ProdNo), null).each())
            {
                Result[Prod["ProdNo"]] = new ProdUnitMeta(Prod["Unit"], Unit.Where(s => s["ProdNo"] == Prod["ProdNo"]));
            }
            return Result;
        }

        public ProdUnitMeta GetUnitInfo(string ProdNo)
        {
            // A product that is not found gets a unit object with an empty base name and rate 1
            // for every type.
            return GetUnitList(new vstring(ProdNo)).Get(ProdNo, new ProdUnitMeta("", new vmap()));
        }

        // 各行换到单据类别的默认单位
        public void ExtendProdUnit(ProdUnitOrderType Type, vmap Data, ProdUnitColumn Column)
        {
            SetRowUnit(Data, Column, s => s.GetOrderUnit(Type));
        }

        // 商品 ProdNo 的各行换到 Type 单位
        public void ExtendProdUnit(ProdUnitType Type, string ProdNo, vmap Data, ProdUnitColumn Column)
        {
            ProdUnitMeta Info = GetUnitInfo(ProdNo);
            foreach (smap Row in Data.each()) Info.SetRowUnit(Row, Type, Column.GetColumn());
        }

        public void ExtendUnitFormat(vmap Data, string Field, string Kay)
        {
            map<string, ProdUnitMeta> Unit = GetUnitList(Data.Tovstring(Kay));
            // Rows whose product has no unit data get an empty format.
            foreach (smap Row in Data.each()) Row[Field] = Unit.find(Row[Kay]) ? Unit[Row[Kay]].GetFormat() : "";
        }

        // 行的当前单位
        public ProdUnitType GetUnitType(string ProdNo, smap Info)
        {
            return (ProdUnitType)Info["UnitType"].ToInt();
        }

        public ProdUnitType GetOrderUnit(ProdUnitOrderType Type, string ProdNo)
        {
            return GetUnitInfo(ProdNo).GetOrderUnit(Type);
        }

        // Type 单位的数量折成基本单位
        public double GetDefaultQty(string ProdNo, double Qty, ProdUnitType Type)
        {
            // 3 of a unit with rate 20 gives 60 base units; an unknown product keeps rate 1.
            return Qty * GetUnitInfo(ProdNo).GetRate(Type);
        }

        // 换回基本单位
        public void RestoreProdUnit(smap Info, ProdUnitColumn Column)
        {
            // Wraps the row in a one-row list and reuses the list overload.
            RestoreProdUnit(new vmap() { Info }, Column);
        }

        public void RestoreProdUnit(vmap Data, ProdUnitColumn Column)
        {
            SetRowUnit(Data, Column, s => ProdUnitType.Base);
        }

        // 各行换到 Unit 给出的单位；没有的商品不动
        private void SetRowUnit(vmap Data, ProdUnitColumn Column, Func<ProdUnitMeta, ProdUnitType> Unit)
        {
            map<string, ProdUnitMeta> List = GetUnitList(Data.Tovstring("ProdNo"));
            foreach (smap Row in Data.each())
            {
                if (List.find(Row["ProdNo"])) List[Row["ProdNo"]].SetRowUnit(Row, Unit(List[Row["ProdNo"]]), Column.GetColumn());
            }
        }

        // 行换到 Type 单位，数量列 Field（"" 为首个数量列）设为 Qty
        public smap GetProdUnitInfo(ProdUnitType Type, smap Info, ProdUnitColumn Column, double Qty, string Field)
        {
            GetUnitInfo(Info["ProdNo"]).SetRowUnit(Info, Type, Column.GetColumn());
            // Qty is written after the conversion, so it is taken as already being in Type units.
            Info[Field == "" ? Column.GetColumn().GetTop() : Field] = Qty.ToStr();
            return Info;
        }
    }
}
