// Stand-in for the zip utility plugin's ZipUtil (UnityZip-style API), handing on to System.IO.Compression; written for this project, no vendor code.
using System.IO;
using System.IO.Compression;

public static class ZipUtil
{
    // Extracts every entry under location, replacing files that are there; throws when the archive cannot be read.
    public static void Unzip(string zipFilePath, string location)
    {
        string root = Path.GetFullPath(location);
        Directory.CreateDirectory(root);
        using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
        {
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                string path = Path.GetFullPath(Path.Combine(root, entry.FullName));
                if (entry.FullName.EndsWith("/"))
                {
                    Directory.CreateDirectory(path);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                entry.ExtractToFile(path, true);
            }
        }
    }
}
