using System;
using System.Collections.Generic;
using UnityEngine;

namespace BraleVia
{
    public static class Strings
    {
        /// <summary>
        /// Returns a trimmed word if it surpasses a maximum lenght.
        /// </summary>
        /// <param name="str">String to be trimmed if the lenght exceed the maxlenght</param>
        /// <param name="maxlenght">Maximum lenght of the returned string.</param>
        /// <param name="usepoints">Flag to put '...' at the end of the string.</param>
        /// <returns>Trimmed word</returns>
        public static string GetMaxLenghtString(string str, int maxlenght, bool usepoints)
        {
            // Null and empty input both return an empty string, never null.
            if (!String.IsNullOrEmpty(str))
            {
                if (maxlenght >= str.Length)
                    return str;
                else
                {
                    if (usepoints)
                    {
                        // With points the result is exactly maxlenght long, dots included: "Hello
                        // world" with 8 gives "Hello...". A maxlenght under 3 makes Substring
                        // throw.
                        return str.Substring(0, maxlenght - 3) + "...";
                    }
                    else
                    {
                        return str.Substring(0, maxlenght);
                    }
                }
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Make first character uppercase.
        /// </summary>
        /// <param name="str">String to format.</param>
        public static string UpperFirst(string str)
        {
            if (!String.IsNullOrWhiteSpace(str))
            {
                // The string is trimmed first and everything after the first letter is lowercased:
                // "  hELLO wORLD " gives "Hello world".
                str = str.Trim();
                string firstL = str.Substring(0, 1).ToUpper();
                string otherL = str.Substring(1, str.Length - 1).ToLower();
                return (firstL + otherL);
            }
            else
            {
                // Whitespace-only or empty input comes back unchanged. A null str throws here.
                return str.ToUpper();
            }
        }

        /// <summary>
        /// Convert a string into a list of integers using a separator.
        /// </summary>
        /// <param name="list">String to convert.</param>
        /// <param name="separator">Character for splited the string.</param>
        /// <param name="allowDuplicates">True to allow duplicates and false to avoid them.</param>
        public static List<int> StringToIntList(string list, char separator, bool allowDuplicates)
        {
            try
            {
                List<int> tempList = new List<int>();
                // Empty and blank pieces are skipped, and pieces that fail to convert are dropped
                // by the inner catch.
                string[] splitedValues = list.Split(new char[] { separator }, StringSplitOptions.None);

                for (int i = 0; i < splitedValues.Length; i++)
                {
                    try
                    {
                        var value = splitedValues[i].Trim();
                        if (!String.IsNullOrEmpty(value))
                        {
                            if (allowDuplicates)
                            {
                                tempList.Add(Convert.ToInt32(value));
                            }
                            else
                            {
                                // Duplicates keep their first occurrence: "3, 5,,x,3" gives [3,
                                // 5].
                                if (!tempList.Contains(Convert.ToInt32(value)))
                                {
                                    tempList.Add(Convert.ToInt32(value));
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }

                return tempList;
            }
            catch (Exception)
            {
                // This is reached when list is null, since Split then throws.
                return null;
            }
        }

    }
}
