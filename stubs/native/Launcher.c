/* Stand-in for Launcher.dll, the native PDF engine that the PDF panel's EBookPlayer.cs imports. It hands on to PDFium
   (libpdfium.so from the NuGet package bblanchon.PDFium.Linux), loaded at run time from the folder of this
   library: open, page count and sizes, render at the set DPI into a complete BMP image, outline strings and
   text-line rectangles. One document and one current page at a time; every call is serialised, since the
   thumbnail thread renders through the same engine. Protected .geb books stay refused (an SA error). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef void *HDOC;
typedef void *HPAGE;
typedef void *HBMP;
typedef void *HTEXT;
typedef void *HMARK;

static struct
{
    void (*InitLibrary)(void);
    HDOC (*LoadDocument)(const char *, const char *);
    unsigned long (*GetLastError)(void);
    int (*GetPageCount)(HDOC);
    HPAGE (*LoadPage)(HDOC, int);
    void (*ClosePage)(HPAGE);
    void (*CloseDocument)(HDOC);
    int (*GetPageSizeByIndex)(HDOC, int, double *, double *);
    HBMP (*BitmapCreate)(int, int, int);
    int (*BitmapFillRect)(HBMP, int, int, int, int, unsigned long);
    void (*RenderPageBitmap)(HBMP, HPAGE, int, int, int, int, int, int);
    void *(*BitmapGetBuffer)(HBMP);
    int (*BitmapGetStride)(HBMP);
    void (*BitmapDestroy)(HBMP);
    HMARK (*BookmarkGetFirstChild)(HDOC, HMARK);
    HMARK (*BookmarkGetNextSibling)(HDOC, HMARK);
    unsigned long (*BookmarkGetTitle)(HMARK, void *, unsigned long);
    void *(*BookmarkGetDest)(HDOC, HMARK);
    void *(*BookmarkGetAction)(HMARK);
    void *(*ActionGetDest)(HDOC, void *);
    int (*DestGetDestPageIndex)(HDOC, void *);
    HTEXT (*TextLoadPage)(HPAGE);
    void (*TextClosePage)(HTEXT);
    int (*TextCountRects)(HTEXT, int, int);
    int (*TextGetRect)(HTEXT, int, double *, double *, double *, double *);
} pdf;

#define TEXT_SIZE 5120 /* the panel copies this many bytes from the outline and line buffers */

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int loaded = 0;
static HDOC doc = NULL;
static int currentPage = 1;
static float dpi = 72.0f;
static float renderDpi = 72.0f; /* the DPI of the last render, which the line rectangles follow */
static unsigned char *bmp = NULL;
static long bmpSize = 0;
static int saError = 0;
static char outline[TEXT_SIZE + 4];
static char lines[TEXT_SIZE + 4];

static int loadPdfium(void)
{
    if (loaded)
        return loaded > 0;
    loaded = -1;
    Dl_info info;
    char path[4096];
    void *lib = NULL;
    if (dladdr((void *)&loadPdfium, &info) && info.dli_fname)
    {
        snprintf(path, sizeof(path), "%s", info.dli_fname);
        char *slash = strrchr(path, '/');
        if (slash)
        {
            strcpy(slash + 1, "libpdfium.so");
            lib = dlopen(path, RTLD_NOW);
        }
    }
    if (!lib)
        lib = dlopen("libpdfium.so", RTLD_NOW);
    if (!lib)
        return 0;
#define BIND(field, name) if (!(*(void **)&pdf.field = dlsym(lib, name))) return 0
    BIND(InitLibrary, "FPDF_InitLibrary");
    BIND(LoadDocument, "FPDF_LoadDocument");
    BIND(GetLastError, "FPDF_GetLastError");
    BIND(GetPageCount, "FPDF_GetPageCount");
    BIND(LoadPage, "FPDF_LoadPage");
    BIND(ClosePage, "FPDF_ClosePage");
    BIND(CloseDocument, "FPDF_CloseDocument");
    BIND(GetPageSizeByIndex, "FPDF_GetPageSizeByIndex");
    BIND(BitmapCreate, "FPDFBitmap_Create");
    BIND(BitmapFillRect, "FPDFBitmap_FillRect");
    BIND(RenderPageBitmap, "FPDF_RenderPageBitmap");
    BIND(BitmapGetBuffer, "FPDFBitmap_GetBuffer");
    BIND(BitmapGetStride, "FPDFBitmap_GetStride");
    BIND(BitmapDestroy, "FPDFBitmap_Destroy");
    BIND(BookmarkGetFirstChild, "FPDFBookmark_GetFirstChild");
    BIND(BookmarkGetNextSibling, "FPDFBookmark_GetNextSibling");
    BIND(BookmarkGetTitle, "FPDFBookmark_GetTitle");
    BIND(BookmarkGetDest, "FPDFBookmark_GetDest");
    BIND(BookmarkGetAction, "FPDFBookmark_GetAction");
    BIND(ActionGetDest, "FPDFAction_GetDest");
    BIND(DestGetDestPageIndex, "FPDFDest_GetDestPageIndex");
    BIND(TextLoadPage, "FPDFText_LoadPage");
    BIND(TextClosePage, "FPDFText_ClosePage");
    BIND(TextCountRects, "FPDFText_CountRects");
    BIND(TextGetRect, "FPDFText_GetRect");
#undef BIND
    pdf.InitLibrary();
    loaded = 1;
    return 1;
}

/* UTF-16 code units to UTF-8; returns the bytes written (out is always ended by a zero). */
static int utf16ToUtf8(const uint16_t *in, int count, char *out, int outSize)
{
    int n = 0;
    for (int i = 0; i < count && in[i]; i++)
    {
        uint32_t c = in[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < count && in[i + 1] >= 0xDC00 && in[i + 1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (in[i + 1] - 0xDC00);
            i++;
        }
        char b[4];
        int len;
        if (c < 0x80) { b[0] = (char)c; len = 1; }
        else if (c < 0x800) { b[0] = (char)(0xC0 | (c >> 6)); b[1] = (char)(0x80 | (c & 0x3F)); len = 2; }
        else if (c < 0x10000) { b[0] = (char)(0xE0 | (c >> 12)); b[1] = (char)(0x80 | ((c >> 6) & 0x3F)); b[2] = (char)(0x80 | (c & 0x3F)); len = 3; }
        else { b[0] = (char)(0xF0 | (c >> 18)); b[1] = (char)(0x80 | ((c >> 12) & 0x3F)); b[2] = (char)(0x80 | ((c >> 6) & 0x3F)); b[3] = (char)(0x80 | (c & 0x3F)); len = 4; }
        if (n + len >= outSize)
            break;
        memcpy(out + n, b, len);
        n += len;
    }
    out[n] = 0;
    return n;
}

static void closeDocument(void)
{
    if (doc)
        pdf.CloseDocument(doc);
    doc = NULL;
    free(bmp);
    bmp = NULL;
    bmpSize = 0;
    currentPage = 1;
}

/* Page size in points (72 points = 100 %), pages counted from 1. */
static int pageSize(int pageNumber, double *w, double *h)
{
    *w = *h = 0;
    return doc && pdf.GetPageSizeByIndex(doc, pageNumber - 1, w, h);
}

int LoadPDFWithByte(const uint16_t *filePath, int startPage, int filePathLength, const void *pwd, int pwdLength)
{
    char path[4096];
    int result = 0;
    pthread_mutex_lock(&lock);
    closeDocument();
    utf16ToUtf8(filePath, filePathLength, path, sizeof(path));
    size_t len = strlen(path);
    if (len >= 4 && strcasecmp(path + len - 4, ".geb") == 0)
    {
        saError = 0x04; /* no permission: protected books open only through SAWrapper */
        result = 8;
    }
    else if (!loadPdfium())
    {
        result = 1;
    }
    else
    {
        doc = pdf.LoadDocument(path, NULL);
        if (!doc)
        {
            switch (pdf.GetLastError())
            {
            case 3: result = 3; break;  /* format: damaged */
            case 4: result = 4; break;  /* password: encrypted */
            case 5: result = 8; break;  /* security handler */
            default: result = 1; break; /* file missing or unreadable */
            }
        }
        else if (pdf.GetPageCount(doc) < 1)
        {
            closeDocument();
            result = 3;
        }
        else
        {
            currentPage = startPage < 1 ? 1 : startPage;
        }
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int64_t GetTotalPageNumber(void)
{
    pthread_mutex_lock(&lock);
    int64_t count = doc ? pdf.GetPageCount(doc) : 0;
    pthread_mutex_unlock(&lock);
    return count;
}

int GoToPage(int64_t pageNumber)
{
    int result = -1;
    pthread_mutex_lock(&lock);
    if (doc && pageNumber >= 1 && pageNumber <= pdf.GetPageCount(doc))
    {
        currentPage = (int)pageNumber;
        result = 0;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

void SetRenderDPI(float value)
{
    pthread_mutex_lock(&lock);
    if (value > 0)
        dpi = value;
    pthread_mutex_unlock(&lock);
}

int GetPageOriginalWidth(int pageNumber)
{
    double w, h;
    pthread_mutex_lock(&lock);
    pageSize(pageNumber, &w, &h);
    pthread_mutex_unlock(&lock);
    return (int)w;
}

int GetPageOriginalHeight(int pageNumber)
{
    double w, h;
    pthread_mutex_lock(&lock);
    pageSize(pageNumber, &w, &h);
    pthread_mutex_unlock(&lock);
    return (int)h;
}

static void put32(unsigned char *p, uint32_t v)
{
    p[0] = (unsigned char)v; p[1] = (unsigned char)(v >> 8); p[2] = (unsigned char)(v >> 16); p[3] = (unsigned char)(v >> 24);
}

/* Renders the current page at the set DPI into a 32-bit BMP file image (opaque; Mono's PictureBox does not
   draw 24-bit BMP streams), kept for GetBMPSize/GetBitMap. */
int64_t RenderPage(int64_t handle, int isForce)
{
    int64_t result = -1;
    pthread_mutex_lock(&lock);
    free(bmp);
    bmp = NULL;
    bmpSize = 0;
    double w, h;
    HPAGE page = NULL;
    if (pageSize(currentPage, &w, &h) && (page = pdf.LoadPage(doc, currentPage - 1)))
    {
        renderDpi = dpi;
        int width = (int)((int)w * dpi / 72.0f);
        int height = (int)((int)h * dpi / 72.0f);
        if (width < 1) width = 1;
        if (height < 1) height = 1;
        HBMP bitmap = pdf.BitmapCreate(width, height, 0);
        if (bitmap)
        {
            pdf.BitmapFillRect(bitmap, 0, 0, width, height, 0xFFFFFFFFUL);
            pdf.RenderPageBitmap(bitmap, page, 0, 0, width, height, 0, 0x01 /* annotations */);
            const unsigned char *src = pdf.BitmapGetBuffer(bitmap);
            int stride = pdf.BitmapGetStride(bitmap);
            int row = width * 4;
            long size = 54 + (long)row * height;
            bmp = calloc(1, size);
            if (bmp)
            {
                bmp[0] = 'B'; bmp[1] = 'M';
                put32(bmp + 2, (uint32_t)size);
                put32(bmp + 10, 54);
                put32(bmp + 14, 40);
                put32(bmp + 18, (uint32_t)width);
                put32(bmp + 22, (uint32_t)height);
                bmp[26] = 1;
                bmp[28] = 32;
                put32(bmp + 34, (uint32_t)(row * height));
                put32(bmp + 38, 2835);
                put32(bmp + 42, 2835);
                for (int y = 0; y < height; y++)
                {
                    const unsigned char *s = src + (long)(height - 1 - y) * stride; /* BMP rows go bottom-up */
                    unsigned char *d = bmp + 54 + (long)y * row;
                    memcpy(d, s, row);
                    for (int x = 0; x < width; x++)
                        d[x * 4 + 3] = 0xFF;
                }
                bmpSize = size;
                result = 0;
            }
            pdf.BitmapDestroy(bitmap);
        }
        pdf.ClosePage(page);
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int64_t GetBMPSize(void)
{
    pthread_mutex_lock(&lock);
    int64_t size = bmpSize;
    pthread_mutex_unlock(&lock);
    return size;
}

int GetBitMap(unsigned char *pic)
{
    pthread_mutex_lock(&lock);
    int result = -1;
    if (bmp && pic)
    {
        memcpy(pic, bmp, bmpSize);
        result = 0;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int GetTotalOutLineNumber(void)
{
    int count = 0;
    pthread_mutex_lock(&lock);
    if (doc)
        for (HMARK m = pdf.BookmarkGetFirstChild(doc, NULL); m && count < 10000; m = pdf.BookmarkGetNextSibling(doc, m))
            count++;
    pthread_mutex_unlock(&lock);
    return count;
}

/* Appends one "text;page;childcount" entry and then its children, each entry ended by '='. */
static void appendOutline(HMARK mark, int depth, int *used)
{
    uint16_t title[512];
    char text[1024];
    char entry[1200];
    unsigned long bytes = pdf.BookmarkGetTitle(mark, title, sizeof(title));
    if (bytes > sizeof(title))
        bytes = 0;
    utf16ToUtf8(title, (int)(bytes / 2), text, sizeof(text));
    for (char *c = text; *c; c++)
        if (*c == ';' || *c == '=')
            *c = ' ';
    void *dest = pdf.BookmarkGetDest(doc, mark);
    if (!dest)
    {
        void *action = pdf.BookmarkGetAction(mark);
        if (action)
            dest = pdf.ActionGetDest(doc, action);
    }
    int page = dest ? pdf.DestGetDestPageIndex(doc, dest) + 1 : 0;
    int children = 0;
    if (depth < 32)
        for (HMARK c = pdf.BookmarkGetFirstChild(doc, mark); c; c = pdf.BookmarkGetNextSibling(doc, c))
            children++;
    int len = snprintf(entry, sizeof(entry), "%s;%d;%d=", text, page < 0 ? 0 : page, children);
    if (*used + len < TEXT_SIZE)
    {
        memcpy(outline + *used, entry, len);
        *used += len;
    }
    if (children > 0)
        for (HMARK c = pdf.BookmarkGetFirstChild(doc, mark); c; c = pdf.BookmarkGetNextSibling(doc, c))
            appendOutline(c, depth + 1, used);
}

/* The index-th (from 1) top-level outline entry as a pre-order listing of its tree. */
char *GetOutLine(int64_t index)
{
    char *result = NULL;
    pthread_mutex_lock(&lock);
    memset(outline, 0, sizeof(outline));
    if (doc)
    {
        HMARK m = pdf.BookmarkGetFirstChild(doc, NULL);
        for (int64_t i = 1; m && i < index; i++)
            m = pdf.BookmarkGetNextSibling(doc, m);
        if (m && index >= 1)
        {
            int used = 0;
            appendOutline(m, 0, &used);
            result = outline;
        }
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* The text lines of a page (from 1) as "line N left , top , right , bottom;" in pixels at the DPI of the last
   render (the panel also sets a tenth of that DPI after drawing a page, and lists the lines after that). */
char *LoadLinePosition(int64_t pageNumber)
{
    char *result = NULL;
    double w, h;
    HPAGE page = NULL;
    pthread_mutex_lock(&lock);
    memset(lines, 0, sizeof(lines));
    if (pageSize((int)pageNumber, &w, &h) && (page = pdf.LoadPage(doc, (int)pageNumber - 1)))
    {
        HTEXT text = pdf.TextLoadPage(page);
        if (text)
        {
            double scale = renderDpi / 72.0, l, t, r, b;
            double L = 0, T = 0, R = 0, B = 0;
            int count = pdf.TextCountRects(text, 0, -1), number = 0, used = 0, open = 0;
            for (int i = 0; i <= count; i++)
            {
                int have = i < count && pdf.TextGetRect(text, i, &l, &t, &r, &b);
                if (have && open)
                {
                    /* a rectangle overlapping the open line by half its height belongs to it */
                    double overlap = (t < T ? t : T) - (b > B ? b : B);
                    double least = (t - b) < (T - B) ? (t - b) : (T - B);
                    if (overlap > least / 2)
                    {
                        if (l < L) L = l;
                        if (r > R) R = r;
                        if (t > T) T = t;
                        if (b < B) B = b;
                        continue;
                    }
                }
                if (open)
                {
                    char entry[128];
                    int len = snprintf(entry, sizeof(entry), "line %d %d , %d , %d , %d;", number + 1,
                                       (int)(L * scale), (int)((h - T) * scale), (int)(R * scale + 0.5), (int)((h - B) * scale + 0.5));
                    if (used + len >= TEXT_SIZE)
                        break;
                    memcpy(lines + used, entry, len);
                    used += len;
                    number++;
                    open = 0;
                }
                if (have)
                {
                    L = l; T = t; R = r; B = b;
                    open = 1;
                }
            }
            pdf.TextClosePage(text);
        }
        pdf.ClosePage(page);
        result = lines;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int Dispose(void)
{
    pthread_mutex_lock(&lock);
    closeDocument();
    pthread_mutex_unlock(&lock);
    return 0;
}

int GetSAErrorcode(void)
{
    pthread_mutex_lock(&lock);
    int e = saError;
    pthread_mutex_unlock(&lock);
    return e;
}

void ResetSAErrorcode(void)
{
    pthread_mutex_lock(&lock);
    saError = 0;
    pthread_mutex_unlock(&lock);
}

/* The database path is where the real engine keeps the keys of protected books; plain PDF needs none. */
void SetDBPath(const uint16_t *path, int length)
{
}
