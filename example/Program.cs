/*
 * Runs the GameNow features once, in a fixed order. A failed save is printed and the run
 * continues, so the comparison, cursor and Twitter steps still run. The PIN prompt appears only
 * when no stored token loads. Whether or not that happens, the post uses the same in-memory image.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using GameNow;

// example.exe IMAGE FOLDER TEXT: saves IMAGE into FOLDER, compares it with the newest PNG there,
// switches the system cursors and back, signs in to Twitter and posts TEXT with IMAGE.
class Program
{
    static void Main(string[] args)
    {
        Image image = Image.FromFile(args[0]);
        try
        {
            LocalSave.saveImage(image, args[1]);
        }
        catch (NuuException e)
        {
            Console.WriteLine(e.Message);
        }

        // newest stays null when the folder is missing or holds no PNG, and then the comparison is
        // skipped; the check comes first because Directory.GetFiles throws on a missing folder.
        string newest = LocalSave.isFolderExist(args[1]) ? Directory.GetFiles(args[1], "*.png").OrderBy(File.GetLastWriteTime).LastOrDefault() : null;
        if (newest != null)
        {
            ImageManager manager = new ImageManager();
            Bitmap saved = new Bitmap(newest);
            Console.WriteLine("Compare: " + manager.Compare(image, saved));
            // The cast needs args[0] to be a raster image, since Image.FromFile gives a Metafile
            // for EMF or WMF files.
            Console.WriteLine("compareFuzzy: " + manager.compareFuzzy((Bitmap)image, saved));
        }

        // The order saveCurrent, change, undo matches the cursor test; the value printed for
        // OCR_NORMAL should change after change and return after undo.
        CursorManager.saveCurrent();
        Console.WriteLine("cursor after saveCurrent: " + CursorManager.LoadCursor(0, CursorManager.OCR_NORMAL));
        CursorManager.change();
        Console.WriteLine("cursor after change: " + CursorManager.LoadCursor(0, CursorManager.OCR_NORMAL));
        CursorManager.undo();
        Console.WriteLine("cursor after undo: " + CursorManager.LoadCursor(0, CursorManager.OCR_NORMAL));

        Twitter twitter = new Twitter();
        // A PIN sign-in happens only when loadAccessToken fails, and its token is saved so later
        // runs skip it.
        if (!twitter.loadAccessToken())
        {
            twitter.OAuth2();
            Console.WriteLine("PIN (shown in twitter-standin/authorize.html under the temp folder):");
            twitter.register(Console.ReadLine());
            twitter.saveAccessToken();
        }
        // Reached on both paths, so GetUserDetails and tweet use whichever token was loaded or
        // registered.
        twitter.setToken();
        twitter.GetUserDetails();
        Console.WriteLine("userId: " + Twitter.userId + ", userName: " + Twitter.userName);

        // The image is sent as JPEG bytes whatever format args[0] had.
        Console.WriteLine("posted: " + twitter.tweet(args[2], ImageManager.ConvertImageToJpegBytes(image)));
    }
}
