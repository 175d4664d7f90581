/* Stand-in for SAWrapper.dll, the library for protected content and the card check. It is a
   licence check and stays in force: it always refuses. No drive is a card, no PIN verifies, no
   protected file opens (no bytes, zero length, no metadata), and errors answer no permission. */
#include <stdint.h>
#include <stddef.h>

#define NO_PERMISSION 4

/* a lyric is read as a fixed 4 KB block: an empty one holds no tag */
static unsigned char empty_lyric[4096];

int SAIsGSICard(const void *driver)
{
    return 0;
}

void *SAGetCardName(const void *path, int *length)
{
    *length = 0;
    return NULL;
}

void SAVerifyPin(const void *path, const uint16_t *pwd, int pwd_length, int *result)
{
    *result = 0;
}

void SAClearPin(void)
{
}

int SAGetExceptions(void)
{
    return NO_PERMISSION;
}

void SARestExceptions(void)
{
}

void *SASetDBPath(const void *path, int length)
{
    return NULL;
}

int SAOpenWithWchar(const void *name, void **fd)
{
    *fd = NULL;
    return NO_PERMISSION;
}

int SARead(void *pBuf, unsigned int nCount, unsigned int *lpNumberOfBytesRead, void *context)
{
    *lpNumberOfBytesRead = 0;
    return 0;
}

int64_t SAGetLength(void)
{
    return 0;
}

int SAClose(void *fd)
{
    return 0;
}

int SAInitEPUB(const void *filepath, const void *data, int length)
{
    return NO_PERMISSION;
}

int SACloseEPUB(void)
{
    return 0;
}

void *SAGetLyric(const void *path, const void *language)
{
    return empty_lyric;
}

void *SAGetTextMetaData(const void *path, const void *language, int *length)
{
    *length = 0;
    return NULL;
}

void *SAGetAlbumName(const void *path, const void *language, int *length)
{
    *length = 0;
    return NULL;
}

void *SAGetOtherContents(const void *path, int *length)
{
    *length = 0;
    return NULL;
}

void SAResetSoundBook(void)
{
}

void SASetContainerIndex(int containerIndex)
{
}

int SAGetPicMetaDataWithErrorCode(const void *path, void **retByteArray, int *errorCode, int cover_type)
{
    *retByteArray = NULL;
    *errorCode = NO_PERMISSION;
    return 0;
}

int SAGetSoundBookFirstPagePicMetaDataWithErrorCode(const void *path, void **retByteArray, int *errorCode, int containerIndex)
{
    *retByteArray = NULL;
    *errorCode = NO_PERMISSION;
    return 0;
}

int SADeletePicMetaData(void **retByteArray)
{
    *retByteArray = NULL;
    return 0;
}
