using System.Collections.Generic;
using System.IO;

namespace prs
{
    /// <summary>
    /// The game's PRS compression, an LZ77 variant. A control byte holds eight flags, read from
    /// its lowest bit up; the next control byte is read from the stream only when a flag is
    /// needed and the last one is spent. Flags 1: one literal byte follows. Flags 0 0 a b: a copy
    /// of 2 + (a * 2 + b) bytes from the offset byte that follows, minus 256. Flags 0 1: a little
    /// endian word w follows; w 0 ends the data, else the copy starts (w >> 3) - 0x2000 bytes back
    /// and is (w &amp; 7) + 2 bytes long, or, when w &amp; 7 is 0, one more byte plus 1.
    /// </summary>
    public class Prs
    {
        public static byte[] Decompress(string path)
        {
            return Decompress(File.ReadAllBytes(path));
        }

        public static byte[] Decompress(byte[] data)
        {
            var output = new List<byte>(data.Length * 4);
            int pos = 0, control = 0, bits = 0;

            int Bit()
            {
                if (bits == 0)
                {
                    control = data[pos++];
                    bits = 8;
                }
                int bit = control & 1;
                control >>= 1;
                bits--;
                return bit;
            }

            while (true)
            {
                if (Bit() == 1)
                {
                    output.Add(data[pos++]);
                    continue;
                }

                int offset, size;
                if (Bit() == 1)
                {
                    int word = data[pos] | data[pos + 1] << 8;
                    pos += 2;
                    if (word == 0)
                        break;
                    offset = (word >> 3) - 0x2000;
                    size = (word & 7) == 0 ? data[pos++] + 1 : (word & 7) + 2;
                }
                else
                {
                    size = (Bit() << 1 | Bit()) + 2;
                    offset = data[pos++] - 0x100;
                }

                // Byte by byte, so a copy may overlap the bytes it writes.
                int from = output.Count + offset;
                for (int i = 0; i < size; i++)
                    output.Add(output[from + i]);
            }
            return output.ToArray();
        }

        /// <summary>
        /// Greedy compression: at each position the longest earlier match of 3 to 256 bytes within
        /// 0x1FFF bytes, the nearest one first, found through chains of 3-byte hashes.
        /// </summary>
        public static byte[] Compress(byte[] data)
        {
            var output = new List<byte>(data.Length / 2 + 16);
            int control = 0, bits = 8;
            int n = data.Length;
            var head = new int[0x10000];
            var prev = new int[n];
            for (int i = 0; i < head.Length; i++)
                head[i] = -1;

            void Bit(int bit)
            {
                if (bits == 8)
                {
                    control = output.Count;
                    output.Add(0);
                    bits = 0;
                }
                output[control] |= (byte)(bit << bits++);
            }

            int Hash(int p)
            {
                return (data[p] << 8 ^ data[p + 1] << 4 ^ data[p + 2]) & 0xFFFF;
            }

            void Insert(int p)
            {
                if (p + 2 < n)
                {
                    int h = Hash(p);
                    prev[p] = head[h];
                    head[h] = p;
                }
            }

            int pos = 0;
            while (pos < n)
            {
                int length = 0, offset = 0;
                for (int j = pos + 2 < n ? head[Hash(pos)] : -1; j >= 0 && pos - j <= 0x1FFF && length < 256; j = prev[j])
                {
                    int l = 0;
                    while (l < 256 && pos + l < n && data[j + l] == data[pos + l])
                        l++;
                    if (l > length)
                    {
                        length = l;
                        offset = j - pos;
                    }
                }

                if (length < 3)
                {
                    Bit(1);
                    output.Add(data[pos]);
                    length = 1;
                }
                else if (length <= 5 && offset >= -0x100)
                {
                    Bit(0);
                    Bit(0);
                    Bit((length - 2) >> 1);
                    Bit((length - 2) & 1);
                    output.Add((byte)offset);
                }
                else
                {
                    Bit(0);
                    Bit(1);
                    int word = (offset + 0x2000) << 3 | (length <= 9 ? length - 2 : 0);
                    output.Add((byte)word);
                    output.Add((byte)(word >> 8));
                    if (length > 9)
                        output.Add((byte)(length - 1));
                }

                for (int i = 0; i < length; i++)
                    Insert(pos + i);
                pos += length;
            }

            Bit(0);
            Bit(1);
            output.Add(0);
            output.Add(0);
            return output.ToArray();
        }
    }
}
