/*
 * Checks how licence codes are read: CodeExploded, Code and CodeComponent decode a code's parts
 * into typed app, version, module, licence type and time objects, and HashPartCalculator derives
 * the numeric check part from the rest. Codes.Make builds each valid code, so the tests vary one
 * part at a time.
 */
using System;
using System.Collections;
using System.IO;
using Library;
using License;
using Xunit;

namespace Tests
{
    public class CodeTests
    {
        [Fact]
        public void ReadsAnUnlimitedCode()
        {
            CodeExploded code = new CodeExploded(Codes.Unlimited);
            code.Validate();
            Assert.True(code.IsValid());
            Apka app = code.GetApp();
            Assert.IsType<ZWTextile>(app.GetApp());
            Assert.IsType<Ver2020>(app.GetVersion());
            Assert.IsType<ZWTextilePlot>(app.GetModule());
            Assert.IsType<LicCommercial>(code.GetLicType());
            Assert.IsType<UnlimitedLic>(code.GetTime());
            Assert.IsType<ZWTextile>(new Code(Codes.Unlimited).GetApp().GetApp());
            Assert.IsType<LicCommercial>(new CodeComponent(Codes.Unlimited).GetLicType());
        }

        [Fact]
        public void ReadsTheLightModuleOfATrafficCode()
        {
            // Another seed and the licence part CD20LT are expected to read as ZWTraffic with its
            // ZWTrafficLT module.
            Apka app = new CodeExploded(Codes.Make("0B0B", "1ABC", "CD20LT")).GetApp();
            Assert.IsType<ZWTraffic>(app.GetApp());
            Assert.IsType<ZWTrafficLT>(app.GetModule());
        }

        [Fact]
        public void ReadsATimeBoxedCodeWithoutModule()
        {
            CodeExploded code = new CodeExploded(Codes.ThirtyDays);
            Assert.True(code.IsValid());
            Assert.IsType<LicTime>(code.GetLicType());
            Assert.IsType<FullModule>(code.GetApp().GetModule());
            TimeBoxedLic time = Assert.IsType<TimeBoxedLic>(new CodeComponent(Codes.ThirtyDays).GetTime());
            Assert.Equal(TimeSpan.FromDays(30), time.getLicensePeriod());
            // ExpirationDate is expected to be the installation date plus the whole 30-day period.
            time.SetInstalationDate(new DateTime(2026, 1, 1));
            Assert.Equal(new DateTime(2026, 1, 31), time.ExpirationDate());
        }

        [Fact]
        public void RefusesEmptyShortAndWronglyCheckedCodes()
        {
            Assert.Throws<EmptyCodeError>(() => new CodeExploded("").Validate());
            Assert.False(new CodeExploded("1A2B-1ABC-KL20").IsValid());
            // The check part becomes 9999, which the test expects not to match, so IsValid,
            // Validate and CodeComponent each report the mismatch.
            string wrong = Codes.Unlimited.Substring(0, Codes.Unlimited.Length - 4) + "9999";
            Assert.False(new CodeExploded(wrong).IsValid());
            Assert.Throws<InvalidCodeError>(() => new CodeExploded(wrong).Validate());
            Assert.IsType<LicUnknown>(new CodeComponent(wrong).GetLicType());
        }

        [Fact]
        public void SpacesAndTabsInACodeAreIgnored()
        {
            // Every separator gains a space before it and a tab after it, which must be stripped
            // before the parts are compared.
            string spaced = Codes.Unlimited.Replace("-", " -\t");
            Assert.True(new CodeExploded(spaced).IsValid());
        }

        [Fact]
        public void UnknownLettersReadAsUnknownParts()
        {
            // ZZ matches no licence letters the reader knows, so the licence type reads as
            // LicUnknown and GetApp throws; Assert.Throws requires exactly Exception, not a
            // subclass.
            CodeExploded code = new CodeExploded(Codes.Make("1A2B", "1ABC", "ZZ20"));
            Assert.IsType<LicUnknown>(code.GetLicType());
            Assert.Throws<Exception>(() => code.GetApp());
        }

        [Fact]
        public void CheckPartFromComponentsMatchesTheCodeAndIsLogged()
        {
            // The unlimited code's parts given as component objects instead of text; they are
            // expected to hash to the check part that Codes.Make appended to the text form.
            ArrayList parts = new ArrayList {
                new FixedValueAppComponent("1A2B"), new FixedValueAppComponent(),
                new FixedValueAppComponent("1ABC"), new FixedValueAppComponent(),
                new LicCommercial(), new ZWTextile(), new Ver2020(), new ZWTextilePlot() };
            string path = Path.GetTempFileName();
            HashPartCalculator calc = new HashPartCalculator(parts);
            // Setting _log after construction sends the calculation's trace to the temp file,
            // where a line is expected to end with OutVal and the hash.
            calc._log = new Logger_TxtFile(path);
            string hash = calc.GetHash();
            Assert.Matches("^[0-9]{4}$", hash);
            Assert.EndsWith("-" + hash, Codes.Unlimited);
            Assert.Contains("OutVal: " + hash + Environment.NewLine, File.ReadAllText(path));
            File.Delete(path);
        }

        [Fact]
        public void CheckPartRules()
        {
            // 0xFFFFFF / ('A' * 10000 + 'B' * 100 + 12) = 25.5511..., of which four decimals stay.
            Assert.Equal("5511", new HashPartCalculator("FFF-FFF-AB12").GetHash());
            // With a licence part of only AB the check part is expected to be empty; with no
            // licence part, some SystemException is expected; and XY, not being hex, makes parsing
            // throw FormatException.
            Assert.Equal("", new HashPartCalculator("0-1-AB").GetHash());
            Assert.ThrowsAny<SystemException>(() => new HashPartCalculator("0-1").GetHash());
            Assert.Throws<FormatException>(() => new HashPartCalculator("XY-1-AB12").GetHash());
        }
    }
}
