/*
 * Holds the form callbacks. Read receives the layout, Save and Del each get a DBSql and return
 * success, and Verify, which is null unless given, reports failure through its bool result and the
 * out Error text.
 */
using System;
using ModuBase;

namespace ModuViewBind
{
    // 表单数据回调：读入后补充、保存、删除、保存前检查
    public class DataBindCall
    {
        public delegate bool DelegateVerify(LayoutBind Bind, smap Data, out string Error);

        public Action<LayoutBind> Read;
        public Func<LayoutBind, DBSql, bool> Save;
        public Func<smap, DBSql, bool> Del;
        public DelegateVerify Verify;

        public DataBindCall(Action<LayoutBind> Read, Func<LayoutBind, DBSql, bool> Save, Func<smap, DBSql, bool> Del, DelegateVerify Verify = null)
        {
            this.Read = Read;
            this.Save = Save;
            this.Del = Del;
            this.Verify = Verify;
        }
    }
}
