/*
 * Moves resource files between the local disk, the Syem_ResourFile table and the file server. The
 * list form of UploadFile stores the content as Base64 in the database and writes each new number
 * back into its entry. The single-entry UploadFile and DownloadImg go through the file server.
 * GetThumbnailImage reads from either the table or the local file.
 */
using System;
using System.Drawing;
using System.IO;
using ModuBase;
using ModuData;

namespace ModuHandleBase
{
    // 资源文件：内容以 Base64 存于 Syem_ResourFile；图片控件的图片存于文件服务器
    public class ResourOprea
    {
        private BaseDB m_DB;

        public ResourOprea(ConnectManag Connect)
        {
            m_DB = Connect.GetServerDB();
        }

        // 缩略图：已上传的取库中内容，未上传的取本机文件；不是图片为 null
        public Image GetThumbnailImage(ResourMeta Info)
        {
            byte[] Data = null;
            smap Resour = m_DB.GetSqlTable("Syem_ResourFile", "FileData", new DBWhere("ResourNo", Info.ResourNo), null).GetTop();
            if (Resour != null) Data = Convert.FromBase64String(Resour["FileData"]);
            else if (File.Exists(Info.FilePath)) Data = File.ReadAllBytes(Info.FilePath);
            if (Data == null) return null;
            try
            {
                // The 96×96 thumbnail is a separate image, so the source can be disposed; an
                // ArgumentException from FromStream means the bytes are not an image.
                using (Image Img = Image.FromStream(new MemoryStream(Data))) return Img.GetThumbnailImage(96, 96, null, IntPtr.Zero);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        // 上传列表中未上传的文件，Type 为资源类别；每传一个回调 Call
        public bool UploadFile(string Type, ResourList List, Action<ResourMeta> Call = null)
        {
            foreach (ResourMeta Info in List.Where(s => s.ResourNo == "").each())
            {
                // Stops at the first missing file or failed insert. Entries already done keep
                // their new ResourNo, since it is set only after a successful insert, so a later
                // call skips them.
                if (!File.Exists(Info.FilePath)) return false;
                string ResourNo = sys.GetPID();
                DBSql Sql = new DBSql();
                Sql.AddInsert("Syem_ResourFile", new smap("ResourNo", ResourNo, "ResourType", Type, "FileName", Info.FileName, "FileData", Convert.ToBase64String(File.ReadAllBytes(Info.FilePath))));
                if (!m_DB.ExecyteSQL(Sql, false)) return false;
                Info.ResourNo = ResourNo;
                if (Call != null) Call(Info);
            }
            return true;
        }

        // 上传到文件服务器的目录 Dir，成功后 FilePath 为服务器路径；Progress(文件名, 已传, 总长)
        public bool UploadFile(string Dir, ResourMeta Info, Action<string, long, long> Progress)
        {
            string ServerPath = StandIn.FileServer.Upload(Dir, Info.FilePath, Progress);
            // A null server path means the upload failed, and FilePath then keeps the local path.
            if (ServerPath == null) return false;
            Info.FilePath = ServerPath;
            return true;
        }

        // 按服务器路径取图片，没有为 null
        public Image DownloadImg(string ServerPath)
        {
            byte[] Data = StandIn.FileServer.Download(ServerPath);
            return Data == null ? null : Image.FromStream(new MemoryStream(Data));
        }
    }
}
