/* Stand-in for the OCR SDK's native library KernelAPI.dll (built as libKernelAPI.dll.so, which
 * Mono finds for DllImport "KernelAPI.dll"): only the two scanner lists that CsdkOcrEngine reads.
 * The scanner is a folder of page images named by the environment setting BELSAVAN_SCANNER_DIR;
 * while it names a folder, one scanner is listed, otherwise none. The names are packed back to
 * back, each ending in a NUL, in one static buffer. Stdcall is the plain C call on x86_64. */
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

/* Manufacturer and model, split by the caller at the first space. */
static const char scanner_name[] = "Folder Scanner";
static char scanners[sizeof scanner_name + 1];

static int list_scanners(int *pNum, char **pScanners)
{
	const char *dir = getenv("BELSAVAN_SCANNER_DIR");
	struct stat st;

	memset(scanners, 0, sizeof scanners);
	*pNum = 0;
	if (dir != NULL && stat(dir, &st) == 0 && S_ISDIR(st.st_mode)) {
		memcpy(scanners, scanner_name, sizeof scanner_name);
		*pNum = 1;
	}
	*pScanners = scanners;
	return 0; /* RE_OK */
}

int kRecGetAllScannersA(int *pNum, char **pScanners)
{
	return list_scanners(pNum, pScanners);
}

/* The scanners already configured for the session sid: the same folder scanner. */
int kRecGetScannersA(int sid, int *pNum, char **pScanners)
{
	(void)sid;
	return list_scanners(pNum, pScanners);
}
