/* Stand-in for a unit's Windows programs (its setup, its play program and its unins000.exe uninstaller).
 * One native program that acts by its own file name, built by the seed step (samples.py) once per PC
 * build with the build's values baked in:
 *   -DSETUP_EXE="unitsetup.exe" -DPLAY_EXE="Cells.exe" -DINSTALL_DIR="/tmp/solrarix-programs/Cells/" (ends in "/")
 *   -DPASSWORD="..."
 * As SETUP_EXE: takes /PASSWORD=<password>, runs ~3 s (Installer polls for it once a second), then
 *   refuses (exit 1) on a wrong password, else makes INSTALL_DIR and copies itself there as PLAY_EXE
 *   and unins000.exe.
 * As unins000.exe: runs ~3 s, then removes PLAY_EXE and itself from its folder (and the folder if empty).
 * As PLAY_EXE: appends a line to played.log in its folder and exits. */
#include <errno.h>
#include <libgen.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

static char self[4096], dir[4096], name[4096];

static int make_dirs(const char *path)
{
	char buf[4096];
	snprintf(buf, sizeof buf, "%s", path);
	for (char *p = buf + 1; *p; p++) {
		if (*p != '/')
			continue;
		*p = 0;
		if (mkdir(buf, 0755) != 0 && errno != EEXIST)
			return -1;
		*p = '/';
	}
	return mkdir(buf, 0755) != 0 && errno != EEXIST ? -1 : 0;
}

static int copy_self(const char *to)
{
	char buf[65536];
	size_t n;
	FILE *in = fopen(self, "rb"), *out = fopen(to, "wb");
	if (!in || !out)
		return -1;
	while ((n = fread(buf, 1, sizeof buf, in)) > 0)
		fwrite(buf, 1, n, out);
	fclose(in);
	if (fclose(out) != 0)
		return -1;
	return chmod(to, 0755);
}

static int setup(int argc, char **argv)
{
	const char *password = "";
	char path[4096];
	for (int i = 1; i < argc; i++)
		if (strncmp(argv[i], "/PASSWORD=", 10) == 0)
			password = argv[i] + 10;
	sleep(3);
	if (strcmp(password, PASSWORD) != 0) {
		fprintf(stderr, "%s: wrong password\n", name);
		return 1;
	}
	if (make_dirs(INSTALL_DIR) != 0) {
		perror(INSTALL_DIR);
		return 1;
	}
	snprintf(path, sizeof path, "%s%s", INSTALL_DIR, PLAY_EXE);
	if (copy_self(path) != 0) {
		perror(path);
		return 1;
	}
	snprintf(path, sizeof path, "%sunins000.exe", INSTALL_DIR);
	if (copy_self(path) != 0) {
		perror(path);
		return 1;
	}
	return 0;
}

static int uninstall(void)
{
	char path[4096];
	sleep(3);
	snprintf(path, sizeof path, "%s/%s", dir, PLAY_EXE);
	unlink(path);
	unlink(self);
	rmdir(dir);
	return 0;
}

static int play(int argc, char **argv)
{
	char path[4096], stamp[64];
	time_t now = time(NULL);
	snprintf(path, sizeof path, "%s/played.log", dir);
	FILE *log = fopen(path, "a");
	if (!log) {
		perror(path);
		return 1;
	}
	strftime(stamp, sizeof stamp, "%Y-%m-%dT%H:%M:%S", localtime(&now));
	fprintf(log, "%s played %s", stamp, name);
	for (int i = 1; i < argc; i++)
		fprintf(log, " %s", argv[i]);
	fprintf(log, "\n");
	return fclose(log) != 0;
}

int main(int argc, char **argv)
{
	ssize_t n = readlink("/proc/self/exe", self, sizeof self - 1);
	if (n <= 0) {
		perror("/proc/self/exe");
		return 2;
	}
	self[n] = 0;
	char tmp[4096];
	snprintf(tmp, sizeof tmp, "%s", self);
	snprintf(dir, sizeof dir, "%s", dirname(tmp));
	snprintf(tmp, sizeof tmp, "%s", self);
	snprintf(name, sizeof name, "%s", basename(tmp));
	if (strcmp(name, SETUP_EXE) == 0)
		return setup(argc, argv);
	if (strcmp(name, "unins000.exe") == 0)
		return uninstall();
	if (strcmp(name, PLAY_EXE) == 0)
		return play(argc, argv);
	fprintf(stderr, "%s: run me as %s, %s or unins000.exe\n", name, SETUP_EXE, PLAY_EXE);
	return 2;
}
