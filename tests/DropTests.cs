/*
 * Uses the item tables PSOData builds from its resources. An item code should pick the matching
 * name, and the rate byte with the DAR should give the expected odds and their 1/n fractions.
 */
using ItemRT_Editor.Common;
using ItemRT_Editor.ViewModel;
using Xunit;

namespace ItemRT_Editor.Tests
{
    public class DropTests
    {
        /// <summary>
        /// Built once and shared, since the constructor decompresses and parses both resources.
        /// </summary>
        static readonly PSOData pso = new PSOData();

        /// <summary>
        /// Codes 0x010400 and 0x040000 fall outside every table PSOData fills, so they expect
        /// Unknown.
        /// </summary>
        [Theory]
        [InlineData(0x000102u, "Buster")]
        [InlineData(0x010101u, "Armor")]
        [InlineData(0x010202u, "Core Shield")]
        [InlineData(0x010300u, "Knight/Power")]
        [InlineData(0x020100u, "Varuna")]
        [InlineData(0x030001u, "Dimate")]
        [InlineData(0x05000Eu, "Foie Lv.15")]
        [InlineData(0x010400u, "Unknown")]
        [InlineData(0x040000u, "Unknown")]
        public void SettingTheItemIdShowsTheItemsName(uint id, string name)
        {
            Assert.Equal(name, new DropVM(pso) { ItemID = id }.Name);
        }

        [Fact]
        public void RatesFollowTheRateByteAndTheDar()
        {
            // 0x45: shift 8 - 4 = 4, n = 2 << 4 = 32, n2 = 5 + 7 = 12, r = 384: (r + 1) / 2^32.
            var d = new DropVM(pso) { DAR = 50, Rate = 0x45 };

            // The drop rate is half the rare rate, as the DAR is 50 percent.
            Assert.Equal(385 / 4294967296f, d.RareRate);
            Assert.Equal("1/11155759", d.RareRateFraction);
            Assert.Equal(385 / 8589934592f, d.DropRate);
            Assert.Equal("1/22311518", d.DropRateFraction);
        }

        [Fact]
        public void TheSmallestRatesAreNotZero()
        {
            // 0x01: n = 2, n2 = 8, r = 16.
            Assert.Equal(17 / 4294967296f, new DropVM(pso) { Rate = 0x01 }.RareRate);
        }
    }
}
