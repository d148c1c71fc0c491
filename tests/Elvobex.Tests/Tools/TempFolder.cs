/*
 * Gives each test its own empty folder with a unique name and creates files in it. On Dispose it
 * deletes the folder with everything inside, so tests never share files.
 */
namespace Elvobex.Tests.Tools
{
    using System;
    using System.IO;

    /// <summary>A fresh folder under the temp path, deleted with its contents on Dispose.</summary>
    internal sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "elvobex-tools-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        /// <summary>
        /// The name may include subfolders, which are created first. The full path is returned for
        /// use in assertions.
        /// </summary>
        public string File(string name, string content)
        {
            string path = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, content);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
