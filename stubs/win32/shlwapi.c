/* Stand-in for the shlwapi.dll entry point the project calls (libshlwapi.so). PathCompactPathEx
 * fits a path into max characters (terminator included) by putting "..." in place of the middle
 * folders, keeping the start and the file name: /home/user/a/b/file.txt -> /home/us.../file.txt. */
#include <stdio.h>
#include <string.h>

int PathCompactPathEx(char *out, const char *path, int max, int flags)
{
	size_t len = strlen(path), room = max > 0 ? (size_t)max - 1 : 0, keep;
	const char *name = path + len;

	if (!out || max <= 0)
		return 0;
	if (len <= room) {
		strcpy(out, path);
		return 1;
	}
	while (name > path && name[-1] != '/' && name[-1] != '\\')
		name--;
	if (name > path)
		name--; /* keep the separator before the file name */
	if (strlen(name) + 3 > room) { /* even the name is too long: cut it */
		snprintf(out, (size_t)max, "%.*s...", room > 3 ? (int)(room - 3) : 0, name + (*name == '/' || *name == '\\'));
		return 1;
	}
	keep = room - 3 - strlen(name);
	snprintf(out, (size_t)max, "%.*s...%s", (int)keep, path, name);
	return 1;
}
