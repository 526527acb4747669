/*
 * Static helpers for a drop-table editor. They convert between a flat byte image of the tables and
 * two lists of RTIndex rows, one for monsters and one for boxes, each row holding one DropVM per
 * section ID. They also import the tables from per-section text files and from CSV, export CSV,
 * show file dialogs and read or write files with optional compression through Prs. GetOffset is
 * the shared layout that every reader and writer depends on. WriteDrops expects the two
 * DropListVMs to carry the rows that ReadDrops built, because each record's position is taken from
 * the DropVM's own Episode, Difficulty, SectionID and Index fields.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using ItemRT_Editor.ViewModel;
using Microsoft.Win32;
using ItemRT_Editor.Properties;
using System.Globalization;
using prs;

namespace ItemRT_Editor.Common
{
    /// <summary>
    /// All members are static and the class keeps no state. The binary readers and writers find
    /// records through GetOffset, while LoadLegacyDrops adds the same 404 and 434 section-relative
    /// offsets by hand.
    /// </summary>
    public class F
    {
        /// <summary>
        /// Swaps the two bytes, so 0x1234 becomes 0x3412.
        /// </summary>
        public static ushort SwapEndian(ushort n)
        {
            return (ushort)(((n & 0xFF) << 8) + (n >> 8));
        }
        /// <summary>
        /// Reverses all four bytes, so 0x12345678 becomes 0x78563412.
        /// </summary>
        public static uint SwapEndian(uint n)
        {
            return (n & 0xFF000000) >> 24 |
                    (n & 0x00FF0000) >> 8 |
                    (n & 0x0000FF00) << 8 |
                    (n & 0x000000FF) << 24;
        }
        /// <summary>
        /// Builds a fraction by continued-fraction expansion. Array h holds the successive
        /// denominators, with h[0] = 0 and h[1] = 1 as seeds. Example with 0.75: the first step
        /// gives denominator 1 and numerator 1, which is too far off. The next step takes k as
        /// about 3, so the denominator is 1*3 + 1 = 4 and the numerator is (int)(0.75*4 + 0.5) = 3,
        /// and the result is "3/4". For 2.5 the second step already gives "5/2".
        /// </summary>
        public static string DoubleToFraction(double num, double epsilon = 0.0001, int maxIterations = 20)
        {
            // The early return keeps the loop from computing 1/(0 - 0).
            if (num == 0)
                return "0/1";

            double[] h = new double[maxIterations + 2];
            h[1] = 1;
            double k = num;
            double h_last = 1;
            int b = 1;

            // The loop stops once numerator/denominator is within epsilon of num, or once b
            // reaches maxIterations. The array is sized maxIterations + 2 so that h[b] always
            // stays in range.
            while ((b < maxIterations) && (Math.Abs((h_last / h[b]) - num) > epsilon))
            {
                b++;
                // k becomes the reciprocal of its own fractional part, and (int)k is the next
                // continued-fraction term.
                k = 1.0 / (k - (int)k);
                // This is the standard convergent recurrence: the new denominator equals the
                // previous one times the term, plus the one before that.
                h[b] = h[b - 1] * (int)k + h[b - 2];
                // The numerator is round(num * denominator), so the whole part is kept.
                h_last = (int)((num * h[b]) + 0.5);
            }
            // Both values are whole numbers held in doubles, so ToString prints them without a
            // decimal part.
            return string.Format("{0}/{1}", h_last.ToString(), h[b].ToString());
        }
        /// <summary>
        /// Returns true when this rti appears in the filter list for the episode. SaveCSV leaves
        /// such rows out of the export.
        /// </summary>
        public static bool RT_Index_Filter(int episode, int rti)
        {
            switch (episode)
            {
                case 0:
                    {
                        return PSOData.RT_Filter_EP1.Contains(rti);
                    }
                case 1:
                    {
                        return PSOData.RT_Filter_EP2.Contains(rti);
                    }
                case 2:
                    {
                        // Episode index 2 is checked against the same list as index 0.
                        return PSOData.RT_Filter_EP1.Contains(rti);
                    }
                case 3:
                    {
                        return PSOData.RT_Filter_EP4.Contains(rti);
                    }
                default:
                    {
                        // Any episode outside 0 to 3 is never filtered.
                        return false;
                    }
            }
        }
        /// <summary>
        /// Decodes the byte image into two lists. Index 0 holds monster rows and index 1 holds box
        /// rows. Each row holds ten DropVMs, one for each section ID in order. The DAR values are
        /// read from pso.dar, not from data.
        /// </summary>
        public static ObservableCollection<RTIndex>[] ReadDrops(byte[] data, PSOData pso)
        {
            int typelength = 0;
            string[] currentmonster = new string[0];

            ObservableCollection<RTIndex>[] result = new ObservableCollection<RTIndex>[2];
            result[0] = new ObservableCollection<RTIndex>();
            result[1] = new ObservableCollection<RTIndex>();

            // The monster pass gives 4*51 + 4*88 + 4*88 + 4*22 = 996 rows in total, ordered by
            // episode, then difficulty, then rti.
            for (int episode = 0; episode < 4; episode++) //EP
            {
                for (int difficulty = 0; difficulty < 4; difficulty++) //Difficulty
                {
                    // Difficulty 3 takes its names from monstersUlt. The switch below then
                    // replaces both name choices with monstersEP4 for episode 3, at every
                    // difficulty.
                    if (difficulty == 3)
                    {
                        currentmonster = PSOData.monstersUlt;
                    }
                    else
                    {
                        currentmonster = PSOData.monsters;
                    }

                    switch (episode)
                    {
                        case 0:
                            typelength = 51;
                            break;
                        case 1:
                            typelength = 88;
                            break;
                        case 2:
                            typelength = 88;
                            break;
                        case 3:
                            currentmonster = PSOData.monstersEP4;
                            typelength = 22;
                            break;
                    }

                    // typelength is the number of monster slots per episode. Each name array must
                    // hold at least that many entries, or currentmonster[rti] throws.
                    for (int rti = 0; rti < typelength; rti++) //RTIndex
                    {
                        RTIndex r = new RTIndex(currentmonster[rti]);
                        r.Filter = RT_Index_Filter(episode, rti);
                        r.Episode = episode;
                        r.Difficulty = difficulty;

                        for (int sec = 0; sec < 10; sec++) //Section
                        {
                            // Each monster record is four bytes: one rate byte followed by a
                            // three-byte item ID with the most significant byte first.
                            int offset = GetOffset(0, episode, difficulty, sec, rti);

                            DropVM d = new DropVM(pso);
                            d.IsBox = false;
                            d.Filter = RT_Index_Filter(episode, rti);
                            d.Index = rti;
                            d.MonsterName = r.Name;
                            d.Episode = episode;
                            d.Difficulty = difficulty;
                            d.SectionID = sec;

                            // Example: bytes 0x0A 0x01 0x02 0x03 give Rate 10 and ItemID 0x010203.
                            d.Rate = data[offset++];
                            d.ItemID = (uint)(data[offset++]) << 16;
                            d.ItemID += (uint)(data[offset++]) << 8;
                            d.ItemID += (uint)(data[offset++]);

                            // The DAR index is 4000*ep + 1000*diff + 100*sid + rti. Since rti is
                            // below 100 the indices do not collide. The last one is 3*4000 +
                            // 3*1000 + 9*100 + 21 = 15921.
                            d.DAR = pso.dar[GetOffset(3, episode, difficulty, sec, rti)];

                            //Force Rares
                            if (episode == 0 || episode == 2)
                            {
                                //Episode I - Shark Boxes
                                if (rti == 44 || rti == 45 || rti == 46 || rti == 47)
                                {
                                    // For these indices this overrides the value just read from
                                    // pso.dar.
                                    d.DAR = 100;
                                }
                            }

                            if (episode == 1)
                            {
                                //Episode II - Gibbles
                                if (rti == 73
                                    || rti == 74
                                    || rti == 75
                                    || rti == 76
                                    || rti == 77
                                    || rti == 78)
                                {
                                    d.DAR = 100;
                                }
                            }

                            if (episode == 3)
                            {
                                //Episode IV - SataBats
                                if (rti == 19 || rti == 20 || rti == 21)
                                {
                                    d.DAR = 100;
                                }
                            }

                            d.Update();
                            r.IDList.Add(d);
                        }
                        // Rows are appended in loop order, and WriteDrops later walks them by list
                        // position.
                        result[0].Add(r);
                    }
                }
            }

            // The box pass gives 4 episodes × 4 difficulties × 30 boxes = 480 rows. Every box has
            // DAR 100 and is never filtered.
            for (int episode = 0; episode < 4; episode++) //EP
            {
                for (int difficulty = 0; difficulty < 4; difficulty++) //Difficulty
                {
                    for (int box = 0; box < 30; box++) //Boxes
                    {
                        // Box rows are named by their two-digit index, "00" to "29".
                        RTIndex r = new RTIndex(box.ToString("00"));
                        r.Filter = false;
                        r.Episode = episode;
                        r.Difficulty = difficulty;

                        for (int sec = 0; sec < 10; sec++) //Section
                        {
                            int offset = GetOffset(1, episode, difficulty, sec, box);

                            DropVM d = new DropVM(pso);
                            d.IsBox = true;
                            d.Filter = false;
                            d.Index = box;
                            d.MonsterName = r.Name;
                            d.DAR = 100;
                            d.Episode = episode;
                            d.Difficulty = difficulty;
                            d.SectionID = sec;
                            // A box keeps a single area byte. The 30 area bytes sit together,
                            // before the box records.
                            d.Area = data[offset];

                            // The box's rate and item ID use the same four-byte layout as monster
                            // records, but in a separate block.
                            offset = GetOffset(2, episode, difficulty, sec, box);

                            d.Rate = data[offset++];
                            d.ItemID = (uint)(data[offset++]) << 16;
                            d.ItemID += (uint)(data[offset++]) << 8;
                            d.ItemID += (uint)(data[offset++]);

                            d.Update();
                            r.IDList.Add(d);
                        }
                        result[1].Add(r);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Builds a new image of 339968 bytes. The header resource goes at the start, the monster
        /// and box records go where GetOffset places them, and each section block gets the bytes of
        /// C.sd at offset 0x230. Bytes that no record covers stay 0, or keep their header value.
        /// </summary>
        public static byte[] WriteDrops(DropListVM[] drops)
        {
            // The largest section base is 12288 + 3*81920 + 3*20480 + 9*2048 = 337920. Adding one
            // 2048-byte section block gives exactly 339968.
            byte[] result = new byte[339968];
            // The header is copied first, so any records that overlap it afterwards win.
            Array.Copy(Resources.rt_header, result, Resources.rt_header.Length);

            DropVM d;
            int offset;

            for (int sec = 0; sec < 10; sec++)
            {
                for (int rti = 0; rti < drops[0].DropList.Count; rti++)
                {
                    // The target position comes from the DropVM's own fields, not from rti or sec.
                    // Each row must still hold at least ten DropVMs.
                    d = drops[0].DropList[rti].IDList[sec];
                    offset = GetOffset(0, d.Episode, d.Difficulty, d.SectionID, d.Index);

                    result[offset++] = d.Rate;
                    // The item ID is written back as three big-endian bytes, mirroring the reading
                    // in ReadDrops. Any bits above the low 24 are dropped.
                    result[offset++] = (byte)((d.ItemID >> 16) & 0xFF);
                    result[offset++] = (byte)((d.ItemID >> 8) & 0xFF);
                    result[offset++] = (byte)(d.ItemID & 0xFF);
                }
            }

            for (int sec = 0; sec < 10; sec++)
            {
                for (int rti = 0; rti < drops[1].DropList.Count; rti++)
                {
                    d = drops[1].DropList[rti].IDList[sec];
                    offset = GetOffset(1, d.Episode, d.Difficulty, d.SectionID, d.Index);
                    // The area byte and the four-byte record of a box live in two different
                    // places, as in ReadDrops.
                    result[offset] = d.Area;

                    offset = GetOffset(2, d.Episode, d.Difficulty, d.SectionID, d.Index);
                    result[offset++] = d.Rate;
                    // The cast to byte keeps only the low eight bits, so this gives the same bytes
                    // as the masked form in the monster loop.
                    result[offset++] = (byte)(d.ItemID >> 16);
                    result[offset++] = (byte)(d.ItemID >> 8);
                    result[offset++] = (byte)(d.ItemID);

                    // 0x230 is 560 bytes into the section block, just past the last box record,
                    // which ends at byte 553. Every box in a section writes the same bytes to the
                    // same place.
                    offset = GetOffset(0, d.Episode, d.Difficulty, d.SectionID, 0) + 0x230;
                    Array.Copy(C.sd, 0, result, offset, C.sd.Length);
                }
            }
            return result;
        }
        /// <summary>
        /// Maps a table position to a byte offset. In the image, section blocks are 2048 bytes,
        /// difficulties are 20480 bytes and episodes are 81920 bytes, all after a 12288-byte
        /// header. Type 3 indexes the DAR array instead, and type 4 uses a doubled layout. Any
        /// other type returns 0.
        /// </summary>
        public static int GetOffset(int type, int ep, int diff, int sid, int rti)
        {
            switch (type)
            {
                case 0:
                    {
                        // Monster records are 4 bytes each from the start of the section block.
                        // Example: ep 1, diff 2, sid 3, rti 5 gives 12288 + 81920 + 40960 + 6144 +
                        // 20 = 141332.
                        return 12288 + (20480 * 4) * ep + 20480 * diff + 2048 * sid + 4 * rti;
                    }
                case 1:
                    {
                        // The 30 box area bytes occupy bytes 404 to 433 of the section block. Here
                        // rti is the box number.
                        return 12288 + (20480 * 4) * ep + 20480 * diff + 2048 * sid + 404 + rti;
                    }
                case 2:
                    {
                        // Box records start at byte 434 and are 4 bytes each, so box 29 ends at
                        // byte 553.
                        return 12288 + (20480 * 4) * ep + 20480 * diff + 2048 * sid + 404 + 30 + 4 * rti;
                    }
                case 3:
                    {
                        // Here rti must stay below 100 and sid below 10, or the entries overlap.
                        return 4000 * ep + 1000 * diff + 100 * sid + rti;
                    }
                case 4:
                    {
                        if (ep == 3)
                            ep++;
                        // Episode 3 is moved to slot 4, so slot 3 is never produced. The five-slot
                        // span is 12288 + 5*163840 = 831488, the size that LoadLegacyDrops
                        // allocates.
                        return 12288 + (40960 * 4) * ep + 40960 * diff + 4096 * sid + 1608 + rti;
                    }
                default:
                    {
                        // An unknown type returns 0, so callers write over the start of the header
                        // rather than throwing.
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Reads the per-section text tables under path and packs them into a byte array using the
        /// type-0 layout. It returns null after showing a message if any file is missing or any
        /// line fails to parse. Episode index 2 has no files and is left at zero.
        /// </summary>
        public static byte[] LoadLegacyDrops(string path)
        {
            try
            {
                byte[] result;
                string[] file;
                int count = 0;

                int startoffset = 0;
                int iFile = 0;

                string filename = "";
                // Bytes not written by any file stay 0.
                result = new byte[831488];

                for (int episode = 0; episode < 4; episode++)
                {
                    // Files exist only for ep1, ep2 and ep4, so index 2 is skipped.
                    if (episode == 2)
                        continue;

                    for (int difficulty = 0; difficulty < 4; difficulty++)
                    {
                        for (int sec = 0; sec < 10; sec++)
                        {
                            startoffset = GetOffset(0, episode, difficulty, sec, 0);
                            // The name starts with a backslash and is appended directly, so path
                            // must not end with a separator. Example: episode 0, difficulty 2,
                            // section 5 gives "\ep1_mob_2_5.txt".
                            filename = string.Format(@"\ep{0}_mob_{1}_{2}.txt", episode + 1, difficulty, sec);

                            if (!File.Exists(path + filename))
                            {
                                MessageBox.Show("Drop table not found: " + path + filename, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                return null;
                            }

                            count = 0;
                            // Lines that do not start with '#' alternate between a decimal rate
                            // and a six-hex-digit item ID, beginning with the rate. A blank line
                            // is not skipped and fails as a rate or as an item ID.
                            iFile = 1; // 1 = RATE, 0 = DATA

                            file = File.ReadAllLines(path + filename);
                            // 352 bytes is 88 four-byte records. Later lines are ignored, and
                            // shorter files leave the rest of the section at zero.
                            for (int iLine = 0; iLine < file.Length && count < 352; iLine++)
                            {
                                if (file[iLine].StartsWith("#"))
                                    continue;
                                switch (iFile)
                                {
                                    case 1:
                                        try
                                        {
                                            // byte.Parse rejects values above 255, and the catch
                                            // turns that into the rate error message.
                                            result[startoffset + count++] = byte.Parse(file[iLine]);
                                            iFile = 0;
                                            break;
                                        }
                                        catch
                                        {
                                            MessageBox.Show(string.Format("Rate error in: {0}\nLine {1}: {2}", path + filename, iLine + 1, file[iLine]), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                            return null;
                                        }
                                    case 0:
                                        try
                                        {
                                            // The first six characters are split into three hex
                                            // bytes, and anything after them is ignored. A line
                                            // shorter than six characters throws, which reports an
                                            // ItemID error.
                                            result[startoffset + count++] = byte.Parse(file[iLine].Substring(0, 2), NumberStyles.HexNumber);
                                            result[startoffset + count++] = byte.Parse(file[iLine].Substring(2, 2), NumberStyles.HexNumber);
                                            result[startoffset + count++] = byte.Parse(file[iLine].Substring(4, 2), NumberStyles.HexNumber);
                                            iFile = 1;
                                            break;
                                        }
                                        catch
                                        {
                                            MessageBox.Show(string.Format("ItemID error in: {0}\nLine {1}: {2}", path + filename, iLine + 1, file[iLine]), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                            return null;
                                        }
                                }
                            }

                            count = 0;
                            for (int i = 0; i < 30; i++)
                            {
                                // All 30 area bytes are preset to 255, so boxes that are missing
                                // from the file keep 255 as their area.
                                result[startoffset + 404 + i] = 255;
                            }

                            // The box file for a section has the same name, with "box" in place of
                            // "mob".
                            filename = filename.Replace("mob", "box");
                            if (!File.Exists(path + filename))
                            {
                                MessageBox.Show("Drop table not found: " + path + filename, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                return null;
                            }

                            // Box lines come in groups of three: area, rate and item ID. count is
                            // the box number, and it advances only after the item line.
                            iFile = 0; // 0 = Area, 1 = DropRate, 2 = ItemID

                            file = File.ReadAllLines(path + filename);
                            for (int iLine = 0; iLine < file.Length && count < 30; iLine++)
                            {
                                if (file[iLine].StartsWith("#"))
                                    continue;
                                switch (iFile)
                                {
                                    case 0:
                                        try
                                        {
                                            result[startoffset + 404 + count] = byte.Parse(file[iLine]);
                                            iFile = 1;
                                            break;
                                        }
                                        catch
                                        {
                                            MessageBox.Show(string.Format("Area error in: {0}\nLine {1}: {2}", path + filename, iLine + 1, file[iLine]), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                            return null;
                                        }
                                    case 1:
                                        try
                                        {
                                            // 434 + count*4 is the same position that GetOffset
                                            // type 2 gives for box number count.
                                            result[startoffset + 434 + count * 4] = byte.Parse(file[iLine]);
                                            iFile = 2;
                                            break;
                                        }
                                        catch
                                        {
                                            MessageBox.Show(string.Format("Rate error in: {0}\nLine {1}: {2}", path + filename, iLine + 1, file[iLine]), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                            return null;
                                        }
                                    case 2:
                                        try
                                        {
                                            result[startoffset + 434 + count * 4 + 1] = byte.Parse(file[iLine].Substring(0, 2), NumberStyles.HexNumber);
                                            result[startoffset + 434 + count * 4 + 2] = byte.Parse(file[iLine].Substring(2, 2), NumberStyles.HexNumber);
                                            result[startoffset + 434 + count * 4 + 3] = byte.Parse(file[iLine].Substring(4, 2), NumberStyles.HexNumber);
                                            iFile = 0;
                                            count++;
                                            break;
                                        }
                                        catch
                                        {
                                            MessageBox.Show(string.Format("ItemID error in: {0}\nLine {1}: {2}", path + filename, iLine + 1, file[iLine]), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                            return null;
                                        }
                                }
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // This catch covers file-reading failures. Parse errors have already returned from
                // the inner catches.
                Console.WriteLine(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }
        /// <summary>
        /// Overwrites records in data in place, one CSV line at a time. Type 0 targets monster
        /// records, and any other type targets box records and their area byte. It returns the same
        /// array, or null on the first bad line. Lines before that one have already been written
        /// into data.
        /// </summary>
        public static byte[] LoadCSV(string path, byte[] data, int type)
        {
            try
            {
                string[] file = File.ReadAllLines(path);
                string[] split;

                for (int i = 0; i < file.Length; i++)
                {
                    // Lines starting with ';' are skipped. That includes the header that SaveCSV
                    // writes.
                    if (file[i].StartsWith(";"))
                        continue;

                    // Fields after the seventh, such as monster, item, dar and droprate, are never
                    // read.
                    split = file[i].Split(',');
                    // ep,diff,sid,rti,rate,id,area,monster,item,dar,droprate\n
                    if (split.Length < 7)
                    {
                        // The line number shown counts from 0.
                        MessageBox.Show(@"Insufficient parameters in: "
                                        + path + "\nLine: "
                                        + i.ToString() + Environment.NewLine + file[i], "Error",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }
                    // Offsets that fall outside data throw here too and are reported as an invalid
                    // parameter.
                    try
                    {
                        int ep = int.Parse(split[0]);
                        int diff = int.Parse(split[1]);
                        int sid = int.Parse(split[2]);
                        int rti = int.Parse(split[3]);
                        // The rate is cast to byte when stored without a range check, so 300 would
                        // be stored as 44.
                        int rate = int.Parse(split[4]);

                        int offset;
                        // The item column is read as hex, with or without the leading quote that
                        // SaveCSV writes.
                        uint item = uint.Parse(split[5].TrimStart('\''), NumberStyles.HexNumber);

                        // The area field is parsed only for box rows, but every line must have at
                        // least seven fields.
                        if (type == 0)
                        {
                            offset = GetOffset(0, ep, diff, sid, rti);
                        }
                        else
                        {
                            int area = int.Parse(split[6]);
                            offset = GetOffset(1, ep, diff, sid, rti);
                            data[offset] = (byte)area;
                            offset = GetOffset(2, ep, diff, sid, rti);
                        }
                        data[offset++] = (byte)rate;
                        data[offset++] = (byte)((item >> 16) & 0xFF);
                        data[offset++] = (byte)((item >> 8) & 0xFF);
                        data[offset++] = (byte)(item & 0xFF);
                    }
                    catch
                    {
                        MessageBox.Show(@"Invalid parameter in: "
                                        + path + "\nLine: "
                                        + i.ToString() + Environment.NewLine + file[i], "Error",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }
                }
                // The caller's array is modified and returned, not copied.
                return data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }
        /// <summary>
        /// Writes one CSV line for each unfiltered row and section, ordered by section first, then
        /// by row. It returns false after showing a message if anything fails.
        /// </summary>
        public static bool SaveCSV(string path, DropListVM dl)
        {
            try
            {
                // The quote before the item ID keeps its leading zeros when the file is opened in
                // a spreadsheet. LoadCSV strips it. Each line ends with a trailing comma.
                string format = "{0},{1},{2},{3},{4},'{5},{6},{7},{8},{9},{10},\n";
                string line = String.Empty;
                // The header line replaces any existing file, and each data line is then appended
                // after it.
                File.WriteAllText(path, ";ep,diff,sid,rti,rate,id,area,monster,item,dar,droprate\n");
                for (int sec = 0; sec < 10; sec++)
                {
                    for (int rti = 0; rti < dl.DropList.Count; rti++)
                    {
                        //ep,diff,sid,rti,rate,id,area,monster,item,dar,droprate
                        if (!dl.DropList[rti].Filter)
                        {
                            // Example: a box row of episode 0, difficulty 1, section 2 and index
                            // 3, with Rate 5 and ItemID 0x00A1B2, starts "0,1,2,3,5,'00A1B2,"
                            // followed by its area, names, DAR and drop rate.
                            line = String.Format(format,
                                                 dl.DropList[rti].IDList[sec].Episode,
                                                 dl.DropList[rti].IDList[sec].Difficulty,
                                                 dl.DropList[rti].IDList[sec].SectionID,
                                                 dl.DropList[rti].IDList[sec].Index,
                                                 dl.DropList[rti].IDList[sec].Rate,
                                                 dl.DropList[rti].IDList[sec].ItemID.ToString("X6"),
                                                 dl.DropList[rti].IDList[sec].Area,
                                                 dl.DropList[rti].IDList[sec].MonsterName,
                                                 dl.DropList[rti].IDList[sec].Name,
                                                 dl.DropList[rti].IDList[sec].DAR,
                                                 dl.DropList[rti].IDList[sec].DropRate.ToString("F8"));
                            // Each line reopens the file to append.
                            File.AppendAllText(path, line);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// Returns the chosen path, or null if the dialog is cancelled. ShowDialog returns a
        /// nullable bool, so only an explicit true counts.
        /// </summary>
        public static string LoadFile(Window w = null, string filter = @"All files (*.*)|*.*", string initial_dir = null)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = filter;
            if (!string.IsNullOrWhiteSpace(initial_dir))
                d.InitialDirectory = initial_dir;
            if (d.ShowDialog(w) == true)
                return d.FileName;
            return null;
        }

        /// <summary>
        /// Returns the chosen path, or null if the dialog is cancelled. An empty or whitespace path
        /// or file leaves the dialog's default.
        /// </summary>
        public static string SaveFile(Window w, string filter = @"All files (*.*)|*.*", bool addextension = true, bool overwriteprompt = true, string path = null, string file = null)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.Filter = filter;
            d.OverwritePrompt = overwriteprompt;
            d.AddExtension = addextension;

            if (!string.IsNullOrWhiteSpace(path))
                d.InitialDirectory = path;
            if (!string.IsNullOrWhiteSpace(file))
                d.FileName = file;

            if (d.ShowDialog(w) == true)
                return d.FileName;

            return null;
        }

        /// <summary>
        /// Returns the file's bytes, or null after showing a message if reading or decompression
        /// fails.
        /// </summary>
        public static byte[] LoadData(string file, bool prs = false)
        {
            byte[] data = null;
            try
            {
                data = File.ReadAllBytes(file);
                // When prs is set, the bytes read above are replaced by the result of
                // decompressing from the same path.
                if (prs)
                    data = Prs.Decompress(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error reading or decompressing the data\nException: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return data;
        }

        /// <summary>
        /// Returns true once the file is written. On failure it shows a message and returns false.
        /// </summary>
        public static bool SaveData(string file, byte[] data, bool prs = false)
        {
            try
            {
                // Compression replaces the local reference only, so the caller's array is passed
                // in unchanged.
                if (prs)
                    data = Prs.Compress(data);
                File.WriteAllBytes(file, data);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error compressing or saving the file\nException:" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// This is the process's current working directory, which can differ from the executable's
        /// folder, with a trailing separator.
        /// </summary>
        public static string GetRoot()
        {
            return Environment.CurrentDirectory + Path.DirectorySeparatorChar;
        }
    }
}
