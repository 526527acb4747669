/*
 * Holds one drop-table entry for display: an item ID with its looked-up name, a one-byte rate
 * code, a DAR percentage, and where the drop comes from (a box area or a monster). Update turns
 * the rate byte into a rare probability, scales it by DAR into a drop probability, keeps fraction
 * strings for both and builds the tooltip text. The ItemID, Area and Rate setters run Update.
 * ItemID first resolves Name through SearchName against the item tables in the PSOData given to
 * the constructor. Other setters only store their value and raise their own change, so DropRate
 * and ToolTip reflect them only after a later Update.
 */
using System;
using mvvm;
using ItemRT_Editor.Common;

namespace ItemRT_Editor.ViewModel
{
    public class DropVM : ViewModelBase
    {
        private PSOData pso;

        private bool isbox;
        public bool IsBox { get { return isbox; } set { if (value != isbox) { isbox = value; OnPropertyChanged("IsBox"); } } }
        
        private bool filter;
        public bool Filter { get { return filter; } set { if (value != filter) { filter = value; OnPropertyChanged("Filter"); } } }

        private int index;
        public int Index { get { return index; } set { if (value != index) { index = value; OnPropertyChanged("Index"); } } }

        private string monsterName;
        public string MonsterName { get { return monsterName; } set { if (value != monsterName) { monsterName = value; OnPropertyChanged("MonsterName"); } } }

        private string name;
        public string Name { get { return name; } set { if (value != name) { name = value; OnPropertyChanged("Name"); } } }

        private uint itemID;
        public uint ItemID { get { return itemID; }
            // Name is resolved before Update so the tooltip shows the new name. The change is
            // raised with a null name so listeners following the INotifyPropertyChanged convention
            // refresh every property, including those Update just set.
            set { if (value != itemID) { itemID = value; Name = SearchName(value); Update(); OnPropertyChanged(null); } } }

        private int episode;
        public int Episode { get { return episode; } set { if (value != episode) { episode = value; OnPropertyChanged("Episode"); } } }

        private int difficulty;
        public int Difficulty { get { return difficulty; } set { if (value != difficulty) { difficulty = value; OnPropertyChanged("Difficulty"); } } }

        private int sectionID;
        public int SectionID { get { return sectionID; } set { if (value != sectionID) { sectionID = value; OnPropertyChanged("SectionID"); } } }
        
        private byte area;
        public byte Area { get { return area; }
            set { if (value != area) { area = value; OnPropertyChanged("Area"); Update(); } } }
        
        private byte rate;
        public byte Rate { get { return rate; }
            set { if (value < 0 || value > 0xFF) { throw new Exception("Invalid Rate"); } else { if (value != rate) { rate = value; Update(); OnPropertyChanged(null); } } } }

        /// <summary>
        /// Read as a percentage of the rare rate: Update divides it by 100, so DAR 50 makes
        /// DropRate half of RareRate.
        /// </summary>
        private uint dar;
        public uint DAR { get { return dar; } set { if (value != dar) { dar = value; OnPropertyChanged("DAR"); } } }

        private float rareRate;
        public float RareRate { get { return rareRate; }
            // Unlike most setters there is no equality check, so every assignment, including each
            // Update, rebuilds RareRateFraction and raises a change.
            set { rareRate = value; RareRateFraction = F.DoubleToFraction(RareRate, 0.0001, 20); OnPropertyChanged("RareRate"); } }

        private float dropRate;
        public float DropRate { get { return dropRate; }
            set { dropRate = value; DropRateFraction = F.DoubleToFraction(DropRate, 0.0001, 20); OnPropertyChanged("DropRate"); } }

        private string rareRateFraction;
        public string RareRateFraction { get { return rareRateFraction; } set { rareRateFraction = value; OnPropertyChanged("RareRateFraction"); } }

        private string dropRateFraction;
        public string DropRateFraction { get { return dropRateFraction; } set { dropRateFraction = value; OnPropertyChanged("DropRateFraction"); } }

        private string tooltip;
        public string ToolTip { get { return tooltip; } set { if (value != tooltip) { tooltip = value; OnPropertyChanged("ToolTip"); } } }

        public DropVM(PSOData pso)
        {
            // Stored before the setters below run, since the ItemID setter searches these tables.
            this.pso = pso;

            IsBox = false;
            // Area, Rate and ItemID already equal their field defaults, so these setters return
            // without calling Update or SearchName. RareRate, the fractions and ToolTip stay unset
            // until a later change.
            Area = 0;
            Rate = 0;
            ItemID = 0;
            // Set directly because the ItemID 0 assignment skipped the name lookup.
            Name = "No Item";
        }

        public void Update()
        {
            var rate = Rate;
            // The top five bits choose a power of two: shift is those bits minus 4, clamped at 0,
            // so n = 2 << shift runs from 2 to 2^28. The low three bits give a multiplier n2 of 7
            // to 14. For Rate 0x45, the top bits are 8, so shift is 4 and n is 32; the low bits
            // are 5, so n2 is 12 and r is 384.
            var shift = (rate >> 3 & 0x1F) - 4;
            if (shift < 0) shift = 0;
            var n = 2U << shift;
            var n2 = (rate & 7U) + 7;
            // The largest case, 0xFF, gives 14 * 2^28 = 3,758,096,384, which still fits in a uint.
            var r = n * n2;
            
            // This is (r + 1) / 2^32, so Rate 0x45 gives 385 / 2^32. It is worked out in double:
            // in float, the small rates came out as 0 or 512 / 2^32. Rate 0 is forced to exactly
            // zero rather than going through the formula.
            RareRate = Rate != 0U ? (float)(1d - (double)(uint.MaxValue - r) / (uint.MaxValue + 1d)) : 0f;
            DropRate = (DAR / 100f) * RareRate;

            // Box entries show Area and only the drop rate, while monster entries show
            // MonsterName, DAR and both rates. Episode and Difficulty index PSOData.Episodes and
            // DifficultiesEx, so an out-of-range value throws here.
            if (IsBox)
                ToolTip = string.Format("Item ID: {0:X6} - Item Name: {1}\nEpisode: {2} - Difficulty: {3} - Area: {4}\nRate: {5} - Drop Rate: {6:P5} - {7}",
                ItemID, Name, PSOData.Episodes[Episode], PSOData.DifficultiesEx[Difficulty], Area, Rate, DropRate, DropRateFraction);
            else
                ToolTip = string.Format("Item ID: {0:X6} - Item Name: {1}\nEpisode: {2} - Difficulty: {3} - Monster: {4}\nDAR: {5:P} - Rate: {6}\nRare Rate: {7:P5} - {8}\nDrop Rate: {9:P5} - {10}",
                ItemID, Name, PSOData.Episodes[Episode], PSOData.DifficultiesEx[Difficulty], MonsterName, DAR / 100f, Rate, RareRate, RareRateFraction, DropRate, DropRateFraction);
        }

        private string SearchName(uint id)
        {
            // GetBytes follows machine byte order. On little-endian systems data[2] holds bits
            // 16–23 of the ID and data[1] holds bits 8–15.
            var data = BitConverter.GetBytes(id);
            byte type = data[2];
            var name = "Unknown";

            // The third byte picks the table, and 0x01 is split further by the second byte. For ID
            // 0x010203, data[2] is 0x01 and data[1] is 0x02, so the Barrier table is searched.
            switch (type)
            {
                case 0x00:
                    // Each search compares the full 32-bit ID, not just the type bytes, and stops
                    // at the first match.
                    for (int i = 0; i < pso.Weapon.Length; i++)
                    {
                        if (id == pso.Weapon[i].id)
                        {
                            name = pso.Weapon[i].name;
                            break;
                        }
                    }
                    break;
                case 0x01:
                    type = data[1];
                    switch (type)
                    {
                        case 0x01:
                            for (int i = 0; i < pso.Frame.Length; i++)
                            {
                                if (id == pso.Frame[i].id)
                                {
                                    name = pso.Frame[i].name;
                                    break;
                                }
                            }
                            break;
                        case 0x02:
                            for (int i = 0; i < pso.Barrier.Length; i++)
                            {
                                if (id == pso.Barrier[i].id)
                                {
                                    name = pso.Barrier[i].name;
                                    break;
                                }
                            }
                            break;
                        case 0x03:
                            for (int i = 0; i < pso.Unit.Length; i++)
                            {
                                if (id == pso.Unit[i].id)
                                {
                                    name = pso.Unit[i].name;
                                    break;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case 0x02:
                    for (int i = 0; i < pso.Mag.Length; i++)
                    {
                        if (id == pso.Mag[i].id)
                        {
                            name = pso.Mag[i].name;
                            break;
                        }
                    }
                    break;
                case 0x03:
                    for (int i = 0; i < pso.Tool.Length; i++)
                    {
                        if (id == pso.Tool[i].id)
                        {
                            name = pso.Tool[i].name;
                            break;
                        }
                    }
                    break;
                case 0x05:
                    for (int i = 0; i < pso.CustomTech.Length; i++)
                    {
                        if (id == pso.CustomTech[i].id)
                        {
                            name = pso.CustomTech[i].name;
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }

            // A type byte with no table here, such as 0x04, or an ID missing from its table leaves
            // the result as Unknown.
            return name;
        }
    }
}
