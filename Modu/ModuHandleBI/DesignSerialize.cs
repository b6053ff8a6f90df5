/*
 * Converts an analysis design to and from XML text. Serialize turns the design's own values into
 * attributes of a Design root, then adds Where children and one Source child per data set, each
 * holding Query, Extend, Field and Loop children. Deserialize walks the same shape back, handing
 * each element's attributes to SetValue as a string map and each child group to a list as row
 * maps. The two methods must use the same element names, or data is silently left out on reading.
 */
using System.Xml.Linq;
using ModuBase;

namespace ModuHandleBI
{
    // 分析报表定义与文本（XML）互转：.aly 文件与 Analy_DesignInfo.DesignData；文本不含 SID，读入的定义取新 SID
    public static class DesignSerialize
    {
        public static string Serialize(DesignInfoMeta Info)
        {
            XElement Root = ToElement("Design", Info);
            // Setting an attribute to null removes it in LINQ to XML, so SID never appears in the
            // text.
            Root.SetAttributeValue("SID", null);
            foreach (DesignWhereMeta Where in Info.WhereList.each()) Root.Add(ToElement("Where", Where));
            foreach (DesignSourceMeta Source in Info.SourceList.each())
            {
                XElement Item = ToElement("Source", Source);
                foreach (DesignQueryMeta Query in Source.QueryList.each()) Item.Add(ToElement("Query", Query));
                foreach (DesignExtendMeta Extend in Source.ExtendList.each()) Item.Add(ToElement("Extend", Extend));
                foreach (DesignFieldMeta Field in Source.FieldList.each()) Item.Add(ToElement("Field", Field));
                foreach (DesignLoopMeta Loop in Source.LoopList.each()) Item.Add(ToElement("Loop", Loop));
                Root.Add(Item);
            }
            return Root.ToString();
        }

        // 空文本得到空定义
        public static DesignInfoMeta Deserialize(string Text)
        {
            // The new SID is set first; text written by Serialize has no SID attribute that could
            // overwrite it.
            DesignInfoMeta Info = new DesignInfoMeta() { SID = sys.GetSID() };
            if (sys.IsNullOrEmpty(Text)) return Info;
            // Malformed text makes XElement.Parse throw, and the exception reaches the caller.
            XElement Root = XElement.Parse(Text);
            Info.SetValue(ToMap(Root));
            Info.WhereList.AddRange(ToRows(Root, "Where"));
            foreach (XElement Item in Root.Elements("Source"))
            {
                DesignSourceMeta Source = new DesignSourceMeta();
                Source.SetValue(ToMap(Item));
                Source.QueryList.AddRange(ToRows(Item, "Query"));
                Source.ExtendList.AddRange(ToRows(Item, "Extend"));
                Source.FieldList.AddRange(ToRows(Item, "Field"));
                Source.LoopList.AddRange(ToRows(Item, "Loop"));
                Info.SourceList.Add(Source);
            }
            return Info;
        }

        private static XElement ToElement(string Name, BaseMeta Meta)
        {
            XElement Result = new XElement(Name);
            // Attribute names come straight from the value-map keys, so each key must be a valid
            // XML name or SetAttributeValue throws.
            foreach (var Item in Meta.GetValue().each()) Result.SetAttributeValue(Item.Key, Item.Value);
            return Result;
        }

        private static smap ToMap(XElement Item)
        {
            smap Result = new smap();
            // Uses the local name, so any namespace prefix is dropped; every value arrives as a
            // string.
            foreach (XAttribute Attr in Item.Attributes()) Result.Add(Attr.Name.LocalName, Attr.Value);
            return Result;
        }

        private static vmap ToRows(XElement Parent, string Name)
        {
            vmap Result = new vmap();
            // Reads only direct children with this name, in document order.
            foreach (XElement Item in Parent.Elements(Name)) Result.Add(ToMap(Item));
            return Result;
        }
    }
}
