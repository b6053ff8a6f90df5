// 替身（stand-in）：资源文件服务器。不联网：上传把文件分块复制到程序目录下的 Upload/<目录>/，
// 返回服务器路径"目录/文件名"；下载按该路径读回
using System;
using System.IO;

namespace StandIn
{
    public static class FileServer
    {
        private static string GetFile(string ServerPath)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Upload", ServerPath);
        }

        // Progress(文件名, 已传字节, 总字节)；源文件不存在为 null
        public static string Upload(string Dir, string LocalFile, Action<string, long, long> Progress)
        {
            if (!File.Exists(LocalFile)) return null;
            string ServerPath = Dir + "/" + Guid.NewGuid().ToString("N") + Path.GetExtension(LocalFile);
            Directory.CreateDirectory(Path.GetDirectoryName(GetFile(ServerPath)));
            using (FileStream Source = File.OpenRead(LocalFile))
            using (FileStream Target = File.Create(GetFile(ServerPath)))
            {
                byte[] Block = new byte[64 * 1024];
                int Count;
                while ((Count = Source.Read(Block, 0, Block.Length)) > 0)
                {
                    Target.Write(Block, 0, Count);
                    Progress?.Invoke(Path.GetFileName(LocalFile), Source.Position, Source.Length);
                }
            }
            return ServerPath;
        }

        // 没有该文件为 null
        public static byte[] Download(string ServerPath)
        {
            string File = GetFile(ServerPath);
            return System.IO.File.Exists(File) ? System.IO.File.ReadAllBytes(File) : null;
        }
    }
}
