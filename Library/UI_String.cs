/*
 * String extension helpers for fixed-size chunking, emptiness testing and reversal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Library
{
    public static class UI_String
    {
        public static IEnumerable<string> Split(this string str, int length)
        {
            // Only whole chunks are produced: "abcdefg" with 3 yields "abc" and "def", and the
            // remainder is dropped.
            return Enumerable.Range(0, str.Length / length).Select(i => str.Substring(i * length, length));
        }

        public static bool IsEmpty(this string str) {
            // A null string throws here instead of counting as empty.
            if (str.Length == 0) return true;
            return false;
        }

        public static string Reverse(this string str) {
            char[] c = str.ToCharArray();
            Array.Reverse(c);
            return new string(c);
        }
    }
}
