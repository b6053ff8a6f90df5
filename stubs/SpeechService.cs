// 替身（stand-in）：语音播报（TTS）。没有语音：把要说的话连同时间追加到日志文件
// 日志文件取环境变量 TORTERIA_SPEECH_LOG，未设时为程序目录下的 speech.log
using System;
using System.IO;

namespace StandIn
{
    public static class SpeechService
    {
        public static string LogFile
        {
            get { return Environment.GetEnvironmentVariable("TORTERIA_SPEECH_LOG") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "speech.log"); }
        }

        public static void Speak(string Text)
        {
            File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Text + Environment.NewLine);
        }
    }
}
