/*
 * An exception type that adds only a message constructor to Exception.
 */
using System;

namespace GameNow
{
    // 処理をスキップしたことを呼び出し元に伝える例外
    public class NuuException : Exception
    {
        public NuuException(string message) : base(message)
        {
        }
    }
}
