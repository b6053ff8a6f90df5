// 替身（stand-in）：电子秤。没有秤：设备端口是一个文本文件（相对路径在程序目录下），
// 内容为秤上的重量（千克），由运行者写入（如 echo 0.530 > Scale.txt）；文件不存在或不是数字时为 0
using System;
using System.Globalization;
using System.IO;

namespace StandIn
{
    public class ScaleDevice
    {
        private readonly string m_File;

        public ScaleDevice(string Port)
        {
            m_File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Port);
        }

        public double Read()
        {
            double Weight;
            if (!File.Exists(m_File) || !double.TryParse(File.ReadAllText(m_File).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out Weight)) return 0;
            return Weight;
        }
    }
}
