// DevExpress 替身：SVG 图像集合（按键保存，取自程序集资源）
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils
{
    public class SvgImageCollection : Component, ISupportInitialize
    {
        private readonly Dictionary<string, SvgImage> m_Items = new Dictionary<string, SvgImage>();

        public SvgImageCollection() { }
        public SvgImageCollection(IContainer Container) { Container?.Add(this); }

        // 取名为 前缀 + "." + 键 [+ ".svg"] 的全部资源
        public static SvgImageCollection FromResources(string ResourcePrefix, Assembly Assembly)
        {
            SvgImageCollection Result = new SvgImageCollection();
            string Prefix = ResourcePrefix + ".";
            foreach (string Name in Assembly.GetManifestResourceNames())
            {
                if (!Name.StartsWith(Prefix) || Name.Length == Prefix.Length) continue;
                string Key = Name.Substring(Prefix.Length);
                if (Key.EndsWith(".svg")) Key = Key.Substring(0, Key.Length - 4);
                using (var Stream = Assembly.GetManifestResourceStream(Name)) Result.Add(Key, SvgImage.FromStream(Stream));
            }
            return Result;
        }

        public ICollection<string> Keys => m_Items.Keys;
        public SvgImage this[string Key] => Key != null && m_Items.TryGetValue(Key, out SvgImage Image) ? Image : null;
        public void Add(string Key, SvgImage Image) { m_Items[Key] = Image; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
