using System;
using System.IO;
using System.Linq;
using System.Text;
using prs;
using Xunit;

namespace ItemRT_Editor.Tests
{
    public class PrsTests
    {
        [Fact]
        public void CompressedDataDecompressesFromAFileToTheSameBytes()
        {
            var random = new Random(7);
            // Runs, near and far repeats, and noise: every kind of copy and literal.
            var data = Enumerable.Range(0, 30000).Select(i => (byte)(i % 3000 < 200 ? 0 : i % 700 < 300 ? i % 7 : random.Next(256))).ToArray();
            var path = Path.GetTempFileName();
            try
            {
                var compressed = Prs.Compress(data);
                File.WriteAllBytes(path, compressed);

                Assert.Equal(data, Prs.Decompress(path));
                Assert.True(compressed.Length < data.Length * 3 / 4);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AStreamBuiltFromTheFormatsRulesDecompresses()
        {
            // Flags of the first control byte, lowest bit first: literal, literal, short copy of
            // 2 + 2 from 2 back, long copy. The long copy's word 0xFFD0 is 6 back with the length
            // in the next byte, 11 + 1. The second control byte is read when the next flag is
            // needed, after those bytes: 0 1, the end.
            var stream = new byte[] { 0x93, (byte)'A', (byte)'B', 0xFE, 0xD0, 0xFF, 0x0B, 0x02, 0x00, 0x00 };

            Assert.Equal("ABABABABABABABABAB", Encoding.ASCII.GetString(Prs.Decompress(stream)));
        }
    }
}
