/*
 * Sign-in record. SignIn builds one from null and fills it, and GetSign rebuilds one from the info
 * stored on the connection. Null leaves all fields empty.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 签到信息
    public class SignMeta : BaseMeta
    {
        public string UserNo { get; set; } = "";
        public string UserName { get; set; } = "";
        public string AuthRole { get; set; } = "";
        public string ShopNo { get; set; } = "";
        public string ShopName { get; set; } = "";
        public string BusinNo { get; set; } = "";

        public SignMeta(smap Info)
        {
            if (Info != null) SetValue(Info);
        }
    }
}
