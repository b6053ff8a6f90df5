/*
 * Connects a subclass to ImportBind. GetBind creates a bind whose save callback goes to SaveData,
 * then lets InitBind declare the columns on it.
 */
using ModuBase;

namespace ModuBind
{
    // 导入数据：InitBind 定义列，SaveData 保存转换后的行
    public abstract class BaseImportData
    {
        protected abstract void InitBind(ImportBind Bind);

        protected abstract bool SaveData(vmap Data);

        public ImportBind GetBind()
        {
            ImportBind Bind = new ImportBind(OnSave);
            InitBind(Bind);
            return Bind;
        }

        private bool OnSave(vmap Data, out string Err)
        {
            // Err is set before saving, so any false from SaveData reports this fixed message.
            Err = "保存失败！";
            return SaveData(Data);
        }
    }
}
