/* Stand-in for the web server of the native engine veerun90.dll, built into libveerun90.so with
 * veerun90.c (httpStartServer, httpStopServer).  It listens on this machine only (127.0.0.1;
 * port 0 takes a free one) and answers GET with the file of that path under the root directory
 * ("/" gives index.html), 404 when there is none; nothing else. */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <limits.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>
#include <sys/time.h>

static int s_sock = -1;
static char s_dir[PATH_MAX];
static double s_timeout;

static void answer(int c)
{
	char req[2048], file[PATH_MAX + 16], head[256], buf[4096], *u, *e;
	const char *type = "application/octet-stream";
	struct timeval tv = { (time_t)s_timeout, 0 };
	ssize_t n = 0, k;
	FILE *f = NULL;
	setsockopt(c, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
	while (n < (ssize_t)sizeof req - 1 && (k = recv(c, req + n, sizeof req - 1 - n, 0)) > 0) {
		req[n += k] = 0;
		if (strstr(req, "\r\n\r\n")) break;
	}
	req[n] = 0;
	u = req + 4;
	if (!strncmp(req, "GET /", 5) && (e = strchr(u, ' ')) && !memmem(u, e - u, "..", 2)) {
		*e = 0;
		if ((e = strchr(u, '?'))) *e = 0;
		snprintf(file, sizeof file, "%s%s%s", s_dir, u, u[strlen(u) - 1] == '/' ? "index.html" : "");
		if ((e = strrchr(file, '.')) && (!strcasecmp(e, ".html") || !strcasecmp(e, ".htm"))) type = "text/html";
		else if (e && !strcasecmp(e, ".txt")) type = "text/plain";
		f = fopen(file, "rb");
	}
	if (!f) {
		n = snprintf(head, sizeof head, "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
		send(c, head, n, MSG_NOSIGNAL);
		return;
	}
	fseek(f, 0, SEEK_END);
	n = snprintf(head, sizeof head, "HTTP/1.0 200 OK\r\nContent-Type: %s\r\nContent-Length: %ld\r\nConnection: close\r\n\r\n", type, ftell(f));
	rewind(f);
	send(c, head, n, MSG_NOSIGNAL);
	while ((k = fread(buf, 1, sizeof buf, f)) > 0) send(c, buf, k, MSG_NOSIGNAL);
	fclose(f);
}

static void *serve(void *arg)
{
	int s = (int)(intptr_t)arg, c;
	while ((c = accept(s, NULL, NULL)) >= 0) {
		answer(c);
		close(c);
	}
	close(s);
	return NULL;
}

/* Ends the accept loop, which then closes the socket. */
void http_close(void)
{
	if (s_sock >= 0) shutdown(s_sock, SHUT_RDWR);
	s_sock = -1;
}

/* Starts serving dir on port; gives the port listened on, or -1. */
int http_listen(int port, const char *dir, double timeout)
{
	struct sockaddr_in a = { 0 };
	socklen_t len = sizeof a;
	int s = socket(AF_INET, SOCK_STREAM, 0), one = 1;
	pthread_t t;
	if (s < 0) return -1;
	a.sin_family = AF_INET;
	a.sin_port = htons((unsigned short)port);
	a.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
	setsockopt(s, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
	snprintf(s_dir, sizeof s_dir, "%s", dir ? dir : ".");
	s_timeout = timeout;
	if (bind(s, (struct sockaddr *)&a, sizeof a) || listen(s, 8) || getsockname(s, (struct sockaddr *)&a, &len) ||
	    pthread_create(&t, NULL, serve, (void *)(intptr_t)s)) {
		close(s);
		return -1;
	}
	pthread_detach(t);
	s_sock = s;
	return ntohs(a.sin_port);
}
