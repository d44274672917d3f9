/* A stand-in for the Windows speech engine (SAPI) voice, not a speech engine.
 * Mono's COM activation calls only CoCreateInstance in ole32. Its voice's Speak
 * writes the text (a UTF-16 BSTR) to standard error as one UTF-8 line. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned short wchar;
typedef struct { void **vtbl; int refs; } Voice;

static int QueryInterface(Voice *v, const void *iid, void **out);
static int AddRef(Voice *v) { return ++v->refs; }
static int Release(Voice *v)
{
    if (--v->refs == 0) { free(v); return 0; }
    return v->refs;
}
static int NotImpl(void) { return 0x80004001; /* E_NOTIMPL */ }

static int Speak(Voice *v, const wchar *text, int flags, int *stream)
{
    size_t n = 0, o = 0;
    while (text && text[n]) n++;
    char *s = malloc(n * 3 + 2);
    for (size_t i = 0; i < n; i++) {
        unsigned c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80) s[o++] = c;
        else if (c < 0x800) { s[o++] = 0xC0 | c >> 6; s[o++] = 0x80 | (c & 63); }
        else if (c < 0x10000) { s[o++] = 0xE0 | c >> 12; s[o++] = 0x80 | (c >> 6 & 63); s[o++] = 0x80 | (c & 63); }
        else { s[o++] = 0xF0 | c >> 18; s[o++] = 0x80 | (c >> 12 & 63); s[o++] = 0x80 | (c >> 6 & 63); s[o++] = 0x80 | (c & 63); }
    }
    s[o++] = '\n';
    fwrite(s, 1, o, stderr);
    fflush(stderr);
    free(s);
    if (stream) *stream = 1;
    return 0; /* S_OK */
}

/* IUnknown (3 slots), IDispatch (4 slots), then ISpeechVoice's Speak. */
static void *voice_vtbl[] = { QueryInterface, AddRef, Release,
    NotImpl, NotImpl, NotImpl, NotImpl, Speak };

static int QueryInterface(Voice *v, const void *iid, void **out)
{
    *out = v;
    AddRef(v);
    return 0;
}

/* SpVoice's CLSID {96749377-3391-11D2-9EE3-00C04F797396} as laid out in memory. */
static const unsigned char clsid_spvoice[16] = { 0x77, 0x93, 0x74, 0x96, 0x91, 0x33, 0xD2, 0x11,
    0x9E, 0xE3, 0x00, 0xC0, 0x4F, 0x79, 0x73, 0x96 };

int CoCreateInstance(const void *clsid, void *outer, unsigned ctx, const void *iid, void **out)
{
    *out = NULL;
    if (memcmp(clsid, clsid_spvoice, 16) != 0) return 0x80040154; /* REGDB_E_CLASSNOTREG */
    Voice *v = malloc(sizeof *v);
    v->vtbl = voice_vtbl;
    v->refs = 1;
    *out = v;
    return 0;
}
