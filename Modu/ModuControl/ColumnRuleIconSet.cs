/*
 * Wraps the rule icon type of a column, set once at construction.
 */
namespace ModuControl
{
    // 列规则图标设置
    public class ColumnRuleIconSet
    {
        public RuleIconType Type;

        public ColumnRuleIconSet(RuleIconType Type)
        {
            this.Type = Type;
        }
    }
}
