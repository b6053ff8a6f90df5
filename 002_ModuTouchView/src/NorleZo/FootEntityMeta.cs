/*
 * Holds the footer's widgets in left and right slot lists for HTML binding. Each FootFieldMeta
 * becomes a slot wrapping one widget. FindWidget maps a clicked key back to its widget, and
 * through the widget to the original field.
 */
using ModuBase;
using System;

namespace NorleZo
{
    class FootEntityMeta : BaseMeta
    {
        public FootEntityMeta()
        {
            LeftSolt = new BaseMetaList<SoltMeta>();
            RightSolt = new BaseMetaList<SoltMeta>();
        }

        public class WidgetMeta : BaseMeta
        {
            public WidgetMeta()
            {

            }
            /// <summary>
            /// Copies Kay, Name and Value at construction, so later changes to the field don't
            /// reach the widget; Item keeps the field for its click handler.
            /// </summary>
            public WidgetMeta(FootFieldMeta Field)
            {
                Item = Field;
                this.Kay = Field.Kay;
                this.Name = Field.Name;
                this.Value = Field.Value;
            }

            public FootFieldMeta Item;

            public string Kay { get; set; }

            public string Name { get; set; }

            public string Value { get; set; }
        }

        public class SoltMeta : BaseMeta
        {
            public SoltMeta()
            {

            }

            /// <summary>
            /// The one-widget list is assigned only to the property matching the field's type,
            /// leaving the other three null; a type matching none leaves all four null.
            /// </summary>
            public SoltMeta(FootFieldMeta Item)
            {
                this.Widget = new WidgetMeta(Item);

                var BaseItem = new BaseMetaList<WidgetMeta>();
                BaseItem.Add(this.Widget);

                if (Item.Type == FootBindType.Button) Button = BaseItem;

                if (Item.Type == FootBindType.ButtonPrimary) ButtonPrimary = BaseItem;
                if (Item.Type == FootBindType.Tip) Tip = BaseItem;
                if (Item.Type == FootBindType.ComboBox) ComboBox = BaseItem;
            }

            public BaseMetaList<WidgetMeta> Button { get; set; }

            public BaseMetaList<WidgetMeta> ButtonPrimary { get; set; }

            public BaseMetaList<WidgetMeta> Tip { get; set; }

            public BaseMetaList<WidgetMeta> ComboBox { get; set; }

            public WidgetMeta Widget;
        }

        public BaseMetaList<SoltMeta> LeftSolt { get; set; }

        public BaseMetaList<SoltMeta> RightSolt { get; set; }


        public void AddWidget(FootFieldMeta Item)
        {
            // Only Left and Right alignments are placed; a field with any other alignment is not
            // added.
            if (Item.Align == FootAlignType.Left) LeftSolt.Add(new SoltMeta(Item)); ;
            if (Item.Align == FootAlignType.Right) RightSolt.Add(new SoltMeta(Item));
        }

        public WidgetMeta FindWidget(string Kay)
        {
            // Left slots are searched before right ones, so with a duplicate key the left widget
            // wins; null means neither side matched.
            var wiget = LeftSolt.FindItem(s => s.Widget.Kay == Kay);
            if (wiget!=null) return wiget.Widget;

            wiget = RightSolt.FindItem(s => s.Widget.Kay == Kay);
            if (wiget != null) return wiget.Widget;
            return null;
        }
    }
}
