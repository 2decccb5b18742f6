/*
 * Reads a single result code from the first data byte and, for codes 0, 1 and 2, sets RtMsg to the
 * matching string-table text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
  /// <summary>日志传输结束消息类</summary>
  [Serializable]
  public class LogBaseEpcOver : Message
  {
    /// <summary>构造方法</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public LogBaseEpcOver()
    {
    }

    /// <summary>解包方法</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ackUnpack()
    {
      if (this.cData == null || this.cData.Length == 0)
        return;
      Dictionary<byte, string> dictionary = new Dictionary<byte, string>()
      {
        {
          0,
          StringTable.Get(2818)
        },
        {
          1,
          StringTable.Get(2874)
        },
        {
          2,
          StringTable.Get(2928)
        }
      };
      // RtCode is set for any code, while an unknown one leaves RtMsg unchanged; bytes after the
      // first are ignored.
      this.RtCode = this.cData[0];
      if (!dictionary.ContainsKey(this.RtCode))
        return;
      this.RtMsg = dictionary[this.RtCode];
    }
  }
}
