/*
 * Speaks a pickup call for the given day sequence number aloud.
 */
using StandIn;

namespace ModuInterBuy
{
    // 叫号：播报取餐号（语音替身 SpeechService）
    public class TtsDaySeqOpera
    {
        public void Play(string DaySeq)
        {
            SpeechService.Speak("请 " + DaySeq + " 号取餐");
        }
    }
}
