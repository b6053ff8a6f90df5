// 替身（stand-in）：会员卡读卡器。没有读卡硬件：设备端口是一个文本文件（相对路径在程序目录下），
// 读卡取其中的卡号，由运行者写入（如 echo 80000001 > CardReader.txt）；文件不存在或为空即"未放卡"
using System;
using System.IO;

namespace StandIn
{
    public class CardReader
    {
        private readonly string m_File;

        public CardReader(string Port)
        {
            m_File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Port);
        }

        public bool Read(out string CardNo, out string Err)
        {
            CardNo = File.Exists(m_File) ? File.ReadAllText(m_File).Trim() : "";
            Err = CardNo == "" ? "读卡器上没有卡" : "";
            return CardNo != "";
        }
    }
}
