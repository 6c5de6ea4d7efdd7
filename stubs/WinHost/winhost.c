/* Stand-in for the Windows DLLs the service P/Invokes (iphlpapi, kernel32, advapi32, wtsapi32, userenv),
 * mapped by <dllmap> in ZenleRenYAPService.exe.config. Only the entry points on the service's job
 * paths, done in Linux terms: the TCP table from /proc/net/tcp, the pipe client from SO_PEERCRED,
 * sessions = the current user, LogonUser against the account file $WINHOST_DIR/accounts
 * ("DOMAIN\user:password" lines), the registry read from Mono's emulated HKLM
 * ($MONO_REGISTRY_PATH or /etc/mono/registry, LocalMachine/<key dirs>/values.xml), and
 * CreateProcessAsUser as fork/exec in the session (the current user), its exit code kept for
 * GetExitCodeProcess.
 * Win32 last-error codes are passed back through errno, which Mono reads for SetLastError. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <pwd.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <sys/socket.h>
#include <sys/wait.h>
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

static int is_token(void *h) { return (uintptr_t)h >= TOKEN_BASE && (uintptr_t)h < TOKEN_BASE + 0x1000000u; }
static void *new_handle(void) { return (void *)(uintptr_t)__sync_fetch_and_add(&next_token, 1); }

/* A started process: its handle and the exit status its reaper thread collects. */
typedef struct proc { void *handle; pid_t pid; int done, status, refs; struct timespec wait_until; struct proc *next; } proc;
static proc *procs;
static pthread_mutex_t proc_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t proc_ended = PTHREAD_COND_INITIALIZER;

static proc *find_proc(void *h)
{
    proc *p = procs;
    while (p && p->handle != h) p = p->next;
    return p;
}

/* Drops one holder (the handle or the reaper); called with proc_lock held. */
static void release_proc(proc *p)
{
    if (--p->refs) return;
    proc **pp = &procs;
    while (*pp != p) pp = &(*pp)->next;
    *pp = p->next;
    free(p);
}

BOOL CloseHandle(void *h)
{
    if (is_token(h)) {
        pthread_mutex_lock(&proc_lock);
        proc *p = find_proc(h);
        if (p) { p->handle = NULL; release_proc(p); }
        pthread_mutex_unlock(&proc_lock);
        return 1;
    }
    errno = 6; /* ERROR_INVALID_HANDLE */
    return 0;
}

/* Mono's Process cannot wait on a process it did not start (WaitForExit returns at once), so the
 * wait the service makes before this call (up to its 60 s) is made here, from the process's start.
 * STILL_ACTIVE (259) if it still runs then; a killed process gives 128 + signal, as a shell does. */
BOOL GetExitCodeProcess(void *h, DWORD *code)
{
    pthread_mutex_lock(&proc_lock);
    proc *p = find_proc(h);
    while (p && !p->done && pthread_cond_timedwait(&proc_ended, &proc_lock, &p->wait_until) != ETIMEDOUT) ;
    if (p) *code = !p->done ? 259 : WIFEXITED(p->status) ? WEXITSTATUS(p->status) : 128 + WTERMSIG(p->status);
    pthread_mutex_unlock(&proc_lock);
    if (!p) errno = 6;
    return p != NULL;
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

/* ---- kernel32, wtsapi32, advapi32, userenv: a program started in the session, as its user ---- */
DWORD WTSGetActiveConsoleSessionId(void) { return session_id(); }

BOOL WTSQueryUserToken(DWORD sessionId, void **token)
{
    if (sessionId != session_id()) { errno = 7022; return 0; }
    *token = new_handle();
    return 1;
}

BOOL DuplicateTokenEx(void *existing, DWORD access, void *attributes, int level, int type, void **token)
{
    if (!is_token(existing)) { errno = 6; return 0; }
    *token = new_handle();
    return 1;
}

/* The session user's own variables (from the password database), as UTF-16 "name=value" strings
 * ending in an empty one; with inherit, the caller's environment comes first. */
BOOL CreateEnvironmentBlock(void **env, void *token, BOOL inherit)
{
    extern char **environ;
    struct passwd *pw = getpwuid(getuid());
    if (!is_token(token) || !pw) { errno = 6; return 0; }
    char user[5][4096];
    snprintf(user[0], sizeof user[0], "HOME=%s", pw->pw_dir);
    snprintf(user[1], sizeof user[1], "USER=%s", pw->pw_name);
    snprintf(user[2], sizeof user[2], "LOGNAME=%s", pw->pw_name);
    snprintf(user[3], sizeof user[3], "SHELL=%s", pw->pw_shell);
    snprintf(user[4], sizeof user[4], "PATH=/usr/local/bin:/usr/bin:/bin");
    size_t units = 1;
    for (char **e = inherit ? environ : NULL; e && *e; e++) units += strlen(*e) + 1;
    for (int i = 0; i < 5; i++) units += strlen(user[i]) + 1;
    uint16_t *block = malloc(2 * units), *w = block;
    for (char **e = inherit ? environ : NULL; e && *e; e++) w += u2w((unsigned char *)*e, w);
    for (int i = 0; i < 5; i++) w += u2w((unsigned char *)user[i], w);
    *w = 0;
    *env = block;
    return 1;
}

BOOL DestroyEnvironmentBlock(void *env) { free(env); return 1; }

/* Splits a command line by the Windows rules: blanks part arguments, quotes group them, and 2n
 * backslashes before a quote give n, 2n+1 give n and a literal quote. argv[0] holds the text. */
static char **split_cmdline(const char *s)
{
    size_t len = strlen(s);
    char **argv = calloc(len / 2 + 2, sizeof *argv), *out = malloc(len + 2);
    int argc = 0;
    while (*s) {
        while (*s == ' ' || *s == '\t') s++;
        if (!*s) break;
        argv[argc++] = out;
        for (int quoted = 0; *s && (quoted || (*s != ' ' && *s != '\t'));) {
            size_t bs = 0;
            while (*s == '\\') { bs++; s++; }
            if (*s == '"') {
                for (size_t i = 0; i < bs / 2; i++) *out++ = '\\';
                if (bs & 1) *out++ = '"'; else quoted = !quoted;
                s++;
            } else {
                for (size_t i = 0; i < bs; i++) *out++ = '\\';
                if (*s && (quoted || (*s != ' ' && *s != '\t'))) *out++ = *s++;
            }
        }
        *out++ = 0;
    }
    if (!argc) free(out);
    return argv;
}

static void *reap(void *arg)
{
    proc *p = arg;
    int status = 0;
    while (waitpid(p->pid, &status, 0) < 0 && errno == EINTR) ;
    pthread_mutex_lock(&proc_lock);
    p->status = status;
    p->done = 1;
    pthread_cond_broadcast(&proc_ended);
    release_proc(p);
    pthread_mutex_unlock(&proc_lock);
    return NULL;
}

typedef struct { void *hProcess, *hThread; DWORD dwProcessId, dwThreadId; } PROCESS_INFORMATION;

/* Runs app (else the command line's first argument) with the command line's arguments, in dir,
 * with the environment block (UTF-16, as the service passes it; none = the service's own), its
 * standard handles on /dev/null (no window) and no other descriptor inherited. */
BOOL CreateProcessAsUserW(void *token, const uint16_t *app, const uint16_t *cmdLine, void *procAttr, void *threadAttr,
                          BOOL inheritHandles, DWORD flags, const uint16_t *env, const uint16_t *dir,
                          void *startupInfo, PROCESS_INFORMATION *pi)
{
    extern char **environ;
    if (!is_token(token)) { errno = 6; return 0; }
    char path[4096], cwd[4096], *line = malloc(3 * 32768), **envp = environ, *buf = NULL;
    w2u(app, path, sizeof path);
    w2u(cmdLine, line, 3 * 32768);
    w2u(dir, cwd, sizeof cwd);
    char **argv = split_cmdline(line);
    if (!*path && argv[0]) snprintf(path, sizeof path, "%s", argv[0]);
    if (!argv[0]) argv[0] = strdup(path);
    if (env) {
        size_t n = 0, units = 0, k;
        for (const uint16_t *w = env; *w; w += k + 1, n++) for (k = 0; w[k]; k++) units++;
        envp = calloc(n + 1, sizeof *envp);
        buf = malloc(3 * units + 5 * n + 1);
        char *o = buf;
        n = 0;
        for (const uint16_t *w = env; *w; w += k + 1) {
            for (k = 0; w[k]; k++) ;
            w2u(w, o, 3 * k + 5);
            envp[n++] = o;
            o += strlen(o) + 1;
        }
    }
    int devnull = open("/dev/null", O_RDWR | O_CLOEXEC), report[2], e = 0;
    sigset_t none;
    sigemptyset(&none);
    pid_t pid = pipe2(report, O_CLOEXEC) ? -1 : fork();
    if (pid == 0) {
        sigprocmask(SIG_SETMASK, &none, NULL);
        signal(SIGPIPE, SIG_DFL);
        dup2(devnull, 0); dup2(devnull, 1); dup2(devnull, 2);
        close_range(3, ~0U, CLOSE_RANGE_CLOEXEC);
        if (!*cwd || chdir(cwd) == 0) execve(path, argv, envp);
        e = errno;
        (void)!write(report[1], &e, sizeof e);
        _exit(127);
    }
    if (pid < 0) e = errno;
    else {
        close(report[1]);
        while (read(report[0], &e, sizeof e) < 0 && errno == EINTR) ;
        close(report[0]);
        if (e) waitpid(pid, NULL, 0);
    }
    close(devnull);
    free(argv[0]); free(argv); free(line); free(buf);
    if (envp != environ) free(envp);
    if (e) { errno = e == ENOENT || e == ENOTDIR ? 2 : e == EACCES || e == EPERM ? 5 : e == ENOEXEC ? 193 : 31; return 0; }
    proc *p = calloc(1, sizeof *p);
    p->handle = new_handle();
    p->pid = pid;
    p->refs = 2;
    clock_gettime(CLOCK_REALTIME, &p->wait_until);
    p->wait_until.tv_sec += 60;
    pthread_mutex_lock(&proc_lock);
    p->next = procs;
    procs = p;
    pthread_mutex_unlock(&proc_lock);
    pthread_t t;
    if (!pthread_create(&t, NULL, reap, p)) pthread_detach(t);
    pi->hProcess = p->handle;
    pi->hThread = new_handle();
    pi->dwProcessId = pi->dwThreadId = (DWORD)pid;
    return 1;
}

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
