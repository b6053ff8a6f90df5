/*
 * Reads the current operator's depot and stocktake permissions from the static role configuration
 * and filters a depot map by them. The connection passed in is not used.
 */
using ModuBase;
using ModuConfig;
using ModuData;
using ModuHandleBase;

namespace ModuHandleCorp
{
    // 操作员的仓库权限（角色参数 DepotRole，空为全部仓库）、可做的盘点单（MakeInvenType）
    public class UserDepOpera
    {
        public UserDepOpera(ConnectManag Connect)
        {
        }

        public vstring GetDepotRole()
        {
            return sys.separ(Config.Role.GetItem("DepotRole"), ',');
        }

        public UserModuType GetUserModu()
        {
            return Config.ModuType;
        }

        public vstring GetMakeInvenType()
        {
            return sys.separ(Config.Role.GetItem("MakeInvenType"), ',');
        }

        public smap FilterDepotRole(smap DepMap)
        {
            vstring Role = GetDepotRole();
            smap Result = new smap();
            foreach (var Item in DepMap.each())
            {
                // An empty role list keeps every depot. For example, role "01,03" applied to
                // depots 01, 02 and 03 keeps 01 and 03.
                if (Role.size() == 0 || Role.find(Item.Key)) Result.Add(Item.Key, Item.Value);
            }
            return Result;
        }
    }
}
