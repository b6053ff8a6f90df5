/*
 * Describes one footer entry as FootViewBind registers it: control type, left or right alignment,
 * routing key, label, optional value and data map, and the click delegate FootHandle calls when
 * its key is clicked.
 */
using ModuBase;
using System;
using TorteRia;

namespace NorleZo
{
    public class FootFieldMeta : BaseMeta
    {

        public FootFieldMeta()
        {

        }

        public FootFieldMeta(FootBindType Type, string Kay, string Name, FootAlignType Align)
        {
            this.Type = Type;
            this.Kay = Kay;
            this.Name = Name;
            this.Align = Align;
        }

        public FootBindType Type { get; set; }

        public FootAlignType Align { get; set; }

        public string Kay { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public smap Data;

        public HtmlEventBase.DelegateClick OnClick;
    }
}
