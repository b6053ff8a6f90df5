/*
 * A resource file entry, built from a stored row or from a local name and path. The second
 * constructor leaves ResourNo empty, which UploadFile treats as not yet uploaded.
 */
using ModuBase;

namespace ModuHandleBase
{
    // 资源文件（图片）：ResourNo 为上传后的编号，FilePath 为本机原文件
    public class ResourMeta : BaseMeta
    {
        public string ResourNo { get; set; } = "";
        public string FileName { get; set; } = "";
        public string FilePath { get; set; } = "";

        public ResourMeta(smap Info)
        {
            SetValue(Info);
        }

        public ResourMeta(string FileName, string FilePath)
        {
            this.FileName = FileName;
            this.FilePath = FilePath;
        }
    }
}
