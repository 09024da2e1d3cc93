/*
 * Stand-in for the Windows API (kernel32, user32, wtsapi32) under Mono on Linux.
 * Only the entries that the programs declare. The profile functions read and write real INI
 * files; the window functions answer as a desktop on which no other program has a window.
 * Mono maps the DLL names to this library with <dllmap> in each program's and library's .config.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* ---- INI files ---------------------------------------------------------------------------- */

typedef struct { char **lines; int count; } ini_t;

static void path_of(const char *file, char *out, size_t size)
{
    snprintf(out, size, "%s", file);
    for (char *p = out; *p; p++)
        if (*p == '\\') *p = '/';
}

static void trim(char *s)
{
    char *b = s;
    while (*b == ' ' || *b == '\t') b++;
    memmove(s, b, strlen(b) + 1);
    size_t n = strlen(s);
    while (n > 0 && (s[n - 1] == ' ' || s[n - 1] == '\t' || s[n - 1] == '\r' || s[n - 1] == '\n')) s[--n] = 0;
}

static ini_t ini_read(const char *file)
{
    ini_t ini = { NULL, 0 };
    char path[4096], buf[8192];
    path_of(file, path, sizeof path);
    FILE *f = fopen(path, "rb");
    if (!f) return ini;
    while (fgets(buf, sizeof buf, f)) {
        char *line = buf;
        if (ini.count == 0 && (unsigned char)line[0] == 0xEF && (unsigned char)line[1] == 0xBB && (unsigned char)line[2] == 0xBF)
            line += 3;
        size_t n = strlen(line);
        while (n > 0 && (line[n - 1] == '\r' || line[n - 1] == '\n')) line[--n] = 0;
        ini.lines = realloc(ini.lines, sizeof(char *) * (ini.count + 1));
        ini.lines[ini.count++] = strdup(line);
    }
    fclose(f);
    return ini;
}

static void ini_free(ini_t *ini)
{
    for (int i = 0; i < ini->count; i++) free(ini->lines[i]);
    free(ini->lines);
}

/* The section name of a "[name]" line into out, or 0 when the line is no section header. */
static int section_of(const char *line, char *out, size_t size)
{
    char tmp[8192];
    snprintf(tmp, sizeof tmp, "%s", line);
    trim(tmp);
    size_t n = strlen(tmp);
    if (n < 2 || tmp[0] != '[' || tmp[n - 1] != ']') return 0;
    tmp[n - 1] = 0;
    snprintf(out, size, "%s", tmp + 1);
    trim(out);
    return 1;
}

/* The key of a "key=value" line into key and its value into value, or 0. */
static int entry_of(const char *line, char *key, char *value, size_t size)
{
    const char *eq = strchr(line, '=');
    if (!eq) return 0;
    size_t n = (size_t)(eq - line) < size - 1 ? (size_t)(eq - line) : size - 1;
    memcpy(key, line, n);
    key[n] = 0;
    trim(key);
    snprintf(value, size, "%s", eq + 1);
    trim(value);
    n = strlen(value);
    if (n >= 2 && ((value[0] == '"' && value[n - 1] == '"') || (value[0] == '\'' && value[n - 1] == '\''))) {
        value[n - 1] = 0;
        memmove(value, value + 1, n - 1);
    }
    return 1;
}

/* Line index of the section header, or -1. */
static int find_section(ini_t *ini, const char *app)
{
    char name[8192];
    for (int i = 0; i < ini->count; i++)
        if (section_of(ini->lines[i], name, sizeof name) && strcasecmp(name, app) == 0) return i;
    return -1;
}

/* Line index of the key inside the section that starts at sec, or -1; *end gets the section's end. */
static int find_key(ini_t *ini, int sec, const char *key, char *value, size_t size, int *end)
{
    char name[8192], k[8192];
    int i;
    for (i = sec + 1; i < ini->count && !section_of(ini->lines[i], name, sizeof name); i++)
        if (entry_of(ini->lines[i], k, value, size) && strcasecmp(k, key) == 0) {
            if (end) *end = i;
            return i;
        }
    if (end) *end = i;
    return -1;
}

int GetPrivateProfileString(const char *app, const char *key, const char *def, char *ret, unsigned int size, const char *file)
{
    char value[8192];
    const char *found = def ? def : "";
    ini_t ini = ini_read(file);
    int sec = app ? find_section(&ini, app) : -1;
    if (sec >= 0 && key && find_key(&ini, sec, key, value, sizeof value, NULL) >= 0) found = value;
    int n = 0;
    if (size > 0) {
        n = (int)strlen(found);
        if ((unsigned int)n > size - 1) n = (int)size - 1;
        memcpy(ret, found, (size_t)n);
        ret[n] = 0;
    }
    ini_free(&ini);
    return n;
}

unsigned int GetPrivateProfileInt(const char *app, const char *key, int def, const char *file)
{
    char value[8192];
    unsigned int result = (unsigned int)def;
    ini_t ini = ini_read(file);
    int sec = find_section(&ini, app);
    if (sec >= 0 && find_key(&ini, sec, key, value, sizeof value, NULL) >= 0)
        result = (unsigned int)strtol(value, NULL, 10);
    ini_free(&ini);
    return result;
}

/* Writes the value (a NULL key removes the section, a NULL value the key); the file is created. */
int WritePrivateProfileString(const char *app, const char *key, const char *str, const char *file)
{
    char value[8192], path[4096], line[16384];
    ini_t ini = ini_read(file);
    int sec = find_section(&ini, app);
    int end = ini.count, at = -1, remove_from = -1, remove_to = -1;
    char *insert = NULL;

    if (sec >= 0) at = find_key(&ini, sec, key ? key : "", value, sizeof value, &end);
    if (!key) {
        if (sec >= 0) { remove_from = sec; remove_to = end; }
    } else if (!str) {
        if (at >= 0) { remove_from = at; remove_to = at + 1; }
    } else {
        snprintf(line, sizeof line, "%s=%s", key, str);
        if (at >= 0) {
            free(ini.lines[at]);
            ini.lines[at] = strdup(line);
        } else {
            insert = line;
            if (sec < 0) end = ini.count;
            else while (end > sec + 1 && ini.lines[end - 1][0] == 0) end--;
        }
    }

    path_of(file, path, sizeof path);
    FILE *f = fopen(path, "wb");
    if (!f) { ini_free(&ini); return 0; }
    for (int i = 0; i <= ini.count; i++) {
        if (insert && i == end) {
            if (sec < 0) fprintf(f, "[%s]\r\n", app);
            fprintf(f, "%s\r\n", insert);
        }
        if (i < ini.count && !(i >= remove_from && i < remove_to)) fprintf(f, "%s\r\n", ini.lines[i]);
    }
    fclose(f);
    ini_free(&ini);
    return 1;
}

/* ---- the user's language ------------------------------------------------------------------ */

uint16_t GetUserDefaultLangID(void)
{
    static const struct { const char *prefix; uint16_t id; } langs[] = {
        { "ja", 0x0411 }, { "en_GB", 0x0809 }, { "en", 0x0409 }, { "de", 0x0407 }, { "fr", 0x040C },
        { "it", 0x0410 }, { "es", 0x0C0A }, { "ko", 0x0412 }, { "zh_CN", 0x0804 }, { "zh_SG", 0x1004 },
        { "zh_TW", 0x0404 }, { "zh_HK", 0x0C04 }, { "zh", 0x0804 }, { "pt_BR", 0x0416 }, { "pt", 0x0816 },
        { "ru", 0x0419 },
    };
    const char *names[] = { "LC_ALL", "LANG" };
    for (int n = 0; n < 2; n++) {
        const char *v = getenv(names[n]);
        if (!v || !*v) continue;
        for (size_t i = 0; i < sizeof langs / sizeof langs[0]; i++)
            if (strncmp(v, langs[i].prefix, strlen(langs[i].prefix)) == 0) return langs[i].id;
        return 0x0409;
    }
    return 0x0409;
}

/* ---- windows: a desktop with no other program's window ------------------------------------ */

void *FindWindow(const char *cls, const char *title) { return NULL; }
int GetClassName(void *hwnd, uint16_t *buf, int max) { if (max > 0) buf[0] = 0; return 0; }
int IsWindow(void *hwnd) { return 0; }
unsigned int SendMessage(void *hwnd, int msg, intptr_t wp, intptr_t lp) { return 0; }
int SetForegroundWindow(void *hwnd) { return 0; }
void *GetForegroundWindow(void) { return NULL; }
int GetWindowThreadProcessId(void *hwnd, void *pid) { return 0; }
int AttachThreadInput(int from, int to, int attach) { return 0; }
void *GetSystemMenu(void *hwnd, intptr_t revert) { return NULL; }
unsigned int RemoveMenu(void *menu, unsigned int pos, unsigned int flags) { return 0; }
int DrawMenuBar(void *hwnd) { return 0; }
int EnableMenuItem(void *menu, unsigned int id, unsigned int flags) { return -1; }
int WTSRegisterSessionNotification(void *hwnd, int flags) { return 1; }
int WTSUnRegisterSessionNotification(void *hwnd) { return 1; }
