/*
 * Returns a file's size in bytes; FileInfo.Length throws if the file does not exist.
 */
using System.IO;

public static class FileUtils
{
    public static long GetLocalFileSize(string path)
    {
        return new FileInfo(path).Length;
    }
}
