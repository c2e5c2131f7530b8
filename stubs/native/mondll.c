/* Stand-in for the RK6 monitor library MonDLL.dll (libMonDLL.so), which can't be had here: it answers
   from a data folder what the RK6 server would answer. Each answer is the content of a file of that
   folder's Xml directory inside its root <report> element, since RK6Data wraps the answer in <report>
   itself. The folder is RK6_DATA_DIR, or TestData/RK6 of the site whose bin holds this library.
   A missing answer gives -1. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <glob.h>
#include <libgen.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define BUF_SIZE (10 * 1024 * 1024)
#define VERSION_97 0x02B90003

static int initialized;

/* The folder of this library: the site's bin. */
static void bin_dir(char *out)
{
    Dl_info info;
    char path[PATH_MAX];
    dladdr((void *)bin_dir, &info);
    strncpy(path, info.dli_fname, PATH_MAX - 1);
    path[PATH_MAX - 1] = '\0';
    strcpy(out, dirname(path));
}

static void data_path(char *out, const char *name)
{
    const char *dir = getenv("RK6_DATA_DIR");
    char bin[PATH_MAX];
    if (dir != NULL && dir[0] != '\0') {
        snprintf(out, PATH_MAX, "%s/%s", dir, name);
    } else {
        bin_dir(bin);
        snprintf(out, PATH_MAX, "%s/../TestData/RK6/%s", bin, name);
    }
}

/* RK6Data hands strings as byte arrays with no terminator. Mono passes a byte[] as a pointer to its
   data, and the array's length stands just before it. */
static void arg_string(const unsigned char *bytes, char *out, size_t size)
{
    size_t len = bytes == NULL ? 0 : (size_t)((const uintptr_t *)bytes)[-1];
    if (len >= size)
        len = size - 1;
    if (len > 0)
        memcpy(out, bytes, len);
    out[len] = '\0';
}

static char *read_file(const char *path, long *size)
{
    FILE *f = fopen(path, "rb");
    char *text;
    if (f == NULL)
        return NULL;
    fseek(f, 0, SEEK_END);
    *size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(*size + 1);
    *size = (long)fread(text, 1, *size, f);
    text[*size] = '\0';
    fclose(f);
    return text;
}

/* Copies the content of the file's root <report> element into buf; its length, or -1. */
static int answer_file(const char *path, char *buf)
{
    long size;
    char *text = read_file(path, &size), *start, *end;
    int len = -1;
    if (text == NULL)
        return -1;
    start = strstr(text, "<report");
    end = strstr(text, "</report>");
    if (start != NULL && end != NULL && (start = strchr(start, '>')) != NULL && start < end) {
        start++;
        len = (int)(end - start);
        if (len > BUF_SIZE - 1)
            len = BUF_SIZE - 1;
        memcpy(buf, start, len);
        buf[len] = '\0';
    }
    free(text);
    return len;
}

static int answer(const char *name, char *buf)
{
    char path[PATH_MAX];
    data_path(path, name);
    return answer_file(path, buf);
}

int InitMonitor(void) { initialized = 1; return 0; }
int CloseMonitor(void) { initialized = 0; return 0; }
int GetServerVersion97(void) { return initialized ? VERSION_97 : -1; }

int GetPrintServ(char *buf) { return answer("Xml/ServicePrintReport.xml", buf); }
int GetBalance(char *buf) { return answer("Xml/BalanceReport.xml", buf); }
int GetOpenSum(char *buf) { return answer("Xml/OpenSumReport.xml", buf); }
int GetWtSum(char *buf) { return answer("Xml/WtSumReport.xml", buf); }
int GetDishes(char *buf) { return answer("Xml/DishesReport.xml", buf); }
int GetPersonal(char *buf) { return answer("Xml/Personal.xml", buf); }
int GetOrders(char *buf) { return answer("Xml/Orders.xml", buf); }
int GetCheckList(char *buf) { return answer("Xml/CheckList.xml", buf); }
int CashDate(char *buf) { return answer("Xml/CashDate.xml", buf); }
int GetPeriod(char *buf) { return answer("Xml/PeriodOfDay.xml", buf); }
int GetHallPlans(const unsigned char *href, char *buf) { return answer("Xml/HallPlans.xml", buf); }

/* 0: without groups, 1: by cashiers, 2: by waiters, 3: by stations, 4: by station groups. */
int GetMoney(int type, char *buf)
{
    static const char *files[] = { "Xml/MoneyTotal.xml", "Xml/MoneyByCache.xml", "Xml/MoneyByWaiters.xml",
                                   "Xml/MoneyByStations.xml", "Xml/MoneyByStationGroups.xml" };
    if (type < 0 || type > 4)
        return -1;
    return answer(files[type], buf);
}

int GetOrder(const unsigned char *table_no, const unsigned char *waiter, char *buf)
{
    char table[256], name[256], file[600];
    arg_string(table_no, table, sizeof(table));
    arg_string(waiter, name, sizeof(name));
    snprintf(file, sizeof(file), "Xml/Waiter_%s_Table_%s.xml", name, table);
    return answer(file, buf);
}

int GetCheck(const unsigned char *check_no, char *buf)
{
    char num[256], file[300];
    arg_string(check_no, num, sizeof(num));
    snprintf(file, sizeof(file), "Xml/Check_%s.xml", num);
    return answer(file, buf);
}

int GetHallTables(int index, char *buf)
{
    char pattern[PATH_MAX], name[64];
    glob_t found;
    int len = -1;
    snprintf(name, sizeof(name), "Xml/TablesOfHall_%d_*", index);
    data_path(pattern, name);
    if (glob(pattern, 0, NULL, &found) == 0) {
        len = answer_file(found.gl_pathv[0], buf);
        globfree(&found);
    }
    return len;
}

/* Copies the image of the plan at index (its shifr names it) into the folder and answers its file
   name. */
int GetHallPlan(int compression, int index, const unsigned char *output_dir, char *buf)
{
    char dir[PATH_MAX], from[PATH_MAX], to[PATH_MAX * 2], file[300], *plans, *plan, *image;
    long size;
    int i, len = -1;
    FILE *out;

    if (answer("Xml/HallPlans.xml", buf) < 0)
        return -1;
    plans = strdup(buf);
    buf[0] = '\0';
    plan = plans;
    for (i = 0; plan != NULL && i <= index; i++)
        plan = strstr(plan + (i > 0), "<plan");
    if (plan != NULL && (plan = strstr(plan, "shifr=\"")) != NULL) {
        plan += 7;
        *strchr(plan, '"') = '\0';
        snprintf(file, sizeof(file), "HallPlans/%s.jpg", plan);
        data_path(from, file);
        arg_string(output_dir, dir, sizeof(dir));
        snprintf(to, sizeof(to), "%s/%s.jpg", dir, plan);
        image = read_file(from, &size);
        if (image != NULL && (out = fopen(to, "wb")) != NULL) {
            fwrite(image, 1, size, out);
            fclose(out);
            len = sprintf(buf, "%s.jpg", plan);
        }
        free(image);
    }
    free(plans);
    return len;
}

/* Records the message for the person in RK6Messages.log of the site's Logs folder. */
int SendMessage(int id, int len, const char *message)
{
    char bin[PATH_MAX], path[PATH_MAX], stamp[32];
    FILE *f;
    time_t now = time(NULL);
    bin_dir(bin);
    snprintf(path, sizeof(path), "%s/../Logs", bin);
    mkdir(path, 0755);
    snprintf(path, sizeof(path), "%s/../Logs/RK6Messages.log", bin);
    f = fopen(path, "a");
    if (f == NULL)
        return -1;
    strftime(stamp, sizeof(stamp), "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(f, "%s %d %.*s\n", stamp, id, len, message);
    fclose(f);
    return 0;
}
