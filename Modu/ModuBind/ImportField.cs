/*
 * Describes one import column and converts a cell's text into the value to save. With a Display
 * map, the cell may hold either the stored key or its shown name, and the key is returned.
 * Otherwise only Money fields are checked, and they must be numeric.
 */
using ModuBase;

namespace ModuBind
{
    // 导入列：标题对应文件表头；Display 把名称换回编号
    public class ImportField
    {
        public enum MatchType
        {
            None,
            Money       // 金额：须为数字
        }

        public string Kay;
        public string Title;
        public smap Display;
        public bool NoNull;
        public MatchType Match = MatchType.None;    //非 None 时值须能转换（名称查得到、金额为数字）

        // 文件中的值转为保存值；转换失败返回 null
        public string GetValue(string Text)
        {
            if (Display != null)
            {
                foreach (var Item in Display.each()) if (Item.Value == Text || Item.Key == Text) return Item.Key;
                // No match: empty text passes through, as does any text when Match is None.
                // Otherwise null marks the value as not recognized.
                return Match == MatchType.None || Text == "" ? Text : null;
            }
            // A numeric money value is rewritten from its parsed double. Empty text skips this
            // check and so reaches the NoNull check as "".
            if (Match == MatchType.Money && Text != "") return sys.IsNumberic(Text) ? Text.ToDouble().ToStr() : null;
            return Text;
        }
    }
}
