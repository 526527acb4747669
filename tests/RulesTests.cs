/*
 * Fixes the expected results of F's static members: field offsets, fraction text, byte swapping
 * and the per-episode row filter. It also checks the placeholder counts of the HTML templates and
 * the assembly attributes that About reads.
 */
using System.Linq;
using System.Reflection;
using System.Resources;
using ItemRT_Editor.Common;
using Xunit;

namespace ItemRT_Editor.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Worked: type 0 steps 81920 per episode, 20480 per difficulty, 2048 per section and 4 per
        /// index past 12288. Types 1 and 2 start at 404 and 434 in the same block, one and four
        /// bytes per index. Type 3 is 4000 * 1 + 1000 * 2 + 100 * 3 + 5 = 6305, the DAR index
        /// TableTests uses.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 2, 3, 5, 141332)]
        [InlineData(1, 1, 2, 3, 5, 12288 + 81920 + 40960 + 6144 + 404 + 5)]
        [InlineData(2, 1, 2, 3, 5, 12288 + 81920 + 40960 + 6144 + 434 + 20)]
        [InlineData(3, 1, 2, 3, 5, 6305)]
        [InlineData(4, 3, 0, 0, 0, 12288 + 163840 * 4 + 1608)]
        [InlineData(5, 1, 2, 3, 5, 0)]
        public void GetOffsetPlacesEachKindOfField(int type, int ep, int diff, int sid, int rti, int offset)
        {
            Assert.Equal(offset, F.GetOffset(type, ep, diff, sid, rti));
        }

        /// <summary>
        /// A zero value expects 0/1, not an empty fraction.
        /// </summary>
        [Theory]
        [InlineData(0, "0/1")]
        [InlineData(0.75, "3/4")]
        public void DoubleToFractionFindsTheFraction(double value, string fraction)
        {
            Assert.Equal(fraction, F.DoubleToFraction(value));
        }

        [Fact]
        public void SwapEndianReversesTheBytes()
        {
            Assert.Equal((ushort)0x3412, F.SwapEndian((ushort)0x1234));
            Assert.Equal(0x44332211u, F.SwapEndian(0x11223344u));
        }

        /// <summary>
        /// Index 1 is checked against RT_Filter_EP2 (9 is in it), and 2 against RT_Filter_EP1 (32
        /// is in it, 9 is not). Index 3 is checked against RT_Filter_EP4, and 4, past the four
        /// episodes, expects no filtering.
        /// </summary>
        [Theory]
        [InlineData(0, 32, true)]
        [InlineData(1, 9, true)]
        [InlineData(2, 32, true)]
        [InlineData(2, 9, false)]
        [InlineData(3, 0, true)]
        [InlineData(4, 0, false)]
        public void RT_Index_FilterUsesTheEpisodesList(int episode, int rti, bool filtered)
        {
            Assert.Equal(filtered, F.RT_Index_Filter(episode, rti));
        }

        /// <summary>
        /// Each count is the number of values the template must accept. string.Format throws if a
        /// placeholder's index is at or past that count, and the Contains check shows the last
        /// value is used.
        /// </summary>
        [Theory]
        [InlineData("strTableFilter", 1)]
        [InlineData("strTableRowFilter", 9)]
        [InlineData("strTableSingleID", 2)]
        [InlineData("strTableRowSingleID", 6)]
        [InlineData("strTableAIO", 3)]
        [InlineData("strTableRowAIO", 2)]
        [InlineData("strTableColumnAIO", 6)]
        public void HtmlTemplatesTakeTheValuesExportGivesThem(string template, int values)
        {
            var text = new ResourceManager("ItemRT_Editor.Properties.Resources", typeof(F).Assembly).GetString(template);

            var page = string.Format(text, Enumerable.Range(0, values).Select(i => (object)("value" + i)).ToArray());

            Assert.Contains("value" + (values - 1), page);
        }

        [Fact]
        public void AboutFindsTheTitleAndDescription()
        {
            var program = typeof(F).Assembly;

            Assert.Equal("ItemRT Editor", program.GetCustomAttribute<AssemblyTitleAttribute>().Title);
            Assert.NotEmpty(program.GetCustomAttribute<AssemblyDescriptionAttribute>().Description);
        }
    }
}
