/* Stand-in for FBReader.dll, the EPUB renderer that the EPUB panel (EpubDisplayPanel, EPUBPLAYER.cs) drives.
   A plain reader: Start opens the book (a zip with META-INF/container.xml) only to count the
   paragraphs of its content documents; the calls set the position, font, size, colours, margins and
   highlights, and the getters answer from them in the formats the C# side parses. A page holds a
   number of paragraphs that shrinks as the font grows. It draws no text, opens no window of its own
   and posts no input messages.
   Start blocks the reader thread for the session and returns when the reader is closed, i.e. when the
   window it was given is destroyed (the panel disposed on Stop). Under Mono, window messages and
   WinForms timers are pumped by managed code, and a timer enabled on a thread that has no message
   queue (the panel's DelayTimer, enabled on the reader thread) waits until a window is activated and
   then runs on the activating thread. So, as the real reader's window takes the focus when it starts,
   Start activates the host's form on the form's own thread (Control.BeginInvoke through Mono's
   embedding API), where the host's message loop runs the timer; the reader thread itself owns no
   window and waits.
   A file that is not an EPUB leaves the reader running without a book: it has no page, so the page
   and paragraph strings are empty (outside a session they are not answered at all). */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <zlib.h>

typedef struct { int32_t Exists, ParagraphIndex, ElementIndex, CharIndex; } BoundElement;
typedef struct { BoundElement First, Second; } Pair;
typedef struct { Pair range; int32_t index; } RangeWithIndex;

#define MAX_HIGHLIGHTS 1024

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int session = 0;         /* Start is running */
static int opened = 0;          /* a book is open */
static int paragraphs = 0;      /* paragraphs of the book, numbered from 1 */
static int position = 1;        /* first paragraph on the page */
static int fontsize = 26;
static int contents = 0;        /* table of contents shown */
static int highlighting = 0;
static int width = 0, height = 0;
static int margins[4];
static uint16_t font[128];
static unsigned char text[3] = { 0, 0, 0 }, back[3] = { 255, 255, 255 }, selected[3] = { 255, 255, 0 };
static RangeWithIndex highlights[MAX_HIGHLIGHTS];
static int highlightcount = 0;
static char answer[64];
static unsigned char families[128];

/* ---- the book ---- */

static unsigned rd16(const unsigned char *p) { return p[0] | (p[1] << 8); }
static unsigned rd32(const unsigned char *p) { return p[0] | (p[1] << 8) | (p[2] << 16) | ((unsigned)p[3] << 24); }

static int endswith(const char *s, int n, const char *suffix)
{
    int m = (int)strlen(suffix);
    return n >= m && strncasecmp(s + n - m, suffix, m) == 0;
}

static int count_paragraphs(const unsigned char *s, size_t n)
{
    int count = 0;
    for (size_t i = 0; i + 2 < n; i++)
    {
        if (s[i] == '<' && (s[i + 1] == 'p' || s[i + 1] == 'P') && strchr("> \t\r\n/", s[i + 2]) != NULL)
            count++;
    }
    return count;
}

/* Inflates a deflated entry with the system zlib, loaded when first needed. */
static unsigned char *inflate_entry(const unsigned char *data, size_t size, size_t outsize)
{
    static int (*init)(z_streamp, int, const char *, int);
    static int (*step)(z_streamp, int);
    static int (*end)(z_streamp);
    if (init == NULL)
    {
        void *z = dlopen("libz.so.1", RTLD_NOW);
        if (z == NULL)
            return NULL;
        init = (int (*)(z_streamp, int, const char *, int))dlsym(z, "inflateInit2_");
        step = (int (*)(z_streamp, int))dlsym(z, "inflate");
        end = (int (*)(z_streamp))dlsym(z, "inflateEnd");
        if (init == NULL || step == NULL || end == NULL)
        {
            init = NULL;
            return NULL;
        }
    }
    unsigned char *out = malloc(outsize + 1);
    if (out == NULL)
        return NULL;
    z_stream zs;
    memset(&zs, 0, sizeof zs);
    zs.next_in = (unsigned char *)data;
    zs.avail_in = (uInt)size;
    zs.next_out = out;
    zs.avail_out = (uInt)outsize;
    if (init(&zs, -15, ZLIB_VERSION, (int)sizeof(z_stream)) != Z_OK)
    {
        free(out);
        return NULL;
    }
    int r = step(&zs, Z_FINISH);
    end(&zs);
    if (r != Z_STREAM_END)
    {
        free(out);
        return NULL;
    }
    return out;
}

/* Reads the zip's central directory: an EPUB has META-INF/container.xml; the paragraphs are
   counted in its (x)html documents. Returns the count, or -1 when the file is no EPUB. */
static int read_book(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (f == NULL)
        return -1;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *z = n > 22 ? malloc(n) : NULL;
    if (z == NULL || fread(z, 1, n, f) != (size_t)n)
    {
        fclose(f);
        free(z);
        return -1;
    }
    fclose(f);
    long eocd = -1;
    for (long i = n - 22; i >= 0 && i >= n - 22 - 65535; i--)
    {
        if (rd32(z + i) == 0x06054b50)
        {
            eocd = i;
            break;
        }
    }
    int container = 0, count = 0;
    if (eocd >= 0)
    {
        unsigned entries = rd16(z + eocd + 10);
        long p = rd32(z + eocd + 16);
        for (unsigned e = 0; e < entries && p + 46 <= eocd && rd32(z + p) == 0x02014b50; e++)
        {
            unsigned method = rd16(z + p + 10);
            size_t csize = rd32(z + p + 20), usize = rd32(z + p + 24);
            unsigned namelen = rd16(z + p + 28), extra = rd16(z + p + 30), comment = rd16(z + p + 32);
            long local = rd32(z + p + 42);
            const char *name = (const char *)z + p + 46;
            if (p + 46 + namelen > eocd)
                break;
            if (namelen == 22 && strncmp(name, "META-INF/container.xml", 22) == 0)
                container = 1;
            if ((endswith(name, namelen, ".xhtml") || endswith(name, namelen, ".html") || endswith(name, namelen, ".htm"))
                && local + 30 <= n)
            {
                long data = local + 30 + rd16(z + local + 26) + rd16(z + local + 28);
                if (data + (long)csize <= n)
                {
                    if (method == 0)
                        count += count_paragraphs(z + data, csize);
                    else if (method == 8)
                    {
                        unsigned char *u = inflate_entry(z + data, csize, usize);
                        if (u != NULL)
                        {
                            count += count_paragraphs(u, usize);
                            free(u);
                        }
                    }
                }
            }
            p += 46 + namelen + extra + comment;
        }
    }
    free(z);
    if (!container)
        return -1;
    return count > 0 ? count : 1;
}

/* ---- the page ---- */

static int per_page(void)
{
    int k = 260 / (fontsize > 0 ? fontsize : 1);
    return k > 0 ? k : 1;
}

static int last_start(void)
{
    int s = paragraphs - per_page() + 1;
    return s > 1 ? s : 1;
}

static void go_to(int paragraph)
{
    contents = 0;
    if (paragraph < 1)
        paragraph = 1;
    if (paragraph > last_start())
        paragraph = last_start();
    position = paragraph;
}

static intptr_t reply(const char *s, int *length)
{
    *length = (int)strlen(s);
    return (intptr_t)s;
}

int Resize(int w, int h);

/* ---- the reader's thread: Mono's embedding API ---- */

typedef void *(*image_loaded_t)(const char *);
typedef void *(*class_from_name_t)(void *, const char *, const char *);
typedef void *(*method_from_name_t)(void *, const char *, int);
typedef void *(*runtime_invoke_t)(void *, void *, void **, void **);
typedef void *(*desc_new_t)(const char *, int);
typedef void *(*desc_search_t)(void *, void *);
typedef void *(*get_t)(void);
typedef void *(*type_object_t)(void *, void *);
typedef void *(*string_new_t)(void *, const char *);
typedef void *(*class_type_t)(void *);
typedef void *(*unbox_t)(void *);

#define MONO(name) dlsym(RTLD_DEFAULT, "mono_" name)

static char *from_bstr(const uint16_t *s)
{
    size_t n = 0;
    while (s[n] != 0)
        n++;
    char *out = malloc(n * 3 + 1), *o = out;
    for (size_t i = 0; i < n; i++)
    {
        unsigned c = s[i];
        if (c >= 0xd800 && c < 0xdc00 && i + 1 < n)
            c = 0x10000 + ((c - 0xd800) << 10) + (s[++i] - 0xdc00);
        if (c < 0x80)
            *o++ = (char)c;
        else if (c < 0x800)
        {
            *o++ = (char)(0xc0 | (c >> 6));
            *o++ = (char)(0x80 | (c & 0x3f));
        }
        else if (c < 0x10000)
        {
            *o++ = (char)(0xe0 | (c >> 12));
            *o++ = (char)(0x80 | ((c >> 6) & 0x3f));
            *o++ = (char)(0x80 | (c & 0x3f));
        }
        else
        {
            *o++ = (char)(0xf0 | (c >> 18));
            *o++ = (char)(0x80 | ((c >> 12) & 0x3f));
            *o++ = (char)(0x80 | ((c >> 6) & 0x3f));
            *o++ = (char)(0x80 | (c & 0x3f));
        }
    }
    *o = 0;
    return out;
}

int Start(int argc, void **argv, const uint16_t *filepath, intptr_t hwnd)
{
    image_loaded_t image_loaded = (image_loaded_t)MONO("image_loaded");
    class_from_name_t class_from_name = (class_from_name_t)MONO("class_from_name");
    method_from_name_t method_from_name = (method_from_name_t)MONO("class_get_method_from_name");
    runtime_invoke_t invoke = (runtime_invoke_t)MONO("runtime_invoke");
    desc_new_t desc_new = (desc_new_t)MONO("method_desc_new");
    desc_search_t desc_search = (desc_search_t)MONO("method_desc_search_in_class");
    get_t domain_get = (get_t)MONO("domain_get"), corlib = (get_t)MONO("get_corlib");
    type_object_t type_object = (type_object_t)MONO("type_get_object");
    string_new_t string_new = (string_new_t)MONO("string_new");
    class_type_t class_type = (class_type_t)MONO("class_get_type");
    unbox_t unbox = (unbox_t)MONO("object_unbox");
    void *swf = image_loaded != NULL ? image_loaded("System.Windows.Forms") : NULL;
    if (swf == NULL || class_from_name == NULL || method_from_name == NULL || invoke == NULL || desc_new == NULL
        || desc_search == NULL || domain_get == NULL || corlib == NULL || type_object == NULL || string_new == NULL
        || class_type == NULL || unbox == NULL)
        return -1;
    void *control = class_from_name(swf, "System.Windows.Forms", "Control");
    void *fromhandle = method_from_name(control, "FromHandle", 1);
    void *findform = method_from_name(control, "FindForm", 0);
    void *getwidth = method_from_name(control, "get_Width", 0), *getheight = method_from_name(control, "get_Height", 0);
    void *begininvoke = method_from_name(control, "BeginInvoke", 1);
    void *invoker = class_from_name(swf, "System.Windows.Forms", "MethodInvoker");
    void *create = desc_search(desc_new("System.Delegate:CreateDelegate(System.Type,object,string)", 1),
                               class_from_name(corlib(), "System", "Delegate"));
    if (fromhandle == NULL || findform == NULL || getwidth == NULL || getheight == NULL || begininvoke == NULL || invoker == NULL || create == NULL)
        return -1;

    /* Open the book; Mono maps the host's backslash paths for managed code only. */
    int count = -1;
    if (filepath != NULL)
    {
        char *path = from_bstr(filepath);
        count = read_book(path);
        if (count < 0)
        {
            for (char *c = path; *c; c++)
                if (*c == '\\')
                    *c = '/';
            count = read_book(path);
        }
        free(path);
    }
    pthread_mutex_lock(&lock);
    session = 1;
    opened = count > 0;
    paragraphs = count > 0 ? count : 0;
    position = 1;
    contents = 0;
    highlighting = 0;
    highlightcount = 0;
    pthread_mutex_unlock(&lock);

    /* The reader's page fills the window it was given; later sizes come through Resize. */
    void *exc = NULL;
    void *args[3] = { &hwnd };
    void *window = invoke(fromhandle, NULL, args, &exc);
    if (window != NULL)
    {
        void *w = invoke(getwidth, window, NULL, &exc), *h = invoke(getheight, window, NULL, &exc);
        if (w != NULL && h != NULL)
            Resize(*(int *)unbox(w), *(int *)unbox(h));
    }
    /* The reader window takes the focus, which activates the host's form, on the form's own thread. */
    void *form = window != NULL ? invoke(findform, window, NULL, &exc) : NULL;
    if (form != NULL)
    {
        void *domain = domain_get();
        args[0] = type_object(domain, class_type(invoker));
        args[1] = form;
        args[2] = string_new(domain, "Activate");
        void *activate = invoke(create, NULL, args, &exc);
        if (activate != NULL && exc == NULL)
        {
            args[0] = activate;
            invoke(begininvoke, form, args, &exc);
        }
    }

    /* The session lasts as long as the window. */
    for (;;)
    {
        exc = NULL;
        args[0] = &hwnd;
        if (invoke(fromhandle, NULL, args, &exc) == NULL)
            break;
        usleep(20000);
    }

    pthread_mutex_lock(&lock);
    session = 0;
    opened = 0;
    pthread_mutex_unlock(&lock);
    return 0;
}

/* ---- the calls ---- */

int Resize(int w, int h)
{
    width = w;
    height = h;
    return 0;
}

void ShowContents(void)
{
    contents = 1;
}

int isInContentsMode(void)
{
    return contents;
}

int GetContentsParagraphID(void)
{
    return opened ? 0 : -1;
}

void SetBackground(unsigned char r, unsigned char g, unsigned char b)
{
    back[0] = r; back[1] = g; back[2] = b;
}

void SetTextcolor(unsigned char r, unsigned char g, unsigned char b)
{
    text[0] = r; text[1] = g; text[2] = b;
}

void SetSelectedBackground(unsigned char r, unsigned char g, unsigned char b)
{
    selected[0] = r; selected[1] = g; selected[2] = b;
}

static intptr_t colour(const unsigned char *c, int *length)
{
    static char s[3][16];
    static int i;
    char *out = s[i++ % 3];
    snprintf(out, 16, "%d|%d|%d", c[0], c[1], c[2]);
    return reply(out, length);
}

intptr_t GetBackground(int *length) { return colour(back, length); }
intptr_t GetTextcolor(int *length) { return colour(text, length); }
intptr_t GetSelectedBackground(int *length) { return colour(selected, length); }

int SetFontSize(int size)
{
    pthread_mutex_lock(&lock);
    if (size > 0)
        fontsize = size;
    if (position > last_start())
        position = last_start();
    pthread_mutex_unlock(&lock);
    return 0;
}

int SetFont(const uint16_t *name)
{
    size_t i = 0;
    if (name != NULL)
        for (; name[i] != 0 && i < 127; i++)
            font[i] = name[i];
    font[i] = 0;
    return 0;
}

/* The families of fontconfig's generic names, which every Linux system resolves; UTF-16. */
intptr_t GetFontFamily(int *length)
{
    const char *list = "Serif|Sans|Monospace";
    size_t n = strlen(list);
    for (size_t i = 0; i < n; i++)
    {
        families[2 * i] = (unsigned char)list[i];
        families[2 * i + 1] = 0;
    }
    *length = (int)(2 * n);
    return (intptr_t)families;
}

int RestSettings(void)
{
    fontsize = 26;
    font[0] = 0;
    memset(text, 0, 3);
    memset(back, 255, 3);
    selected[0] = 255; selected[1] = 255; selected[2] = 0;
    memset(margins, 0, sizeof margins);
    return 0;
}

void SetMargin(int left, int top, int right, int bottom)
{
    margins[0] = left; margins[1] = top; margins[2] = right; margins[3] = bottom;
}

void SetFBFocus(void)
{
}

int GetReaderWindowID(void)
{
    return 0;
}

void RefreshWindow(void)
{
}

void PageForward(void)
{
    pthread_mutex_lock(&lock);
    go_to(position + per_page());
    pthread_mutex_unlock(&lock);
}

void PageBackword(void)
{
    pthread_mutex_lock(&lock);
    go_to(position - per_page());
    pthread_mutex_unlock(&lock);
}

void GoToLastPage(void)
{
    pthread_mutex_lock(&lock);
    go_to(paragraphs);
    pthread_mutex_unlock(&lock);
}

void GoToParagraph(int paragraph)
{
    pthread_mutex_lock(&lock);
    go_to(paragraph);
    pthread_mutex_unlock(&lock);
}

/* A position below 1 names no paragraph and is ignored. */
void GotoPosition(int paragraph)
{
    pthread_mutex_lock(&lock);
    if (paragraph >= 1)
        go_to(paragraph);
    pthread_mutex_unlock(&lock);
}

/* "current/total/isFirst/isLast"; empty without a book. */
intptr_t GetPageString(int *length)
{
    if (!session)
        return 0;
    if (!opened)
        return reply("", length);
    pthread_mutex_lock(&lock);
    snprintf(answer, sizeof answer, "%d/%d/%s/%s", position, paragraphs,
             position <= 1 ? "true" : "false", position >= last_start() ? "true" : "false");
    pthread_mutex_unlock(&lock);
    return reply(answer, length);
}

/* "first|last" paragraph on the page; empty without a book. */
intptr_t GetParagraphRange(int *length)
{
    static char s[32];
    if (!session)
        return 0;
    if (!opened)
        return reply("", length);
    pthread_mutex_lock(&lock);
    int last = position + per_page() - 1;
    snprintf(s, sizeof s, "%d|%d", position, last < paragraphs ? last : paragraphs);
    pthread_mutex_unlock(&lock);
    return reply(s, length);
}

/* "paragraph|element|char" under a point: the page's paragraphs are stacked evenly from top to
   bottom, and each is taken as ten elements across. */
intptr_t GetCurrentCursorInfo(int x, int y, int *length)
{
    static char s[48];
    if (!opened || width <= 0 || height <= 0 || x < 0 || y < 0 || x >= width || y >= height)
        return 0;
    pthread_mutex_lock(&lock);
    int paragraph = position + y * per_page() / height;
    if (paragraph > paragraphs)
        paragraph = paragraphs;
    snprintf(s, sizeof s, "%d|%d|%d", paragraph, x * 10 / width, 0);
    pthread_mutex_unlock(&lock);
    return reply(s, length);
}

void HighlightOnOff(int on)
{
    highlighting = on;
}

void InstallMyHighlights(RangeWithIndex *ranges, int length)
{
    pthread_mutex_lock(&lock);
    highlightcount = 0;
    for (int i = 0; ranges != NULL && i < length && i < MAX_HIGHLIGHTS; i++)
        highlights[highlightcount++] = ranges[i];
    pthread_mutex_unlock(&lock);
}

int GetAllHighlights(RangeWithIndex **ranges, int *length)
{
    pthread_mutex_lock(&lock);
    *ranges = highlights;
    *length = highlightcount;
    pthread_mutex_unlock(&lock);
    return 1;
}

int DeleteHighlight(RangeWithIndex *range)
{
    int deleted = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < highlightcount; i++)
    {
        if (highlights[i].index == range->index
            && highlights[i].range.First.ParagraphIndex == range->range.First.ParagraphIndex
            && highlights[i].range.Second.ParagraphIndex == range->range.Second.ParagraphIndex)
        {
            memmove(highlights + i, highlights + i + 1, (highlightcount - i - 1) * sizeof(RangeWithIndex));
            highlightcount--;
            deleted = 1;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return deleted;
}
