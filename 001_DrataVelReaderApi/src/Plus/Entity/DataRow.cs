/*
 * Holds one tag-read record built from a reader's EPC, 6B or GB tag info, and keeps a read count
 * for each antenna that saw the tag. Each constructor chains to the default one, which starts
 * AllAnt at 1. It then copies the tag fields and sets the counter of the reporting antenna to 1.
 * Callers raise counters through PlusAntId as further reads arrive, and MakeMaxAnt reads them back
 * through GetAntId to pick the antenna with the most reads. The Epc getter decodes the stored EPC
 * bytes when a text encoding is selected, while PrimaryKey returns the raw EPC string.
 */
using System;
using System.Text;
using DrataVel.Reader.Api.Protocol.Gx;

namespace DrataVel.Reader.Api.Plus.Entity
{
    public class DataRow
    {
        /// <summary>
        /// Raw EPC string as set. PrimaryKey returns it unchanged, and the Epc getter falls back to
        /// it when no text decoding applies. It stays null for 6B rows, which never assign Epc.
        /// </summary>
        private string epc;
        /// <summary>
        /// EPC bytes copied from the tag by the EPC and GB constructors. When they are non-null and
        /// Encode is Ascii, Gbk or Utf8, the Epc getter decodes these bytes instead of returning
        /// the epc string.
        /// </summary>
        private byte[] bepc;
        /// <summary>
        /// User-area bytes copied from 6B and GB tags, kept next to the Userdata string.
        /// </summary>
        private byte[] buser;
        /// <summary>
        /// Backing value for AllAnt. The default constructor sets it to 1, and afterwards only the
        /// AllAnt setter changes it; PlusAntId does not touch it.
        /// </summary>
        private long allant;
        /// <summary>
        /// Chooses how the Epc getter turns bepc into text.
        /// </summary>
        private TagEncodeMode encode;

        /// <summary>
        /// Row key taken straight from the raw epc field, without decoding. In the Ascii, Gbk and
        /// Utf8 modes it can therefore differ from what Epc returns. It is null for 6B rows.
        /// </summary>
        public string PrimaryKey
        {
            get
            {
                return this.epc;
            }
        }
        /// <summary>
        /// 读写器名称
        /// </summary>
        public string ReaderName { get; set; }
        /// <summary>
        /// 数据来源
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// EPC值
        /// </summary>
        public string Epc 
        {
            get
            {
                // When encode is not Ascii, Gbk or Utf8, or there are no EPC bytes (the 6B rows),
                // the stored epc string is returned as set. In the three text modes the getter
                // decodes bepc instead, so Epc can then differ from the value last written to it.
                string epc = this.epc;
                // A null bepc is routed to the Null case, which has no branch, so the stored
                // string is kept and GetString is never called with null bytes.
                switch(this.bepc == null ? TagEncodeMode.Null : this.encode)
                {
                    case TagEncodeMode.Ascii:
                        epc = System.Text.Encoding.ASCII.GetString(this.bepc);
                        break;
                    case TagEncodeMode.Gbk:
                        // On .NET Core and later, the gbk encoding is only found once a code-pages
                        // encoding provider has been registered with Encoding.
                        epc = Encoding.GetEncoding("gbk").GetString(this.bepc);
                        break;
                    case TagEncodeMode.Utf8:
                        epc = System.Text.Encoding.UTF8.GetString(this.bepc);
                        break;
                }
                return epc;
            }
            set
            {
                this.epc = value;
            }
        }
        /// <summary>
        /// TID值
        /// </summary>
        public string Tid { get; set; }
        /// <summary>
        /// USER区数据
        /// </summary>
        public string Userdata { get; set; }
        /// <summary>
        /// Reserved数据
        /// </summary>
        public string Reserved { get; set; }
        /// <summary>
        /// Reserved数据
        /// </summary>
        public byte[] Breserved { get; set; }
        /// <summary>
        /// 天线ID
        /// </summary>
        public byte AntId { get; set; }
        /// <summary>
        /// 总读到数
        /// </summary>
        public long AllAnt 
        {
            // AllAnt is stored apart from the per-antenna counters and is not computed as their
            // sum.
            get
            {
                return this.allant;
            }
            set
            {
                this.allant = value;
            }
        }
        /// <summary>
        /// 天线1读到数
        /// </summary>
        public long Ant1 { get; set; }
        /// <summary>
        /// 天线2读到数
        /// </summary>
        public long Ant2 { get; set; }
        /// <summary>
        /// 天线3读到数
        /// </summary>
        public long Ant3 { get; set; }
        /// <summary>
        /// 天线4读到数
        /// </summary>
        public long Ant4 { get; set; }
        /// <summary>
        /// 天线5读到数
        /// </summary>
        public long Ant5 { get; set; }
        /// <summary>
        /// 天线6读到数
        /// </summary>
        public long Ant6 { get; set; }
        /// <summary>
        /// 天线7读到数
        /// </summary>
        public long Ant7 { get; set; }
        /// <summary>
        /// 天线8读到数
        /// </summary>
        public long Ant8 { get; set; }
        /// <summary>
        /// 天线9读到数
        /// </summary>
        public long Ant9 { get; set; }
        /// <summary>
        /// 天线10读到数
        /// </summary>
        public long Ant10 { get; set; }
        /// <summary>
        /// 天线11读到数
        /// </summary>
        public long Ant11 { get; set; }
        /// <summary>
        /// 天线12读到数
        /// </summary>
        public long Ant12 { get; set; }
        /// <summary>
        /// 天线13读到数
        /// </summary>
        public long Ant13 { get; set; }
        /// <summary>
        /// 天线14读到数
        /// </summary>
        public long Ant14 { get; set; }
        /// <summary>
        /// 天线15读到数
        /// </summary>
        public long Ant15 { get; set; }
        /// <summary>
        /// 天线16读到数
        /// </summary>
        public long Ant16 { get; set; }
        /// <summary>
        /// 天线17读到数
        /// </summary>
        public long Ant17 { get; set; }
        /// <summary>
        /// 天线18读到数
        /// </summary>
        public long Ant18 { get; set; }
        /// <summary>
        /// 天线19读到数
        /// </summary>
        public long Ant19 { get; set; }
        /// <summary>
        /// 天线20读到数
        /// </summary>
        public long Ant20 { get; set; }
        /// <summary>
        /// 天线21读到数
        /// </summary>
        public long Ant21 { get; set; }
        /// <summary>
        /// 天线22读到数
        /// </summary>
        public long Ant22 { get; set; }
        /// <summary>
        /// 天线23读到数
        /// </summary>
        public long Ant23 { get; set; }
        /// <summary>
        /// 天线24读到数
        /// </summary>
        public long Ant24 { get; set; }
        /// <summary>
        /// 天线25读到数
        /// </summary>
        public long Ant25 { get; set; }
        /// <summary>
        /// 天线26读到数
        /// </summary>
        public long Ant26 { get; set; }
        /// <summary>
        /// 天线27读到数
        /// </summary>
        public long Ant27 { get; set; }
        /// <summary>
        /// 天线28读到数
        /// </summary>
        public long Ant28 { get; set; }
        /// <summary>
        /// 天线29读到数
        /// </summary>
        public long Ant29 { get; set; }
        /// <summary>
        /// 天线30读到数
        /// </summary>
        public long Ant30 { get; set; }
        /// <summary>
        /// 天线31读到数
        /// </summary>
        public long Ant31 { get; set; }
        /// <summary>
        /// 天线32读到数
        /// </summary>
        public long Ant32 { get; set; }
        /// <summary>
        /// RSSI值
        /// </summary>
        public byte Rssi { get; set; }
        /// <summary>
        /// 频率值
        /// </summary>
        public uint Frequency { get; set; }
        /// <summary>
        /// 相位值
        /// </summary>
        public uint Phase { get; set; }

        /// <summary>
        /// 首次盘到时间
        /// </summary>
        public DateTime FristTime { get; set; }
        /// <summary>
        /// 最后识读时间
        /// </summary>
        public DateTime LastTime { get; set; }

        /// <summary>
        /// 标签信息
        /// </summary>
        public string Humidity { get; set; }

        /// <summary>
        /// 编码方式
        /// </summary>
        public TagEncodeMode Encode
        {
            get
            {
                return this.encode;
            }
            set
            {
                this.encode = value;
            }
        }
        /// <summary>
        /// Upper bound of the antenna loop in MakeMaxAnt. It is public, static and writable, so a
        /// change affects every row. GetAntId answers 0 for any number above 16, so raising this
        /// past 16 adds no candidates even though Ant17 to Ant32 exist.
        /// </summary>
        public static int MAX_ANT_COUNT = 16;

        /// <summary>
        /// Every other constructor chains here, so each row starts with AllAnt at 1, counting the
        /// read that created it.
        /// </summary>
        public DataRow() 
        {
            this.allant = 1;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="readerName"></param>
        /// <param name="tag"></param>
        public DataRow(string readerName, LogBaseEpcInfo tag)
            :this()
        {
            this.ReaderName = readerName;
            this.Type = "EPC";
            // Both the string and the byte form of the EPC are copied, so the Epc getter can later
            // decode the bytes according to Encode.
            this.Epc = tag.Epc;
            this.bepc = tag.BEpc;
            this.Tid = tag.Tid;
            this.AntId = tag.AntId;
            this.Rssi = tag.Rssi;
            // Marks the reporting antenna with one read. An antenna number outside 1 to 16, such
            // as 0 or 20, leaves every counter at 0, and MakeMaxAnt then returns "00".
            this.SetAntId(tag.AntId);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="readerName"></param>
        /// <param name="tag"></param>
        public DataRow(string readerName, LogBase6bInfo tag)
            :this()
        {
            this.ReaderName = readerName;
            // 6B rows get no EPC string or bytes, so Epc and PrimaryKey both return null for them.
            this.Type = "6B";
            this.Tid = tag.Tid;
            this.Userdata = tag.Userdata;
            this.buser = tag.BUser;
            // AntId is assigned here as well as passed to SetAntId.
            this.AntId = tag.AntId;
            this.Rssi = tag.Rssi;
            this.SetAntId(tag.AntId);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="readerName"></param>
        /// <param name="tag"></param>
        public DataRow(string readerName, LogBaseGbInfo tag)
            :this()
        {
            this.ReaderName = readerName;
            // GB tags carry both EPC and user data, so this constructor fills the fields that the
            // EPC and 6B constructors fill separately.
            this.Type = "EPC6C";
            this.Epc = tag.Epc;
            this.bepc = tag.BEpc;
            this.Tid = tag.Tid;
            this.Userdata = tag.Userdata;
            this.buser = tag.BUser;
            this.AntId = tag.AntId;
            this.Rssi = tag.Rssi;
            this.SetAntId(tag.AntId);
        }

        /// <summary>
        /// 设置天线
        /// </summary>
        /// <param name="i"></param>
        private void SetAntId(int i)
        {
            // Sets the counter of antenna i to 1 rather than adding to it. Only the constructors
            // call it, to record the read that created the row.
            switch(i)
            {
                case 1:
                    this.Ant1 = 1;
                    break;
                case 2:
                    this.Ant2 = 1;
                    break;
                case 3:
                    this.Ant3 = 1;
                    break;
                case 4:
                    this.Ant4 = 1;
                    break;
                case 5:
                    this.Ant5 = 1;
                    break;
                case 6:
                    this.Ant6 = 1;
                    break;
                case 7:
                    this.Ant7 = 1;
                    break;
                case 8:
                    this.Ant8 = 1;
                    break;
                case 9:
                    this.Ant9 = 1;
                    break;
                case 10:
                    this.Ant10 = 1;
                    break;
                case 11:
                    this.Ant11 = 1;
                    break;
                case 12:
                    this.Ant12 = 1;
                    break;
                case 13:
                    this.Ant13 = 1;
                    break;
                case 14:
                    this.Ant14 = 1;
                    break;
                case 15:
                    this.Ant15 = 1;
                    break;
                case 16:
                    this.Ant16 = 1;
                    break;
            }
        }

        /// <summary>
        /// 获取天线
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private long GetAntId(int i)
        {
            // Maps an antenna number to its counter so that MakeMaxAnt can loop over the counters
            // by index.
            switch (i)
            {
                case 1:
                    return this.Ant1;
                case 2:
                    return this.Ant2;
                case 3:
                    return this.Ant3;
                case 4:
                    return this.Ant4;
                case 5:
                    return this.Ant5;
                case 6:
                    return this.Ant6;
                case 7:
                    return this.Ant7;
                case 8:
                    return this.Ant8;
                case 9:
                    return this.Ant9;
                case 10:
                    return this.Ant10;
                case 11:
                    return this.Ant11;
                case 12:
                    return this.Ant12;
                case 13:
                    return this.Ant13;
                case 14:
                    return this.Ant14;
                case 15:
                    return this.Ant15;
                case 16:
                    return this.Ant16;
            }
            // Numbers outside 1 to 16, including 0 and 17 to 32, read as 0, which MakeMaxAnt
            // treats as an antenna with no reads.
            return 0;
        }

        /// <summary>
        /// 加天线
        /// </summary>
        /// <param name="antNo"></param>
        public void PlusAntId(int antNo)
        {
            // Adds one read to the counter of antNo for each further sighting. Numbers outside 1
            // to 16 are ignored, and AllAnt is left unchanged.
            switch (antNo)
            {
                case 1:
                    this.Ant1++;
                    break;
                case 2:
                    this.Ant2++;
                    break;
                case 3:
                    this.Ant3++;
                    break;
                case 4:
                    this.Ant4++;
                    break;
                case 5:
                    this.Ant5++;
                    break;
                case 6:
                    this.Ant6++;
                    break;
                case 7:
                    this.Ant7++;
                    break;
                case 8:
                    this.Ant8++;
                    break;
                case 9:
                    this.Ant9++;
                    break;
                case 10:
                    this.Ant10++;
                    break;
                case 11:
                    this.Ant11++;
                    break;
                case 12:
                    this.Ant12++;
                    break;
                case 13:
                    this.Ant13++;
                    break;
                case 14:
                    this.Ant14++;
                    break;
                case 15:
                    this.Ant15++;
                    break;
                case 16:
                    this.Ant16++;
                    break;
            }
        }

        /// <summary>
        /// Returns the number of the antenna with the highest read count, formatted as a two-digit
        /// string.
        /// </summary>
        public string MakeMaxAnt()
        {
            string ret = "";
            long iMaxCount = 0;
            long MaxCount = 0;
            // Scans antennas 1 to MAX_ANT_COUNT in ascending order. Counters of 0 are skipped, so
            // an antenna needs at least one read to be chosen.
            for (int i = 1; i <= DataRow.MAX_ANT_COUNT; i++)
            {
                long iCount = this.GetAntId(i);
                if (iCount > 0)
                {
                     ret = ret + i.ToString()+"="+iCount.ToString()+";";

                    // Using >= lets a later antenna win a tie. With Ant1=3, Ant2=5 and Ant4=5,
                    // MaxCount becomes 3 at antenna 1 and 5 at antenna 2. At antenna 4 it stays 5,
                    // but iMaxCount moves to 4.
                    if (iCount >= MaxCount)
                    {
                        MaxCount = iCount;
                        iMaxCount = i;
                    }
                }
            }
            // Pads to two digits, so antenna 4 gives "04" and antenna 12 gives "12". When no
            // counter is above 0, iMaxCount stays 0 and the result is "00".
            return iMaxCount.ToString().PadLeft(2,'0');
        }
    }
}
