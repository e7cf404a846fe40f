using System;
using System.Linq;
using UnityEngine;

namespace BraleVia
{
    public static class Enums
    {
        /// <summary>
        /// Returns the next valid value of and enum. Useful when an enum value is being stored, and you want it's next valid value in a faster way.<br/>
        /// It returns the first value if it's the last element of the enum.
        /// </summary>
        /// <param name="v">Value of the enum.</param>
        /// <typeparam name="T">Generic Enum.</typeparam>
        public static T Next<T>(this T v) where T : struct
        {
            // Appending default(T) makes default(T) the result after the last declared value. A
            // value not declared in T throws in First().
            return Enum.GetValues(v.GetType())
                .Cast<T>()
                .Concat(new[] { default(T) })
                .SkipWhile(e => !v.Equals(e))
                .Skip(1)
                .First();
        }

        /// <summary>
        /// Returns the previous valid value of and enum. Useful when an enum value is being stored, and you want it's previous valid value in a faster way.<br/>
        /// It returns the last value if it's the first element of the enum.
        /// </summary>
        /// <param name="v">Value of the enum.</param>
        /// <typeparam name="T">Generic Enum.</typeparam>
        public static T Previous<T>(this T v) where T : struct
        {
            // Once reversed, the appended default(T) comes first, so a value equal to default(T)
            // steps to the last declared value.
            return Enum.GetValues(v.GetType())
                .Cast<T>()
                .Concat(new[] { default(T) })
                .Reverse()
                .SkipWhile(e => !v.Equals(e))
                .Skip(1)
                .First();
        }
    }
}
