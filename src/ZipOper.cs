/*
 * Moves files into and out of zip archives with SharpZipLib, and saves byte arrays to disk. The
 * extract methods walk ZipInputStream entries, write each file entry under a target folder with an
 * optional GUID prefix, and return the written names as a comma-terminated list. The packing
 * methods read whole files into memory, set each entry's CRC and write them through
 * ZipOutputStream. They write either to a GUID-named file whose path is returned, or to a
 * temporary file that is read back and deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Robot
{
    /// <summary>
    /// 对文件进行打包和解包操作
    /// </summary>
    public class ZipOper
    {
        /// <summary>
        /// 按路径将字节写成zip文件
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="path"></param>
        public String GetByteToZip(byte[] bytes, string path)
        {
            string uid = System.Guid.NewGuid().ToString();
            //拼接生成的zip文件路径
            path = path + "DownPic\\dom" + uid + ".zip";
            System.IO.File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// 取得打包的zip后的字节流
        /// </summary>
        public byte[] GetZipToByte(string path)
        {
            // Sizes the array from the file length and fills it with a single Read call.
            FileStream fileToZip = new FileStream(path, FileMode.Open);
            byte[] bytes = new byte[fileToZip.Length];
            //将fileToZip流对象取转成字节流
            fileToZip.Read(bytes, 0, bytes.Length);
            fileToZip.Close();
            //返回字节流
            return bytes;
        }



        /// <summary>
        /// 对压缩文件进行解压
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public String ZipToFile(string path, string addres, int size)
        {
            string filesname = "";
            ZipInputStream s = new ZipInputStream(File.OpenRead(path));
            int readnum = 0;
            // Each file entry is read with one Read call into a buffer of twice the given size, so
            // size sets how many bytes are taken per entry.
            size = size * 2;
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                string fileName = Path.GetFileName(theEntry.Name);
                // Directory entries yield an empty file name and are skipped.
                if (fileName != "")
                {
                    string uid = System.Guid.NewGuid().ToString();
                    // The result collects each written name with its GUID prefix and a trailing
                    // comma, such as "<guid>a.txt,<guid>b.txt,". It is empty when the archive has
                    // no file entries.
                    filesname = filesname + uid + fileName + ",";
                    fileName = addres + "\\" + uid + fileName;
                    FileStream fsWrite = File.Create(fileName);
                    byte[] readbyte = new byte[size];
                    readnum = s.Read(readbyte, 0, readbyte.Length);
                    if (size <= 0)
                    {
                        break;
                    }
                    fsWrite.Write(readbyte, 0, readnum);
                    fsWrite.Close();
                }
            }
            s.Close();
            return filesname;
        }

        public String ZipToFile(string path, string addres, int size, bool GUIDName)
        {
            string filesname = "";
            ZipInputStream s = new ZipInputStream(File.OpenRead(path));
            int readnum = 0;
            size = size * 2;
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                string fileName = Path.GetFileName(theEntry.Name);
                if (fileName != "")
                {
                    if (GUIDName == true)
                    {
                        string uid = System.Guid.NewGuid().ToString();
                        filesname = filesname + uid + fileName + ",";
                        fileName = addres + "\\" + uid + fileName;
                    }
                    else
                    {
                        // Without the GUID prefix, entries with the same file name from different
                        // archive folders map to the same path, and File.Create overwrites the
                        // earlier file.
                        filesname = filesname + fileName + ",";
                        fileName = addres + "\\" + fileName;
                    }
                    FileStream fsWrite = File.Create(fileName);
                    byte[] readbyte = new byte[size];
                    readnum = s.Read(readbyte, 0, readbyte.Length);
                    if (size <= 0)
                    {
                        break;
                    }
                    fsWrite.Write(readbyte, 0, readnum);
                    fsWrite.Close();
                }
            }
            s.Close();
            return filesname;
        }


        /// <summary>
        /// 将创建的文件压缩成zip
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="zippath"></param>
        /// <param name="filename"></param>
        public void FileToZip(String filepath, String zippath, String filename)
        {
            FileStream strm1 = File.OpenRead(filepath);
            byte[] data = new byte[strm1.Length];
            strm1.Read(data, 0, data.Length);
            strm1.Close();
            
            FileStream strm = File.Create(zippath);
            ZipOutputStream s = new ZipOutputStream(strm);
            // The archive holds one entry named by filename, independent of the source file's own
            // name.
            ZipEntry entry = new ZipEntry(filename);
            s.PutNextEntry(entry);
            // Compression level 6 on the 0–9 deflate scale.
            s.SetLevel(6);
            s.Write(data, 0, data.Length);
            s.Finish();
            s.Close();
        }
        /// <summary>
        /// 多文件打包
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public String DirectoryToZip(string path, string address, string fnames)
        {
            // Lists the files in path; this list is replaced below when fnames is given.
            string[] filenames = Directory.GetFiles(path);
            ICSharpCode.SharpZipLib.Checksum.Crc32 crc32 =
                new ICSharpCode.SharpZipLib.Checksum.Crc32();
            if (!(Directory.Exists(address)))
            {
                Directory.CreateDirectory(address);
            }
            string uid = System.Guid.NewGuid().ToString();
            // A fresh GUID per call keeps repeated archives in the same folder from colliding.
            address = address + "\\dom" + uid + ".zip";
            using (ZipOutputStream s = new ZipOutputStream(File.Create(address)))
            {
                s.SetLevel(6);
                if (fnames != "")
                {
                    // A non-empty fnames is a comma-separated list of names relative to path.
                    // Otherwise the full paths from GetFiles are used as they are.
                    filenames = fnames.Split(',');
                }
                foreach (string file in filenames)
                {
                    FileStream fs = File.OpenRead(fnames == "" ? file : Path.Combine(path, file));
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // Entries take only the file name, so the archive has no folders.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(path + file));
                    crc32.Reset();
                    crc32.Update(buffer);
                    // The CRC is computed over the whole buffer and set before PutNextEntry, so
                    // the entry header carries it.
                    entry.Crc = crc32.Value;
                    s.PutNextEntry(entry);
                    s.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
                s.Finish();
                s.Close();
                s.Dispose();
            }
            return address;
        }

        /// <summary>
        /// 打包成zip文件
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static byte[] ZipFiles(List<string> files)
        {
            // Staging folder under the application base directory, created when missing.
            string path = AppDomain.CurrentDomain.BaseDirectory + "UploadFiles\\";
            byte[] returnBytes;
            try
            {
                ICSharpCode.SharpZipLib.Checksum.Crc32 crc32 = new ICSharpCode.SharpZipLib.Checksum.Crc32();

                if (!(Directory.Exists(path)))
                {
                    Directory.CreateDirectory(path);
                }
                path = path + System.Guid.NewGuid() + ".zip";

                //使用ZipOutputStream类来压缩处理文件流  

                using (ZipOutputStream s = new ZipOutputStream(File.Create(path)))
                {
                    s.SetLevel(6);
                    foreach (string file in files)
                    {
                        // Paths that don't exist are skipped without error.
                        if (File.Exists(file))
                        {
                            var fs = File.OpenRead(file);
                            byte[] buffer = new byte[fs.Length];
                            fs.Read(buffer, 0, buffer.Length);
                            ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                            crc32.Reset();
                            crc32.Update(buffer);
                            entry.Crc = crc32.Value;
                            s.PutNextEntry(entry);
                            s.Write(buffer, 0, buffer.Length);
                            fs.Close();
                        }
                    }
                    s.Finish();
                    s.Close();
                    s.Dispose();
                    // The archive is read back only after the stream is closed, and the temporary
                    // file is then deleted.
                    returnBytes = File.ReadAllBytes(path);
                    File.Delete(path);
                }
            }
            catch
            {
                // Any exception during staging, packing or reading back yields null.
                returnBytes = null;
            }
            return returnBytes;
        }
    }
}
