/*
 * Checks ImageManager's exact and fuzzy comparisons and its byte conversions on small solid
 * images, including null, size-mismatch and padded-row cases.
 */
using System.IO;
using System.Drawing;
using Xunit;

namespace GameNow.Tests
{
    public class ImageManagerTests
    {
        private readonly ImageManager manager = new ImageManager();

        [Fact]
        public void CompareIsTrueOnlyForTheSamePixels()
        {
            Assert.True(manager.Compare(Images.Filled(4, 3, Color.Blue), Images.Filled(4, 3, Color.Blue)));
            // rows of 3 pixels are padded from 9 to 12 bytes
            Assert.True(manager.Compare(Images.Filled(3, 64, Color.Blue), Images.Filled(3, 64, Color.Blue)));

            Bitmap changed = Images.Filled(4, 3, Color.Blue);
            changed.SetPixel(3, 2, Color.Red);
            // The differing pixel is the last one, so this fails if the final pixel is not
            // compared.
            Assert.False(manager.Compare(Images.Filled(4, 3, Color.Blue), changed));
            // The same twelve pixels in another shape must still differ, so sizes count, not just
            // pixel data.
            Assert.False(manager.Compare(Images.Filled(4, 3, Color.Blue), Images.Filled(3, 4, Color.Blue)));
            // A null on either side gives false rather than an exception.
            Assert.False(manager.Compare(null, Images.Filled(4, 3, Color.Blue)));
            Assert.False(manager.Compare(Images.Filled(4, 3, Color.Blue), null));
        }

        [Fact]
        public void CompareFuzzyCountsPixelsWithinNineOfEachChannel()
        {
            Color color = Color.FromArgb(100, 100, 100);
            Assert.Equal(1.0f, manager.compareFuzzy(Images.Filled(3, 2, color), Images.Filled(3, 2, color)));

            Bitmap offBy9 = Images.Filled(3, 2, color);
            offBy9.SetPixel(0, 0, Color.FromArgb(100, 109, 91));
            // Green +9 and blue −9 on one pixel still match, so the limit of 9 is inclusive.
            Assert.Equal(1.0f, manager.compareFuzzy(Images.Filled(3, 2, color), offBy9));

            Bitmap offBy10 = Images.Filled(3, 2, color);
            offBy10.SetPixel(2, 1, Color.FromArgb(100, 100, 110));
            // One pixel of six is 10 off in blue, so 5 of 6 match.
            Assert.Equal(5 / 6.0f, manager.compareFuzzy(Images.Filled(3, 2, color), offBy10));

            // new Bitmap(Image) is 32bpp, as screen captures are
            Bitmap capture = new Bitmap(Images.Filled(4, 1, color));
            Bitmap changed = new Bitmap(Images.Filled(4, 1, color));
            changed.SetPixel(3, 0, Color.Red);
            // Red is far more than 9 from grey 100 in each channel, so 3 of 4 pixels match: 0.75.
            Assert.Equal(0.75f, manager.compareFuzzy(capture, changed));

            // Different sizes and a null image both give 0 instead of throwing.
            Assert.Equal(0f, manager.compareFuzzy(Images.Filled(3, 2, color), Images.Filled(2, 2, color)));
            Assert.Equal(0f, manager.compareFuzzy(null, Images.Filled(3, 2, color)));
        }

        [Fact]
        public void ConvertsToBytesThatLoadBack()
        {
            Bitmap bmp = Images.Filled(6, 5, Color.Green);
            byte[] jpeg = ImageManager.ConvertImageToJpegBytes(bmp);
            // A JPEG stream starts with the bytes FF D8.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpeg[0], jpeg[1] });

            // Both encodings must decode back to a 6×5 image.
            foreach (byte[] bytes in new[] { ImageManager.convImage2Byte(bmp), jpeg })
            {
                using (Image back = Image.FromStream(new MemoryStream(bytes)))
                {
                    Assert.Equal(bmp.Size, back.Size);
                }
            }
            // Null in gives null out from both converters.
            Assert.Null(ImageManager.convImage2Byte(null));
            Assert.Null(ImageManager.ConvertImageToJpegBytes(null));
        }
    }
}
