/*
 * Builds an smap through chained Add calls. Add() with no arguments returns the builder's own
 * smap, not a copy, so further adds on the builder still change it.
 */
namespace ModuBase
{
    // 连写键值：SmapBuilder.Builder(k, v).Add(k, v).Add() 得到 smap
    public class SmapBuilder
    {
        private smap m_Data = new smap();

        public static SmapBuilder Builder(string Kay, string Value)
        {
            return new SmapBuilder().Add(Kay, Value);
        }

        public SmapBuilder Add(string Kay, string Value)
        {
            m_Data.Add(Kay, Value);
            return this;
        }

        public smap Add()
        {
            return m_Data;
        }
    }
}
