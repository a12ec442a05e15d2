/*
 * Stand-in for SpellingClient.dll, the native spell checker that 004 SpellCheckerCS calls.
 * It holds the five entry points that SpellChecker.cs declares (Cdecl, UTF-16 strings) and hands
 * the spell checking on to Debian's hunspell with the dictionaries in /usr/share/hunspell
 * (hunspell-* packages). Built as libSpellingClient.so beside SpellCheckerCS.exe:
 *   gcc -shared -fPIC -o libSpellingClient.so SpellingClient.c -lhunspell
 */
#include <hunspell/hunspell.h>
#include <dirent.h>
#include <iconv.h>
#include <locale.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <wctype.h>

#define DICTIONARY_DIR "/usr/share/hunspell"
#define BUFFER_UNITS 1024

typedef uint16_t unit;

/* One opened dictionary, kept for the life of the process (words added stay added). */
struct language {
    char name[32];
    Hunhandle *hunspell;
    char *wordchars;
    struct language *next;
};
static struct language *languages;

static size_t unit_length(const unit *text)
{
    size_t length = 0;
    while (text && text[length])
        length++;
    return length;
}

/* Writes text into a caller's buffer of max units, its terminator included. */
static void put(unit *buffer, int max, const unit *text, size_t length)
{
    if (!buffer || max <= 0)
        return;
    if (length > (size_t)max - 1)
        length = (size_t)max - 1;
    memcpy(buffer, text, length * sizeof(unit));
    buffer[length] = 0;
}

static void put_ascii(unit *buffer, int max, const char *text)
{
    unit units[BUFFER_UNITS];
    size_t length = 0;
    for (; text[length] && length < BUFFER_UNITS; length++)
        units[length] = (unsigned char)text[length];
    put(buffer, max, units, length);
}

/* Converts between encodings with iconv; the result ends in two NUL bytes and is freed by the
 * caller, or is NULL when the text can't be converted. */
static char *convert(const char *to, const char *from, const char *text, size_t bytes, size_t *out_bytes)
{
    iconv_t converter = iconv_open(to, from);
    if (converter == (iconv_t)-1)
        return NULL;
    size_t capacity = bytes * 4 + 4, left = capacity - 2;
    char *result = calloc(capacity, 1), *out = result, *in = (char *)text;
    if (iconv(converter, &in, &bytes, &out, &left) == (size_t)-1) {
        free(result);
        result = NULL;
    } else if (out_bytes) {
        *out_bytes = (size_t)(out - result);
    }
    iconv_close(converter);
    return result;
}

static char *to_dictionary(struct language *language, const unit *text, size_t length)
{
    return convert(Hunspell_get_dic_encoding(language->hunspell), "UTF-16LE", (const char *)text, length * sizeof(unit), NULL);
}

/* The dictionary of a tag such as "en-US" (file en_US.dic), opened on first use; NULL if none. */
static struct language *find_language(const unit *tag)
{
    char name[32], aff[300], dic[300], line[1024];
    size_t length = unit_length(tag);
    if (length == 0 || length >= sizeof name)
        return NULL;
    for (size_t i = 0; i < length; i++) {
        if (tag[i] > 127 || tag[i] == '/')
            return NULL;
        name[i] = tag[i] == '-' ? '_' : (char)tag[i];
    }
    name[length] = 0;
    for (struct language *language = languages; language; language = language->next)
        if (strcmp(language->name, name) == 0)
            return language;

    snprintf(aff, sizeof aff, "%s/%s.aff", DICTIONARY_DIR, name);
    snprintf(dic, sizeof dic, "%s/%s.dic", DICTIONARY_DIR, name);
    FILE *affix_file = fopen(aff, "r");
    FILE *dic_file = fopen(dic, "r");
    if (dic_file)
        fclose(dic_file);
    if (!affix_file || !dic_file) {
        if (affix_file)
            fclose(affix_file);
        return NULL;
    }
    struct language *language = calloc(1, sizeof *language);
    while (fgets(line, sizeof line, affix_file)) {
        if (strncmp(line, "WORDCHARS ", 10) == 0) {
            line[strcspn(line, "\r\n")] = 0;
            free(language->wordchars);
            language->wordchars = strdup(line + 10);
        }
    }
    fclose(affix_file);
    strcpy(language->name, name);
    language->hunspell = Hunspell_create(aff, dic);
    language->next = languages;
    languages = language;
    return language;
}

static int is_dictionary(const struct dirent *entry)
{
    size_t length = strlen(entry->d_name);
    return length > 4 && strcmp(entry->d_name + length - 4, ".dic") == 0;
}

/* The tags of the installed dictionaries, comma-separated, at most len units. */
bool GetSupportedLanguages(unit *buffer, int len)
{
    struct dirent **entries;
    char list[BUFFER_UNITS * 4] = "";
    int count = scandir(DICTIONARY_DIR, &entries, is_dictionary, alphasort);
    bool any = false;
    for (int i = 0; i < count; i++) {
        char *name = entries[i]->d_name;
        name[strlen(name) - 4] = 0;
        for (char *p = name; *p; p++)
            if (*p == '_')
                *p = '-';
        if (strlen(list) + strlen(name) + 2 < sizeof list) {
            if (any)
                strcat(list, ",");
            strcat(list, name);
            any = true;
        }
        free(entries[i]);
    }
    if (count >= 0)
        free(entries);
    put_ascii(buffer, len, list);
    return any;
}

/* Checks one word; every buffer is written on every call, never past BUFFER_UNITS units. */
bool CheckSpelling(const unit *word, const unit *tag, unit *correctiveAction, unit *suggestions, unit *replacement, unit *indices)
{
    struct language *language = find_language(tag);
    size_t length = unit_length(word);
    char *text = language && length ? to_dictionary(language, word, length) : NULL;
    bool misspelt = text && !Hunspell_spell(language->hunspell, text);
    unit joined[BUFFER_UNITS];
    size_t joined_length = 0, first_length = 0;
    char position[32];

    put_ascii(correctiveAction, BUFFER_UNITS, misspelt ? "GET_SUGGESTIONS" : "NONE");
    if (misspelt) {
        char **list = NULL;
        int count = Hunspell_suggest(language->hunspell, &list, text);
        for (int i = 0; i < count; i++) {
            size_t bytes = 0;
            char *suggestion = convert("UTF-16LE", Hunspell_get_dic_encoding(language->hunspell), list[i], strlen(list[i]), &bytes);
            size_t units = bytes / sizeof(unit), separator = joined_length ? 1 : 0;
            if (suggestion && joined_length + separator + units < BUFFER_UNITS) {
                if (separator)
                    joined[joined_length++] = ',';
                memcpy(joined + joined_length, suggestion, units * sizeof(unit));
                joined_length += units;
                if (i == 0)
                    first_length = units;
            }
            free(suggestion);
        }
        if (count > 0)
            Hunspell_free_list(language->hunspell, &list, count);
        snprintf(position, sizeof position, "0,%zu", length);
    } else {
        position[0] = 0;
    }
    put(suggestions, BUFFER_UNITS, joined, joined_length);
    put(replacement, BUFFER_UNITS, joined, first_length);
    put_ascii(indices, BUFFER_UNITS, position);
    free(text);
    return misspelt;
}

void AddWord(const unit *word, const unit *tag)
{
    struct language *language = find_language(tag);
    size_t length = unit_length(word);
    char *text = language && length ? to_dictionary(language, word, length) : NULL;
    if (text)
        Hunspell_add(language->hunspell, text);
    free(text);
}

/* The LCID of the language of the process's locale (LANG), 0 when unknown. */
int GetInputLanguageLcid(void)
{
    static const struct { const char *locale; int lcid; } lcids[] = {
        { "en_US", 1033 }, { "en_GB", 2057 }, { "de_DE", 1031 }, { "fr_FR", 1036 }, { "es_ES", 3082 },
        { "it_IT", 1040 }, { "nl_NL", 1043 }, { "sv_SE", 1053 }, { "da_DK", 1030 }, { "nb_NO", 1044 },
        { "fi_FI", 1035 }, { "pl_PL", 1045 }, { "pt_BR", 1046 }, { "pt_PT", 2070 }, { "ru_RU", 1049 },
        { "ja_JP", 1041 }, { "zh_CN", 2052 }, { "zh_TW", 1028 }, { "ko_KR", 1042 }, { "cs_CZ", 1029 },
    };
    const char *lang = getenv("LANG");
    if (!lang)
        return 0;
    size_t length = strcspn(lang, ".@");
    for (size_t i = 0; i < sizeof lcids / sizeof lcids[0]; i++)
        if (length == 5 && strncmp(lang, lcids[i].locale, 5) == 0)
            return lcids[i].lcid;
    /* A language without a region gives its first listed region. */
    for (size_t i = 0; i < sizeof lcids / sizeof lcids[0]; i++)
        if (length == 2 && strncmp(lang, lcids[i].locale, 2) == 0)
            return lcids[i].lcid;
    return 0;
}

/* Whether c is a letter of the language: one of its dictionary's word characters, or a letter
 * by Unicode. */
bool IsAlpha(unit c, const unit *tag)
{
    static locale_t unicode;
    struct language *language = find_language(tag);
    if (language && language->wordchars) {
        char *text = to_dictionary(language, &c, 1);
        bool listed = text && *text && strstr(language->wordchars, text);
        free(text);
        if (listed)
            return true;
    }
    if (!unicode)
        unicode = newlocale(LC_CTYPE_MASK, "C.UTF-8", (locale_t)0);
    return unicode && iswalpha_l((wint_t)c, unicode);
}
