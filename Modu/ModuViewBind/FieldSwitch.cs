/*
 * Same behaviour as FieldCheck, storing "1" or "0"; only the type differs.
 */
namespace ModuViewBind
{
    // 开关字段，值 1/0
    public class FieldSwitch : FieldCheck
    {
        public FieldSwitch(string Name, string Kay) : base(Name, Kay)
        {
        }
    }
}
