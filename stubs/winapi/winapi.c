/*
 * Stand-in for the Windows API DLLs that SmartMultiTap calls through DllImport (the host OS:
 * iphlpapi, kernel32, MgmtAPI, snmpapi, User32). Mono loads it through the <dllmap> entries of
 * the program's app.config. Only the functions the program calls are here, written from its
 * callers in RsMain*.cs and RsSmaJoint_Search.cs:
 *  - GetIpAddrTable: one interface, 127.0.0.1 mask 255.0.0.0, so the probe goes to 127.0.0.255.
 *  - SnmpMgrTrapListen binds UDP 127.0.0.1:162 and hands back the socket as the trap handle;
 *    WaitForSingleObject waits until a trap datagram is readable; SnmpMgrGetTrap takes one
 *    pending datagram (its contents are not decoded: the program never inspects them).
 *  - PrintWindow paints nothing (there is no window renderer to ask) and returns FALSE.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED (-1)
#define ROWS 8 /* the program marshals a fixed table of 8 rows */

typedef struct { int32_t addr, index, mask, bcast, reasm; uint16_t unused1, type; } ipaddr_row;
typedef struct { uint32_t idLength; uint32_t *ids; } asn_oid;
typedef struct { uint8_t *stream; uint32_t length; int32_t dynamic; } asn_octets;
typedef struct { void *list; uint32_t len; } varbind_list;

static int last_error;
static int trap_fd = -1; /* the socket SnmpMgrTrapListen bound */

int GetIpAddrTable(void *table, int32_t *size, int32_t order)
{
	int32_t need = (int32_t)(sizeof(int32_t) + ROWS * sizeof(ipaddr_row));
	(void)order;
	if (table == NULL || *size < need) {
		*size = need;
		return ERROR_INSUFFICIENT_BUFFER;
	}
	memset(table, 0, (size_t)need);
	*(int32_t *)table = 1;
	ipaddr_row *row = (ipaddr_row *)((char *)table + sizeof(int32_t));
	row->addr = (int32_t)inet_addr("127.0.0.1");
	row->index = 1;
	row->mask = (int32_t)inet_addr("255.0.0.0");
	row->bcast = 1;
	row->reasm = 65535;
	return 0;
}

int GetLastError(void)
{
	return last_error;
}

int SnmpMgrTrapListen(int32_t *handle)
{
	struct sockaddr_in addr;
	int one = 1;
	int fd = socket(AF_INET, SOCK_DGRAM, 0);
	*handle = -1;
	if (fd < 0) {
		last_error = errno;
		return 0;
	}
	setsockopt(fd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof(one));
	memset(&addr, 0, sizeof(addr));
	addr.sin_family = AF_INET;
	addr.sin_port = htons(162);
	addr.sin_addr.s_addr = inet_addr("127.0.0.1");
	if (bind(fd, (struct sockaddr *)&addr, sizeof(addr)) < 0) {
		last_error = errno;
		close(fd);
		return 0;
	}
	*handle = fd;
	trap_fd = fd;
	last_error = 0;
	return 1;
}

/*
 * The runtime interrupts a thread's system call both to suspend it for a garbage collection and
 * to end it at exit: only the second may end the wait, or the program never exits.
 */
static int runtime_shutting_down(void)
{
	int (*shutting_down)(void) = (int (*)(void))dlsym(RTLD_DEFAULT, "mono_runtime_is_shutting_down");
	return shutting_down != NULL && shutting_down();
}

int WaitForSingleObject(int32_t handle, int32_t milliseconds)
{
	struct pollfd p = { handle, POLLIN, 0 };
	int r;
	if (handle < 0)
		return WAIT_FAILED;
	do {
		r = poll(&p, 1, milliseconds < 0 ? -1 : milliseconds);
	} while (r < 0 && errno == EINTR && !runtime_shutting_down());
	if (r < 0 || (p.revents & (POLLERR | POLLNVAL))) {
		last_error = errno;
		return WAIT_FAILED;
	}
	return r == 0 ? WAIT_TIMEOUT : WAIT_OBJECT_0;
}

int ResetEvent(int32_t handle)
{
	/* The "event" is the socket's readiness: it clears itself once the datagrams are taken. */
	return handle >= 0;
}

int SnmpMgrGetTrap(asn_oid *enterprise, asn_octets *address, int64_t *generic, int64_t *specific,
		   uint64_t *timestamp, varbind_list *bindings)
{
	unsigned char datagram[2048];
	if (trap_fd < 0 || recv(trap_fd, datagram, sizeof(datagram), MSG_DONTWAIT) < 0)
		return 0;
	enterprise->idLength = 0;
	enterprise->ids = NULL;
	address->stream = NULL;
	address->length = 0;
	address->dynamic = 0;
	*generic = 0;
	*specific = 0;
	*timestamp = 0;
	bindings->list = NULL;
	bindings->len = 0;
	return 1;
}

void SnmpUtilMemFree(void *mem)
{
	free(mem);
}

void SnmpUtilOidFree(asn_oid *oid)
{
	free(oid->ids);
	oid->ids = NULL;
	oid->idLength = 0;
}

void SnmpUtilVarBindListFree(varbind_list *list)
{
	free(list->list);
	list->list = NULL;
	list->len = 0;
}

int PrintWindow(void *hwnd, void *hdc, uint32_t flags)
{
	(void)hwnd;
	(void)hdc;
	(void)flags;
	return 0;
}
