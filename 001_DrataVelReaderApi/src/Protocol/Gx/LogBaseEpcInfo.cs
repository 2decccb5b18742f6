/*
 * Decodes one tag record from a reader log into the properties of this message. ackUnpack turns
 * the cData bytes into a bit array and walks it with one bit cursor. It first reads a 16-bit EPC
 * length and that many EPC bytes, then a 16-bit PC and an 8-bit antenna ID, and then a run of
 * type-tagged parameters until the cursor reaches the end of the data. Each byte-array field that
 * is filled gets a hex-string twin built from the same bytes, and ToString joins the EPC and TID
 * strings. pack is empty.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
  /// <summary>日志标签信息消息类</summary>
  [Serializable]
  public class LogBaseEpcInfo : Message
  {
    ///<summary>标签EPC号 </summary>
    public string Epc { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签EPC号 </summary>
    public byte[] BEpc { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签PC值 </summary>
    public ushort Pc { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>天线ID </summary>
    public byte AntId { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>标签RSSI</summary>
    public byte Rssi { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>执行结果 </summary>
    public byte Result { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>标签TID</summary>
    public string Tid { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签TID</summary>
    public byte[] BTid { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签User内容</summary>
    public string Userdata { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签User内容</summary>
    public byte[] BUser { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签Reserved内容 </summary>
    public string Reserved { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签Reserved内容 </summary>
    public byte[] BRes { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>子天线ID</summary>
    public byte ChildAntId { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>微秒数 </summary>
    public double Microseconds { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>UTC时间 </summary>
    public string StrUtc { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>频率 </summary>
    public uint FrequencyPoint { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>相位 </summary>
    public byte Phase { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>EPCBLOCK数据 </summary>
    public string EpcBlock { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>EPCBLOCK数据 </summary>
    public byte[] BEpcBlock { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>Ctesius温度</summary>
    public ushort CtesiusLTU27 { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>Ctesius气压</summary>
    public short CtesiusLTU31 { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>仪表序列号</summary>
    public uint SerialNumber { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>Quanray T</summary>
    public ushort QuanrayT { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>标签智能3045的Rssi转换为DBM值</summary>
    public short RssiDBm { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>EPC 2v2 RF Tag Responses </summary>
    public ushort EpcCrc { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>EPC 2V2 challenge码</summary>
    public byte[] Epc_2v2_challenge { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>EPC 2V2 RF识别码</summary>
    public byte[] Epc_2v2_tag_response { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>EPC 2V2 challenge码 </summary>
    public string SEpc_2v2_challenge { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>EPC 2V2 RF识别码 </summary>
    public string SEpc_2v2_tag_response { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>方向</summary>
    public byte ZenrivanDirection { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>21分钟内NVM2D,设定范围65535~0. 读到的值的负数绝对值</summary>
    public short Nvm2D2021 { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>台式机版本电子标签状态</summary>
    public byte DesktopLabelstate { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>构造方法</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public LogBaseEpcInfo()
    {
      // Both fields start at the maximum of their type, 65535 and 32767, and keep those values
      // after ackUnpack unless a type 17 or type 18 parameter is decoded.
      this.CtesiusLTU27 = ushort.MaxValue;
      this.CtesiusLTU31 = 32767;
    }

    /// <summary>打包方法</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void pack()
    {
    }

    /// <summary>解包方法</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ackUnpack()
    {
      // With null or empty data nothing is decoded, and every property keeps the value it already
      // had.
      if (this.cData == null || this.cData.Length == 0)
        return;
      // StartIndex is a bit offset, not a byte offset. Byte copies convert it with StartIndex / 8,
      // which is exact only because every field read here is 8, 16 or 32 bits wide or a whole
      // number of bytes.
      int StartIndex = 0;
      // Numeric fields are read from bitArr while raw byte blocks are copied straight from cData,
      // so both views must describe the same bytes.
      BitArray bitArr = Util.ConvertByteArrayToBitArray(this.cData);
      // Parsing relies on each CalculateVal call moving StartIndex past the bits it read; here the
      // cursor goes from bit 0 to bit 16.
      ushort epcLength = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
      // A zero length leaves BEpc and Epc untouched, null on a new object, and goes straight to
      // the PC. A length of 12 copies bytes 2 to 13 and moves the cursor from bit 16 to bit 112.
      if (epcLength > 0)
      {
        this.BEpc = new byte[(int) epcLength];
        // Array.Copy throws ArgumentException if the stated length runs past the end of cData, so
        // a truncated record ends with that exception and keeps the fields set so far.
        Array.Copy(this.cData, StartIndex / 8, this.BEpc, 0, (int) epcLength);
        this.Epc = Util.ConvertByteArrayToHexString(this.BEpc);
        StartIndex += 8 * (int) epcLength;
      }
      // PC and antenna ID are fixed fields read right after the EPC block and before any tagged
      // parameter.
      this.Pc = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
      this.AntId = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
      // Each pass reads one type byte and then only the bytes that type defines. The loop ends
      // once the cursor's byte position reaches the data length, so tagged parameters may be
      // absent or come in any order, and a later one of the same type overwrites an earlier one.
      while (StartIndex / 8 < this.cData.Length)
      {
        // The width read for each type decides how far the cursor moves, so a width that differs
        // from what the sender wrote shifts every later field.
        byte paramType = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
        switch (paramType)
        {
          case 1:
            // This is the raw RSSI byte, stored unconverted; type 20 carries a separate signed dBm
            // value.
            this.Rssi = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
            continue;
          case 2:
            this.Result = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
            continue;
          case 3:
            // Length-prefixed blocks (types 3, 4, 5, 10, 11 and 12) share one layout: a 16-bit
            // byte count, then that many bytes. The array is always replaced, so a zero count
            // leaves an empty array while the hex string keeps its earlier value. A count of 12
            // moves the cursor 8 + 16 + 96 = 120 bits past the start of the type byte.
            ushort length1 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            this.BTid = new byte[(int) length1];
            if (length1 > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, this.BTid, 0, (int) length1);
              this.Tid = Util.ConvertByteArrayToHexString(this.BTid);
              StartIndex += 8 * (int) length1;
              continue;
            }
            continue;
          case 4:
            // Same layout as TID; only the target properties differ.
            ushort length2 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            this.BUser = new byte[(int) length2];
            if (length2 > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, this.BUser, 0, (int) length2);
              this.Userdata = Util.ConvertByteArrayToHexString(this.BUser);
              StartIndex += 8 * (int) length2;
              continue;
            }
            continue;
          case 5:
            // Same layout again, filling BRes and Reserved.
            ushort length3 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            this.BRes = new byte[(int) length3];
            if (length3 > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, this.BRes, 0, (int) length3);
              this.Reserved = Util.ConvertByteArrayToHexString(this.BRes);
              StartIndex += 8 * (int) length3;
              continue;
            }
            continue;
          case 6:
            this.ChildAntId = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
            continue;
          case 7:
            // The timestamp is two 32-bit values: seconds, then a value divided by 1000,
            // zero-padded to three digits and joined to the seconds with a string-table separator
            // before parsing, e.g. 1600000000 and 5000 give "1600000000" + separator + "005".
            string s = ((uint) Util.CalculateVal(ref bitArr, ref StartIndex, 32)).ToString() + StringTable.Get(2716) + ((uint) Util.CalculateVal(ref bitArr, ref StartIndex, 32) / 1000U).ToString("D3");
            double microseconds;
            // On failure TryParse sets microseconds to 0, so Microseconds becomes 0 and StrUtc
            // keeps its earlier value. The parsed number counts seconds with a fractional part,
            // and AddSeconds below treats it that way.
            bool parsed = double.TryParse(s, out microseconds);
            this.Microseconds = microseconds;
            if (parsed)
            {
              // Seconds from the Unix epoch in UTC, turned into local time at that moment, so
              // StrUtc is formatted as local time.
              DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
              this.StrUtc = dateTime.AddSeconds(this.Microseconds).ToLocalTime().ToString(StringTable.Get(3010));
              continue;
            }
            continue;
          case 8:
            // A 32-bit frequency value, stored as read with no unit conversion.
            this.FrequencyPoint = (uint) Util.CalculateVal(ref bitArr, ref StartIndex, 32);
            continue;
          case 9:
            this.Phase = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
            continue;
          case 10:
            // EPC block data uses the same 16-bit count and bytes, filling BEpcBlock and its hex
            // string.
            ushort length4 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            this.BEpcBlock = new byte[(int) length4];
            if (length4 > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, this.BEpcBlock, 0, (int) length4);
              this.EpcBlock = Util.ConvertByteArrayToHexString(this.BEpcBlock);
              StartIndex += 8 * (int) length4;
              continue;
            }
            continue;
          case 11:
            // The challenge and tag-response blocks of types 11 and 12 follow the same
            // count-then-bytes layout.
            ushort length5 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            this.Epc_2v2_challenge = new byte[(int) length5];
            if (length5 > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, this.Epc_2v2_challenge, 0, (int) length5);
              this.SEpc_2v2_challenge = Util.ConvertByteArrayToHexString(this.Epc_2v2_challenge);
              StartIndex += 8 * (int) length5;
              continue;
            }
            continue;
          case 12:
            ushort length6 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            this.Epc_2v2_tag_response = new byte[(int) length6];
            if (length6 > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, this.Epc_2v2_tag_response, 0, (int) length6);
              this.SEpc_2v2_tag_response = Util.ConvertByteArrayToHexString(this.Epc_2v2_tag_response);
              StartIndex += 8 * (int) length6;
              continue;
            }
            continue;
          case 13:
            continue;
          case 14:
            continue;
          case 15:
            continue;
          case 16:
            continue;
          case 17:
            // This replaces the 65535 start value set in the constructor.
            this.CtesiusLTU27 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            continue;
          case 18:
            // Type 18 is read as a signed 16-bit value and replaces the 32767 start value, so a
            // raw 0xFFFF becomes -1.
            this.CtesiusLTU31 = (short) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            continue;
          case 19:
            this.QuanrayT = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            continue;
          case 20:
            // The 16 bits are reinterpreted as a short, so a raw 0xFFB0 (65456) comes out as -80.
            this.RssiDBm = (short) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            continue;
          case 21:
            this.EpcCrc = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            continue;
          case 22:
            continue;
          case 23:
            continue;
          case 24:
            continue;
          case 25:
            continue;
          case 26:
            continue;
          case 27:
            continue;
          case 28:
            continue;
          case 29:
            continue;
          case 30:
            continue;
          case 31:
            continue;
          case 32:
            ushort length7 = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            byte[] dst = new byte[(int) length7];
            if (length7 > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, dst, 0, (int) length7);
              Util.ConvertByteArrayToHexString(dst);
              StartIndex += 8 * (int) length7;
              continue;
            }
            continue;
          case 33:
            uint skippedWord = (uint) Util.CalculateVal(ref bitArr, ref StartIndex, 32);
            continue;
          case 34:
            // A 32-bit value stored whole into SerialNumber.
            this.SerialNumber = (uint) Util.CalculateVal(ref bitArr, ref StartIndex, 32);
            continue;
          case 35:
            byte skippedByte = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
            continue;
          case 36:
            this.ZenrivanDirection = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
            continue;
          case 48:
            this.DesktopLabelstate = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
            continue;
          // An unknown type consumes only its type byte, so the next byte is taken as another
          // type.
          default:
            continue;
        }
      }
    }

    /// <summary>字符串方法，打印EPC号和TID号</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
      // A null Epc or Tid concatenates as an empty string, so a record without a TID prints the
      // EPC followed by the separator.
      return this.Epc + StringTable.Get(540) + this.Tid;
    }
  }
}
