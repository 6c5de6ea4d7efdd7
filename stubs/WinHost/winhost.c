/* Stand-in for the Windows DLLs the service P/Invokes (iphlpapi, kernel32, advapi32, wtsapi32),
 * mapped by <dllmap> in ZenleRenYAPService.exe.config. Only the entry points on the service's job
 * paths, done in Linux terms: the TCP table from /proc/net/tcp, the pipe client from SO_PEERCRED,
 * sessions = the current user, LogonUser against the account file $WINHOST_DIR/accounts
 * ("DOMAIN\user:password" lines), and the registry read from Mono's emulated HKLM
 * ($MONO_REGISTRY_PATH or /etc/mono/registry, LocalMachine/<key dirs>/values.xml).
 * Win32 last-error codes are passed back through errno, which Mono reads for SetLastError. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <unistd.h>

typedef uint32_t DWORD;
typedef int BOOL;

static const char *env_or(const char *name, const char *def)
{
    const char *v = getenv(name);
    return v && *v ? v : def;
}

/* ---- text helpers ---- */
static void w2u(const uint16_t *w, char *out, size_t cap)
{
    size_t n = 0;
    for (; w && *w && n + 4 < cap; w++) {
        uint32_t c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
        if (c < 0x80) out[n++] = c;
        else if (c < 0x800) { out[n++] = 0xC0 | c >> 6; out[n++] = 0x80 | (c & 63); }
        else if (c < 0x10000) { out[n++] = 0xE0 | c >> 12; out[n++] = 0x80 | (c >> 6 & 63); out[n++] = 0x80 | (c & 63); }
        else { out[n++] = 0xF0 | c >> 18; out[n++] = 0x80 | (c >> 12 & 63); out[n++] = 0x80 | (c >> 6 & 63); out[n++] = 0x80 | (c & 63); }
    }
    out[n] = 0;
}

/* UTF-8 -> UTF-16 with terminator; returns units written including the terminator. */
static size_t u2w(const unsigned char *s, uint16_t *out)
{
    size_t n = 0;
    while (*s) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- && (*s & 0xC0) == 0x80) c = c << 6 | (*s++ & 63);
        if (c >= 0x10000) { c -= 0x10000; out[n++] = 0xD800 + (c >> 10); out[n++] = 0xDC00 + (c & 0x3FF); }
        else out[n++] = c;
    }
    out[n++] = 0;
    return n;
}

/* Decodes the five XML entities in place. */
static char *xml_unescape(char *s)
{
    static const char *ent[] = { "&amp;", "&", "&lt;", "<", "&gt;", ">", "&quot;", "\"", "&apos;", "'" };
    char *r = s, *w = s;
    while (*r) {
        int i = 0;
        if (*r == '&')
            for (; i < 10 && strncmp(r, ent[i], strlen(ent[i])); i += 2) ;
        if (*r == '&' && i < 10) { *w++ = *ent[i + 1]; r += strlen(ent[i]); }
        else *w++ = *r++;
    }
    *w = 0;
    return s;
}

static size_t b64_decode(const char *s, unsigned char *out)
{
    static const char *tab = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    uint32_t acc = 0; int bits = 0; size_t n = 0;
    for (; *s && *s != '='; s++) {
        const char *p = strchr(tab, *s);
        if (!p || !*s) continue;
        acc = acc << 6 | (uint32_t)(p - tab); bits += 6;
        if (bits >= 8) { bits -= 8; out[n++] = acc >> bits & 0xFF; }
    }
    return n;
}

static void computer_name(char *out, size_t cap)
{
    gethostname(out, cap - 1);
    out[cap - 1] = 0;
    out[strcspn(out, ".")] = 0;
    for (char *p = out; *p; p++) *p = toupper((unsigned char)*p);
}

static const char *current_user(void)
{
    struct passwd *pw = getpwuid(getuid());
    return pw ? pw->pw_name : "";
}

/* ---- kernel32 ---- */
#define TOKEN_BASE 0x7A000000u
static uint32_t next_token = TOKEN_BASE;

BOOL CloseHandle(void *h)
{
    if ((uintptr_t)h >= TOKEN_BASE && (uintptr_t)h < TOKEN_BASE + 0x1000000u) return 1;
    errno = 6; /* ERROR_INVALID_HANDLE */
    return 0;
}

/* Mono's pipe handle is the connected unix socket's descriptor. */
BOOL GetNamedPipeClientProcessId(void *pipe, uint32_t *pid)
{
    struct ucred cr;
    socklen_t len = sizeof cr;
    if (getsockopt((int)(intptr_t)pipe, SOL_SOCKET, SO_PEERCRED, &cr, &len) != 0) { errno = 6; return 0; }
    *pid = (uint32_t)cr.pid;
    return 1;
}

/* Only the delete-at-reboot form is used: it is recorded as Windows records it, for the next boot. */
BOOL MoveFileExA(const char *from, const char *to, DWORD flags)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/pending-file-operations", env_or("WINHOST_DIR", "/var/lib/winhost"));
    FILE *f = fopen(path, "a");
    if (!f) { errno = 5; return 0; }
    fprintf(f, "%s\t%s\n", from, to ? to : "");
    fclose(f);
    return 1;
}

/* ---- advapi32: LogonUser ---- */
BOOL LogonUserW(const uint16_t *user, const uint16_t *domain, const uint16_t *password,
                DWORD type, DWORD provider, void **token)
{
    char u[256], d[256], p[512], line[1024], path[4096];
    int ok = 0;
    w2u(user, u, sizeof u);
    w2u(domain, d, sizeof d);
    w2u(password, p, sizeof p);
    if (!*d || !strcmp(d, ".")) computer_name(d, sizeof d);
    snprintf(path, sizeof path, "%s/accounts", env_or("WINHOST_DIR", "/var/lib/winhost"));
    FILE *f = fopen(path, "r");
    while (f && !ok && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *bs = strchr(line, '\\'), *colon = bs ? strchr(bs, ':') : NULL;
        if (!colon) continue;
        *bs = *colon = 0;
        ok = !strcasecmp(line, d) && !strcasecmp(bs + 1, u) && !strcmp(colon + 1, p);
    }
    if (f) fclose(f);
    *token = ok ? (void *)(uintptr_t)__sync_fetch_and_add(&next_token, 1) : NULL;
    if (!ok) errno = 1326; /* ERROR_LOGON_FAILURE */
    return ok;
}

/* ---- advapi32: registry (read side of Mono's emulated HKLM) ---- */
#define KEY_MAGIC 0x52454B59u
typedef struct { uint32_t magic; char dir[]; } regkey;

static int is_hklm(void *h)
{
    return (uintptr_t)h == (uintptr_t)(intptr_t)(int32_t)0x80000002u || (uintptr_t)h == 0x80000002u;
}

static int key_dir(void *h, char *out, size_t cap)
{
    if (is_hklm(h)) {
        snprintf(out, cap, "%s/LocalMachine", env_or("MONO_REGISTRY_PATH", "/etc/mono/registry"));
        return 1;
    }
    if (h && ((regkey *)h)->magic == KEY_MAGIC) { snprintf(out, cap, "%s", ((regkey *)h)->dir); return 1; }
    return 0;
}

/* Key names match without regard to case, as on Windows (Mono writes them lower-cased). */
int RegOpenKeyExW(void *hKey, const uint16_t *subKey, DWORD options, DWORD sam, void **result)
{
    char dir[4096], sub[2048], *save;
    *result = NULL;
    if (!key_dir(hKey, dir, sizeof dir)) return 6; /* ERROR_INVALID_HANDLE */
    w2u(subKey, sub, sizeof sub);
    for (char *part = strtok_r(sub, "\\", &save); part; part = strtok_r(NULL, "\\", &save)) {
        DIR *dp = opendir(dir);
        struct dirent *e = NULL;
        while (dp && (e = readdir(dp)) && ((e->d_type != DT_DIR && e->d_type != DT_UNKNOWN) || strcasecmp(e->d_name, part))) ;
        if (e) snprintf(dir + strlen(dir), sizeof dir - strlen(dir), "/%s", e->d_name);
        if (dp) closedir(dp);
        if (!e) return 2; /* ERROR_FILE_NOT_FOUND */
    }
    regkey *k = malloc(sizeof *k + strlen(dir) + 1);
    k->magic = KEY_MAGIC;
    strcpy(k->dir, dir);
    *result = k;
    return 0;
}

int RegCloseKey(void *hKey)
{
    if (is_hklm(hKey)) return 0;
    if (!hKey || ((regkey *)hKey)->magic != KEY_MAGIC) return 6;
    ((regkey *)hKey)->magic = 0;
    free(hKey);
    return 0;
}

/* Finds <value name="..." type="...">text</value> in values.xml and converts it to Windows form. */
static int read_value(const char *dir, const char *want, DWORD *type, unsigned char **data, size_t *size)
{
    char path[4200];
    snprintf(path, sizeof path, "%s/values.xml", dir);
    FILE *f = fopen(path, "r");
    if (!f) return 2;
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    rewind(f);
    char *xml = malloc(len + 1);
    xml[fread(xml, 1, len, f)] = 0;
    fclose(f);
    int rc = 2;
    for (char *v = strstr(xml, "<value"); v && rc == 2; v = strstr(v + 1, "<value")) {
        char *end = strchr(v, '>'), *n = strstr(v, "name=\""), *t = strstr(v, "type=\""), nm[1024];
        if (!end || !n || !t || n > end || t > end) continue;
        n += 6; t += 6;
        snprintf(nm, sizeof nm, "%.*s", (int)strcspn(n, "\""), n);
        if (strcasecmp(xml_unescape(nm), want)) continue;
        t[strcspn(t, "\"")] = 0;
        static char empty[1];
        char *text = end[-1] == '/' ? empty : end + 1, *close = strstr(end + 1, "</value>");
        if (*text && close) *close = 0;
        unsigned char *out = malloc(2 * strlen(text) + 16);
        size_t units;
        rc = 0;
        if (!strcmp(t, "string") || !strcmp(t, "expand")) {
            *type = *t == 's' ? 1 : 2;
            *size = 2 * u2w((unsigned char *)xml_unescape(text), (uint16_t *)out);
        } else if (!strcmp(t, "int")) {
            int32_t i = (int32_t)strtol(text, NULL, 10);
            *type = 4; memcpy(out, &i, 4); *size = 4;
        } else if (!strcmp(t, "qword")) {
            int64_t q = strtoll(text, NULL, 10);
            *type = 11; memcpy(out, &q, 8); *size = 8;
        } else if (!strcmp(t, "bytearray")) {
            *type = 3; *size = b64_decode(text, out);
        } else if (!strcmp(t, "string-array")) {
            *type = 7; units = 0;
            for (char *s = strstr(text, "<string"); s; s = strstr(s + 1, "<string")) {
                char *gt = strchr(s, '>'), *e = gt ? strstr(gt, "</string>") : NULL;
                if (!gt || gt[-1] == '/' || !e) { ((uint16_t *)out)[units++] = 0; continue; }
                *e = 0;
                units += u2w((unsigned char *)xml_unescape(gt + 1), (uint16_t *)out + units);
                s = e;
            }
            ((uint16_t *)out)[units++] = 0;
            *size = 2 * units;
        } else rc = 13; /* ERROR_INVALID_DATA */
        if (rc) free(out); else *data = out;
    }
    free(xml);
    return rc;
}

int RegQueryValueExW(void *hKey, const uint16_t *name, DWORD *reserved, DWORD *type, unsigned char *data, DWORD *cbData)
{
    char dir[4096], vname[1024];
    unsigned char *value = NULL;
    size_t size = 0;
    DWORD t = 0;
    if (!key_dir(hKey, dir, sizeof dir)) return 6;
    w2u(name, vname, sizeof vname);
    int rc = read_value(dir, vname, &t, &value, &size);
    if (rc) return rc;
    if (type) *type = t;
    if (data && cbData && *cbData < size) rc = 234; /* ERROR_MORE_DATA */
    else if (data) memcpy(data, value, size);
    if (cbData) *cbData = (DWORD)size;
    free(value);
    return rc;
}

/* ---- wtsapi32: one session, the current user's ---- */
typedef struct { DWORD SessionId; char *pWinStationName; int State; } WTS_SESSION_INFOA;

static DWORD session_id(void) { return (DWORD)getsid(0); }

BOOL WTSEnumerateSessionsA(void *server, DWORD reserved, DWORD version, WTS_SESSION_INFOA **info, DWORD *count)
{
    if (version != 1) { errno = 87; return 0; }
    WTS_SESSION_INFOA *s = malloc(sizeof *s + 8);
    s->SessionId = session_id();
    s->pWinStationName = strcpy((char *)(s + 1), "Console");
    s->State = 0; /* WTSActive */
    *info = s;
    *count = 1;
    return 1;
}

BOOL WTSQuerySessionInformationA(void *server, DWORD sessionId, int infoClass, char **buffer, DWORD *bytes)
{
    char name[256];
    if (sessionId != session_id()) { errno = 7022; return 0; } /* ERROR_CTX_WINSTATION_NOT_FOUND */
    if (infoClass == 5) snprintf(name, sizeof name, "%s", current_user()); /* WTSUserName */
    else if (infoClass == 7) computer_name(name, sizeof name);                /* WTSDomainName */
    else { errno = 87; return 0; }
    *buffer = strdup(name);
    *bytes = (DWORD)strlen(name) + 1;
    return 1;
}

void WTSFreeMemory(void *p) { free(p); }

/* ---- iphlpapi: IPv4 listeners with their owning process ---- */
typedef struct { DWORD state, localAddr, localPort, remoteAddr, remotePort, owningPid; } MIB_TCPROW_OWNER_PID;

static int row_cmp(const void *a, const void *b)
{
    const MIB_TCPROW_OWNER_PID *x = a, *y = b;
    uint32_t ax = __builtin_bswap32(x->localAddr), ay = __builtin_bswap32(y->localAddr);
    if (ax != ay) return ax < ay ? -1 : 1;
    return (int)__builtin_bswap16((uint16_t)x->localPort) - (int)__builtin_bswap16((uint16_t)y->localPort);
}

/* Fills pids for rows whose socket inode some process holds open (/proc/<pid>/fd). */
static void find_owners(MIB_TCPROW_OWNER_PID *rows, unsigned long *inodes, int n)
{
    DIR *proc = opendir("/proc");
    struct dirent *p;
    while (proc && (p = readdir(proc))) {
        if (!isdigit((unsigned char)p->d_name[0])) continue;
        char path[600], link[64];
        snprintf(path, sizeof path, "/proc/%s/fd", p->d_name);
        DIR *fds = opendir(path);
        struct dirent *fd;
        while (fds && (fd = readdir(fds))) {
            unsigned long ino;
            snprintf(path, sizeof path, "/proc/%s/fd/%s", p->d_name, fd->d_name);
            ssize_t l = readlink(path, link, sizeof link - 1);
            if (l <= 0) continue;
            link[l] = 0;
            if (sscanf(link, "socket:[%lu]", &ino) == 1)
                for (int i = 0; i < n; i++)
                    if (inodes[i] == ino && !rows[i].owningPid) rows[i].owningPid = (DWORD)atoi(p->d_name);
        }
        if (fds) closedir(fds);
    }
    if (proc) closedir(proc);
}

DWORD GetExtendedTcpTable(void *table, DWORD *size, BOOL sort, DWORD af, int tableClass, DWORD reserved)
{
    if (af != 2 || tableClass != 3) return 87; /* only AF_INET, TCP_TABLE_OWNER_PID_LISTENER */
    FILE *f = fopen("/proc/net/tcp", "r");
    if (!f) return 1168; /* ERROR_NOT_FOUND */
    int n = 0, cap = 64;
    MIB_TCPROW_OWNER_PID *rows = calloc(cap, sizeof *rows);
    unsigned long *inodes = calloc(cap, sizeof *inodes);
    char line[512];
    unsigned la, lp, ra, rp, st;
    unsigned long ino;
    while (fgets(line, sizeof line, f))
        if (sscanf(line, " %*d: %X:%X %X:%X %X %*s %*s %*s %*s %*s %lu", &la, &lp, &ra, &rp, &st, &ino) == 6 && st == 0x0A) {
            if (n == cap) { cap *= 2; rows = realloc(rows, cap * sizeof *rows); inodes = realloc(inodes, cap * sizeof *inodes); }
            rows[n] = (MIB_TCPROW_OWNER_PID){ 2 /* MIB_TCP_STATE_LISTEN */, la, __builtin_bswap16((uint16_t)lp), ra, __builtin_bswap16((uint16_t)rp), 0 };
            inodes[n++] = ino;
        }
    fclose(f);
    /* Room for a few listeners opened between the size query and the fetch. */
    DWORD need = 4 + (DWORD)n * sizeof *rows, rc = 0;
    if (!table || *size < need) { *size = need + 8 * sizeof *rows; rc = 122; } /* ERROR_INSUFFICIENT_BUFFER */
    else {
        find_owners(rows, inodes, n);
        if (sort) qsort(rows, n, sizeof *rows, row_cmp);
        *(DWORD *)table = (DWORD)n;
        memcpy((char *)table + 4, rows, n * sizeof *rows);
    }
    free(rows);
    free(inodes);
    return rc;
}
