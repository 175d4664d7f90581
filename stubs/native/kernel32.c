/* Stand-in for kernel32.dll (Windows): SetErrorMode, and CreateFileMapping / MapViewOfFile over
   POSIX named shared memory (shm_open + mmap), so a second process opening the same name sees the
   same bytes. The handle is the shared-memory descriptor plus one; a name this process created is
   unlinked when the process ends, as Windows drops a named mapping when its creator closes. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/mman.h>
#include <sys/stat.h>

static unsigned int error_mode;

unsigned int SetErrorMode(unsigned int mode)
{
    unsigned int previous = error_mode;
    error_mode = mode;
    return previous;
}

#define MAX_CREATED 16
static char *created[MAX_CREATED];
static int created_count;

__attribute__((destructor)) static void unlink_created(void)
{
    for (int i = 0; i < created_count; i++)
        shm_unlink(created[i]);
}

/* name: UTF-8 (CharSet.Auto and Ansi under Mono on Linux) */
void *CreateFileMapping(void *hFile, void *lpAttributes, unsigned int flProtect,
                        unsigned int dwMaxSizeHigh, unsigned int dwMaxSizeLow, const char *lpName)
{
    char shmname[512];
    size_t n;
    int fd;
    uint64_t size = ((uint64_t)dwMaxSizeHigh << 32) | dwMaxSizeLow;

    if (lpName == NULL || (n = strlen(lpName)) == 0 || n > sizeof(shmname) - 2)
        return NULL;
    shmname[0] = '/';
    for (size_t i = 0; i <= n; i++)
        shmname[i + 1] = lpName[i] == '/' ? '_' : lpName[i];

    fd = shm_open(shmname, O_RDWR | O_CREAT | O_EXCL, 0600);
    if (fd >= 0)
    {
        if (ftruncate(fd, (off_t)size) != 0)
        {
            close(fd);
            shm_unlink(shmname);
            return NULL;
        }
        if (created_count < MAX_CREATED)
            created[created_count++] = strdup(shmname);
    }
    else
    {
        fd = shm_open(shmname, O_RDWR, 0600);
        if (fd < 0)
            return NULL;
    }
    return (void *)(intptr_t)(fd + 1);
}

void *CreateFileMappingA(void *hFile, void *lpAttributes, unsigned int flProtect,
                         unsigned int dwMaxSizeHigh, unsigned int dwMaxSizeLow, const char *lpName)
{
    return CreateFileMapping(hFile, lpAttributes, flProtect, dwMaxSizeHigh, dwMaxSizeLow, lpName);
}

/* name: UTF-16 (CharSet.Unicode) */
void *CreateFileMappingW(void *hFile, void *lpAttributes, unsigned int flProtect,
                         unsigned int dwMaxSizeHigh, unsigned int dwMaxSizeLow, const uint16_t *lpName)
{
    char name[510];
    size_t o = 0;

    if (lpName == NULL)
        return NULL;
    for (; *lpName && o + 4 < sizeof(name); lpName++)
    {
        uint32_t c = *lpName;
        if (c >= 0xD800 && c < 0xDC00 && lpName[1] >= 0xDC00 && lpName[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++lpName - 0xDC00);
        if (c < 0x80)
            name[o++] = (char)c;
        else if (c < 0x800)
        {
            name[o++] = (char)(0xC0 | (c >> 6));
            name[o++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            name[o++] = (char)(0xE0 | (c >> 12));
            name[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            name[o++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            name[o++] = (char)(0xF0 | (c >> 18));
            name[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            name[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            name[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    name[o] = 0;
    return CreateFileMapping(hFile, lpAttributes, flProtect, dwMaxSizeHigh, dwMaxSizeLow, name);
}

/* FILE_MAP_WRITE (2, part of FILE_MAP_ALL_ACCESS) maps read-write, otherwise read-only;
   dwNumberOfBytesToMap 0 maps from the offset to the end. */
void *MapViewOfFile(void *hFileMappingObject, unsigned int dwDesiredAccess,
                    unsigned int dwFileOffsetHigh, unsigned int dwFileOffsetLow, size_t dwNumberOfBytesToMap)
{
    int fd = (int)(intptr_t)hFileMappingObject - 1;
    uint64_t offset = ((uint64_t)dwFileOffsetHigh << 32) | dwFileOffsetLow;
    struct stat st;
    void *p;

    if (fd < 0 || fstat(fd, &st) != 0 || offset >= (uint64_t)st.st_size)
        return NULL;
    if (dwNumberOfBytesToMap == 0)
        dwNumberOfBytesToMap = (size_t)(st.st_size - offset);
    p = mmap(NULL, dwNumberOfBytesToMap, (dwDesiredAccess & 2) ? PROT_READ | PROT_WRITE : PROT_READ,
             MAP_SHARED, fd, (off_t)offset);
    return p == MAP_FAILED ? NULL : p;
}
