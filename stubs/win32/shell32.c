/* Stand-in for the shell32.dll entry point the project calls (libshell32.so): there is no taskbar
 * to group windows by application id here, so setting one has nothing to change. */
int SetCurrentProcessExplicitAppUserModelID(const void *appId) { return 0; /* S_OK */ }
