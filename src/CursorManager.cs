/*
 * Swaps the system-wide Windows pointer shapes for a crosshair and puts them back through user32
 * calls, with all state static and shared by every caller. saveCurrent must run before change,
 * since it copies the seven current cursors into the fields that undo hands back. Until
 * saveCurrent runs, those fields hold 0.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GameNow
{
    /**
     * マウスカーソル管理クラス
     */ 
    
    public class CursorManager
    {
        // OCR_ 定数
        public const int OCR_NORMAL = 32512;
        public const int OCR_IBEAM = 32513;
        /// <summary>
        /// The crosshair is only loaded as the source shape; it is never replaced and has no saved
        /// copy.
        /// </summary>
        public const int OCR_CROSS = 32515;
        public const int OCR_HAND = 32649;
        public const int OCR_SIZENESW = 32643;
        public const int OCR_SIZENS = 32645;
        public const int OCR_SIZENWSE = 32642;
        public const int OCR_SIZEWE = 32644;

        
        [DllImport("user32.dll", EntryPoint = "LoadCursorFromFile")]
        public static extern IntPtr LoadCursorFromFile(string lpFileName);
        
        [DllImport("user32.dll", EntryPoint = "LoadCursor")]
        public static extern int LoadCursor(int hInstance, int lpCursorName);

        /// <summary>
        /// SetSystemCursor takes ownership of the handle it receives and destroys it, so each call
        /// passes a fresh CopyIcon result rather than the shared handle LoadCursor returns.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetSystemCursor")]
        public static extern bool SetSystemCursor(int hcur, int id);

        [DllImport("user32.dll", EntryPoint = "CopyIcon")]
        public static extern int CopyIcon(int pcur);

        private static int defaultOCR_NORMAL;
        private static int defaultOCR_IBEAM;
        private static int defaultOCR_HAND;
        private static int defaultOCR_SIZENESW;
        private static int defaultOCR_SIZENS;
        private static int defaultOCR_SIZENWSE;
        private static int defaultOCR_SIZEWE;

        public static void saveCurrent()
        { 
            // Copies are stored rather than the shared handles, so the originals survive change
            // replacing those system cursors.
            defaultOCR_NORMAL = CopyIcon(LoadCursor(0, OCR_NORMAL));
            defaultOCR_IBEAM = CopyIcon(LoadCursor(0, OCR_IBEAM));
            defaultOCR_HAND = CopyIcon(LoadCursor(0, OCR_HAND));
            defaultOCR_SIZENESW = CopyIcon(LoadCursor(0, OCR_SIZENESW));
            defaultOCR_SIZENS = CopyIcon(LoadCursor(0, OCR_SIZENS));
            defaultOCR_SIZENWSE = CopyIcon(LoadCursor(0, OCR_SIZENWSE));
            defaultOCR_SIZEWE = CopyIcon(LoadCursor(0, OCR_SIZEWE));
        }

        public static void change()
        {
            // Each of the seven IDs needs its own copy of the crosshair, because a handle consumed
            // by one call cannot serve the next.
            SetSystemCursor(CopyIcon(LoadCursor(0, OCR_CROSS)), OCR_NORMAL);
            SetSystemCursor(CopyIcon(LoadCursor(0, OCR_CROSS)), OCR_IBEAM);
            SetSystemCursor(CopyIcon(LoadCursor(0, OCR_CROSS)), OCR_HAND);
            SetSystemCursor(CopyIcon(LoadCursor(0, OCR_CROSS)), OCR_SIZENESW);
            SetSystemCursor(CopyIcon(LoadCursor(0, OCR_CROSS)), OCR_SIZENS);
            SetSystemCursor(CopyIcon(LoadCursor(0, OCR_CROSS)), OCR_SIZENWSE);
            SetSystemCursor(CopyIcon(LoadCursor(0, OCR_CROSS)), OCR_SIZEWE);
        }

        public static void undo()
        {
            // Each saved copy goes back to the ID it was taken from in saveCurrent.
            SetSystemCursor(defaultOCR_NORMAL, OCR_NORMAL);
            SetSystemCursor(defaultOCR_IBEAM, OCR_IBEAM);
            SetSystemCursor(defaultOCR_HAND, OCR_HAND);
            SetSystemCursor(defaultOCR_SIZENESW, OCR_SIZENESW);
            SetSystemCursor(defaultOCR_SIZENS, OCR_SIZENS);
            SetSystemCursor(defaultOCR_SIZENWSE, OCR_SIZENWSE);
            SetSystemCursor(defaultOCR_SIZEWE, OCR_SIZEWE);
        }

    }

}
