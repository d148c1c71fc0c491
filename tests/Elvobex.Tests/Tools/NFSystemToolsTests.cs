/*
 * Exercises NFSystemTools' file name cleaning and its file and folder helpers against real
 * temporary folders. The name tests pin exact characters and lengths: replaced characters,
 * collapsed underscores, cut long names, and the 259/260 and 248 length limits. The file tests
 * build their input in a TempFolder and check the resulting state on disk, not only the return
 * values.
 */
namespace Elvobex.Tests.Tools
{
    using System.IO;
    using Elvobex.Tools;
    using Xunit;

    /// <summary>File name cleaning and the file and folder tools that copying, renaming and comparing rest on.</summary>
    public class NFSystemToolsTests
    {
        [Fact]
        public void InvalidAndGivenCharactersAreReplaced()
        {
            // '/' is replaced as an invalid file name character, and ':' and '?' are replaced
            // because they are passed in. Each becomes the single replacement character '_'.
            Assert.Equal("a_b_c_d", "a/b:c?d".ToValidFileName('_', new[] { ':', '?' }));
        }

        [Fact]
        public void AFileSystemNameHasSingleUnderscoresAndNoDots()
        {
            // The double slash collapses into one underscore and the dot also becomes an
            // underscore, so "a/b//c.txt" gives "a_b_c_txt". A name of only blanks gives an empty
            // string.
            Assert.Equal("a_b_c_txt", NFSystemTools.MakeStringFileSystemCompatible("a/b//c.txt", true));
            Assert.Equal(string.Empty, NFSystemTools.MakeStringFileSystemCompatible("  ", true));
        }

        [Fact]
        public void ALongNameIsCutBeforeItsSuffix()
        {
            // 66 'n' plus ".ext" makes a 70-character name.
            string name = new string('n', 66) + ".ext";

            string withSuffix = NFSystemTools.MakeStringFileSystemCompatible(name, true);
            string withoutSuffix = NFSystemTools.MakeStringFileSystemCompatible(name, false);

            // With the flag true the result is 59 'n' plus "_ext", 63 characters in all. With the
            // flag false it is 58 'n' and no suffix.
            Assert.Equal(new string('n', 59) + "_ext", withSuffix);
            Assert.Equal(new string('n', 58), withoutSuffix);
        }

        [Fact]
        public void NamesAtThePathLengthLimitsAreInvalid()
        {
            // 259 characters is still valid and 260 is not. With ForPath, a 248-character name is
            // already rejected. A slash, or a relative name under MustBeAbsolute, also fails.
            Assert.True(NFSystemTools.IsValidFilename(new string('a', 259)));
            Assert.False(NFSystemTools.IsValidFilename(new string('a', 260)));
            Assert.False(NFSystemTools.IsValidFilename(new string('a', 248), ForPath: true));
            Assert.False(NFSystemTools.IsValidFilename("a/b"));
            Assert.False(NFSystemTools.IsValidFilename("relative", MustBeAbsolute: true));
        }

        [Fact]
        public void AFolderIsCopiedWithItsSubfoldersOverwritingFiles()
        {
            using (var source = new TempFolder())
            using (var target = new TempFolder())
            {
                source.File("a.txt", "new a");
                source.File(Path.Combine("sub", "b.txt"), "b");
                // The target already holds an a.txt with other content, so the first assertion
                // shows that the copy overwrites it. The second shows that subfolders are created
                // and copied.
                File.WriteAllText(Path.Combine(target.Path, "a.txt"), "old a");

                NFSystemTools.CopyFolderWithContents(source.Path, target.Path);

                Assert.Equal("new a", File.ReadAllText(Path.Combine(target.Path, "a.txt")));
                Assert.Equal("b", File.ReadAllText(Path.Combine(target.Path, "sub", "b.txt")));
            }
        }

        [Fact]
        public void FilesCompareEqualOnlyByteForByte()
        {
            using (var folder = new TempFolder())
            {
                string a = folder.File("a.txt", "abc");

                // Files with the same content compare equal. A file of the same length with one
                // different byte, and a longer file with the same start, both compare unequal.
                Assert.True(NFSystemTools.FileCompare(a, folder.File("b.txt", "abc")));
                Assert.False(NFSystemTools.FileCompare(a, folder.File("c.txt", "abd")));
                Assert.False(NFSystemTools.FileCompare(a, folder.File("d.txt", "abcd")));
            }
        }

        [Fact]
        public void ARenameNeverOverwrites()
        {
            using (var folder = new TempFolder())
            {
                string source = folder.File("a.txt", "a");
                folder.File("taken.txt", "t");

                // Renaming onto a name that already exists returns an empty string and leaves that
                // file's content unchanged.
                Assert.Equal(string.Empty, NFSystemTools.RenameFile(source, "taken.txt"));
                Assert.Equal("t", File.ReadAllText(Path.Combine(folder.Path, "taken.txt")));

                // The new name is resolved in the source file's folder, and the full new path is
                // returned.
                string renamed = NFSystemTools.RenameFile(source, "b.txt");
                Assert.Equal(Path.Combine(folder.Path, "b.txt"), renamed);
                Assert.False(File.Exists(source));
                Assert.Equal("a", File.ReadAllText(renamed));
            }
        }

        [Fact]
        public void WriteAccessIsProbedWithoutLeavingAFile()
        {
            using (var folder = new TempFolder())
            {
                // The probe returns true for the fresh folder and leaves it empty. A folder that
                // does not exist reports false instead of throwing.
                Assert.True(NFSystemTools.HasWriteAccessToDirectory(folder.Path));
                Assert.Empty(Directory.GetFileSystemEntries(folder.Path));
                Assert.False(NFSystemTools.HasWriteAccessToDirectory(Path.Combine(folder.Path, "missing")));
            }
        }

        [Fact]
        public void AnUnlockedFileIsDeletedAndAMissingOneCountsAsDeleted()
        {
            using (var folder = new TempFolder())
            {
                string file = folder.File("a.txt", "a");

                // A second call on the already deleted file still returns true.
                Assert.True(NFSystemTools.DeleteLockedFile(file));
                Assert.False(File.Exists(file));
                Assert.True(NFSystemTools.DeleteLockedFile(file));
            }
        }
    }
}
