/* Stand-in for the two Windows kernel32 profile functions that Utility.IniFileHelper calls, which
   Linux lacks. They read and write the [section] and key=value lines of an INI file; section and
   key names match without regard to case. Mono loads it as libkernel32.so for DllImport("kernel32"). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The whole file as a string, or NULL when it can't be read. */
static char *load(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    rewind(f);
    char *text = malloc(size + 1);
    text[fread(text, 1, size, f)] = 0;
    fclose(f);
    return text;
}

/* Cuts the blanks from both ends of the len bytes at *p. */
static void trim(const char **p, size_t *len)
{
    while (*len && (**p == ' ' || **p == '\t'))
        (*p)++, (*len)--;
    while (*len && ((*p)[*len - 1] == ' ' || (*p)[*len - 1] == '\t' || (*p)[*len - 1] == '\r'))
        (*len)--;
}

/* Whether the len bytes at p, blanks cut, are name in any case. */
static int same(const char *p, size_t len, const char *name)
{
    trim(&p, &len);
    return len == strlen(name) && strncasecmp(p, name, len) == 0;
}

/* Whether the line of len bytes is a [section] header; if it is, whether it names section. */
static int header(const char *line, size_t len, const char *section, int *named)
{
    trim(&line, &len);
    if (len < 2 || line[0] != '[' || line[len - 1] != ']')
        return 0;
    *named = same(line + 1, len - 2, section);
    return 1;
}

/* Whether the line of len bytes is key=value with this key; if it is, *value and *size hold the value. */
static int entry(const char *line, size_t len, const char *key, const char **value, size_t *size)
{
    const char *equals = memchr(line, '=', len);
    if (!equals || !same(line, equals - line, key))
        return 0;
    *value = equals + 1;
    *size = len - (equals + 1 - line);
    trim(value, size);
    return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
                            char *returnedString, int size, const char *filePath)
{
    char *text = load(filePath);
    const char *found = defaultValue ? defaultValue : "";
    size_t length = strlen(found);
    int inSection = 0;
    for (const char *line = text; line && *line;)
    {
        const char *end = strchr(line, '\n');
        size_t len = end ? (size_t)(end - line) : strlen(line);
        int named;
        if (header(line, len, section, &named))
            inSection = named;
        else if (inSection && entry(line, len, key, &found, &length))
            break;
        line += len + (end != NULL);
    }
    int copied = 0;
    if (size > 0)
    {
        copied = length < (size_t)size ? (int)length : size - 1;
        memcpy(returnedString, found, copied);
        returnedString[copied] = 0;
    }
    free(text);
    return copied;
}

/* Writes value under key in section, adding the file, section or key where missing. A NULL key
   removes the whole section, a NULL value just that key. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *filePath)
{
    char *text = load(filePath);
    if (!text && !(key && value))
        return 1;
    FILE *f = fopen(filePath, "wb");
    if (!f)
    {
        free(text);
        return 0;
    }
    int inSection = 0, written = !(key && value);
    for (const char *line = text; line && *line;)
    {
        const char *end = strchr(line, '\n');
        size_t len = end ? (size_t)(end - line) : strlen(line);
        const char *old;
        size_t oldSize;
        int named, keep = 1;
        if (header(line, len, section, &named))
        {
            if (inSection && !written)
                written = fprintf(f, "%s=%s\n", key, value);
            inSection = named;
            keep = !(named && !key);
        }
        else if (inSection)
        {
            if (!key)
                keep = 0;
            else if (entry(line, len, key, &old, &oldSize))
            {
                keep = 0;
                if (!written)
                    written = fprintf(f, "%s=%s\n", key, value);
            }
        }
        if (keep)
            fprintf(f, "%.*s\n", (int)len, line);
        line += len + (end != NULL);
    }
    if (!written)
    {
        if (!inSection)
            fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, value);
    }
    fclose(f);
    free(text);
    return 1;
}
