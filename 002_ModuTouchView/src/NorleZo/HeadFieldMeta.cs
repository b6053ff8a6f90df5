/*
 * Describes one header entry for HeadViewBind: its control type and key, plus an optional caption,
 * default value, data maps, search fields and click delegate. Constructors set only type, key and
 * data; DefaultValue and BindField start empty and IsWhere starts true.
 */
using ModuBase;
using System;
using TorteRia;

namespace NorleZo
{
    public class HeadFieldMeta : BaseMeta
    {
        public HeadFieldMeta()
        {

        }

        public HeadFieldMeta(HeadBindType Type, string Kay)
        {
            this.Type = Type;
            this.Kay = Kay;
        }

        public HeadFieldMeta(HeadBindType Type, string Kay, smap Data)
        {
            this.Type = Type;
            this.Kay = Kay;
            this.Data = Data;
        }

        public HeadBindType Type { get; set; }

        public string Kay { get; set; }

        public string Caption { get; set; }

        public string DefaultValue = "";

        public bool IsWhere = true;

        public string BindField = "";
        
        public smap Data;
        public smap ComboField;
        public vstring SearchField;
        public HtmlEventBase.DelegateClick OnClick;
    }
}
