/*
 * Decodes a log record from cData into byte-array properties. One antenna ID byte comes first,
 * then type-tagged fields are read until the bit cursor reaches the end of the data. Types 1 to 4
 * have fixed widths of 6, 8, 4 and 8 bytes, and type 5 carries a 16-bit length before its bytes.
 * Type 6 holds a 12-byte TID immediately followed by a 4-byte Rt32.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace DrataVel.Reader.Api.Protocol.Gx
{
  /// <summary>国标认证消息类</summary>
  [Serializable]
  public class LogBaseGbAuth : Message
  {
    ///<summary> 天线ID</summary>
    public byte AntId { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>AuthParam参数</summary>
    public byte[] AuthParam { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary> 标签安全ID</summary>
    public byte[] TagSecId { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签随机数</summary>
    public byte[] Randeom { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签加密数据</summary>
    public byte[] Token2 { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary> 业务数据</summary>
    public byte[] DataEncry { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary>标签TID</summary>
    public byte[] Tid { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    ///<summary> 认证返回</summary>
    public byte[] Rt32 { [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] get; [MethodImpl(MethodImplOptions.NoInlining), CompilerGenerated] set; }

    /// <summary>构造方法</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public LogBaseGbAuth()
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
      // StartIndex counts bits and is divided by 8 for every byte copy.
      int StartIndex = 0;
      BitArray bitArr = Util.ConvertByteArrayToBitArray(this.cData);
      // The antenna byte is the only field read before the tagged loop.
      this.AntId = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
      while (StartIndex / 8 < this.cData.Length)
      {
        byte paramType = (byte) Util.CalculateVal(ref bitArr, ref StartIndex, 8);
        switch (paramType)
        {
          // Fixed-size fields have no length prefix. The bit advance must equal 8 times the copied
          // size (6 bytes, 48 bits), or every later field would be read from the wrong offset.
          case 1:
            this.AuthParam = new byte[6];
            // Array.Copy throws ArgumentException when fewer bytes remain than the field needs,
            // ending the parse with the properties set so far.
            Array.Copy(this.cData, StartIndex / 8, this.AuthParam, 0, 6);
            StartIndex += 48;
            continue;
          case 2:
            this.TagSecId = new byte[8];
            Array.Copy(this.cData, StartIndex / 8, this.TagSecId, 0, 8);
            StartIndex += 64;
            continue;
          case 3:
            this.Randeom = new byte[4];
            Array.Copy(this.cData, StartIndex / 8, this.Randeom, 0, 4);
            StartIndex += 32;
            continue;
          case 4:
            this.Token2 = new byte[8];
            Array.Copy(this.cData, StartIndex / 8, this.Token2, 0, 8);
            StartIndex += 64;
            continue;
          case 5:
            // Type 5 is the only variable-length field: a 16-bit byte count, then the bytes. A
            // zero count leaves an empty DataEncry and moves the cursor only past the count.
            ushort length = (ushort) Util.CalculateVal(ref bitArr, ref StartIndex, 16);
            this.DataEncry = new byte[(int) length];
            if (length > 0)
            {
              Array.Copy(this.cData, StartIndex / 8, this.DataEncry, 0, (int) length);
              StartIndex += 8 * (int) length;
              continue;
            }
            continue;
          // One type byte introduces two fields, 12 TID bytes and then 4 Rt32 bytes, 128 bits in
          // total.
          case 6:
            this.Tid = new byte[12];
            Array.Copy(this.cData, StartIndex / 8, this.Tid, 0, 12);
            StartIndex += 96;
            this.Rt32 = new byte[4];
            Array.Copy(this.cData, StartIndex / 8, this.Rt32, 0, 4);
            StartIndex += 32;
            continue;
          // An unknown type consumes only its type byte, so the next byte is taken as another
          // type.
          default:
            continue;
        }
      }
    }
  }
}
