/*
 * Stand-in for the VISA library agvisa32.dll, built to libagvisa32.so next to the programs, with
 * only the functions that VisaInterop calls. Its instruments come from the environment variable
 * AGVISA_RESOURCES: VISA resource names separated by ';'. A TCPIP name, such as
 * TCPIP0::127.0.0.2::INSTR, is reached at its host; a GPIB name is mapped to the TCP address of an
 * instrument with '=', as in GPIB0::19::INSTR=127.0.0.3. Either may end in ':port' after the
 * host; the port is 5025 otherwise, like the instruments' SCPI socket. viFindRsrc and viFindNext
 * list the names matching the expression (? one character, * any run); viOpen connects, failing
 * with a VISA error status for an unknown or unreachable resource; viWrite sends; viRead returns
 * one line, with VI_SUCCESS when the line ended and VI_SUCCESS_MAX_CNT when the buffer filled
 * first, and VI_ERROR_TMO when no byte came within the session's timeout. The timeout and
 * send-end attributes are kept per session.
 */
#include <arpa/inet.h>
#include <netdb.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define VI_SUCCESS             0
#define VI_SUCCESS_MAX_CNT     0x3FFF0006
#define VI_ERROR_INV_OBJECT    ((int)0xBFFF000E)
#define VI_ERROR_RSRC_NFOUND   ((int)0xBFFF0011)
#define VI_ERROR_TMO           ((int)0xBFFF0015)
#define VI_ERROR_NSUP_ATTR     ((int)0xBFFF001D)
#define VI_ERROR_IO            ((int)0xBFFF003E)
#define VI_ERROR_CONN_LOST     ((int)0xBFFF00A6)
#define VI_ATTR_SEND_END_EN    0x3FFF0016
#define VI_ATTR_TMO_VALUE      0x3FFF001A

#define MAX_OBJECTS 256
#define MAX_RESOURCES 64

enum kind { FREE, MANAGER, FIND_LIST, INSTRUMENT };

struct object {
    enum kind kind;
    int socket;                       /* INSTRUMENT: the connection */
    uint32_t timeout, sendEnd;        /* INSTRUMENT: the attributes */
    int found[MAX_RESOURCES], count, next;  /* FIND_LIST: indexes of the matches */
};

static struct object objects[MAX_OBJECTS];   /* handle n is objects[n - 1] */
static char resources[MAX_RESOURCES][256];
static int resourceCount = 0;

/* Read anew each time a resource manager opens, as InstrumentIO's refresh does. */
static void load_resources(void)
{
    resourceCount = 0;
    const char *setting = getenv("AGVISA_RESOURCES");
    while (setting && *setting && resourceCount < MAX_RESOURCES) {
        size_t length = strcspn(setting, ";");
        if (length > 0 && length < sizeof resources[0]) {
            memcpy(resources[resourceCount], setting, length);
            resources[resourceCount++][length] = '\0';
        }
        setting += length + (setting[length] == ';');
    }
}

/* The resource's name, without any '=' mapping, into name. */
static void name_of(int resource, char *name)
{
    size_t length = strcspn(resources[resource], "=");
    memcpy(name, resources[resource], length);
    name[length] = '\0';
}

static int matches(const char *pattern, const char *text)
{
    if (*pattern == '\0')
        return *text == '\0';
    if (*pattern == '*')
        return matches(pattern + 1, text) || (*text && matches(pattern, text + 1));
    return *text && (*pattern == '?' || *pattern == *text) && matches(pattern + 1, text + 1);
}

static uint32_t new_object(enum kind kind)
{
    for (uint32_t i = 0; i < MAX_OBJECTS; i++)
        if (objects[i].kind == FREE) {
            memset(&objects[i], 0, sizeof objects[i]);
            objects[i].kind = kind;
            return i + 1;
        }
    return 0;
}

static struct object *get(uint32_t handle, enum kind kind)
{
    if (handle == 0 || handle > MAX_OBJECTS || objects[handle - 1].kind != kind)
        return NULL;
    return &objects[handle - 1];
}

int viOpenDefaultRM(uint32_t *session)
{
    load_resources();
    *session = new_object(MANAGER);
    return *session ? VI_SUCCESS : VI_ERROR_IO;
}

int viFindNext(uint32_t findList, char *desc)
{
    struct object *list = get(findList, FIND_LIST);
    if (list == NULL)
        return VI_ERROR_INV_OBJECT;
    if (list->next >= list->count)
        return VI_ERROR_RSRC_NFOUND;
    name_of(list->found[list->next++], desc);
    return VI_SUCCESS;
}

int viFindRsrc(uint32_t session, const char *expr, uint32_t *findList, uint32_t *retCnt, char *desc)
{
    *findList = 0;
    *retCnt = 0;
    if (get(session, MANAGER) == NULL)
        return VI_ERROR_INV_OBJECT;
    uint32_t handle = new_object(FIND_LIST);
    struct object *list = get(handle, FIND_LIST);
    if (list == NULL)
        return VI_ERROR_IO;
    char name[256];
    for (int i = 0; i < resourceCount; i++) {
        name_of(i, name);
        if (matches(expr, name))
            list->found[list->count++] = i;
    }
    if (list->count == 0) {
        list->kind = FREE;
        return VI_ERROR_RSRC_NFOUND;
    }
    *findList = handle;
    *retCnt = (uint32_t)list->count;
    return viFindNext(handle, desc);
}

/* Connects to host[:port] from the mapping after '=' or, for a TCPIP name, from its second field. */
static int connect_to(const char *resource)
{
    char host[256];
    const char *mapping = strchr(resource, '=');
    if (mapping)
        snprintf(host, sizeof host, "%s", mapping + 1);
    else if (strncmp(resource, "TCPIP", 5) == 0 && strstr(resource, "::"))
        snprintf(host, sizeof host, "%.*s", (int)strcspn(strstr(resource, "::") + 2, ":"), strstr(resource, "::") + 2);
    else
        return -1;
    char *port = strchr(host, ':');
    if (port)
        *port++ = '\0';

    struct addrinfo hints, *info;
    memset(&hints, 0, sizeof hints);
    hints.ai_family = AF_INET;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port ? port : "5025", &hints, &info) != 0)
        return -1;
    int sock = socket(AF_INET, SOCK_STREAM, 0);
    if (sock >= 0 && connect(sock, info->ai_addr, info->ai_addrlen) != 0) {
        close(sock);
        sock = -1;
    }
    freeaddrinfo(info);
    return sock;
}

int viOpen(uint32_t session, const char *rsrcName, int accessMode, uint32_t timeout, uint32_t *vi)
{
    *vi = 0;
    if (get(session, MANAGER) == NULL)
        return VI_ERROR_INV_OBJECT;
    char name[256];
    for (int i = 0; i < resourceCount; i++) {
        name_of(i, name);
        if (strcmp(name, rsrcName) != 0)
            continue;
        int sock = connect_to(resources[i]);
        if (sock < 0)
            return VI_ERROR_RSRC_NFOUND;
        *vi = new_object(INSTRUMENT);
        struct object *instrument = get(*vi, INSTRUMENT);
        if (instrument == NULL) {
            close(sock);
            return VI_ERROR_IO;
        }
        instrument->socket = sock;
        instrument->timeout = 2000;
        instrument->sendEnd = 1;
        return VI_SUCCESS;
    }
    return VI_ERROR_RSRC_NFOUND;
}

int viClose(uint32_t vi)
{
    if (vi == 0 || vi > MAX_OBJECTS || objects[vi - 1].kind == FREE)
        return VI_ERROR_INV_OBJECT;
    if (objects[vi - 1].kind == INSTRUMENT)
        close(objects[vi - 1].socket);
    objects[vi - 1].kind = FREE;
    return VI_SUCCESS;
}

int viClear(uint32_t vi)
{
    return get(vi, INSTRUMENT) ? VI_SUCCESS : VI_ERROR_INV_OBJECT;
}

int viWrite(uint32_t vi, const unsigned char *buf, uint32_t count, uint32_t *retCount)
{
    struct object *instrument = get(vi, INSTRUMENT);
    *retCount = 0;
    if (instrument == NULL)
        return VI_ERROR_INV_OBJECT;
    while (*retCount < count) {
        ssize_t sent = send(instrument->socket, buf + *retCount, count - *retCount, MSG_NOSIGNAL);
        if (sent <= 0)
            return VI_ERROR_CONN_LOST;
        *retCount += (uint32_t)sent;
    }
    return VI_SUCCESS;
}

int viRead(uint32_t vi, unsigned char *buf, uint32_t count, uint32_t *retCount)
{
    struct object *instrument = get(vi, INSTRUMENT);
    *retCount = 0;
    if (instrument == NULL)
        return VI_ERROR_INV_OBJECT;
    while (*retCount < count) {
        struct pollfd pfd = { instrument->socket, POLLIN, 0 };
        if (poll(&pfd, 1, (int)instrument->timeout) <= 0)
            return VI_ERROR_TMO;
        if (recv(instrument->socket, buf + *retCount, 1, 0) != 1)
            return VI_ERROR_CONN_LOST;
        if (buf[(*retCount)++] == '\n')
            return VI_SUCCESS;
    }
    return VI_SUCCESS_MAX_CNT;
}

int viSetAttribute(uint32_t vi, uint32_t attribute, uint32_t value)
{
    struct object *instrument = get(vi, INSTRUMENT);
    if (instrument == NULL)
        return VI_ERROR_INV_OBJECT;
    if (attribute == VI_ATTR_TMO_VALUE)
        instrument->timeout = value;
    else if (attribute == VI_ATTR_SEND_END_EN)
        instrument->sendEnd = value;
    else
        return VI_ERROR_NSUP_ATTR;
    return VI_SUCCESS;
}

int viGetAttribute(uint32_t vi, uint32_t attribute, uint32_t *value)
{
    struct object *instrument = get(vi, INSTRUMENT);
    if (instrument == NULL)
        return VI_ERROR_INV_OBJECT;
    if (attribute == VI_ATTR_TMO_VALUE)
        *value = instrument->timeout;
    else if (attribute == VI_ATTR_SEND_END_EN)
        *value = instrument->sendEnd;
    else
        return VI_ERROR_NSUP_ATTR;
    return VI_SUCCESS;
}

int viStatusDesc(uint32_t vi, int status, char *desc)
{
    const char *text;
    switch (status) {
    case VI_SUCCESS:           text = "VI_SUCCESS: Operation completed successfully."; break;
    case VI_SUCCESS_MAX_CNT:   text = "VI_SUCCESS_MAX_CNT: The number of bytes read is equal to the input count."; break;
    case VI_ERROR_INV_OBJECT:  text = "VI_ERROR_INV_OBJECT: The given session or object reference is invalid."; break;
    case VI_ERROR_RSRC_NFOUND: text = "VI_ERROR_RSRC_NFOUND: Insufficient location information or resource not present."; break;
    case VI_ERROR_TMO:         text = "VI_ERROR_TMO: Timeout expired before operation completed."; break;
    case VI_ERROR_NSUP_ATTR:   text = "VI_ERROR_NSUP_ATTR: The specified attribute is not supported."; break;
    case VI_ERROR_IO:          text = "VI_ERROR_IO: An unknown I/O error occurred."; break;
    case VI_ERROR_CONN_LOST:   text = "VI_ERROR_CONN_LOST: The connection was lost."; break;
    default:                   text = "Unknown VISA status."; break;
    }
    snprintf(desc, 256, "%s", text);
    return VI_SUCCESS;
}
