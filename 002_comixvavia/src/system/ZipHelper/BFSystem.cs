using System.IO;

namespace com.ixvavia.system.ZipHelper
{
    /// <summary>压缩</summary>
    public class BFSystem
    {
        /// <summary>
        /// Zips the folder source into zipFile (an old file of that name is replaced). The zip is
        /// written aside first, since zipFile may lie inside source (the site backup does that).
        /// </summary>
        public void ZipFile(string source, string zipFile)
        {
            string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            System.IO.Compression.ZipFile.CreateFromDirectory(source, temp);
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            File.Move(temp, zipFile);
        }
    }
}
