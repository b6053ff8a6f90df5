// 替身（stand-in）：会员卡读写卡器。没有读卡硬件：设备端口是一个文本文件（相对路径在程序目录下），
// 读卡取其第一行的卡号，由运行者写入（如 echo 80000001 > CardReader.txt）；文件不存在或为空即"未放卡"。
// 写卡把卡号与卡内码写成两行，清卡清空文件（卡号不符时不清）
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
            CardNo = File.Exists(m_File) ? File.ReadAllText(m_File).Trim().Split('\n')[0].Trim() : "";
            Err = CardNo == "" ? "读卡器上没有卡" : "";
            return CardNo != "";
        }

        public bool Write(string CardNo, string CardID, out string Err)
        {
            Err = "";
            File.WriteAllText(m_File, CardNo + "\n" + CardID + "\n");
            return true;
        }

        public bool Clear(string CardNo, out string Err)
        {
            Read(out string OnCard, out Err);
            Err = OnCard == CardNo ? "" : "读卡器上不是卡" + CardNo;
            if (Err == "") File.WriteAllText(m_File, "");
            return Err == "";
        }
    }
}
