/*
 * Maps integer indices to labels from the PSOData string tables for display, and maps an edited
 * label back to its index by exact, case-sensitive search. An index at or past the end of a table
 * displays as "???". A label found in no table throws. HexConverter shows an unsigned ID as hex
 * and parses hex text back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ItemRT_Editor.Common;

namespace ItemRT_Editor
{
    public class EpisodeNumberConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The cast throws unless value is a boxed int. A negative index passes the length
            // check and then throws when indexing the array.
            int i = (int)value;
            // With a table of four labels, an index of 4 or more returns "???" instead of
            // throwing.
            if (i < PSOData.Episodes.Length)
            {
                return PSOData.Episodes[i];
            }
            return "???";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string x = (string)value;

            // The search stops at the first match, so if a label appears twice its lower index is
            // returned.
            for (int i = 0; i < PSOData.Episodes.Length; i++)
            {
                if (x == PSOData.Episodes[i])
                {
                    return i;
                }
            }
            throw new Exception("Invalid Episode");
        }
    }

    public class DifficultyNumberConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int i = (int)value;
            // Same bounds rule as the episode converter, applied to the Difficulties table.
            if (i < PSOData.Difficulties.Length)
            {
                return PSOData.Difficulties[i];
            }
            return "???";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string x = (string)value;

            for (int i = 0; i < PSOData.Difficulties.Length; i++)
            {
                if (x == PSOData.Difficulties[i])
                {
                    return i;
                }
            }

            throw new Exception("Invalid Difficulty");
        }
    }
    
    public class DifficultyExNumberConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int i = (int)value;
            // Same bounds rule, applied to the longer-named DifficultiesEx table.
            if (i < PSOData.DifficultiesEx.Length)
            {
                return PSOData.DifficultiesEx[i];
            }
            return "???";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string x = (string)value;

            for (int i = 0; i < PSOData.DifficultiesEx.Length; i++)
            {
                if (x == PSOData.DifficultiesEx[i])
                {
                    return i;
                }
            }
            throw new Exception("Invalid Difficulty");
        }
    }

    public class SectionIDNumberConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int i = (int)value;
            // Same bounds rule, applied to the SectionID table.
            if (i < PSOData.SectionID.Length)
            {
                return PSOData.SectionID[i];
            }
            return "???";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string x = (string)value;

            for (int i = 0; i < PSOData.SectionID.Length; i++)
            {
                if (x == PSOData.SectionID[i])
                {
                    return i;
                }
            }
            throw new Exception("Invalid Section ID");
        }
    }

    /// <summary>
    /// Shows an item ID as the six hex digits used everywhere else, and reads it back. Text that
    /// is not hex is refused, and the drop keeps its ID.
    /// </summary>
    public class HexConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // X6 pads with leading zeros to six digits: 0x1A2B shows as "001A2B". IDs above
            // 0xFFFFFF show with more digits.
            return ((uint)value).ToString("X6");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            uint id;
            // HexNumber accepts plain hex digits with optional surrounding whitespace but no "0x"
            // prefix. For example, "001A2B" parses to 6699.
            if (uint.TryParse((string)value, NumberStyles.HexNumber, culture, out id))
            {
                return id;
            }
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
