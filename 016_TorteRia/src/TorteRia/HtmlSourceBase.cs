/*
 * Base class for controls that exchange rows as vmap/smap collections. Derived classes supply get,
 * set and refresh of the raw data source. SetData converts maps into a DataTable, BindData binds a
 * BaseMeta through a single reused BindingSource or sets an IList directly, and the static helpers
 * convert whatever source or row object comes back into maps again. Dispose releases the
 * BindingSource.
 */
using System.Data;
using System.Windows.Forms;
using ModuBase;

namespace TorteRia {
    /// <summary>
    /// 数据源引用
    /// </summary>
    public abstract class HtmlSourceBase {
        /// <summary>
        /// 继承者需要实现的方法
        /// 1.读取数据源
        /// 2.设置数据源
        /// 3.刷新数据源
        /// </summary>
        /// <returns></returns>
        protected abstract object GetDataSource();
        /// <summary>
        /// Receives a DataTable, a BindingSource or an IList, depending on which SetData/BindData
        /// overload calls it.
        /// </summary>
        protected abstract void SetDataSource(object Data);
        protected abstract void RefreshDataSource();
        /// <summary>
        /// 绑定数据源，支持多重数据源
        /// </summary>
        private BindingSource m_BindSource = null;

        /// <summary>
        /// 设置一行的数据
        /// </summary>
        /// <param name="Info"></param>
        public void SetData(ModuBase.smap Info) {
            // A single row is wrapped in a one-element vmap so it goes through the same DataTable
            // conversion as multiple rows.
            vmap Data = new vmap();
            Data.Add(Info);
            SetDataSource(sys.GetDataTable(Data));
        }
        /// <summary>
        /// 设置多行的数据
        /// </summary>
        /// <param name="Data"></param>
        public void SetData(vmap Data) {
            SetDataSource(sys.GetDataTable(Data));
        }
        /// <summary>
        /// 绑定数据源
        /// </summary>
        /// <param name="Data"></param>
        public void BindData(BaseMeta Data) {
            // The BindingSource is created on first use and kept; later calls only swap its
            // DataSource and also call RefreshDataSource so the control picks up the new object.
            if(m_BindSource == null) {
                m_BindSource = new BindingSource();
                m_BindSource.DataSource = Data;
                SetDataSource(m_BindSource);
            } else {
                m_BindSource.DataSource = Data;
                SetDataSource(m_BindSource);
                RefreshDataSource();
            }
        }

        /// <summary>
        /// 改用新方式绑定数据源
        /// </summary>
        /// <param name="List"></param>
        public void BindData(System.Collections.IList List) {
            // Bypasses m_BindSource entirely, so the list is set as the source as is.
            SetDataSource(List);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns></returns>
        public ModuBase.vmap GetData() {
            return SourceToVmap(GetDataSource());
        }
        /// <summary>
        /// 将数据源转为数据集
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        public static vmap SourceToVmap(object Source) {
            // A null source gives an empty vmap, while an unrecognised source type falls through
            // and gives null.
            if(Source == null)
                return new vmap();
            if(Source is DataTable) {
                return GetTableData(Source as DataTable);
            } else if(Source is BaseMeta) {
                vmap Data = new vmap();
                Data.Add((Source as BaseMeta).GetValue());
                return Data;
            } else if(Source is BindingSource) {
                vmap Data = new vmap();
                // Reads the BaseMeta held inside the BindingSource, which is how
                // BindData(BaseMeta) wraps it; the result is always a single row.
                Data.Add(((Source as BindingSource).DataSource as BaseMeta).GetValue());
                return Data;
            } else if(Source is IMetaList) {
                // IMetaList sources are converted via their own meta list.
                return ((IMetaList)Source).ToMetaList().ToVmap();
            }
            return null;
        }
        /// <summary>
        /// 转换表到数据集
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        private static vmap GetTableData(DataTable Source) {
            vmap Data = new vmap();
            // Every row becomes an smap keyed by column name. A database null is not a C# null, so
            // it is still added, as the empty string from DBNull.ToString.
            for(int i = 0; i < Source.Rows.Count; i++) {
                smap Info = new smap();
                for(int j = 0; j < Source.Columns.Count; j++) {
                    object Obj = Source.Rows[i][Source.Columns[j]];
                    if(Obj == null)
                        continue;
                    Info.Add(Source.Columns[j].ColumnName, Obj.ToString());
                }
                Data.Add(Info);
            }
            return Data;
        }
        /// <summary>
        /// 数据行对象转数据集对象
        /// </summary>
        /// <param name="View"></param>
        /// <returns></returns>
        private static smap DataRowToSmap(System.Data.DataRowView View) {
            // Works from the underlying DataRow, so all table columns are included whatever the
            // view's row state.
            var Row = View.Row;
            smap Info = new smap();
            int Count = Row.Table.Columns.Count;
            for(int i = 0; i < Count; i++) {
                string Name = Row.Table.Columns[i].ColumnName;
                object Obj = Row[Name];
                if(Obj == null)
                    continue;
                Info.Add(Name, Obj.ToString());
            }
            return Info;
        }
        /// <summary>
        /// 获取行数据的Smap对象
        /// </summary>
        /// <param name="Row"></param>
        /// <returns></returns>
        public static smap GetRowInfo(object Row) {
            // Accepts a grid row object: a DataRowView, a BaseMeta, or a BindingSource wrapping a
            // BaseMeta; anything else, including null, gives null.
            if(Row is DataRowView) {
                return DataRowToSmap(Row as DataRowView);
            } else if(Row is BaseMeta) {
                return (Row as BaseMeta).GetValue();
            } else {
                if(Row is BindingSource) {
                    object Dt = (Row as BindingSource).DataSource;
                    if(Dt is BaseMeta)
                        return (Dt as BaseMeta).GetValue();
                }
                return null;
            }
        }
        /// <summary>
        /// 获取行中的Meta对象
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static BaseMeta GetRowMeta(object Data) {
            // Same unwrapping as GetRowInfo but returns the BaseMeta itself, so edits reach the
            // bound object rather than a copy of its values.
            if(Data == null) {
                return null;
            } else if(Data is BaseMeta) {
                return (BaseMeta)Data;
            } else {
                if(Data is BindingSource) {
                    object Dt = (Data as BindingSource).DataSource;
                    if(Dt is BaseMeta)
                        return (BaseMeta)Dt;
                }
                return null;
            }
        }
        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose() {
            // Only the BindingSource this class created is disposed; sources passed in through
            // SetData or BindData(IList) are left alone.
            if(m_BindSource != null)
                m_BindSource.Dispose();
        }
    }
}
