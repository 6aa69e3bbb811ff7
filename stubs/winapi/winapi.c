/*
 * Stands in for the four Windows API functions that AddUnitToLessonPlan.cs imports, which Mono on
 * Linux does not have: gdi32 AddFontMemResourceEx and RemoveFontMemResourceEx (Mono maps gdi32 to
 * libgdiplus, which lacks them, so the form's constructor throws EntryPointNotFoundException) and
 * user32 ReleaseCapture and SendMessage (no user32 at all; the form calls them to drag its
 * borderless window).
 * SolraRix.exe.config maps gdi32.dll and user32.dll here with <dllmap os="!windows">; on Windows the
 * real DLLs are used. The form's fonts reach it through PrivateFontCollection (libgdiplus), so
 * AddFontMemResourceEx keeps GDI's bookkeeping only: it counts the fonts in the block and hands back
 * a handle for it. (Registering the block with fontconfig here would not make the fonts usable by
 * name either: libgdiplus lays text out through its own pango font map, which lists fontconfig's
 * fonts once, before this form opens.) Built by build.sh next to this file.
 */
#include <stdint.h>
#include <stdlib.h>

/* One block given to AddFontMemResourceEx; the handle is its address, as GDI's is opaque. */
struct font_block {
    const void *data;
    uint32_t size;
    uint32_t fonts;
    struct font_block *next;
};

static struct font_block *blocks;

static uint32_t be32(const unsigned char *p)
{
    return ((uint32_t)p[0] << 24) | ((uint32_t)p[1] << 16) | ((uint32_t)p[2] << 8) | p[3];
}

/* Fonts in a TrueType/OpenType file (1) or collection ('ttcf': its count); 0 when it is neither. */
static uint32_t count_fonts(const unsigned char *p, uint32_t size)
{
    if (p == NULL || size < 12)
        return 0;
    uint32_t tag = be32(p);
    if (tag == 0x00010000u || tag == 0x4F54544Fu /* OTTO */ || tag == 0x74727565u /* true */)
        return 1;
    if (tag == 0x74746366u /* ttcf */)
        return be32(p + 8);
    return 0;
}

/* HANDLE AddFontMemResourceEx(PVOID pbFont, DWORD cbFont, PVOID pdv, DWORD *pcFonts) */
void *AddFontMemResourceEx(void *pbFont, uint32_t cbFont, void *pdv, uint32_t *pcFonts)
{
    (void)pdv;
    uint32_t n = count_fonts(pbFont, cbFont);
    if (pcFonts != NULL)
        *pcFonts = n;
    if (n == 0)
        return NULL;
    struct font_block *b = malloc(sizeof *b);
    if (b == NULL) {
        if (pcFonts != NULL)
            *pcFonts = 0;
        return NULL;
    }
    b->data = pbFont;
    b->size = cbFont;
    b->fonts = n;
    b->next = blocks;
    blocks = b;
    return b;
}

/* BOOL RemoveFontMemResourceEx(HANDLE h): forgets the block; 0 for a handle it never gave. */
int32_t RemoveFontMemResourceEx(void *h)
{
    for (struct font_block **p = &blocks; *p != NULL; p = &(*p)->next) {
        if (*p == h) {
            *p = (*p)->next;
            free(h);
            return 1;
        }
    }
    return 0;
}

/* BOOL ReleaseCapture(void): Mono's WinForms keeps its own capture, so there is none here to release. */
int32_t ReleaseCapture(void)
{
    return 1;
}

/*
 * int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam), as the C# declares it. The only
 * message sent is WM_NCLBUTTONDOWN with HT_CAPTION (start a window drag), which has no X11
 * counterpart here: the message is not handled and the result is 0, as Windows returns for it.
 */
int32_t SendMessage(void *hWnd, int32_t Msg, int32_t wParam, int32_t lParam)
{
    (void)hWnd;
    (void)Msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
