/*
 * Checks change and undo by comparing the values LoadCursor returns for seven cursor ids.
 */
using System.Linq;
using Xunit;

namespace GameNow.Tests
{
    public class CursorManagerTests
    {
        [Fact]
        public void ChangeShowsTheCrossAndUndoRestores()
        {
            int[] ids = { CursorManager.OCR_NORMAL, CursorManager.OCR_IBEAM, CursorManager.OCR_HAND, CursorManager.OCR_SIZENESW,
                          CursorManager.OCR_SIZENS, CursorManager.OCR_SIZENWSE, CursorManager.OCR_SIZEWE };
            // Values are taken before saveCurrent, so undo is checked against a state the test
            // recorded itself.
            int[] before = ids.Select(id => CursorManager.LoadCursor(0, id)).ToArray();

            CursorManager.saveCurrent();
            CursorManager.change();
            int cross = CursorManager.LoadCursor(0, CursorManager.OCR_CROSS);
            // After change, each of the seven ids must load the same value as OCR_CROSS.
            Assert.All(ids, id => Assert.Equal(cross, CursorManager.LoadCursor(0, id)));

            CursorManager.undo();
            Assert.Equal(before, ids.Select(id => CursorManager.LoadCursor(0, id)).ToArray());
        }
    }
}
