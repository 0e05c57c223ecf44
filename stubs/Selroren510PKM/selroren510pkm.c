/* Stand-in for the native Selroren510PKM.dll, the m510 calibrator's measuring part reached through a
 * COM port (018 Selroren510PKMDriver.cs declares its 15 entry points). No such library can be had, so
 * this one keeps a simulated calibrator in each handle and answers from its state:
 *  - the calibrator sits on COM<SELROREN510_SIM_PORT> (default 1) and opens to the software key
 *    SELROREN510_SIM_KEY (default ABCDE12345FGHIJ67890KLMNO); port 0 (a name without "COMn") cannot
 *    be opened, another port opens but nothing answers;
 *  - its inputs carry SELROREN510_SIM_CURRENT mA, SELROREN510_SIM_VOLTAGE V and
 *    SELROREN510_SIM_RESISTANCE Ohm (read at each measurement; defaults 12, 0.5, 100);
 *  - each kind of measurement drifts by 2e-7 of the subrange per reading until a reading asks for
 *    self-calibration; a value beyond the subrange is clipped and flagged as overload.
 * Result codes follow FunctionResultTypes. Mapped by a dllmap in
 * ServiceApplication.Devices.m510.MetrologyPart.dll.config. */
#define _GNU_SOURCE
#include <locale.h>
#include <stdlib.h>
#include <string.h>

enum { Success, InvalidHandle, ComPortError, ConnectionError, IncorrectSerialKey, ModuleNotConfigured, InvalidArgument };

#define MAGIC 0x510510u

typedef struct {
    unsigned magic;
    unsigned port;
    char key[64];
    int open;
    int connected;
    long count[3];              /* readings since the last self-calibration: current, voltage, resistance */
} pkm;

static const double ranges[3][3] = { { 20.0 }, { 0.1, 1.0, 10.0 }, { 400.0, 2000.0 } };
static const unsigned decimals[3][3] = { { 4 }, { 6, 5, 4 }, { 3, 2 } };
static const unsigned counts[3] = { 1, 3, 2 };
static const char *inputs[3] = { "SELROREN510_SIM_CURRENT", "SELROREN510_SIM_VOLTAGE", "SELROREN510_SIM_RESISTANCE" };
static const double defaults[3] = { 12.0, 0.5, 100.0 };

static const char *env(const char *name, const char *def)
{
    const char *v = getenv(name);
    return (v && *v) ? v : def;
}

static pkm *get(void *h)
{
    pkm *p = (pkm *)h;
    return (p && p->magic == MAGIC) ? p : NULL;
}

void *CreateSelroren510PKM(void)
{
    pkm *p = calloc(1, sizeof(pkm));
    p->magic = MAGIC;
    return p;
}

void ReleaseSelroren510PKM(void *h)
{
    pkm *p = get(h);
    if (p) { p->magic = 0; free(p); }
}

unsigned PKMSetComPortNo(void *h, unsigned port)
{
    pkm *p = get(h);
    if (!p) return InvalidHandle;
    if (p->open) return ComPortError;
    p->port = port;
    return Success;
}

unsigned PKMSetSerialNo(void *h, const char *key)
{
    pkm *p = get(h);
    if (!p) return InvalidHandle;
    if (!key || strlen(key) >= sizeof(p->key)) return InvalidArgument;
    strcpy(p->key, key);
    p->connected = 0;
    return Success;
}

unsigned PKMOpenPort(void *h)
{
    pkm *p = get(h);
    if (!p) return InvalidHandle;
    if (p->port == 0 || p->port > 256) return ComPortError;
    p->open = 1;
    p->connected = 0;
    return Success;
}

unsigned PKMCheckConnection(void *h)
{
    pkm *p = get(h);
    if (!p) return InvalidHandle;
    if (!p->open) return ComPortError;
    p->connected = 0;
    if (p->port != (unsigned)atoi(env("SELROREN510_SIM_PORT", "1"))) return ConnectionError;
    if (strcmp(p->key, env("SELROREN510_SIM_KEY", "ABCDE12345FGHIJ67890KLMNO")) != 0) return IncorrectSerialKey;
    p->connected = 1;
    return Success;
}

unsigned PKMClosePort(void *h)
{
    pkm *p = get(h);
    if (!p) return InvalidHandle;
    if (!p->open) return ComPortError;
    p->open = 0;
    p->connected = 0;
    return Success;
}

unsigned PKMGetIsPortOpen(void *h, int *isOpen)
{
    pkm *p = get(h);
    if (!p) return InvalidHandle;
    *isOpen = p->open;
    return Success;
}

static unsigned measure(void *h, int kind, int selfCal, unsigned subrange, double *value, int *overload)
{
    pkm *p = get(h);
    *value = 0;
    *overload = 0;
    if (!p) return InvalidHandle;
    if (!p->open || !p->connected) return ConnectionError;
    if (subrange >= counts[kind]) return InvalidArgument;
    double range = ranges[kind][subrange];
    if (selfCal) p->count[kind] = 0;
    const char *in = getenv(inputs[kind]);
    static locale_t c_numeric;
    if (!c_numeric) c_numeric = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0);
    double v = (in && *in) ? strtod_l(in, NULL, c_numeric) : defaults[kind];
    v += range * 2e-7 * p->count[kind]++;
    if (v > range) { v = range; *overload = 1; }
    if (v < -range) { v = -range; *overload = 1; }
    *value = v;
    return Success;
}

unsigned PKMMeasureCurrent(void *h, int selfCal, unsigned subrange, double *value, int *overload)
{
    return measure(h, 0, selfCal, subrange, value, overload);
}

unsigned PKMMeasureVoltage(void *h, int selfCal, unsigned subrange, double *value, int *overload)
{
    return measure(h, 1, selfCal, subrange, value, overload);
}

unsigned PKMMeasureResistance(void *h, int selfCal, unsigned subrange, double *value, int *overload)
{
    return measure(h, 2, selfCal, subrange, value, overload);
}

static unsigned digits(void *h, int kind, unsigned subrange, unsigned *value)
{
    if (!get(h)) return InvalidHandle;
    if (subrange >= counts[kind]) return InvalidArgument;
    *value = decimals[kind][subrange];
    return Success;
}

unsigned PKMGetCurrentMeasureDecimalCount(void *h, unsigned subrange, unsigned *value)
{
    return digits(h, 0, subrange, value);
}

unsigned PKMGetVoltageMeasureDecimalCount(void *h, unsigned subrange, unsigned *value)
{
    return digits(h, 1, subrange, value);
}

unsigned PKMGetResistanceMeasureDecimalCount(void *h, unsigned subrange, unsigned *value)
{
    return digits(h, 2, subrange, value);
}
