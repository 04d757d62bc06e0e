/*
 * Stand-in for Windows' user32.dll: only the system cursor table that CursorManager uses.
 * A handle names a cursor image; at first system cursor id shows image id.
 * Built as libuser32.dll.so, the name under which Mono looks for user32.dll.
 */
#define MAX_CURSORS 64

static int ids[MAX_CURSORS];
static int images[MAX_CURSORS];
static int count;

static int *image_of(int id)
{
    int i;
    for (i = 0; i < count; i++)
        if (ids[i] == id)
            return &images[i];
    if (count == MAX_CURSORS)
        return 0;
    ids[count] = id;
    images[count] = id;
    return &images[count++];
}

int LoadCursor(int hInstance, int id)
{
    int *image = image_of(id);
    return image ? *image : 0;
}

int CopyIcon(int cursor)
{
    return cursor;
}

int SetSystemCursor(int cursor, int id)
{
    int *image = image_of(id);
    if (!image)
        return 0;
    *image = cursor;
    return 1;
}
