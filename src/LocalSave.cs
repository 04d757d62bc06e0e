/*
 * Saves an image as a PNG file in an existing folder, named from the current time, and adds a
 * counter when that name is taken. saveImage gets the final path from makeFilePath and then writes
 * to it. makeFilePath throws NuuException when the folder is missing, so no file is written in
 * that case.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace GameNow
{
    public class LocalSave
    {
        public static void saveImage(Image img , string path)
        {
            //実際に保存するパス(重複防止のためにディレクトリパス+保存ファイル名)
            string newPath = makeFilePath(path);

            //保存
            img.Save( newPath , ImageFormat.Png);
        }

        private static string makeFilePath(string path)
        {
            //保存フォルダの存在チェック
            if( !isFolderExist(path) )
            {
                throw new NuuException("保存フォルダは存在しません。ローカル保存処理をスキップしました。");
            }

            //区切り文字(Windowsでは\)でおわってなければつける
            if( !path.EndsWith(Path.DirectorySeparatorChar.ToString()) )
            {
                // Ensures the system's separator so "C:\shots" and "C:\shots\" both yield
                // "C:\shots\img_....png" ("/shots/img_....png" off Windows).
                path += Path.DirectorySeparatorChar;
            }

            //保存ファイル名生成
            string fileName = "img_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmss");

            //パス生成
            string initialPath = path + fileName;
            // The timestamp only goes down to seconds, so two saves in the same second would get
            // the same name without the loop below.
            string newPath = initialPath + ".png";

            int num = 0;
            //存在しないパスが見つかるまで繰り返す
            while( isFileExist(newPath) )
            {
                // For example, if img_<stamp>.png and img_<stamp>(1).png both exist, the loop ends
                // at img_<stamp>(2).png.
                num++;
                //(数字)を追加したパスで試す
                newPath = initialPath + "(" + num + ").png";
            }

            return newPath;
        }

        public static bool isFolderExist(string path)
        {
            return Directory.Exists(path);
        }

        public static bool isFileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders, and it does nothing
        /// if the folder already exists.
        /// </summary>
        public static void makeDir(string path)
        {
            Directory.CreateDirectory(path);
        }

    }
}
