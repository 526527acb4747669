/*
 * Builds a zeroed table with one enemy drop and one box drop set. Reading it should yield every
 * row with the expected fields, and writing the lists back should give the same bytes.
 */
using System.Linq;
using ItemRT_Editor.Common;
using ItemRT_Editor.ViewModel;
using Xunit;

namespace ItemRT_Editor.Tests
{
    public class TableTests
    {
        // Episode index 1, difficulty 2, section 3, enemy index 5: 12288 + 81920 + 40960 + 6144 + 20.
        const int EnemyDrop = 141332;
        // Episode IV, difficulty 1, section 4, box 7: the area byte, then the rate and item.
        const int BoxBlock = 12288 + 3 * 81920 + 20480 + 4 * 2048;
        /// <summary>
        /// Area bytes are one per box from 404 into the block; drops are four bytes per box from
        /// 434.
        /// </summary>
        const int BoxArea = BoxBlock + 404 + 7;
        const int BoxDrop = BoxBlock + 434 + 7 * 4;

        static byte[] Table()
        {
            // 12288 + 4 * 81920 bytes, the size of four episode blocks after the header.
            var data = new byte[339968];
            // Rate byte first, then the item code's type, class and index at +1 to +3: 00 01 02
            // here, which is Buster.
            data[EnemyDrop] = 0x45;
            data[EnemyDrop + 3] = 0x02;
            data[EnemyDrop + 2] = 0x01;
            data[BoxArea] = 6;
            data[BoxDrop] = 0x30;
            data[BoxDrop + 1] = 0x03;
            data[BoxDrop + 3] = 0x01;
            return data;
        }

        [Fact]
        public void OpeningATableGivesEveryEnemyAndBoxDrop()
        {
            var pso = new PSOData();
            // All zeros except 4000 + 2000 + 300 + index for enemies 5 and 73 in episode slot 1,
            // difficulty 2, section 3.
            pso.dar = new byte[16000];
            pso.dar[4000 + 2000 + 300 + 5] = 50;
            pso.dar[4000 + 2000 + 300 + 73] = 50;

            var lists = F.ReadDrops(Table(), pso);

            // Each of four difficulties adds 51 + 88 + 88 + 22 enemy rows, filtered ones included;
            // boxes give 30 rows per episode and difficulty.
            Assert.Equal((51 + 88 + 88 + 22) * 4, lists[0].Count);
            Assert.Equal(4 * 4 * 30, lists[1].Count);
            var row = lists[0].Single(r => r.Episode == 1 && r.Difficulty == 2 && r.IDList[0].Index == 5);
            Assert.Equal("Rag Rappy", row.Name);
            Assert.False(row.Filter);
            // IDList is indexed by section, so entry 3 holds the drop written for section 3.
            var d = row.IDList[3];
            Assert.Equal(new object[] { 3, 0x45, 0x000102u, "Buster", 50u, false, "Rag Rappy" },
                new object[] { d.SectionID, (int)d.Rate, d.ItemID, d.Name, d.DAR, d.IsBox, d.MonsterName });
            // A boss's DAR is 100 whatever the DAR table says; an index no enemy uses is filtered.
            Assert.Equal(100u, lists[0].Single(r => r.Episode == 1 && r.Difficulty == 2 && r.IDList[0].Index == 73).IDList[3].DAR);
            // Index 9 is in RT_Filter_EP2, so this row is flagged and DropListVM.FilterList hides
            // it.
            Assert.True(lists[0].Single(r => r.Episode == 1 && r.Difficulty == 0 && r.IDList[0].Index == 9).IDList[0].Filter);

            // Box rows are named by their two-digit box number.
            var box = lists[1].Single(r => r.Episode == 3 && r.Difficulty == 1 && r.Name == "07").IDList[4];
            Assert.Equal(new object[] { true, (byte)6, (byte)0x30, 0x030001u, "Dimate", 100u, false },
                new object[] { box.IsBox, box.Area, box.Rate, box.ItemID, box.Name, box.DAR, box.Filter });
        }

        [Fact]
        public void SavingATableWritesBackTheBytesItWasOpenedFrom()
        {
            var data = Table();
            var lists = F.ReadDrops(data, new PSOData());
            // DropListVM keeps its null MainVM unused here; the lists go in the order ReadDrops
            // returned them.
            var saved = F.WriteDrops(new[] { new DropListVM(null) { DropList = lists[0] }, new DropListVM(null) { DropList = lists[1] } });

            Assert.Equal(data, saved);
        }
    }
}
