using System;
using System.Collections.Generic;
using System.Text;
using ItemRT_Editor.Properties;
using prs;

namespace ItemRT_Editor.Common
{
    /// <summary>
    /// The game's names and item data. The name tables are indexed as the rare table is: episode,
    /// difficulty, section ID and rare-table index. The item tables come from the resources ItemPMT
    /// and unitxt_j, both PRS-compressed and little endian. In both, the word 16 bytes before the
    /// end points to the root table. ItemPMT's root holds the offsets of the weapon, armor, unit,
    /// tool and mag tables, each a (count, offset) pair per item class; every item entry starts
    /// with its name's index in unitxt_j. unitxt_j's root has a (count, offset) pair per
    /// collection, item names first, then technique names; each points to a list of string
    /// offsets, the strings being UTF-16 and ending in 0.
    /// </summary>
    public class PSOData
    {
        public class Item
        {
            public uint id;
            public string name;
        }

        public static string[] Episodes = { "I", "II", "Challenge", "IV" };
        public static string[] Difficulties = { "N", "H", "VH", "U" };
        public static string[] DifficultiesEx = { "Normal", "Hard", "Very Hard", "Ultimate" };
        public static string[] SectionID = { "Viridia", "Greenill", "Skyly", "Bluefull", "Purplenum", "Pinkal", "Redria", "Oran", "Yellowboze", "Whitill" };

        // Episodes I and II share the rare-table indices; "--" marks an index no enemy uses.
        public static string[] monsters = {
            "--", "Hildebear", "Hildeblue", "Mothmant", "Monest", "Rag Rappy", "Al Rappy", "Savage Wolf",
            "Barbarous Wolf", "Booma", "Gobooma", "Gigobooma", "Grass Assassin", "Poison Lily", "Nar Lily", "Nano Dragon",
            "Evil Shark", "Pal Shark", "Guil Shark", "Pofuilly Slime", "Pouilly Slime", "Pan Arms", "Migium", "Hidoom",
            "Dubchic", "Garanz", "Sinow Beat", "Sinow Gold", "Canadine", "Canane", "Delsaber", "Chaos Sorcerer",
            "Bee R", "Bee L", "Dark Gunner", "Death Gunner", "Chaos Bringer", "Dark Belra", "Claw", "Bulk",
            "Bulclaw", "Dimenian", "La Dimenian", "So Dimenian", "Dragon", "De Rol Le", "Vol Opt", "Dark Falz",
            "--", "--", "--", "Merillia", "Meriltas", "Gee", "Gi Gue", "Mericarol",
            "Merikle", "Mericus", "Ul Gibbon", "Zol Gibbon", "Gibbles", "Sinow Berill", "Sinow Spigell", "Dolmolm",
            "Dolmdarl", "Morfos", "Recobox", "Recon", "Sinow Zoa", "Sinow Zele", "Deldepth", "Delbiter",
            "Epsilon", "Barba Ray", "Pig Ray", "Ul Ray", "Gol Dragon", "Gal Gryphon", "Olga Flow", "St. Rappy",
            "Hallo Rappy", "Egg Rappy", "Ill Gill", "Del Lily", "Love Rappy", "Gael", "Giel", "--" };

        // The same indices under the names that Ultimate gives them.
        public static string[] monstersUlt = {
            "--", "Hildelt", "Hildetorr", "Mothvert", "Mothvist", "El Rappy", "Pal Rappy", "Gulgus",
            "Gulgus-Gue", "Bartle", "Barble", "Tollaw", "Crimson Assassin", "Ob Lily", "Mil Lily", "Nano Dragon",
            "Vulmer", "Govulmer", "Melqueek", "Pofuilly Slime", "Pouilly Slime", "Pan Arms", "Migium", "Hidoom",
            "Dubchich", "Baranz", "Sinow Blue", "Sinow Red", "Canabin", "Canune", "Delsaber", "Gran Sorcerer",
            "Bee R", "Bee L", "Dark Gunner", "Death Gunner", "Dark Bringer", "Dark Belra", "Claw", "Bulk",
            "Bulclaw", "Arlan", "Merlan", "Del-D", "Sil Dragon", "Dal Ral Lie", "Vol Opt ver.2", "Dark Falz",
            "--", "--", "--", "Merillia", "Meriltas", "Gee", "Gi Gue", "Mericarol",
            "Merikle", "Mericus", "Ul Gibbon", "Zol Gibbon", "Gibbles", "Sinow Berill", "Sinow Spigell", "Dolmolm",
            "Dolmdarl", "Morfos", "Recobox", "Recon", "Sinow Zoa", "Sinow Zele", "Deldepth", "Delbiter",
            "Epsilon", "Barba Ray", "Pig Ray", "Ul Ray", "Gol Dragon", "Gal Gryphon", "Olga Flow", "St. Rappy",
            "Hallo Rappy", "Egg Rappy", "Ill Gill", "Del Lily", "Love Rappy", "Gael", "Giel", "--" };

        public static string[] monstersEP4 = {
            "--", "Astark", "Yowie", "Satellite Lizard", "Merissa A", "Merissa AA", "Girtablulu", "Zu",
            "Pazuzu", "Boota", "Ze Boota", "Ba Boota", "Dorphon", "Dorphon Eclair", "Goran", "Pyro Goran",
            "Goran Detonator", "Sand Rappy", "Del Rappy", "Saint-Milion", "Shambertin", "Kondrieu" };

        // Rare-table indices that no enemy of the episode uses; those rows are never shown.
        public static List<int> RT_Filter_EP1 = new List<int> { 0, 32, 33, 48, 49, 50 };
        public static List<int> RT_Filter_EP2 = new List<int> { 0, 9, 10, 11, 15, 16, 17, 18, 19, 20, 26, 27, 28, 29, 32, 33, 34, 35, 36, 38, 39, 40, 44, 45, 46, 47, 48, 49, 50, 87 };
        public static List<int> RT_Filter_EP4 = new List<int> { 0 };

        /// <summary>
        /// Drop anything rate in percent, 100 entries a section (see F.GetOffset type 3).
        /// </summary>
        public byte[] dar;

        public Item[] Weapon;
        public Item[] Frame;
        public Item[] Barrier;
        public Item[] Unit;
        public Item[] Mag;
        public Item[] Tool;
        public Item[] CustomTech;

        public PSOData()
        {
            dar = Resources.dar;

            byte[] pmt = Prs.Decompress(Resources.ItemPMT);
            byte[] unitxt = Prs.Decompress(Resources.unitxt_j);
            string[] names = Strings(unitxt, 0);
            int root = Word(pmt, pmt.Length - 16);

            // An item's code is its type byte, then its class, then its index in the class.
            // Weapons have 0xED classes and tools 0x1B; armor is frames, then barriers.
            Weapon = Items(pmt, Word(pmt, root), 0xED, 0x2C, names, (c, i) => (uint)(c << 8 | i));
            Frame = Items(pmt, Word(pmt, root + 4), 1, 0x20, names, (c, i) => (uint)(0x010100 | i));
            Barrier = Items(pmt, Word(pmt, root + 4) + 8, 1, 0x20, names, (c, i) => (uint)(0x010200 | i));
            Unit = Items(pmt, Word(pmt, root + 8), 1, 0x14, names, (c, i) => (uint)(0x010300 | i));
            Tool = Items(pmt, Word(pmt, root + 12), 0x1B, 0x18, names, (c, i) => (uint)(0x030000 | c << 8 | i));
            // A mag's index is its second byte.
            Mag = Items(pmt, Word(pmt, root + 16), 1, 0x1C, names, (c, i) => (uint)(0x020000 | i << 8));

            // Custom technique disks: type 0x05, then the technique, then its level less one.
            string[] techniques = Strings(unitxt, 1);
            var custom = new List<Item>();
            for (int t = 0; t < techniques.Length; t++)
            {
                for (int level = 0; level < 30; level++)
                {
                    custom.Add(new Item { id = (uint)(0x050000 | t << 8 | level), name = $"{techniques[t]} Lv.{level + 1}" });
                }
            }
            CustomTech = custom.ToArray();
        }

        private static int Word(byte[] data, int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        private static Item[] Items(byte[] pmt, int table, int classes, int size, string[] names, Func<int, int, uint> code)
        {
            var items = new List<Item>();
            for (int c = 0; c < classes; c++)
            {
                int count = Word(pmt, table + 8 * c);
                int start = Word(pmt, table + 8 * c + 4);
                for (int i = 0; i < count; i++)
                {
                    items.Add(new Item { id = code(c, i), name = names[Word(pmt, start + size * i)] });
                }
            }
            return items.ToArray();
        }

        private static string[] Strings(byte[] unitxt, int collection)
        {
            int pair = Word(unitxt, unitxt.Length - 16) + 8 * collection;
            var strings = new string[Word(unitxt, pair)];
            for (int i = 0; i < strings.Length; i++)
            {
                int start = Word(unitxt, Word(unitxt, pair + 4) + 4 * i), end = start;
                while (unitxt[end] != 0 || unitxt[end + 1] != 0)
                    end += 2;
                strings[i] = Encoding.Unicode.GetString(unitxt, start, end - start);
            }
            return strings;
        }
    }
}
