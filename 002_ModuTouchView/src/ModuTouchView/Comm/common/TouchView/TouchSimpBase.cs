/*
 * Gives subclasses one set of data and field operations over a list of LayoutLineBind lines.
 * Subclasses supply the hosting UserControl and the line list, and each public method fetches the
 * list again on every call. Setters pass the call to every line. Getters return the first line
 * result that is not empty or null, and fall back to "" or null. GetFieldValue also asks the
 * virtual GetHeadValue when no line answers, and SetFieldValue moves its loop onto the control's
 * UI thread when it is called from another thread.
 */
using ModuBase;
using ModuClientView;
using ModuViewBind;
using TorteRia;
using System.Windows.Forms;

namespace NorleZo
{
    public abstract class TouchSimpBase : IViewFromInter
    {
        protected abstract UserControl GetUserControl();
        protected abstract vector<LayoutLineBind> GetViewList();
        /// <summary>
        /// The explicit interface member forwards to the protected abstract one, so callers through
        /// IViewFromInter reach the subclass's control.
        /// </summary>
        UserControl IViewFromInter.GetUserControl()
        {
            return GetUserControl();
        }
        
        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetData(smap data)
        {
            // Each line receives the whole map rather than a part of it.
            vector<LayoutLineBind> tViewList = this.GetViewList();
            foreach(var item in tViewList.each())
            {
                item.SetData(data);
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public smap GetData()
        {
            // Each line's data is added into one map in list order.
            smap tDict = new smap();
            vector<LayoutLineBind> tViewList = this.GetViewList();
            foreach (var item in tViewList.each())
            {
                tDict.Add(item.GetData());
            }
            return tDict;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void EmptyData()
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.EmptyData();
            }
        }

        /// <summary>
        /// 获取字段值
        /// </summary>
        public string GetFieldValue(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                string tText = item.GetFieldValue(Kay);
                // "" counts as not found, so a field whose value is empty cannot be told from a
                // missing one and the search goes on to the next line.
                if (tText != "") return tText;
            }
            // Reached only when no line returned text; in this class it gives "".
            return GetHeadValue(Kay);
        }

        // 获取页头字段值
        protected virtual string GetHeadValue(string Kay)
        {
            return "";
        }

        /// <summary>
        /// 设置字段值
        /// </summary>
        public void SetFieldValue(string Kay, string Value)
        {
            UserControl tUserControl = GetUserControl();
            // When called off the UI thread, Invoke runs the same loop on the control's thread and
            // waits for it to finish; otherwise the loop runs directly.
            if (tUserControl.InvokeRequired)
            {
                tUserControl.Invoke(new System.EventHandler(
                    delegate (object e, System.EventArgs s)
                    {
                        vector<LayoutLineBind> tViewList = GetViewList();
                        foreach (var item in tViewList.each())
                        {
                            item.SetFieldValue(Kay, Value);
                        }
                    }));
            }
            else
            {
                vector<LayoutLineBind> tViewList = GetViewList();
                foreach (var item in tViewList.each())
                {
                    item.SetFieldValue(Kay, Value);
                }
            }
        }

        /// <summary>
        /// 设置字段值(指定项)
        /// </summary>
        public void SetFieldData(string Kay, smap Data)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetFieldData(Kay, Data);
            }
        }

        /// <summary>
        /// 获取结构数据
        /// </summary>
        public vmap GetFieldSource(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                vmap tMap = item.GetFieldSource(Kay);
                // The first line that returns a non-null map wins; null means no line knows the
                // key.
                if (tMap != null) return tMap;
            }
            return null;
        }

        /// <summary>
        /// 设置结构数据
        /// </summary>
        public void SetFieldSource(string Kay, vmap Data)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetFieldSource(Kay, Data);
            }
        }

        /// <summary>
        /// 设置可用状态
        /// </summary>
        public void SetFieldEnabled(string Kay, vstring Data, bool Enabled)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetFieldEnabled(Kay, Data, Enabled);
            }
        }

        /// <summary>
        /// 设置标题数据
        /// </summary>
        public void SetBadgeData(smap Data)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetBadgeData(Data);
            }
        }

        /// <summary>
        /// 设置标题数据
        /// </summary>
        public void SetBadgeData(string Kay, string Value)
        {
            // Wraps the one pair in an smap and reuses the map overload, so every line receives
            // it.
            SetBadgeData(new smap(Kay, Value, "", "", "", "", "", "", new string[0]));
        }

        /// <summary>
        /// 设置可见状态
        /// </summary>
        public void SetVisibility(string Kay, bool Visibility)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetVisibility(Kay, Visibility);
            }
        }

        /// <summary>
        /// 设置编辑状态
        /// </summary>
        public void SetEnable(string Kay, bool Enable)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetEnable(Kay, Enable);
            }
        }

        /// <summary>
        /// 获取列表视图
        /// </summary>
        public ModuControl.ListViewData GetListView(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                // The first line that returns a non-null view wins; null means no line holds a
                // list view for the key. The other view getters below search the same way.
                ModuControl.ListViewData tTemp = item.GetFieldListView(Kay);
                if (tTemp != null) return tTemp;
            }
            return null;
        }

        /// <summary>
        /// 获取列表视图
        /// </summary>
        public ModuControl.VListViewData GetVListView(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                ModuControl.VListViewData tTemp = item.GetFieldVListView(Kay);
                if (tTemp != null) return tTemp;
            }
            return null;
        }

        /// <summary>
        /// 获取列表视图
        /// </summary>
        public ModuControl.PivotViewData GetPivotView(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                ModuControl.PivotViewData tTemp = item.GetFieldPivotView(Kay);
                if (tTemp != null) return tTemp;
            }
            return null;
        }

        /// <summary>
        /// 获取列表视图
        /// </summary>
        public ModuControl.TreeViewData GetTreeView(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                ModuControl.TreeViewData tTemp = item.GetFieldTreeView(Kay);
                if (tTemp != null) return tTemp;
            }
            return null;
        }

        /// <summary>
        /// 获取列表视图
        /// </summary>
        public ModuControl.TileViewData GetTileView(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                ModuControl.TileViewData tTemp = item.GetFieldTileView(Kay);
                if (tTemp != null) return tTemp;
            }
            return null;
        }

        /// <summary>
        /// 获取列表视图
        /// </summary>
        public ModuControl.TileBoxData GetTileBox(string Kay)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                ModuControl.TileBoxData tTemp = item.GetFieldTileBox(Kay);
                if (tTemp != null) return tTemp;
            }
            return null;
        }

        /// <summary>
        /// 获取控件标记
        /// </summary>
        private object GetControlTag(string Kay)
        {
            // Returns the Tag of the first control found for the key, or null when no line has
            // such a control.
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                Control tControl = item.GetFieldControl(Kay);
                if (tControl != null) return tControl.Tag;
            }
            return null;
        }

        /// <summary>
        /// 获取视图
        /// </summary>
        public HtmlTileData GetHtmlTile(string Kay)
        {
            object tTag = GetControlTag(Kay);
            if (tTag == null) return null;
            else return tTag as HtmlTileData;
        }
        /// <summary>
        /// 获取视图
        /// </summary>
        public HtmlViewData GetHtmlView(string Kay)
        {
            object tTag = GetControlTag(Kay);
            if (tTag == null) return null;
            else return tTag as HtmlViewData;
        }
        /// <summary>
        /// 获取视图
        /// </summary>
        public HtmlListData GetHtmlList(string Kay)
        {
            object tTag = GetControlTag(Kay);
            if (tTag == null) return null;
            else return tTag as HtmlListData;
        }

        /// <summary>
        /// 选择卡
        /// </summary>
        public void SelectedTabView(string GroupText)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                // Each line receives the group text.
                item.SelectedTabView(GroupText);
            }
        }

        /// <summary>
        /// 设置行组可见性
        /// </summary>
        public void SetGroupVisibility(string Kay, bool Visibility)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetGroupVisibility(Kay, Visibility);
            }
        }

        /// <summary>
        /// 设置行可见性
        /// </summary>
        public void SetRowVisibility(string Kay, bool Visibility)
        {
            vector<LayoutLineBind> tViewList = GetViewList();
            foreach (var item in tViewList.each())
            {
                item.SetRowVisibility(Kay, Visibility);
            }
        }
    }
}
