/*
 * Reads one module's custom field definitions from the server database and supplies the labels for
 * module type codes.
 */
using ModuBase;
using ModuData;

namespace ModuHandleSyem
{
    // 自定义字段：Syem_CustomField 定义各模块的字段
    public class CustomFieldOpera
    {
        private BaseDB m_DB;

        public CustomFieldOpera(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        public static smap GetModuTypeMap()
        {
            // The keys "0" and "1" match the numeric values of CustomModuType.PurcSupplier and
            // PurcVender.
            return new smap("0", "供应商", "1", "生产厂家");
        }

        public CustomFieldList GetCustomField(CustomModuType Type)
        {
            DBWhere Where = new DBWhere();
            Where.Add("ModuType", Type);
            // Only key and name are read, ordered by Sort, so the list keeps the configured field
            // order.
            return new CustomFieldList(m_DB.GetSqlTable("Syem_CustomField", "FieldKay,FieldName", Where, "Sort"));
        }
    }
}
