/*
 * Reads, writes and deletes UTF-8 text files under Application.persistentDataPath, and logs errors
 * instead of throwing them.
 */
using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// 文件管理器
/// </summary>
public class FileManager {

    /// <summary>
    /// 写文件
    /// </summary>
    /// <param name="FileName">文件名</param>
    /// <param name="Text">文件内容</param>
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create replaces any existing file, so each write stores exactly Text; any
            // exception is logged and reported as false.
            using (FileStream Stream = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                // Encoding.UTF8 writes a byte order mark, which the UTF-8 reader in ReadFile
                // skips.
                using (StreamWriter Writer = new StreamWriter(Stream, Encoding.UTF8))
                {
                    Writer.Write(Text);
                    Writer.Flush();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }

        return true;
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="FileName">文件名</param>
    public static string ReadFile(string FileName)
    {
        string FilePath = Application.persistentDataPath + "//" + FileName;
        // A missing file and a failed read both return an empty string, so callers cannot tell
        // them apart from an empty file.
        if (!File.Exists(FilePath))
        {
            return string.Empty;
        }

        string Text = string.Empty;

        try
        {
            using (FileStream Stream = File.Open(FilePath, FileMode.Open , FileAccess.Read))
            {
                using (StreamReader Reader = new StreamReader(Stream, Encoding.UTF8))
                {
                    Text = Reader.ReadToEnd();
                }
            }

        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }

        return Text;
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="FileName"></param>
    public static void DeleteFile(string FileName)
    {
        string FilePath = Application.persistentDataPath + "/" + FileName;

        // Deleting a missing file does nothing; other failures are only logged.
        if (!File.Exists(FilePath))
        {
            return;
        }

        try
        {
            File.Delete(FilePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
