/*
 * Stand-in for the Windows API functions that DPKTool and RentaTo import (DllImport) and that
 * Mono does not have: wininet InternetGetConnectedState; kernel32 SetLocalTime,
 * GetPrivateProfileString, WritePrivateProfileString, GetUserDefaultUILanguage,
 * GetUserDefaultLangID, GetSystemDefaultLangID; Shlwapi PathIsDirectoryEmpty;
 * mpr WNetAddConnection2A, WNetCancelConnection2A; shell32 SHChangeNotify;
 * user32 SendMessageTimeout.
 * One library: LD_PRELOAD for kernel32 (Mono maps kernel32.dll to __Internal), and linked under
 * the names Mono probes on LD_LIBRARY_PATH for the others (see stubs/env.sh).
 * State (clock set requests, share mappings) is kept in the folder $DPK_STATE.
 * This machine's clock is never set.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <dirent.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <sys/stat.h>
#include <unistd.h>

typedef unsigned short WCHAR;

/* ---- helpers ---- */

static char *state_path(const char *name, char *buf, size_t size)
{
    const char *dir = getenv("DPK_STATE");
    snprintf(buf, size, "%s/%s", dir && *dir ? dir : "/tmp", name);
    return buf;
}

/* UTF-16 -> UTF-8, malloc'd; NULL stays NULL */
static char *from_w(const WCHAR *w)
{
    if (!w)
        return NULL;
    size_t n = 0;
    while (w[n])
        n++;
    char *s = malloc(n * 3 + 1), *p = s;
    for (size_t i = 0; i < n; i++) {
        unsigned c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80)
            *p++ = c;
        else if (c < 0x800)
            *p++ = 0xC0 | c >> 6, *p++ = 0x80 | (c & 0x3F);
        else if (c < 0x10000)
            *p++ = 0xE0 | c >> 12, *p++ = 0x80 | (c >> 6 & 0x3F), *p++ = 0x80 | (c & 0x3F);
        else
            *p++ = 0xF0 | c >> 18, *p++ = 0x80 | (c >> 12 & 0x3F), *p++ = 0x80 | (c >> 6 & 0x3F), *p++ = 0x80 | (c & 0x3F);
    }
    *p = 0;
    return s;
}

/* UTF-8 (len bytes) -> UTF-16 into out (room for max units); returns units written */
static size_t to_w(const char *s, size_t len, WCHAR *out, size_t max)
{
    size_t n = 0;
    const unsigned char *p = (const unsigned char *)s, *e = p + len;
    while (p < e) {
        unsigned c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more)
            c &= 0x3F >> more;
        while (more-- && p < e)
            c = c << 6 | (*p++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 > max)
                break;
            c -= 0x10000;
            out[n++] = 0xD800 + (c >> 10);
            out[n++] = 0xDC00 + (c & 0x3FF);
        } else {
            if (n + 1 > max)
                break;
            out[n++] = c;
        }
    }
    return n;
}

/* A Windows path as Mono with MONO_IOMAP=all opens it: as given if it exists, else with / for \ */
static char *map_path(char *p)
{
    struct stat st;
    if (p && stat(p, &st) != 0)
        for (char *c = p; *c; c++)
            if (*c == '\\')
                *c = '/';
    return p;
}

static char *slurp(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    *len = fread(buf, 1, n, f);
    buf[*len] = 0;
    fclose(f);
    return buf;
}

/* ---- wininet ---- */

/* TRUE with INTERNET_CONNECTION_LAN (0x02) while an interface other than loopback is up */
int InternetGetConnectedState(int *flags, int reserved)
{
    struct ifaddrs *list, *a;
    int up = 0;
    (void)reserved;
    if (getifaddrs(&list) == 0) {
        for (a = list; a; a = a->ifa_next)
            if ((a->ifa_flags & IFF_UP) && !(a->ifa_flags & IFF_LOOPBACK))
                up = 1;
        freeifaddrs(list);
    }
    if (flags)
        *flags = up ? 0x02 : 0;
    return up;
}

/* ---- kernel32: clock ---- */

typedef struct {
    unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* Checks the date as Windows does and records it in $DPK_STATE/localtime; the clock stays */
int SetLocalTime(const SYSTEMTIME *t)
{
    static const int days[] = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
    char path[4096];
    if (!t || t->wYear < 1601 || t->wYear > 30827 || t->wMonth < 1 || t->wMonth > 12 || t->wDay < 1
        || t->wHour > 23 || t->wMinute > 59 || t->wSecond > 59 || t->wMilliseconds > 999)
        return 0;
    int leap = (t->wYear % 4 == 0 && t->wYear % 100 != 0) || t->wYear % 400 == 0;
    if (t->wDay > days[t->wMonth - 1] + (t->wMonth == 2 && leap))
        return 0;
    FILE *f = fopen(state_path("localtime", path, sizeof path), "w");
    if (!f)
        return 0;
    fprintf(f, "%04u-%02u-%02u %02u:%02u:%02u.%03u\n", t->wYear, t->wMonth, t->wDay, t->wHour,
            t->wMinute, t->wSecond, t->wMilliseconds);
    fclose(f);
    return 1;
}

/* ---- kernel32: INI files ---- */

/* One line of the file: [start, end) without its line break, next = start of the next line */
typedef struct {
    const char *start, *end, *next;
} line_t;

static int next_line(const char *p, const char *e, line_t *l)
{
    if (p >= e)
        return 0;
    l->start = p;
    while (p < e && *p != '\n')
        p++;
    l->next = p < e ? p + 1 : p;
    if (p > l->start && p[-1] == '\r')
        p--;
    l->end = p;
    return 1;
}

/* Trims blanks around [*s, *e) */
static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s))
        (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1]))
        (*e)--;
}

/* Section header: returns 1 and its name */
static int is_section(const line_t *l, const char **ns, const char **ne)
{
    const char *s = l->start, *e = l->end;
    trim(&s, &e);
    if (s == e || *s != '[')
        return 0;
    const char *c = memchr(s, ']', e - s);
    *ns = s + 1;
    *ne = c ? c : e;
    trim(ns, ne);
    return 1;
}

/* Key line: returns 1 with key and value (value without surrounding matching quotes) */
static int is_key(const line_t *l, const char **ks, const char **ke, const char **vs, const char **ve)
{
    const char *s = l->start, *e = l->end;
    trim(&s, &e);
    if (s == e || *s == ';')
        return 0;
    const char *eq = memchr(s, '=', e - s);
    *ks = s;
    *ke = eq ? eq : e;
    trim(ks, ke);
    *vs = *ve = e;
    if (eq) {
        *vs = eq + 1;
        trim(vs, ve);
        if (*ve - *vs >= 2 && (**vs == '"' || **vs == '\'') && (*ve)[-1] == **vs)
            (*vs)++, (*ve)--;
    }
    return 1;
}

static int same(const char *s, const char *e, const char *name)
{
    return name && strlen(name) == (size_t)(e - s) && strncasecmp(s, name, e - s) == 0;
}

/* Copies a list of names (each with its 0, then a final 0) or one string into the caller's buffer,
 * cutting as Windows does; returns the count of characters copied without the final 0 */
static long put_result(WCHAR *out, int size, const char *s, size_t len, int list)
{
    if (!out || size <= 0)
        return 0;
    WCHAR *tmp = malloc((len + 2) * sizeof(WCHAR));
    size_t n = to_w(s, len, tmp, len + 2);
    long ret;
    if (list && size < 2) {
        out[0] = 0;
        ret = 0;
    } else if (list && n + 1 > (size_t)size) {
        /* the last name cut, then two 0s */
        memcpy(out, tmp, (size - 2) * sizeof(WCHAR));
        out[size - 2] = out[size - 1] = 0;
        ret = size - 2;
    } else {
        if (!list && n > (size_t)size - 1)
            n = size - 1;
        memcpy(out, tmp, n * sizeof(WCHAR));
        out[n] = 0;
        if (list && !n)
            out[1] = 0;
        ret = n;
    }
    free(tmp);
    return ret;
}

long GetPrivateProfileString(const WCHAR *wsection, const WCHAR *wkey, const WCHAR *wdef, WCHAR *ret,
                             int size, const WCHAR *wfile)
{
    char *section = from_w(wsection), *key = from_w(wkey), *def = from_w(wdef);
    char *file = map_path(from_w(wfile));
    size_t len = 0, olen = 0;
    char *buf = file ? slurp(file, &len) : NULL;
    char *list = malloc(len + 2);
    const char *p = buf, *e = buf + len, *ns, *ne, *ks, *ke, *vs, *ve;
    const char *found = NULL, *found_end = NULL;
    int in_section = 0, is_list = !section || !key;
    line_t l;
    while (buf && !found && next_line(p, e, &l)) {
        p = l.next;
        if (is_section(&l, &ns, &ne)) {
            in_section = same(ns, ne, section);
            if (!section) {
                memcpy(list + olen, ns, ne - ns);
                olen += ne - ns;
                list[olen++] = 0;
            }
        } else if (in_section && is_key(&l, &ks, &ke, &vs, &ve)) {
            if (!key) {
                memcpy(list + olen, ks, ke - ks);
                olen += ke - ks;
                list[olen++] = 0;
            } else if (same(ks, ke, key)) {
                found = vs;
                found_end = ve;
            }
        }
    }
    long n;
    if (is_list) {
        n = put_result(ret, size, list, olen, 1);
    } else if (found) {
        n = put_result(ret, size, found, found_end - found, 0);
    } else {
        /* the default, without its trailing blanks */
        const char *ds = def ? def : "", *de = ds + strlen(ds);
        while (de > ds && de[-1] == ' ')
            de--;
        n = put_result(ret, size, ds, de - ds, 0);
    }
    free(section), free(key), free(def), free(file), free(buf), free(list);
    return n;
}

/* Sets key=val in section; a NULL val deletes the key, a NULL key deletes the section */
int WritePrivateProfileString(const WCHAR *wsection, const WCHAR *wkey, const WCHAR *wval, const WCHAR *wfile)
{
    char *section = from_w(wsection), *key = from_w(wkey), *val = from_w(wval);
    char *file = map_path(from_w(wfile));
    size_t len = 0;
    char *buf = file ? slurp(file, &len) : NULL;
    const char *base = buf ? buf : "", *p = base, *e = p + len, *ns, *ne, *ks, *ke, *vs, *ve;
    /* the file becomes p[0, cut) + insert + p[resume, len) */
    const char *cut = e, *resume = e;
    int in_section = 0, done = 0;
    char *insert = NULL;
    line_t l;
    int ok = 0;
    if (!section || !file)
        goto out;
    while (!done && next_line(p, e, &l)) {
        p = l.next;
        if (is_section(&l, &ns, &ne)) {
            if (in_section) {
                /* end of the section, key not found */
                if (!key)
                    resume = l.start;
                done = 1;
            } else if (same(ns, ne, section)) {
                in_section = 1;
                if (!key)
                    cut = l.start;
                else
                    cut = resume = l.next;
            }
        } else if (in_section && key && is_key(&l, &ks, &ke, &vs, &ve)) {
            if (same(ks, ke, key)) {
                cut = l.start;
                resume = val ? l.end : l.next;
                done = 2;
            } else {
                cut = resume = l.next;
            }
        }
    }
    if (!key || (!val && done != 2)) {
        /* section deleted (cut..resume) or nothing to delete */
        if (!in_section)
            cut = resume = e;
    } else if (val) {
        size_t n = strlen(section) + strlen(key) + strlen(val) + 16;
        insert = malloc(n);
        const char *eol = cut > base && cut[-1] != '\n' ? "\r\n" : "";
        if (done == 2)
            snprintf(insert, n, "%s=%s", key, val);
        else if (in_section)
            snprintf(insert, n, "%s%s=%s\r\n", eol, key, val);
        else
            snprintf(insert, n, "%s[%s]\r\n%s=%s\r\n", eol, section, key, val);
    }
    FILE *f = fopen(file, "wb");
    if (f) {
        fwrite(base, 1, cut - base, f);
        if (insert)
            fputs(insert, f);
        fwrite(resume, 1, e - resume, f);
        ok = fclose(f) == 0;
    }
out:
    free(section), free(key), free(val), free(file), free(buf), free(insert);
    return ok;
}

/* ---- kernel32: language IDs (the LANGID of $LANG) ---- */

static unsigned short lang_id(void)
{
    static const struct {
        const char *name;
        unsigned short id;
    } ids[] = {
        { "en_US", 0x0409 }, { "zh_CN", 0x0804 }, { "zh_TW", 0x0404 }, { "zh_HK", 0x0C04 },
        { "zh_SG", 0x1004 }, { "en_GB", 0x0809 }, { "ja_JP", 0x0411 }, { "ko_KR", 0x0412 },
        { "de_DE", 0x0407 }, { "fr_FR", 0x040C }, { "es_ES", 0x0C0A }, { "it_IT", 0x0410 },
        { "pt_BR", 0x0416 }, { "ru_RU", 0x0419 },
    };
    const char *lang = getenv("LANG");
    size_t i;
    if (!lang)
        return 0x0409;
    for (i = 0; i < sizeof ids / sizeof ids[0]; i++)
        if (strncmp(lang, ids[i].name, 5) == 0)
            return ids[i].id;
    /* the language without its region: its first entry */
    for (i = 0; i < sizeof ids / sizeof ids[0]; i++)
        if (strncmp(lang, ids[i].name, 2) == 0 && !isalpha((unsigned char)lang[2]))
            return ids[i].id;
    return 0x0409;
}

unsigned short GetUserDefaultUILanguage(void) { return lang_id(); }
unsigned short GetUserDefaultLangID(void) { return lang_id(); }
unsigned short GetSystemDefaultLangID(void) { return lang_id(); }

/* ---- Shlwapi ---- */

int PathIsDirectoryEmpty(const char *path)
{
    char *p = map_path(path ? strdup(path) : NULL);
    DIR *d = p ? opendir(p) : NULL;
    struct dirent *de;
    int empty = d != NULL;
    while (d && (de = readdir(d)))
        if (strcmp(de->d_name, ".") && strcmp(de->d_name, ".."))
            empty = 0;
    if (d)
        closedir(d);
    free(p);
    return empty;
}

/* ---- mpr: network shares; the share's server can't be reached here, so the mapping is
 * recorded in $DPK_STATE/share-<letter> (the remote name) and dropped again ---- */

typedef struct {
    int dwScope, dwType, dwDisplayType, dwUsage;
    char *lpLocalName, *lpRemoteName, *lpComment, *lpProvider;
} NETRESOURCEA;

/* "Z:" -> state file of that drive letter; NULL if not a drive name */
static char *share_file(const char *local, char *buf, size_t size)
{
    char name[16];
    if (!local || !isalpha((unsigned char)local[0]) || local[1] != ':' || local[2])
        return NULL;
    snprintf(name, sizeof name, "share-%c", toupper((unsigned char)local[0]));
    return state_path(name, buf, size);
}

int WNetAddConnection2A(const NETRESOURCEA *nr, const char *password, const char *user, int flags)
{
    char path[4096];
    struct stat st;
    (void)password, (void)user, (void)flags;
    if (!nr || !nr->lpRemoteName || strncmp(nr->lpRemoteName, "\\\\", 2) != 0)
        return 67; /* ERROR_BAD_NET_NAME */
    if (!nr->lpLocalName || !*nr->lpLocalName)
        return 0; /* a connection without a drive: nothing to record */
    if (!share_file(nr->lpLocalName, path, sizeof path))
        return 1200; /* ERROR_BAD_DEVICE */
    if (stat(path, &st) == 0)
        return 85; /* ERROR_ALREADY_ASSIGNED */
    FILE *f = fopen(path, "w");
    if (!f)
        return 5; /* ERROR_ACCESS_DENIED */
    fprintf(f, "%s\n", nr->lpRemoteName);
    fclose(f);
    return 0;
}

int WNetCancelConnection2A(const char *name, int flags, int force)
{
    char path[4096];
    (void)flags, (void)force;
    if (!share_file(name, path, sizeof path) || unlink(path) != 0)
        return 2250; /* ERROR_NOT_CONNECTED */
    return 0;
}

/* ---- shell32, user32: no shell or windows to notify ---- */

void SHChangeNotify(int eventId, int flags, void *item1, void *item2)
{
    (void)eventId, (void)flags, (void)item1, (void)item2;
}

void *SendMessageTimeout(void *hwnd, int msg, void *wparam, const char *lparam, unsigned flags,
                         unsigned timeout, void **result)
{
    (void)hwnd, (void)msg, (void)wparam, (void)lparam, (void)flags, (void)timeout;
    if (result)
        *result = 0;
    return (void *)1;
}
