/*
 * Loads a template's HTML, style sheet and SVG images from embedded assembly resources and hands
 * them to the template a subclass supplies. Init records the assembly and the resource prefix,
 * then UpTemplate loads default.html, default.style and the images, so every other loader needs
 * Init to have run. Resource text may hold lines of the form "import X". Each such line is
 * replaced by a resource from an extension registered with AddExtend, or else from the assembly's
 * Component folder. Styles get the shared common style prepended and their colour tokens resolved,
 * while HTML passes through the optional convert delegate.
 */
using DevExpress.Utils;
using DevExpress.Utils.Html;
using ModuBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using static TorteRia.HtmlStyleSkin;

namespace TorteRia
{
    public abstract class HtmlTemplateBase
    {
        private Assembly m_Assem;
        private string m_Dir;

        /// <summary>
        /// Extensions keyed by import name; an import whose name is here is loaded from the
        /// extension's assembly and its Template file instead of the Component folder.
        /// </summary>
        private map<string, HtmlExtendParam> m_Extend = new map<string, HtmlExtendParam>();

        public delegate string DelegateHtmlConvert(string Name, string Html);
        /// <summary>
        /// Called last in GetAssemHtml with the resource name and the resolved HTML; its return
        /// value replaces the HTML.
        /// </summary>
        private DelegateHtmlConvert OnHtmlConvert;

        protected abstract HtmlTemplate GetTemplate();
        protected abstract void SetImages(SvgImageCollection Img);

        /// <summary>
        /// Builds a manifest resource prefix from the assembly's FullName split at commas, then
        /// ".Resources.", Name and a trailing dot, the same shape as the literal
        /// TorteRia.Resources.Common.default.style used below.
        /// </summary>
        private static string GetResourceDir(Assembly Assem, string Name)
        {
            return sys.separ(Assem.FullName, ',', 0).GetTop() + ".Resources." + Name + ".";
        }
        /// <summary>
        /// Picks a decoder from the leading byte-order mark; data shorter than four bytes, or data
        /// with no known mark, falls back to Encoding.Default.
        /// </summary>
        private static Encoding GetEncoding(byte[] bom)
        {
            if (bom.Length < 4) return Encoding.Default;
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode;
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode;
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;
            return Encoding.Default;
        }

        private static string GetAssemblyText(Assembly Assem, string Name)
        {
            Stream stream = Assem.GetManifestResourceStream(Name);
            // A missing resource yields an empty string, so importing a resource that is not
            // embedded just removes the import line.
            if (stream == null) return "";
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, data.Length);
            string str = "";
            Encoding encoding = GetEncoding(data);
            // Skips the mark bytes before decoding: three for UTF-7 and UTF-8, two for UTF-16 and
            // four for UTF-32. The data[0] check makes the three-byte skip happen only when the
            // UTF-8 mark is really present.
            if (encoding == Encoding.UTF7 || encoding == Encoding.UTF8 && data.Length > 2 && data[0] == 0xef)
            {
                str = encoding.GetString(data, 3, data.Length - 3);
            }
            else if (encoding == Encoding.Unicode || encoding == Encoding.BigEndianUnicode)
            {
                str = encoding.GetString(data, 2, data.Length - 2);
            }
            else if (encoding == Encoding.UTF32)
            {
                str = encoding.GetString(data, 4, data.Length - 4);
            }
            else
            {
                str = encoding.GetString(data);
            }
            stream.Close();
            return str;
        }
        private static SvgImageCollection GetAssemblySvg(Assembly Assem, string Dir)
        {
            return SvgImageCollection.FromResources(Dir, Assem);
        }
        private static smap GetImportDir(string Text)
        {
            smap Vector = new smap();
            vstring List = sys.separ(Text.Replace("\r", ""), '\n', 0);
            foreach (string Value in List.each())
            {
                // A line is ignored if it is shorter than 8 or longer than 100 characters, does
                // not start with "import " after trimming, or has a path that contains a space.
                if (Value.Length < 8 || Value.Length > 100) continue;
                string V = Value.Trim();
                if (V.Length < 8 || V.Substring(0, 7) != "import ") continue;
                string Dir = V.Substring(7).Trim();
                if (Dir.IndexOf(' ') > 0) continue;
                // The key is the original line, with its indentation kept and carriage returns
                // removed, so Replace swaps the whole line. The value is the path with slashes
                // turned into dots, e.g. "  import Button/Primary" gives "Button.Primary".
                Vector.Add(Value, Dir.Replace("\\", ".").Replace("/", "."));
            }
            return Vector;
        }

        protected string GetAssemHtml(Assembly Assem, string Name)
        {
            string Text = GetAssemblyText(Assem, Name);
            smap ImportMap = GetImportDir(Text);
            foreach (var item in ImportMap.each())
            {
                // Imports resolve one level deep: text pulled in here is not scanned for its own
                // import lines.
                if (m_Extend.find(item.Value))
                {
                    var Param = m_Extend[item.Value];
                    string dir = GetResourceDir(Param.Assem, item.Value) + Param.Template + ".html";
                    Text = Text.Replace(item.Key, GetAssemblyText(Param.Assem, dir));
                }
                else
                {
                    string dir = GetResourceDir(Assem, "Component") + item.Value;
                    // A bare component name gets the default file, e.g. "import Button" loads
                    // <prefix>.Resources.Component.Button.default.html; a name already ending in
                    // .html is used as it is.
                    if (dir.Substring(dir.Length - 5, 5) != ".html") dir += ".default.html";
                    Text = Text.Replace(item.Key, GetAssemblyText(Assem, dir));
                }
            }
            if (OnHtmlConvert != null)
            {
                Text = OnHtmlConvert(Name, Text);
            }
            return Text;
        }
        protected string GetAssemStyle(Assembly Assem, string Name)
        {
            // The common style comes first, so import lines inside it are resolved too. Colour
            // tokens are substituted only after all imports are inlined.
            string Text = GetAssemblyText(typeof(HtmlTemplateBase).Assembly, "TorteRia.Resources.Common.default.style");
            Text += GetAssemblyText(Assem, Name);
            smap ImportMap = GetImportDir(Text);
            foreach (var item in ImportMap.each())
            {
                if (m_Extend.find(item.Value))
                {
                    var Param = m_Extend[item.Value];
                    string dir = GetResourceDir(Param.Assem, item.Value) + Param.Template + ".style";
                    Text = Text.Replace(item.Key, GetAssemblyText(Param.Assem, dir));
                }
                else
                {
                    string dir = GetResourceDir(Assem, "Component") + item.Value;
                    if (dir.Substring(dir.Length - 6, 6) != ".style") dir += ".default.style";
                    Text = Text.Replace(item.Key, GetAssemblyText(Assem, dir));
                }
            }
            return HtmlStyleSkin.GetStyle(Text);
        }
        public static string GetDefaultStyle()
        {
            return GetAssemblyText(typeof(HtmlTemplateBase).Assembly, "TorteRia.Resources.Common.default.style");
        }
        /// <summary>
        /// Does the same prepend and colour substitution as GetAssemStyle, but resolves no imports.
        /// </summary>
        public static string FormatStyle(string Style)
        {
            Style = GetAssemblyText(typeof(HtmlTemplateBase).Assembly, "TorteRia.Resources.Common.default.style") + Style;
            return HtmlStyleSkin.GetStyle(Style);

        }

        private void MergeSvg(SvgImageCollection Source, SvgImageCollection Svg)
        {
            foreach (string Key in Svg.Keys)
            {
                Source.Add(Key, Svg[Key]);
            }
        }
        /// <summary>
        /// Merges images in this order: the library's common SVGs, the calling assembly's common
        /// SVGs, the template folder's svg set, then one set per import. The imports come only from
        /// the template's default.style, not from its HTML.
        /// </summary>
        private SvgImageCollection GetDefaultImg(Assembly Assem, string Dir)
        {
            string Text = GetAssemblyText(Assem, Dir + "default.style");
            smap ImportMap = GetImportDir(Text);
            SvgImageCollection img = new SvgImageCollection();
            MergeSvg(img, GetAssemblySvg(typeof(HtmlTemplateBase).Assembly, "TorteRia.Resources.Common.svg"));
            MergeSvg(img, GetAssemblySvg(Assem, sys.separ(Assem.FullName, ',', 0).GetTop() + ".Resources.Common.svg"));
            MergeSvg(img, GetAssemblySvg(Assem, Dir + "svg"));
            foreach (var item in ImportMap.each())
            {
                if (m_Extend.find(item.Value))
                {
                    var Param = m_Extend[item.Value];
                    string dir = GetResourceDir(Param.Assem, item.Value) + "svg";
                    MergeSvg(img, GetAssemblySvg(Param.Assem, dir));
                }
                else
                {
                    MergeSvg(img, GetAssemblySvg(Assem, GetResourceDir(Assem, "Component") + item.Value + ".svg"));
                }
            }
            return img;
        }

        /// <summary>
        /// Must run before any other loader, since they all build resource names from m_Assem and
        /// m_Dir. Extensions and the convert delegate must be registered before this call to affect
        /// the initial load.
        /// </summary>
        public void Init(Assembly Assem, string Name)
        {
            m_Assem = Assem;
            m_Dir = GetResourceDir(Assem, Name);

            UpTemplate();
        }
        public void UpTemplate()
        {
            var template = GetTemplate();

            SetImages(GetDefaultImg(m_Assem, m_Dir));
            string Style = GetAssemStyle(m_Assem, m_Dir + "default.style");
            string Html = GetAssemHtml(m_Assem, m_Dir + "default.html");

            template.Set(Html, Style);
        }

        public void AddExtend(HtmlExtendParam Param)
        {
            m_Extend.Add(Param.Name, Param);
        }
        public void SetConvertHtml(DelegateHtmlConvert Convert)
        {
            OnHtmlConvert = Convert;
        }

        /// <summary>
        /// True once the template holds any text or Init has set a resource prefix.
        /// </summary>
        public bool IsHtml()
        {
            if (!sys.IsNullOrEmpty(GetTemplate().Template)) return true;
            if (!sys.IsNullOrEmpty(m_Dir)) return true;
            return false;
        }
        public void SetHtml(string Name)
        {
            GetTemplate().Template = GetAssemHtml(m_Assem, m_Dir + Name + ".html");
        }
        /// <summary>
        /// The Replace pairs are applied after import resolution and the convert delegate, as plain
        /// substring replacement.
        /// </summary>
        public void SetHtml(string Name, smap Replace)
        {
            string html = GetAssemHtml(m_Assem, m_Dir + Name + ".html");
            foreach (var item in Replace.each())
            {
                html = html.Replace(item.Key, item.Value);
            }
            GetTemplate().Template = html;
        }
        public string GetHtml(string Name)
        {
            return GetAssemHtml(m_Assem, m_Dir + Name + ".html");
        }
        public void RefreshHtml()
        {
            var tmp = GetTemplate();
            // Reassigns Template with one extra space, so the new value differs from the current
            // one; each call makes the string one character longer.
            tmp.Template = tmp.Template + " ";
        }
        public void SetCss(string Name)
        {
            GetTemplate().Styles = GetAssemStyle(m_Assem, m_Dir + Name + ".style");
        }
        public string GetCss(string Name)
        {
            return GetAssemStyle(m_Assem, m_Dir + Name + ".style");
        }

        public void SetHtmlCss(string Name)
        {
            string Style = GetAssemStyle(m_Assem, m_Dir + Name + ".style");
            string Html = GetAssemHtml(m_Assem, m_Dir + Name + ".html");
            GetTemplate().Set(Html, Style);
        }
    }
}
