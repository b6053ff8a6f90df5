/*
 * Holds the definition that SourceQuery turns into SQL: the master and detail tables and the
 * summed detail column. For each summary mode it also holds the master group columns and a detail
 * column, and Kay names the active mode.
 */
using ModuBase;

namespace ModuServiceReport
{
    // 主从表汇总：按汇总方式的主表列与明细列分组，对明细列 Sum 求和；主从表以 SID 相连
    public class ReportQuery
    {
        public string Master;
        public string Detail;
        public string Sum;
        public string Kay;
        public smap Group = new smap();
        public smap Column = new smap();
        public vstring WhereMaster = new vstring();

        public void Init(string Master, string Detail)
        {
            this.Master = Master;
            this.Detail = Detail;
        }

        public void SetSum(string Field)
        {
            Sum = Field;
        }

        /// <summary>
        /// Group holds comma-separated master columns, for example Add("Shop", "ShopNo,OptDate",
        /// "ProdNo").
        /// </summary>
        public void Add(string Kay, string Group, string Column)
        {
            this.Group.Add(Kay, Group);
            this.Column.Add(Kay, Column);
        }

        // 可作条件的主表列（累加）
        public void SetWhereMaster(string Fields)
        {
            WhereMaster.AddRange(sys.separ(Fields, ','));
        }

        // 取汇总方式 Kay 的查询定义
        public ReportQuery GetJoin(string Kay)
        {
            // Sets Kay on this same instance and returns it, so every holder of the object sees
            // the chosen mode.
            this.Kay = Kay;
            return this;
        }
    }
}
