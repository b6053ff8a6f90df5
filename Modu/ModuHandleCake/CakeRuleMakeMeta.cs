/*
 * Holds one Cake_MakeRule row: the rule number, how the making shop is chosen, and that shop.
 */
using ModuBase;

namespace ModuHandleCake
{
    // 制作规则：Cake_MakeRule
    public class CakeRuleMakeMeta : BaseMeta
    {
        public string RuleNo { get; set; } = "";
        public CakeMakeRule MakeRule { get; set; }
        public string MakeShop { get; set; } = "";
    }
}
