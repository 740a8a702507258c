/*
 * STAND-IN, not the real thing: replaces the Windows HID calls (hid.dll, setupapi.dll,
 * kernel32.dll) that USBLibrary imports, and the fire panel's voice module behind them, so the
 * program runs under Mono on Linux. USBLibrary.dll.config maps those DLL names to this library.
 *
 * The HID devices present are the regular files in the folder named by HID_STUB_DIR; a file's
 * name is the middle of its device path, \\?\hid#<file name>#{4d1e55b2-f16f-11cf-88cb-001111000030}.
 * An opened device acts as the panel: its file is the message flash (FF past its end) and it
 * answers the read block, erase block and write block requests (see ../shared/DESIGN.md).
 * WriteFileEx/ReadFileEx queue their completion routine for the calling thread; an alertable
 * SleepEx on that thread runs what is queued and returns at once. The last error is kept in
 * errno, where Mono saves it after a call marked SetLastError.
 */
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define REPORT_LENGTH 65
#define PAYLOAD_MAX 63
#define WRITE_DATA_MAX 51
#define ERASE_BLOCK 0x10000
#define MAX_DEVICES 64
#define MAX_HANDLES 64
#define MAX_ANSWERS 32
#define MAX_QUEUED 16

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_DEVICE_NOT_CONNECTED 1167
#define WAIT_IO_COMPLETION 0xC0

/* The panel's command texts, the same as in Lanrivel's Resource1. */
static const char READ_BLOCK[] = "READ_BLK";
static const char ERASE_BLOCK_CMD[] = "ERAS_BLK";
static const char WRITE_BLOCK[] = "WRIT_BLK";

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;
typedef struct { int cbSize; GUID guid; int flags; uintptr_t reserved; } INTERFACE_DATA;
typedef void (*completion_routine)(uint32_t error, uint32_t transferred, void *overlapped);

static const GUID HID_GUID = { 0x4d1e55b2, 0xf16f, 0x11cf, { 0x88, 0xcb, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
static const char PATH_FORMAT[] = "\\\\?\\hid#%s#{4d1e55b2-f16f-11cf-88cb-001111000030}";

typedef struct {
	int used;
	char name[256];
	uint8_t answers[MAX_ANSWERS][REPORT_LENGTH];
	int first, count;
} device_handle;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char devices[MAX_DEVICES][256];
static int device_count;
static device_handle handles[MAX_HANDLES];

#define last_error errno
static __thread struct { completion_routine routine; uint32_t transferred; void *overlapped; } queued[MAX_QUEUED];
static __thread int queued_count;

static const char *device_dir(void)
{
	const char *dir = getenv("HID_STUB_DIR");
	return dir ? dir : ".";
}

static int device_file(const char *name, char *path, size_t size)
{
	struct stat st;
	snprintf(path, size, "%s/%s", device_dir(), name);
	return stat(path, &st) == 0 && S_ISREG(st.st_mode);
}

static int compare_names(const void *a, const void *b)
{
	return strcmp((const char *)a, (const char *)b);
}

static device_handle *find_handle(int handle)
{
	int i = handle / 4 - 1;
	if (handle % 4 != 0 || i < 0 || i >= MAX_HANDLES || !handles[i].used) {
		last_error = ERROR_INVALID_HANDLE;
		return NULL;
	}
	return &handles[i];
}

static void queue_completion(completion_routine routine, uint32_t transferred, void *overlapped)
{
	if (routine && queued_count < MAX_QUEUED) {
		queued[queued_count].routine = routine;
		queued[queued_count].transferred = transferred;
		queued[queued_count].overlapped = overlapped;
		queued_count++;
	}
}

static void add_answer(device_handle *dev, const uint8_t *payload, int length)
{
	uint8_t *report;
	if (dev->count == MAX_ANSWERS) {
		dev->first = (dev->first + 1) % MAX_ANSWERS;
		dev->count--;
	}
	report = dev->answers[(dev->first + dev->count++) % MAX_ANSWERS];
	memset(report, 0, REPORT_LENGTH);
	report[1] = (uint8_t)length;
	memcpy(report + 2, payload, length);
}

/* Reads the flash; what lies past the end of the file reads FF. */
static void flash_read(int fd, long address, uint8_t *data, int length)
{
	ssize_t got = pread(fd, data, length, address);
	if (got < 0)
		got = 0;
	memset(data + got, 0xFF, length - got);
}

/* Writes the flash; a gap between the end of the file and the address is filled with FF. */
static void flash_write(int fd, long address, const uint8_t *data, long length)
{
	uint8_t erased[4096];
	struct stat st;
	long at;
	memset(erased, 0xFF, sizeof erased);
	fstat(fd, &st);
	for (at = st.st_size; at < address; at += sizeof erased)
		pwrite(fd, erased, address - at < (long)sizeof erased ? address - at : (long)sizeof erased, at);
	if (data)
		pwrite(fd, data, length, address);
	else
		for (at = 0; at < length; at += sizeof erased)
			pwrite(fd, erased, length - at < (long)sizeof erased ? length - at : (long)sizeof erased, address + at);
}

/* Carries out one request report (at least the 14 bytes up to the size) and queues the panel's answer. */
static void answer_request(device_handle *dev, int fd, const uint8_t *report, uint32_t length)
{
	const char *command = (const char *)report + 2;
	long address = ((long)report[10] << 16) | (report[11] << 8) | report[12];
	int size = report[13];
	uint8_t sum = (uint8_t)(report[10] + report[11] + report[12] + report[13]);
	uint8_t data[256 + 1];
	int i;

	if (memcmp(command, READ_BLOCK, 8) == 0) {
		flash_read(fd, address, data, size);
		for (i = 0; i < size; i++)
			sum += data[i];
		data[size] = sum;
		/* The checksum follows the data only where the last report has room for it. */
		for (i = 0; i < size + (size % PAYLOAD_MAX ? 1 : 0); i += PAYLOAD_MAX)
			add_answer(dev, data + i, size + 1 - i < PAYLOAD_MAX ? size + 1 - i : PAYLOAD_MAX);
	} else if (memcmp(command, ERASE_BLOCK_CMD, 8) == 0) {
		struct stat st;
		long block = address & ~(long)(ERASE_BLOCK - 1);
		fstat(fd, &st);
		if (block < st.st_size)
			flash_write(fd, block, NULL, st.st_size - block < ERASE_BLOCK ? st.st_size - block : ERASE_BLOCK);
		add_answer(dev, &sum, 1);
	} else if (memcmp(command, WRITE_BLOCK, 8) == 0 && size <= WRITE_DATA_MAX && 14 + (uint32_t)size <= length) {
		flash_write(fd, address, report + 14, size);
		for (i = 0; i < size; i++)
			sum += report[14 + i];
		add_answer(dev, &sum, 1);
	}
}

void HidD_GetHidGuid(GUID *guid)
{
	*guid = HID_GUID;
}

int SetupDiGetClassDevs(GUID *guid, int *enumerator, int *parent, int flags)
{
	DIR *dir;
	struct dirent *entry;
	char path[4096];

	pthread_mutex_lock(&lock);
	device_count = 0;
	dir = opendir(device_dir());
	while (dir && (entry = readdir(dir)) != NULL && device_count < MAX_DEVICES) {
		/* Longer names would not fit the 256-character path of the detail data. */
		if (strlen(entry->d_name) < 200 && device_file(entry->d_name, path, sizeof path))
			strcpy(devices[device_count++], entry->d_name);
	}
	if (dir)
		closedir(dir);
	qsort(devices, device_count, sizeof devices[0], compare_names);
	pthread_mutex_unlock(&lock);
	return 1;
}

/* There is one device list, which the next SetupDiGetClassDevs replaces; nothing is held per set. */
int SetupDiDestroyDeviceInfoList(int set)
{
	return 1;
}

int SetupDiEnumDeviceInterfaces(int set, int info, GUID *guid, int index, INTERFACE_DATA *data)
{
	int found;
	pthread_mutex_lock(&lock);
	found = index >= 0 && index < device_count;
	pthread_mutex_unlock(&lock);
	if (!found) {
		last_error = ERROR_NO_MORE_ITEMS;
		return 0;
	}
	data->guid = HID_GUID;
	data->flags = 1;
	data->reserved = (uintptr_t)index + 1;
	return 1;
}

int SetupDiGetDeviceInterfaceDetail(int set, INTERFACE_DATA *data, char *detail, int size, int *required, void *info)
{
	char path[512];
	int index = (int)data->reserved - 1, needed;

	pthread_mutex_lock(&lock);
	if (index < 0 || index >= device_count) {
		pthread_mutex_unlock(&lock);
		last_error = ERROR_INVALID_PARAMETER;
		return 0;
	}
	snprintf(path, sizeof path, PATH_FORMAT, devices[index]);
	pthread_mutex_unlock(&lock);
	needed = 4 + (int)strlen(path) + 1;
	if (required)
		*required = needed;
	if (!detail || size < needed) {
		last_error = ERROR_INSUFFICIENT_BUFFER;
		return 0;
	}
	strcpy(detail + 4, path);
	return 1;
}

int CreateFile(const char *name, uint32_t access, uint32_t share, uint32_t security, uint32_t disposition,
	uint32_t flags, uint32_t template_file)
{
	const char *start = name ? strstr(name, "hid#") : NULL;
	const char *end = start ? strchr(start + 4, '#') : NULL;
	char device[256], path[4096];
	int i;

	if (!end || end - start - 4 >= (long)sizeof device) {
		last_error = ERROR_FILE_NOT_FOUND;
		return -1;
	}
	memcpy(device, start + 4, end - start - 4);
	device[end - start - 4] = 0;
	if (!device_file(device, path, sizeof path)) {
		last_error = ERROR_FILE_NOT_FOUND;
		return -1;
	}
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_HANDLES && handles[i].used; i++)
		;
	if (i < MAX_HANDLES) {
		memset(&handles[i], 0, sizeof handles[i]);
		handles[i].used = 1;
		strcpy(handles[i].name, device);
	}
	pthread_mutex_unlock(&lock);
	if (i == MAX_HANDLES) {
		last_error = ERROR_INVALID_HANDLE;
		return -1;
	}
	return 4 * (i + 1);
}

int CloseHandle(int handle)
{
	device_handle *dev;
	pthread_mutex_lock(&lock);
	dev = find_handle(handle);
	if (dev)
		dev->used = 0;
	pthread_mutex_unlock(&lock);
	return dev != NULL;
}

int WriteFileEx(intptr_t handle, const uint8_t *buffer, uint32_t length, void *overlapped, completion_routine routine)
{
	device_handle *dev;
	char path[4096];
	int fd = -1;

	pthread_mutex_lock(&lock);
	dev = find_handle((int)handle);
	if (dev && device_file(dev->name, path, sizeof path))
		fd = open(path, O_RDWR);
	if (fd >= 0) {
		if (length >= 14 && buffer[1] >= 12)
			answer_request(dev, fd, buffer, length);
		close(fd);
	} else if (dev) {
		last_error = ERROR_DEVICE_NOT_CONNECTED;
	}
	pthread_mutex_unlock(&lock);
	if (fd < 0)
		return 0;
	queue_completion(routine, length, overlapped);
	return 1;
}

/* Takes the oldest answer into buffer; 0 when none is waiting. */
static int take_answer(intptr_t handle, uint8_t *buffer, uint32_t length, int *connected)
{
	device_handle *dev;
	char path[4096];
	int taken = 0;

	pthread_mutex_lock(&lock);
	dev = find_handle((int)handle);
	*connected = dev && device_file(dev->name, path, sizeof path);
	if (dev && !*connected)
		last_error = ERROR_DEVICE_NOT_CONNECTED;
	if (*connected && dev->count > 0) {
		taken = length < REPORT_LENGTH ? length : REPORT_LENGTH;
		memcpy(buffer, dev->answers[dev->first], taken);
		dev->first = (dev->first + 1) % MAX_ANSWERS;
		dev->count--;
	}
	pthread_mutex_unlock(&lock);
	return taken;
}

/* With no answer waiting the read stays pending and never completes, like a panel that is silent. */
int ReadFileEx(intptr_t handle, uint8_t *buffer, uint32_t length, void *overlapped, completion_routine routine)
{
	int connected, taken = take_answer(handle, buffer, length, &connected);
	if (taken)
		queue_completion(routine, taken, overlapped);
	return connected;
}

/* Completes at once; an overlapped read keeps its byte count in the structure's second word
 * (InternalHigh), where GetOverlappedResult finds it. */
int ReadFile(int handle, uint8_t *buffer, int length, int *read, uintptr_t *overlapped)
{
	int connected;
	*read = take_answer(handle, buffer, length, &connected);
	if (overlapped)
		overlapped[1] = (uintptr_t)*read;
	return connected && *read > 0;
}

int GetOverlappedResult(int handle, const uintptr_t *overlapped, int *transferred, int wait)
{
	*transferred = (int)overlapped[1];
	return 1;
}

uint32_t SleepEx(uint32_t milliseconds, int alertable)
{
	int i, count = queued_count;
	struct timespec left = { milliseconds / 1000, (long)(milliseconds % 1000) * 1000000L };
	if (alertable && count > 0) {
		queued_count = 0;
		for (i = 0; i < count; i++)
			queued[i].routine(0, queued[i].transferred, queued[i].overlapped);
		return WAIT_IO_COMPLETION;
	}
	/* Signals (Mono's garbage collector sends them) don't cut the sleep short. */
	while (nanosleep(&left, &left) == -1 && errno == EINTR)
		;
	return 0;
}

int GetLastError(void)
{
	return (int)last_error;
}

int FormatMessage(int flags, const char *source, int id, int language, char *buffer, int size, char **arguments)
{
	const char *text;
	switch (id) {
	case 0: text = "The operation completed successfully."; break;
	case ERROR_FILE_NOT_FOUND: text = "The system cannot find the file specified."; break;
	case ERROR_INVALID_HANDLE: text = "The handle is invalid."; break;
	case ERROR_INVALID_PARAMETER: text = "The parameter is incorrect."; break;
	case ERROR_INSUFFICIENT_BUFFER: text = "The data area passed to a system call is too small."; break;
	case ERROR_NO_MORE_ITEMS: text = "No more data is available."; break;
	case ERROR_DEVICE_NOT_CONNECTED: text = "The device is not connected."; break;
	default: return 0;
	}
	snprintf(buffer, size, "%s", text);
	return (int)strlen(buffer);
}

int HidD_GetPreparsedData(int handle, int *preparsed)
{
	int valid;
	pthread_mutex_lock(&lock);
	valid = find_handle(handle) != NULL;
	pthread_mutex_unlock(&lock);
	if (valid)
		*preparsed = handle;
	return valid;
}

/* Fills the input and output report lengths of HIDP_CAPS; the other fields stay 0. */
int HidP_GetCaps(int preparsed, uint16_t *caps)
{
	caps[2] = REPORT_LENGTH;
	caps[3] = REPORT_LENGTH;
	return 0x00110000;
}
