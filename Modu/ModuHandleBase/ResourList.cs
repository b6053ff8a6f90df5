/*
 * Typed list of resource files; RemoveResour drops every entry whose ResourNo and FilePath both
 * match the given row.
 */
using ModuBase;

namespace ModuHandleBase
{
    public class ResourList : BaseMetaList<ResourMeta>
    {
        public ResourList()
        {
        }

        public ResourList(vmap Data)
        {
            foreach (smap Row in Data.each()) Add(new ResourMeta(Row));
        }

        public void RemoveResour(smap Info)
        {
            RemoveWhere(s => s.ResourNo == Info["ResourNo"] && s.FilePath == Info["FilePath"]);
        }
    }
}
