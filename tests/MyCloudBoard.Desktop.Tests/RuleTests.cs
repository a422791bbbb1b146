/*
 * Checks, one rule at a time, the pure helpers the upload and settings jobs depend on. It covers
 * result-file parsing, file-name-to-type mapping, course-to-member-class mapping and size limits.
 * It also covers file-name shortening, culture-independent JSON, cache-folder behaviour and the
 * log lock. Tests that need files make their own folder under the fixture's root, so the fixture's
 * teardown removes them.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Xunit;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the result file, file types, member classes, size limits, file
    /// names, the service's JSON, the cache folder and the log lock.
    /// </summary>
    [Collection("cloud")]
    public class RuleTests
    {
        private readonly CloudFixture _Fixture;

        public RuleTests(CloudFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>
        /// Each case breaks one requirement in turn: a missing INFO section, a missing Application
        /// key, an unknown application, a wrong FileDesc, a missing FILES section, and no usable
        /// FileN entry. The ScanSnap Manager cases still report their caller even though parsing
        /// fails, so the caller is read before the later checks.
        /// </summary>
        [Theory]
        [InlineData("[SCAN]\nFile1=a.pdf\n", ResultFileParser.ParseResult.NoneInfoSection, ResultFileParser.CallerApplicationType.Unknown)]
        [InlineData("[INFO]\nFileDesc=PFUFILELISTFORMAT\n[FILES]\nFile1=a.pdf\n", ResultFileParser.ParseResult.NoneApplicationKey, ResultFileParser.CallerApplicationType.Unknown)]
        [InlineData("[INFO]\nApplication=Scanner\nFileDesc=PFUFILELISTFORMAT\n[FILES]\nFile1=a.pdf\n", ResultFileParser.ParseResult.BadApplicationKey, ResultFileParser.CallerApplicationType.Unknown)]
        [InlineData("[INFO]\nApplication=ScanSnap Manager\nFileDesc=OTHERFORMAT\n[FILES]\nFile1=a.pdf\n", ResultFileParser.ParseResult.BadFileDescKey, ResultFileParser.CallerApplicationType.ScanSnapManager)]
        [InlineData("[INFO]\nApplication=ScanSnap Manager\nFileDesc=PFUFILELISTFORMAT\n[SCAN]\nFile1=a.pdf\n", ResultFileParser.ParseResult.NoneFilesSection, ResultFileParser.CallerApplicationType.ScanSnapManager)]
        [InlineData("[INFO]\nApplication=ScanSnap Manager\nFileDesc=PFUFILELISTFORMAT\n[FILES]\nFileA=a.pdf\nFile2=\n", ResultFileParser.ParseResult.NoneFile, ResultFileParser.CallerApplicationType.ScanSnapManager)]
        [InlineData("[INFO]\nApplication=ScanSnap Organizer\nFileDesc=PFUFILELISTFORMAT\n[FILES]\nFile1=a.pdf\n", ResultFileParser.ParseResult.Normal, ResultFileParser.CallerApplicationType.ScanSnapOrganizer)]
        public void ResultFileIsJudgedByItsSectionsAndKeys(string content, ResultFileParser.ParseResult expected, ResultFileParser.CallerApplicationType caller)
        {
            // ResultFile writes the text as Shift_JIS with CRLF, as the scanner software does.
            var parser = new ResultFileParser(TestFiles.ResultFile(TestFiles.NewFolder(_Fixture), content));
            Assert.Equal(expected, parser.Parse());
            Assert.Equal(caller, parser.CallerApplication);
        }

        /// <summary>
        /// "SCAN.JPEG" expects JPEG, so the extension match ignores case. A null name gives
        /// Unknown, while an unlisted extension such as .xyz gives Other.
        /// </summary>
        [Theory]
        [InlineData("SCAN.JPEG", DDCCode.MimeType.JPEG)]
        [InlineData("a.tif", DDCCode.MimeType.TIFF)]
        [InlineData("a.pdf", DDCCode.MimeType.PDF)]
        [InlineData("Result.ini", DDCCode.MimeType.INI)]
        [InlineData("a.xyz", DDCCode.MimeType.Other)]
        [InlineData(null, DDCCode.MimeType.Unknown)]
        public void FileNameGivesMimeType(string fileName, DDCCode.MimeType expected)
        {
            Assert.Equal(expected, DDCCode.FileName2MimeType(fileName));
        }

        /// <summary>
        /// Among these cases only "ABCDEP" gives Plus. The other ids, including a null id, fall
        /// back to Basic.
        /// </summary>
        [Theory]
        [InlineData("ABCDEP", DDCCode.PELREBEXMemberClassType.Plus)]
        [InlineData("ABCDEN", DDCCode.PELREBEXMemberClassType.Basic)]
        [InlineData("ABCDE", DDCCode.PELREBEXMemberClassType.Basic)]
        [InlineData(null, DDCCode.PELREBEXMemberClassType.Basic)]
        public void CourseIdGivesMemberClass(string courseId, DDCCode.PELREBEXMemberClassType expected)
        {
            Assert.Equal(expected, DDCCode.CourseId2MemberClass(courseId));
        }

        /// <summary>
        /// In MiB, the expected limits are Basic PDF 15 (15 × 1048576), Plus PDF or Other 500 (500
        /// × 1048576) and Basic JPEG 2048, which is 2 GiB.
        /// </summary>
        [Theory]
        [InlineData(DDCCode.PELREBEXMemberClassType.Basic, DDCCode.MimeType.PDF, 15728640UL)]
        [InlineData(DDCCode.PELREBEXMemberClassType.Plus, DDCCode.MimeType.PDF, 524288000UL)]
        [InlineData(DDCCode.PELREBEXMemberClassType.Basic, DDCCode.MimeType.JPEG, 2147483648UL)]
        [InlineData(DDCCode.PELREBEXMemberClassType.Plus, DDCCode.MimeType.Other, 524288000UL)]
        public void SizeLimitDependsOnMemberClassAndType(DDCCode.PELREBEXMemberClassType memberClass, DDCCode.MimeType mimeType, ulong expected)
        {
            Assert.Equal(expected, DDCCode.GetSupportFileSize(memberClass, mimeType));
        }

        [Theory]
        [InlineData(199, "nnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnn", "nnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnnn")]
        [InlineData(249, "ab.pdf", ".pdf")]
        public void NameOverThePathLimitLosesCharactersBeforeTheDot(int folderLength, string name, string expected)
        {
            // The folder path is "/" plus folderLength − 1 'd's, so it is exactly folderLength
            // characters; for 249 it is "/" and 248 'd's. The longer the folder, the fewer
            // characters the name keeps. At 249 nothing before the dot survives, so "ab.pdf"
            // becomes ".pdf", while the dotless name is cut from its end.
            var folder = new StorageFolder("/" + new string('d', folderLength - 1));
            Assert.Equal(expected, Utility.ChopFilenameAsync(folder, name));
        }

        [Fact]
        public void UploadNameWithoutDotIsShortenedFromItsEnd()
        {
            var folder = new StorageFolder(Path.GetTempPath());
            // A 40-character name with no dot is expected to keep its first 28 characters.
            Assert.Equal(new string('あ', 28), Utility.ChopFilenameForUpload(folder, new string('あ', 40)));
        }

        [Fact]
        public void JsonKeepsStringsArraysAndDecimalsWhateverTheCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes 1.5 as "1,5", so running under de-DE shows whether Stringify
            // and Parse use culture-independent number formatting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var json = new JsonObject { { "s", "x\"y" }, { "n", 1.5 }, { "l", new JsonArray { "p", 2 } }, { "o", new JsonObject { { "b", true } } } };
                string text = json.Stringify();
                // The expected text has no spaces, keeps the escaped quote, and writes the nested
                // array and object inline.
                Assert.Equal("{\"s\":\"x\\\"y\",\"n\":1.5,\"l\":[\"p\",2],\"o\":{\"b\":true}}", text);

                JsonObject parsed = JsonValue.Parse(text).GetObject();
                Assert.Equal("x\"y", parsed.GetNamedString("s"));
                Assert.Equal(1.5, parsed.GetNamedNumber("n"));
                // The parsed array is expected to give the number 2 back as the string "2".
                Assert.Equal(new object[] { "p", "2" }, parsed.GetNamedArray("l"));
            }
            finally
            {
                // Restoring the culture in finally keeps de-DE from leaking into later tests that
                // run on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CacheFolderKeepsItsNameAndAnExistingFile()
        {
            string path = TestFiles.NewFolder(_Fixture);
            var folder = new StorageFolder(path);
            File.WriteAllText(Path.Combine(path, "page.xml"), "kept");

            Assert.Equal(Path.GetFileName(path), folder.Name);
            Assert.Throws<IOException>(() => folder.CreateFileAsync("page.xml", CreationCollisionOption.FailIfExists));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(path, "page.xml")));
            Assert.True(Numbering.IsTemporaryId(Numbering.GetTemporaryContentsID()));
        }

        [Fact]
        public void LockIsTakenWithTheThreadsCultureSet()
        {
            var asyncLock = new AsyncLock();
            string name = null;
            // The lock runs on its own thread so the culture changes never touch the test thread.
            // The thread sets the invariant culture, and the test expects "ja-JP" inside the lock,
            // so taking the lock must set the culture. Reading name after Join sees the thread's
            // write.
            var thread = new Thread(() =>
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                using (asyncLock.LockAsync())
                {
                    name = Thread.CurrentThread.CurrentCulture.Name;
                }
            });
            thread.Start();
            thread.Join();
            Assert.Equal("ja-JP", name);
        }
    }
}
