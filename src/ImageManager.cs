/*
 * Compares bitmaps and converts images to byte arrays. compareFuzzy locks both bitmaps as 32-bit
 * ARGB and copies their bytes out. It then returns the share of pixels whose red, green and blue
 * each lie within a small tolerance. Compare locks them the same way but decides exact equality by
 * hashing the raw bytes with MD5. The two static converters encode an image either through
 * ImageConverter or as JPEG, and return null for a null image.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;


namespace GameNow
{
    public class ImageManager
    {

        public float compareFuzzy(Bitmap bmp1, Bitmap bmp2)
        {

            // A null first bitmap or mismatched sizes return 0, the same value as a result with no
            // matching pixels.
            if (bmp1 == null)
            { 
                return 0;
            }
            // bitmapの縦横が異なっていたら、0を返す
            if (bmp1.Width != bmp2.Width || bmp1.Height != bmp2.Height) return 0;

            // Lock the bitmap's bits.  
            Rectangle rect1 = new Rectangle(0, 0, bmp1.Width, bmp1.Height);
            System.Drawing.Imaging.BitmapData bmpData1 =
                bmp1.LockBits(rect1, ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);

            Rectangle rect2 = new Rectangle(0, 0, bmp2.Width, bmp2.Height);
            System.Drawing.Imaging.BitmapData bmpData2 =
                bmp2.LockBits(rect2, ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);

            int width = bmpData1.Width;
            int height = bmpData1.Height;

            int bytes1 = bmpData1.Stride * bmpData1.Height;
            byte[] rgbValues1 = new byte[bytes1];

            int bytes2 = bmpData2.Stride * bmpData2.Height;
            byte[] rgbValues2 = new byte[bytes2];

            System.Runtime.InteropServices.Marshal.Copy(bmpData1.Scan0, rgbValues1, 0, rgbValues1.Length);

            System.Runtime.InteropServices.Marshal.Copy(bmpData2.Scan0, rgbValues2, 0, rgbValues2.Length);

            // One offset serves both buffers: the sizes match and both are locked in the same
            // format, so their rows line up byte for byte.
            int p1 = 0;

            // Padding at the end of each row, skipped after the inner loop; the pixel data of a
            // 32-bit row is width*4 bytes.
            int add = bmpData1.Stride - width * 4;

            int matched = 0;
            int total = 0;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    // Format32bppArgb stores each pixel in memory as blue, green, red, alpha,
                    // hence offsets 2, 1 and 0; alpha is never compared.
                    int r1 = rgbValues1[p1 + 2];
                    int g1 = rgbValues1[p1 + 1];
                    int b1 = rgbValues1[p1 + 0];

                    int r2 = rgbValues2[p1 + 2];
                    int g2 = rgbValues2[p1 + 1];
                    int b2 = rgbValues2[p1 + 0];

                    bool r = match(r1, r2);
                    bool g = match(g1, g2);
                    bool b = match(b1, b2);
                    total++;
                    if (r && g && b)
                    {
                        matched++;
                    }
                    p1 += 4;
                }
                p1 += add;
            }


            bmp1.UnlockBits(bmpData1);
            bmp2.UnlockBits(bmpData2);
            // Share of matched pixels among width*height; for example 9000 matches in a 100x100
            // image give 0.9.
            return (float)matched / total;
        }
        private static bool match(int rgb1, int rgb2)
        {
            // Both bounds are strict, so channels match when they differ by at most 9: with rgb1 =
            // 100, rgb2 = 109 matches and 110 does not.
            return rgb1 - 10 < rgb2 && rgb2 < rgb1 + 10;
        }

        //画像を比較して、同じ時はtrueを返す  
        public bool Compare(Image baseImage1, Image image2)
        {
            if (baseImage1 == null || image2 == null)
            { 
                return false;
            }

            // The casts throw if either image is not a Bitmap.
            Bitmap baseImage = (Bitmap)baseImage1;
            Bitmap sampImage = (Bitmap)image2;

            // bitmapの縦横が異なっていたら、falseを返す
            if (baseImage.Width != sampImage.Width || baseImage.Height != sampImage.Height) return false;

            // Lock the bitmap's bits.  
            Rectangle rect1 = new Rectangle(0, 0, baseImage.Width, baseImage.Height);
            System.Drawing.Imaging.BitmapData bmpData1 =
                baseImage.LockBits(rect1, ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);

            Rectangle rect2 = new Rectangle(0, 0, sampImage.Width, sampImage.Height);
            System.Drawing.Imaging.BitmapData bmpData2 =
                sampImage.LockBits(rect2, ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);

            // ストライド?を比較し異なっていたら、falseを返す  
            if (bmpData1.Stride != bmpData2.Stride)
            {
                // With unequal strides the buffers cannot be compared byte for byte, so both locks
                // are released and the images count as different.
                baseImage.UnlockBits(bmpData1);
                sampImage.UnlockBits(bmpData2);
                return false;
            }

            // ハッシュ?値を比較するために、byte配列へ入れる  
            int byteCnt = bmpData1.Stride * baseImage.Height;
            // The byte count includes row padding and alpha, so a difference there also makes the
            // images unequal.
            byte[] baseBytes = new byte[byteCnt];
            byte[] sampBytes = new byte[byteCnt];

            System.Runtime.InteropServices.Marshal.Copy
                (bmpData1.Scan0, baseBytes, 0, byteCnt);

            System.Runtime.InteropServices.Marshal.Copy
                (bmpData2.Scan0, sampBytes, 0, byteCnt);

            // The bytes are already copied out, so the locks can be released before hashing.
            baseImage.UnlockBits(bmpData1);
            sampImage.UnlockBits(bmpData2);


            System.Security.Cryptography.MD5CryptoServiceProvider md5
                = new System.Security.Cryptography.MD5CryptoServiceProvider();

            //ハッシュを計算する
            byte[] baseHash = md5.ComputeHash(baseBytes);

            byte[] sampHash = md5.ComputeHash(sampBytes);


            // Returns true when the two MD5 digests match.
            return System.Linq.Enumerable.SequenceEqual(baseHash, sampHash);

        }

        // 画像バイト配列へ変換

        public static byte[] convImage2Byte(Image bmp)
        {
            return ConvertImageToBytes(bmp);
        }

        // 画像バイト配列の作成
        private static byte[] ConvertImageToBytes(Image bmp)
        {
            if (bmp == null)
            { 
                return null;
            }

            ImageConverter ic = new ImageConverter();
            // Returns the encoded bytes that ImageConverter produces for the image.
            return (byte[])ic.ConvertTo(bmp, typeof(byte[]));
        }

        // jpegに
        public static byte[] ConvertImageToJpegBytes(Image bmp)
        {
            if (bmp == null)
            {
                return null;
            }


            byte[] result;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // JPEG is lossy, so decoding these bytes gives an approximation of the pixels
                // rather than the same ones.
                bmp.Save(ms, ImageFormat.Jpeg);
                // ToArray copies the data out before the stream is disposed.
                result = ms.ToArray();
            }

            return result;

        }
    }
}
