/*
 * Exception subclass that only passes its message on to Exception.
 */
using System;

namespace ModuBase
{
    // 业务异常：Message 为给用户的提示
    public class BaseException : Exception
    {
        public BaseException(string Message) : base(Message)
        {
        }
    }
}
