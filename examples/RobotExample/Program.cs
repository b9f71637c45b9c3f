/*
 * Demo console entry point that takes JSON text as its first argument and a folder as its second.
 * It prints each parsed property and the whole object, then zips the folder into a new GUID-named
 * temp folder and unpacks the archive into an "unzip" subfolder. Finally it prints a SQL Server
 * paging query. Every step runs in one try block, so a missing argument or any failure ends up in
 * result.Exception, and the final line prints the code and message either way.
 */
using System;
using System.IO;
using Robot;
using Robot.Json;

namespace RobotExample
{
    /// <summary>
    /// Robot类库示例：RobotExample.exe &lt;json文本&gt; &lt;文件夹&gt;
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            ResultWithoutData result = new ResultWithoutData();
            try
            {
                #region 解析Json
                JsonObject json = JsonObject.Parse(args[0]);
                // A null name list yields no output lines instead of a NullReferenceException.
                foreach (string name in json.GetPropertyNames() ?? new string[0])
                {
                    // An empty format prints numbers exactly as written in the input text.
                    Console.WriteLine(name + ": " + json[name].ToString(""));
                }
                Console.WriteLine(json.ToString());
                #endregion

                #region 打包与解包
                string folder = args[1] + Path.DirectorySeparatorChar;
                string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                int size = 0;
                foreach (string file in Directory.GetFiles(folder))
                {
                    // The largest file length in the folder, in bytes, is what gets passed as
                    // ZipToFile's third argument below.
                    size = Math.Max(size, (int)new FileInfo(file).Length);
                }
                ZipOper zip = new ZipOper();
                string zipPath = zip.DirectoryToZip(folder, work, "");
                Console.WriteLine(zipPath);
                string unpacked = Directory.CreateDirectory(Path.Combine(work, "unzip")).FullName;
                Console.WriteLine(zip.ZipToFile(zipPath, unpacked, size, false));
                #endregion

                IDefaultOperation op = new SqlServerOperation();
                // As SqlServerOperationTests shows, StartNum is inclusive and EndNum exclusive, so
                // this selects rows numbered 11 to 20.
                Console.WriteLine(op.GetPagedQuerySql2("select * from t", "id", 11, 21, false));
                result.Success();
            }
            catch (Exception ex)
            {
                result.Exception(ex);
            }
            Console.WriteLine(result.ResultCode + " " + result.ResultMessage);
        }
    }
}
