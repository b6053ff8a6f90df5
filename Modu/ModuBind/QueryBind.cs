/*
 * Turns a form's query map into a DBWhere. Each registered item is read by its key, in
 * registration order. Missing or empty values add no condition, so an empty query gives an empty
 * condition. Date items become a whole-day range and DateTime items a range whose end comes from
 * "End"+key. Equal items become an exact match, and Search items a group of LIKE conditions joined
 * by OR.
 */
using ModuBase;

namespace ModuBind
{
    // 查询绑定：按字段类别把查询值（日期区间的止日在 "End"+键）转为查询条件；空值不加条件
    public class QueryBind
    {
        private enum BindType
        {
            Date,
            DateTime,
            Equal,
            Search
        }

        private class ItemMeta
        {
            public string Kay;
            public BindType Type;
            public vstring Fields;
        }

        private vector<ItemMeta> m_Items = new vector<ItemMeta>();

        // 单日
        public void AddDate(string Kay)
        {
            m_Items.Add(new ItemMeta() { Kay = Kay, Type = BindType.Date });
        }

        // 区间：Kay 起，"End"+Kay 止；止日不带时间时含当天
        public void AddDateTime(string Kay)
        {
            m_Items.Add(new ItemMeta() { Kay = Kay, Type = BindType.DateTime });
        }

        public void AddEqual(string Kay)
        {
            m_Items.Add(new ItemMeta() { Kay = Kay, Type = BindType.Equal });
        }

        // 任一字段含查询值
        public void AddSearch(string Kay, vstring Fields)
        {
            m_Items.Add(new ItemMeta() { Kay = Kay, Type = BindType.Search, Fields = Fields });
        }

        public DBWhere GetWhere(smap Query)
        {
            DBWhere Where = new DBWhere();
            foreach (ItemMeta Item in m_Items.each())
            {
                string Value = Query.Get(Item.Kay, "");
                if (Value == "") continue;
                if (Item.Type == BindType.Date)
                {
                    // A value D gives the range D to "D 23:59:59", which covers the whole day when
                    // D holds only a date.
                    Where.Add(Item.Kay, Value, Value + " 23:59:59");
                }
                else if (Item.Type == BindType.DateTime)
                {
                    // Without an end key, the end defaults to the start, so the range covers that
                    // one day. An end of up to 10 characters gets 23:59:59 appended; a longer end
                    // is used as is.
                    string End = Query.Get("End" + Item.Kay, Value);
                    Where.Add(Item.Kay, Value, End.Length > 10 ? End : End + " 23:59:59");
                }
                else if (Item.Type == BindType.Equal)
                {
                    Where.Add(Item.Kay, Value);
                }
                else
                {
                    DBWhere Search = new DBWhere();
                    // Each field gets a LIKE on the same value. The group is added as one OR
                    // block, so a match in any one field is enough.
                    foreach (string Field in Item.Fields.each()) Search.AddLike(Field, Value);
                    Where.AddOR(Search);
                }
            }
            return Where;
        }
    }
}
