/*
 * Stand-in for an MSSCCI source-control provider DLL, so that SCCSourceControl runs on Linux.
 * The project's database is a folder that holds each controlled file at its path relative to the
 * local project path; beside it, <file>.sccout names the user who has it checked out and
 * <file>.scchist keeps its history, one line an entry.
 * SccGetProjPath stands in for the provider's project dialog and reads its settings from the
 * environment: SCCSTUB_USER (default USER), SCCSTUB_PROJECT (the database folder) and
 * SCCSTUB_LOCALPATH (the local project path).
 */
#include <dirent.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef int32_t LONG;
typedef int32_t BOOL;
typedef LONG (*LPTEXTOUTPROC)(const char *lpMessage, uint32_t dwMessageType);
typedef BOOL (*POPLISTFUNC)(void *pvCallerData, BOOL bAddKeep, LONG nStatus, const char *lpFileName);

enum
{
    SCC_OK = 0, SCC_I_OPERATIONCANCELED = 2, SCC_E_UNKNOWNPROJECT = -2, SCC_E_COULDNOTCREATEPROJECT = -3,
    SCC_E_NOTCHECKEDOUT = -4, SCC_E_ALREADYCHECKEDOUT = -5, SCC_E_FILEOUTEXCLUSIVE = -7, SCC_E_ACCESSFAILURE = -8,
    SCC_E_FILEALREADYEXISTS = -10, SCC_E_FILENOTCONTROLLED = -11, SCC_E_INVALIDFILEPATH = -24, SCC_E_PROJNOTOPEN = -25
};
enum { SCC_STATUS_CONTROLLED = 0x1, SCC_STATUS_CHECKEDOUT = 0x2, SCC_STATUS_OUTOTHER = 0x4, SCC_STATUS_OUTOFDATE = 0x20 };
enum { SCC_MSG_INFO = 1, SCC_OP_CREATEIFNEW = 0x1, SCC_GET_ALL = 0x1, SCC_GET_RECURSIVE = 0x2, SCC_PL_DIR = 0x1 };

typedef struct
{
    char user[32], project[301], local[261];
    LPTEXTOUTPROC textout;
    int open;
} Context;

static void say(Context *c, const char *message)
{
    if (c->textout)
        c->textout(message, SCC_MSG_INFO);
}

/* The database path of a local file, or an error code. */
static LONG dbpath(Context *c, const char *file, char *db)
{
    size_t n = strlen(c->local);
    if (!c->open)
        return SCC_E_PROJNOTOPEN;
    if (strncasecmp(file, c->local, n) != 0 || (file[n] != '/' && file[n] != '\0'))
        return SCC_E_INVALIDFILEPATH;
    snprintf(db, PATH_MAX, "%s%s", c->project, file + n);
    return SCC_OK;
}

static int isfile(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISREG(st.st_mode);
}

static int endswith(const char *s, const char *suffix)
{
    size_t n = strlen(s), m = strlen(suffix);
    return n >= m && strcmp(s + n - m, suffix) == 0;
}

/* Who has db checked out: 1 and the user's name in who, or 0. */
static int checkedout(const char *db, char *who)
{
    char path[PATH_MAX + 8];
    FILE *f;
    snprintf(path, sizeof path, "%s.sccout", db);
    if (!(f = fopen(path, "r")))
        return 0;
    if (!fgets(who, 32, f))
        who[0] = '\0';
    fclose(f);
    who[strcspn(who, "\n")] = '\0';
    return 1;
}

static int samecontent(const char *a, const char *b)
{
    FILE *fa = fopen(a, "rb"), *fb = fopen(b, "rb");
    int ca = EOF, cb = EOF;
    if (fa && fb)
        do
        {
            ca = getc(fa);
            cb = getc(fb);
        } while (ca == cb && ca != EOF);
    if (fa)
        fclose(fa);
    if (fb)
        fclose(fb);
    return fa && fb && ca == cb;
}

static void makeparents(const char *path)
{
    char dir[PATH_MAX];
    snprintf(dir, sizeof dir, "%s", path);
    for (char *p = strchr(dir + 1, '/'); p; p = strchr(p + 1, '/'))
    {
        *p = '\0';
        mkdir(dir, 0777);
        *p = '/';
    }
}

static LONG copyfile(const char *from, const char *to)
{
    char buffer[8192];
    size_t n;
    FILE *in = fopen(from, "rb"), *out;
    if (!in)
        return SCC_E_ACCESSFAILURE;
    makeparents(to);
    if (!(out = fopen(to, "wb")))
    {
        fclose(in);
        return SCC_E_ACCESSFAILURE;
    }
    while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
        fwrite(buffer, 1, n, out);
    fclose(in);
    return fclose(out) == 0 ? SCC_OK : SCC_E_ACCESSFAILURE;
}

static void addhistory(Context *c, const char *db, const char *action, const char *comment)
{
    char path[PATH_MAX + 8], when[32];
    time_t now = time(NULL);
    FILE *f;
    snprintf(path, sizeof path, "%s.scchist", db);
    strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", localtime(&now));
    if ((f = fopen(path, "a")))
    {
        fprintf(f, "%s %s %s %s\n", when, c->user, action, comment ? comment : "");
        fclose(f);
    }
}

static LONG status(Context *c, const char *file)
{
    char db[PATH_MAX], who[32];
    LONG s = SCC_STATUS_CONTROLLED;
    if (dbpath(c, file, db) != SCC_OK || !isfile(db))
        return 0;
    if (checkedout(db, who))
        s |= strcmp(who, c->user) == 0 ? SCC_STATUS_CHECKEDOUT : SCC_STATUS_OUTOTHER;
    if (!(s & SCC_STATUS_CHECKEDOUT) && !samecontent(file, db))
        s |= SCC_STATUS_OUTOFDATE;
    return s;
}

typedef void (*VISIT)(Context *c, const char *local, const char *db, void *arg);

/* Visits each database file under the database folder db, whose local folder is local. */
static void walk(Context *c, const char *local, const char *db, int recursive, VISIT visit, void *arg)
{
    char l[PATH_MAX], d[PATH_MAX];
    struct dirent *e;
    DIR *dir = opendir(db);
    if (!dir)
        return;
    while ((e = readdir(dir)))
    {
        if (strcmp(e->d_name, ".") == 0 || strcmp(e->d_name, "..") == 0
            || endswith(e->d_name, ".sccout") || endswith(e->d_name, ".scchist"))
            continue;
        snprintf(l, sizeof l, "%s/%s", local, e->d_name);
        snprintf(d, sizeof d, "%s/%s", db, e->d_name);
        if (isfile(d))
            visit(c, l, d, arg);
        else if (recursive)
            walk(c, l, d, recursive, visit, arg);
    }
    closedir(dir);
}

LONG SccInitialize(void **ppContext, void *hWnd, const char *lpCallerName, char *lpSccName, LONG *lpSccCaps,
                   char *lpAuxPathLabel, LONG *pnCheckoutCommentLen, LONG *pnCommentLen)
{
    *ppContext = calloc(1, sizeof(Context));
    strcpy(lpSccName, "SCC stand-in");
    strcpy(lpAuxPathLabel, "Database");
    /* HISTORY, PROPERTIES, RUNSCC, GETCOMMANDOPTIONS, QUERYINFO, GETPROJPATH, TEXTOUT, POPULATELIST */
    *lpSccCaps = 0x8 | 0x10 | 0x20 | 0x40 | 0x80 | 0x200 | 0x8000 | 0x02000000;
    *pnCheckoutCommentLen = 0;
    *pnCommentLen = 0;
    return SCC_OK;
}

LONG SccUninitialize(void *pContext)
{
    free(pContext);
    return SCC_OK;
}

LONG SccGetVersion(void)
{
    return (1 << 16) | 3;
}

LONG SccGetProjPath(void *pContext, void *hWnd, char *lpUser, char *lpProjName, char *lpLocalPath,
                    char *lpAuxProjPath, BOOL bAllowChangePath, BOOL *pbNew)
{
    const char *user = getenv("SCCSTUB_USER"), *project = getenv("SCCSTUB_PROJECT");
    const char *local = getenv("SCCSTUB_LOCALPATH");
    if (!user)
        user = getenv("USER");
    if (!user || !project || !local)
        return SCC_I_OPERATIONCANCELED;
    snprintf(lpUser, 32, "%s", user);
    snprintf(lpProjName, 301, "%s", project);
    snprintf(lpLocalPath, 260, "%s", local);
    snprintf(lpAuxProjPath, 301, "%s", project);
    return SCC_OK;
}

LONG SccOpenProject(void *pContext, void *hWnd, char *lpUser, char *lpProjName, const char *lpLocalProjPath,
                    char *lpAuxProjPath, const char *lpComment, LPTEXTOUTPROC lpTextOutProc, LONG dwFlags)
{
    Context *c = pContext;
    struct stat st;
    if (stat(lpProjName, &st) != 0 || !S_ISDIR(st.st_mode))
    {
        if (!(dwFlags & SCC_OP_CREATEIFNEW))
            return SCC_E_UNKNOWNPROJECT;
        makeparents(lpProjName);
        if (mkdir(lpProjName, 0777) != 0)
            return SCC_E_COULDNOTCREATEPROJECT;
    }
    snprintf(c->user, sizeof c->user, "%s", lpUser);
    snprintf(c->project, sizeof c->project, "%s", lpProjName);
    snprintf(c->local, sizeof c->local, "%s", lpLocalProjPath);
    c->textout = lpTextOutProc;
    c->open = 1;
    return SCC_OK;
}

LONG SccCloseProject(void *pContext)
{
    Context *c = pContext;
    c->open = 0;
    c->textout = NULL;
    return SCC_OK;
}

LONG SccQueryInfo(void *pContext, LONG nFiles, const char **lpFileNames, LONG *lpStatus)
{
    for (LONG i = 0; i < nFiles; i++)
        lpStatus[i] = status(pContext, lpFileNames[i]);
    return SCC_OK;
}

typedef struct
{
    POPLISTFUNC populate;
    void *pvCallerData;
} Populate;

static void populateone(Context *c, const char *local, const char *db, void *arg)
{
    Populate *p = arg;
    p->populate(p->pvCallerData, 1, status(c, local), local);
}

LONG SccPopulateList(void *pContext, int nCommand, LONG nFiles, const char **lpFileNames, POPLISTFUNC pfnPopulate,
                     void *pvCallerData, LONG *lpStatus, LONG fOptions)
{
    Populate p = { pfnPopulate, pvCallerData };
    char db[PATH_MAX];
    for (LONG i = 0; i < nFiles; i++)
    {
        LONG r = dbpath(pContext, lpFileNames[i], db);
        if (r != SCC_OK)
            return r;
        if (fOptions & SCC_PL_DIR)
            walk(pContext, lpFileNames[i], db, 1, populateone, &p);
        else
            lpStatus[i] = status(pContext, lpFileNames[i]);
    }
    return SCC_OK;
}

static void getone(Context *c, const char *local, const char *db, void *arg)
{
    copyfile(db, local);
}

LONG SccGet(void *pContext, void *hWnd, LONG nFiles, const char **lpFileNames, LONG fOptions, void *pvOptions)
{
    char db[PATH_MAX];
    for (LONG i = 0; i < nFiles; i++)
    {
        LONG r = dbpath(pContext, lpFileNames[i], db);
        if (r == SCC_OK && (fOptions & (SCC_GET_ALL | SCC_GET_RECURSIVE)))
            walk(pContext, lpFileNames[i], db, fOptions & SCC_GET_RECURSIVE, getone, NULL);
        else if (r == SCC_OK)
            r = isfile(db) ? copyfile(db, lpFileNames[i]) : SCC_E_FILENOTCONTROLLED;
        if (r != SCC_OK)
            return r;
    }
    return SCC_OK;
}

LONG SccCheckout(void *pContext, void *hWnd, LONG nFiles, const char **lpFileNames, const char *lpComment,
                 LONG fOptions, void *pvOptions)
{
    Context *c = pContext;
    char db[PATH_MAX], who[32], out[PATH_MAX + 8];
    for (LONG i = 0; i < nFiles; i++)
    {
        FILE *f;
        LONG r = dbpath(c, lpFileNames[i], db);
        if (r != SCC_OK)
            return r;
        if (!isfile(db))
            return SCC_E_FILENOTCONTROLLED;
        if (checkedout(db, who))
            return strcmp(who, c->user) == 0 ? SCC_E_ALREADYCHECKEDOUT : SCC_E_FILEOUTEXCLUSIVE;
        snprintf(out, sizeof out, "%s.sccout", db);
        if (!(f = fopen(out, "w")))
            return SCC_E_ACCESSFAILURE;
        fprintf(f, "%s\n", c->user);
        fclose(f);
        if ((r = copyfile(db, lpFileNames[i])) != SCC_OK)
            return r;
    }
    return SCC_OK;
}

/* The database path of a file that this user has checked out, or an error code. */
static LONG mine(Context *c, const char *file, char *db)
{
    char who[32];
    LONG r = dbpath(c, file, db);
    if (r == SCC_OK && !(checkedout(db, who) && strcmp(who, c->user) == 0))
        r = SCC_E_NOTCHECKEDOUT;
    return r;
}

static void dropcheckout(const char *db)
{
    char out[PATH_MAX + 8];
    snprintf(out, sizeof out, "%s.sccout", db);
    unlink(out);
}

LONG SccCheckin(void *pContext, void *hWnd, LONG nFiles, const char **lpFileNames, const char *lpComment,
                LONG fOptions, void *pvOptions)
{
    char db[PATH_MAX];
    for (LONG i = 0; i < nFiles; i++)
    {
        LONG r = mine(pContext, lpFileNames[i], db);
        if (r == SCC_OK)
            r = copyfile(lpFileNames[i], db);
        if (r != SCC_OK)
            return r;
        dropcheckout(db);
        addhistory(pContext, db, "checked in", lpComment);
    }
    return SCC_OK;
}

LONG SccUncheckout(void *pContext, void *hWnd, LONG nFiles, const char **lpFileNames, LONG fOptions,
                   void *pvOptions)
{
    char db[PATH_MAX];
    for (LONG i = 0; i < nFiles; i++)
    {
        LONG r = mine(pContext, lpFileNames[i], db);
        if (r != SCC_OK)
            return r;
        dropcheckout(db);
        if ((r = copyfile(db, lpFileNames[i])) != SCC_OK)
            return r;
    }
    return SCC_OK;
}

LONG SccAdd(void *pContext, void *hWnd, LONG nFiles, const char **lpFileNames, const char *lpComment,
            LONG *pfOptions, void *pvOptions)
{
    char db[PATH_MAX];
    for (LONG i = 0; i < nFiles; i++)
    {
        LONG r = dbpath(pContext, lpFileNames[i], db);
        if (r == SCC_OK && isfile(db))
            r = SCC_E_FILEALREADYEXISTS;
        if (r == SCC_OK)
            r = copyfile(lpFileNames[i], db);
        if (r != SCC_OK)
            return r;
        addhistory(pContext, db, "added", lpComment);
    }
    return SCC_OK;
}

LONG SccHistory(void *pContext, void *hWnd, LONG nFiles, const char **lpFileNames, LONG fOptions, void *pvOptions)
{
    char db[PATH_MAX], path[PATH_MAX + 8], line[1024];
    for (LONG i = 0; i < nFiles; i++)
    {
        FILE *f;
        LONG r = dbpath(pContext, lpFileNames[i], db);
        if (r != SCC_OK)
            return r;
        if (!isfile(db))
            return SCC_E_FILENOTCONTROLLED;
        snprintf(line, sizeof line, "History of %s", lpFileNames[i]);
        say(pContext, line);
        snprintf(path, sizeof path, "%s.scchist", db);
        if ((f = fopen(path, "r")))
        {
            while (fgets(line, sizeof line, f))
            {
                line[strcspn(line, "\n")] = '\0';
                say(pContext, line);
            }
            fclose(f);
        }
    }
    return SCC_OK;
}

LONG SccProperties(void *pContext, void *hWnd, const char *lpFileName)
{
    char db[PATH_MAX], who[32], line[PATH_MAX + 96];
    LONG r = dbpath(pContext, lpFileName, db);
    if (r != SCC_OK)
        return r;
    if (!isfile(db))
        return SCC_E_FILENOTCONTROLLED;
    if (!checkedout(db, who))
        strcpy(who, "nobody");
    snprintf(line, sizeof line, "%s: status 0x%x, checked out by %s", lpFileName,
             (unsigned)status(pContext, lpFileName), who);
    say(pContext, line);
    return SCC_OK;
}

static void listone(Context *c, const char *local, const char *db, void *arg)
{
    say(c, db);
}

LONG SccRunScc(void *pContext, void *hWnd, LONG nFiles, const char **lpFileNames)
{
    Context *c = pContext;
    if (!c->open)
        return SCC_E_PROJNOTOPEN;
    say(c, c->project);
    walk(c, c->local, c->project, 1, listone, NULL);
    return SCC_OK;
}

LONG SccGetCommandOptions(void *pContext, void *hWnd, int iCommand, void **ppvOptions)
{
    Context *c = pContext;
    char line[700];
    snprintf(line, sizeof line, "SCCSTUB_USER=%s SCCSTUB_PROJECT=%s SCCSTUB_LOCALPATH=%s", c->user, c->project,
             c->local);
    say(c, line);
    *ppvOptions = NULL;
    return SCC_OK;
}
