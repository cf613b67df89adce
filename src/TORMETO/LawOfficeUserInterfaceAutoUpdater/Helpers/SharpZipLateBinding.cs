/*
 * Extracts zip archives in two ways. SharpZipLateBiding loads the SharpZipLib assembly from a
 * folder at runtime and drives its ZipInputStream entirely through reflection. It writes every
 * entry under an output folder and reports progress and completion through two events.
 * SharpZipHelper uses the same library directly to inflate only the first entry of an in-memory
 * zip into a byte array.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TORMETO.LawOfficeUserInterfaceAutoUpdater.Helpers
{
    public class SharpZipLateBiding
    {
        /// <summary>
        /// Set once in the constructor; every reflective call in ExtractFilesTo goes through this
        /// assembly.
        /// </summary>
        private Assembly assemblySharpZipLib = null;
        private const string SHARPZIP_INPUTSTREAM = "ICSharpCode.SharpZipLib.Zip.ZipInputStream";
        public event EventHandler<System.ComponentModel.ProgressChangedEventArgs> ExtractProgressChanged;
        public event System.ComponentModel.AsyncCompletedEventHandler ExtractFileCompleted;
        /// <summary>
        /// Prefers the DLL in sharpZipFolder and otherwise loads the one in the application's
        /// startup folder; Assembly.LoadFrom throws if that file is missing too.
        /// </summary>
        public SharpZipLateBiding(string sharpZipFolder)
        {
            if (File.Exists(Path.Combine(sharpZipFolder, "ICSharpCode.SharpZipLib.dll")))
            {
                assemblySharpZipLib = Assembly.LoadFrom(Path.Combine(sharpZipFolder, "ICSharpCode.SharpZipLib.dll"));
            }
            else
            {
                assemblySharpZipLib = Assembly.LoadFrom(Path.Combine(Application.StartupPath, "ICSharpCode.SharpZipLib.dll"));
            }
        }
        public bool hashInputStream
        {
            get
            {
                // True only when the loaded assembly exposes the ZipInputStream type, which
                // ExtractFilesTo needs.
                return assemblySharpZipLib != null && assemblySharpZipLib.GetType(SHARPZIP_INPUTSTREAM) != null;
            }
        }
        public void ExtractFilesTo(string zipFileName, string outputPath)
        {
            // Passed to AsyncCompletedEventArgs as its Cancelled flag. It stays true when
            // extraction returns early because the type is missing, and becomes false once reading
            // starts.
            bool asyncCompleted = true;
            Exception error = null;
            try
            {
                if (!this.hashInputStream)
                {
                    return;
                }
                asyncCompleted = false;
                using (FileStream fileStream = new FileStream(zipFileName, FileMode.Open, FileAccess.Read))
                {
                    // The input stream is created over fileStream by reflection. GetNextEntry
                    // positions it at each entry in turn and returns null after the last one;
                    // reading it as a Stream yields that entry's uncompressed bytes.
                    using (IDisposable inputStream =
                           (IDisposable)assemblySharpZipLib.CreateInstance(SHARPZIP_INPUTSTREAM, true,
                           BindingFlags.Default, null, new object[] { fileStream }, null, null))
                    {
                        MethodInfo methodGetNextEntry = inputStream.GetType().GetMethod("GetNextEntry");
                        object objZipEntry = null;
                        while ((objZipEntry = methodGetNextEntry.Invoke(inputStream, null)) != null)
                        {
                            Type zipEntryType = objZipEntry.GetType();
                            //ZipEntry entry   General 解析Zip文件中的一个单独条目.
                            string fileName = (string)zipEntryType.InvokeMember("Name", BindingFlags.GetProperty, null, objZipEntry, null); //文件条目的名字，包含完整路径。如果文件条目是一个目录，那么名字以路径分隔符结束。
                            long size = (long)zipEntryType.InvokeMember("Size", BindingFlags.GetProperty, null, objZipEntry, null); //获取或设置未压缩数据的大小，如果大小未知则为-1
                            long mySize = 0;
                            //判断是目录还是文件
                            if (!IsInsideFolder(outputPath, Path.Combine(outputPath, fileName)))
                            {
                                continue;
                            }
                            if ((bool)zipEntryType.InvokeMember("IsDirectory", BindingFlags.GetProperty, null, objZipEntry, null))
                            {
                                Directory.CreateDirectory(Path.Combine(outputPath, fileName));//如果本地文件所在文件夹不存在，创建该文件夹
                                if (ExtractProgressChanged != null)
                                {
                                    // Directory entries report 100 percent at once because they
                                    // carry no data.
                                    ExtractProgressChanged(this, new System.ComponentModel.ProgressChangedEventArgs(100, fileName));
                                }
                            }
                            else
                            {
                                int bytesRead = 0;
                                // Entry data is copied in 512 KiB chunks.
                                byte[] data = new byte[0x80000];
                                string filePath = Path.Combine(outputPath, fileName);
                                if (File.Exists(filePath))
                                {
                                    // An existing file is deleted first, so FileMode.CreateNew
                                    // does not fail on it.
                                    File.Delete(filePath);
                                }
                                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                                }
                                using (FileStream myFileStream = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write))
                                {
                                    do
                                    {
                                        bytesRead = ((Stream)inputStream).Read(data, 0, data.Length);
                                        if (bytesRead > 0)
                                        {
                                            myFileStream.Write(data, 0, bytesRead);
                                            if (ExtractProgressChanged != null)
                                            {
                                                // The percentage is the bytes written so far over
                                                // the larger of Size and that count, so it never
                                                // passes 100 and never divides by zero. With Size
                                                // 1,000,000, a first chunk of 524,288 bytes reports
                                                // 52; when Size is unknown (-1), each chunk reports
                                                // 100.
                                                ExtractProgressChanged(this, new System.ComponentModel.ProgressChangedEventArgs((int)((mySize + bytesRead) * 100 / Math.Max(size, mySize + bytesRead)), filePath));
                                            }
                                        }
                                        mySize += bytesRead;
                                    }
                                    while (bytesRead > 0);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is recorded for the completion event and rethrown. The finally block
                // raises ExtractFileCompleted on the calling thread before the exception leaves
                // the method.
                error = ex;
                throw;
            }
            finally
            {
                if (ExtractFileCompleted != null)
                {
                    ExtractFileCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(error, asyncCompleted, null));
                }
            }
        }

        /// <summary>
        /// Compares full, normalized paths case-insensitively after trimming trailing separators.
        /// The path must equal the base or lie below it: with base out, out/a passes and out2/a
        /// fails, because the prefix includes the separator. An empty base means the current
        /// directory.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(separators);
            string full = Path.GetFullPath(path).TrimEnd(separators);
            return string.Equals(full, root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Inflates only the first entry of a zip held in memory; any further entries are ignored.
    /// </summary>
    public class SharpZipHelper
    {
        #region Function
        /// <summary>
        /// function:解压缩字节流
        /// </summary>
        /// <param name="zipBuffer"></param>
        /// <returns></returns>
        public static byte[] Unzip(params byte[] zipBuffer)
        {
            return SharpZipHelper.Unzip(SharpZipHelper.DEFAULT_BUFSIZE, zipBuffer);
        }

        /// <summary>
        /// function:解压缩字节流
        /// </summary>
        /// <param name="bufSize"></param>
        /// <param name="zipBuffer"></param>
        /// <returns></returns>
        public static byte[] Unzip(int bufSize, params byte[] zipBuffer)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                using (MemoryStream msZip = new MemoryStream(zipBuffer))
                {
                    using (ZipInputStream zis = new ZipInputStream(msZip))
                    {
                        //解压单个文件
                        zis.GetNextEntry();
                        byte[] buffer = new byte[bufSize];
                        // The buffer size sets only the copy chunk; the whole entry is copied into
                        // memory and returned as one array.
                        StreamUtils.Copy(zis, memory, buffer);
                    }
                }

                return memory.ToArray();
            }
        }
        #endregion

        #region Field
        /// <summary>
        /// 4 KiB copy buffer used by the single-argument Unzip.
        /// </summary>
        private const int DEFAULT_BUFSIZE = 1024 * 4;
        #endregion
    }
}
