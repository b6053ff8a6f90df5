/*
 * Resolves colour tokens in style text: a fixed table maps names that start with @ to hex colours,
 * and GetStyle swaps each token in the given text for its colour.
 */
using ModuBase;
using ModuControl;


namespace TorteRia
{
    class HtmlStyleSkin
    {
        private static smap GetColor()
        {
            smap Result = new smap();
            Result.Add("@White", "#ffffff");
            Result.Add("@PrimaryBack", "#fff6e6");
            Result.Add("@Primary", "#ff7c00");
            Result.Add("@Title", "#1f1f1f");
            Result.Add("@Text", "#3B3C3F");
            Result.Add("@Sub", "#595959");
            Result.Add("@Label", "#757575");
            Result.Add("@Tip", "#bfbfbf");
            Result.Add("@Icon", "#8c8c8c");
            Result.Add("@Border", "#d9d9d9");
            Result.Add("@Divider", "#f0f0f0");
            Result.Add("@Background", "#f5f5f5");
            Result.Add("@Green", "#52c41a");
            Result.Add("@Gold", "#faad14");
            Result.Add("@Red", "#ff4d4f");
            return Result;
        }

        public static string GetStyle(string Style)
        {
            smap map = GetColor();

            foreach (var item in map.each())
            {
                // This is plain substring replacement in the order each() yields, so a token that
                // begins another, such as @Primary and @PrimaryBack, resolves according to that
                // order.
                Style = Style.Replace(item.Key, item.Value);
            }
            return Style;
        }
    }
}
