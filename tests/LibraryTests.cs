/*
 * Checks the helper library piece by piece: both loggers, hex conversion and random digits, MD5,
 * string extensions and the TimeStamp text format.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Library;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void LoggersWriteEachMessage()
        {
            string path = Path.GetTempFileName();
            Logger log = new Logger_TxtFile(path);
            log.Print("one");
            log.Print("two");
            // The lines are read before the file is deleted; one line per Print is expected, with
            // the message after a colon.
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(": two", lines[1]);

            TextBox tb = new TextBox();
            log = new Logger_TextBox(tb);
            log.Print("one");
            log.Print("two");
            // The text box logger puts a newline before each message, not after, so the text
            // starts with one and ends without.
            Assert.Equal(Environment.NewLine + "one" + Environment.NewLine + "two", tb.Text);
        }

        [Fact]
        public void NumbersAndHashes()
        {
            Assert.Equal("00FF", UIMath.DecToHex(255, 4));
            Assert.Equal(255, UIMath.HexToDec("FF"));
            Assert.Throws<FormatException>(() => UIMath.HexToDec("0xFF"));
            for (int i = 0; i < 50; i++)
            {
                // calHex(16) is expected to give a single hex digit from 1 to 15, never 0, on each
                // of 50 draws.
                string hex = Randomize.calHex(16);
                Assert.Single(hex);
                Assert.InRange(UIMath.HexToDec(hex), 1, 15);
            }
            // The well-known MD5 digest of abc, in lowercase hex.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".GetMD5());
        }

        [Fact]
        public void Strings()
        {
            // Split(3) drops the short tail g, and a chunk size of 0 is expected to throw
            // DivideByZeroException.
            Assert.Equal(new[] { "abc", "def" }, "abcdefg".Split(3).ToArray());
            Assert.Throws<DivideByZeroException>(() => "abc".Split(0).ToArray());
            Assert.True("".IsEmpty());
            Assert.False(" ".IsEmpty());
            Assert.Equal("cba", "abc".Reverse());
        }

        [Fact]
        public void TimeStampsWriteAndReadTheSameTime()
        {
            DateTime date = new DateTime(2026, 12, 14, 23, 5, 9);
            TimeStamp stamp = new TimeStamp(date);
            // The format has two-digit fields and a 24-hour clock, and parsing it back gives the
            // same time to the second.
            Assert.Equal("2026-12-14 23:05:09", stamp.ToString());
            Assert.Equal(date, new TimeStamp(stamp.ToString()).AsDate());
            Assert.Throws<FormatException>(() => new TimeStamp("tomorrow"));
        }
    }
}
