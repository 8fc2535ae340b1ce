/* Stand-in for the game's native remote assets client (libremote_assets_client). The remote assets
   server is a folder on this machine, named by a file:// address (Defines.remoteAssetsServer); it
   holds per language <language>/metadata.json (the strings file's metadata) and
   <language>/strings.json. Each request runs on a thread of its own, as a download does, and its
   callbacks come from that thread: the first requested language the server holds has its metadata
   handed to the info callback; on true (or with no info callback) its strings are copied to
   <writable path>/<language>.json and the request completes Ok with that file, on false
   NoDownloadNeeded. A request for languages the server lacks completes ResourceNotFound; an
   address that is not a folder here, CouldNotResolveHost. A request completes exactly once (the
   caller frees its user data then), and not at all once Terminate has run. host/Host.csproj and
   tests/Tests.csproj build it beside their programs. */
#include <errno.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef void (*log_function)(int level, const char *msg);
typedef void (*complete_callback)(const char *file, const char *language, int rc, void *user_data);
typedef int (*info_callback)(const char *language, const char *json_metadata, void *user_data);

enum { RC_OK = 0, RC_RESOURCE_NOT_FOUND = 1, RC_COULD_NOT_RESOLVE_HOST = 3, RC_NO_DOWNLOAD_NEEDED = 4, RC_INTERNAL = 7 };
enum { LOG_INFO = 0, LOG_ERROR = 2 };

struct request {
  char *writable_path, *server, **languages;
  int size;
  unsigned generation;
  complete_callback complete;
  info_callback info;
  void *user_data;
};

static log_function s_log;
static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;
static char *s_project, *s_server;
static long long s_build_number;
static unsigned s_generation; /* Terminate moves it on: requests made before it call nothing back */
/* Held over each callback: Terminate waits for one under way, and none starts after it. */
static pthread_mutex_t s_callback_lock;
static pthread_once_t s_callback_lock_once = PTHREAD_ONCE_INIT;

static void make_callback_lock(void) {
  pthread_mutexattr_t attr;
  pthread_mutexattr_init(&attr);
  pthread_mutexattr_settype(&attr, PTHREAD_MUTEX_RECURSIVE);
  pthread_mutex_init(&s_callback_lock, &attr);
  pthread_mutexattr_destroy(&attr);
}

static void lock_callbacks(void) {
  pthread_once(&s_callback_lock_once, make_callback_lock);
  pthread_mutex_lock(&s_callback_lock);
}

static void say(int level, const char *format, ...) {
  char msg[1024];
  va_list args;
  if (!s_log) return;
  va_start(args, format);
  vsnprintf(msg, sizeof msg, format, args);
  va_end(args);
  s_log(level, msg);
}

static char *dup_or_null(const char *s) { return s ? strdup(s) : NULL; }

/* <dir>/<name><ext> */
static char *path_of(const char *dir, const char *name, const char *ext) {
  size_t n = strlen(dir) + strlen(name) + strlen(ext) + 2;
  char *s = malloc(n);
  snprintf(s, n, "%s/%s%s", dir, name, ext);
  return s;
}

/* The whole file, NUL-terminated; NULL if it can't be read. */
static char *read_file(const char *path, size_t *size) {
  FILE *f = fopen(path, "rb");
  char *data = NULL;
  long n;
  if (!f) return NULL;
  if (fseek(f, 0, SEEK_END) == 0 && (n = ftell(f)) >= 0 && fseek(f, 0, SEEK_SET) == 0 && (data = malloc(n + 1))) {
    if (fread(data, 1, n, f) == (size_t)n) {
      data[n] = 0;
      if (size) *size = n;
    } else {
      free(data);
      data = NULL;
    }
  }
  fclose(f);
  return data;
}

static int make_dirs(const char *path) {
  char *p = strdup(path), *s;
  int ok = 1;
  for (s = p + 1; ok && *s; s++) {
    if (*s != '/') continue;
    *s = 0;
    ok = mkdir(p, 0755) == 0 || errno == EEXIST;
    *s = '/';
  }
  if (ok) ok = mkdir(p, 0755) == 0 || errno == EEXIST;
  free(p);
  return ok;
}

/* Writes the file beside its place and renames it there, so a reader never sees half of it. */
static int write_file(const char *path, const char *data, size_t size) {
  size_t n = strlen(path) + 6;
  char *part = malloc(n);
  snprintf(part, n, "%s.part", path);
  FILE *f = fopen(part, "wb");
  int ok = f && fwrite(data, 1, size, f) == size;
  if (f) ok = fclose(f) == 0 && ok;
  ok = ok && rename(part, path) == 0;
  if (!ok) remove(part);
  free(part);
  return ok;
}

static int still_live(const struct request *r) {
  int live;
  pthread_mutex_lock(&s_lock);
  live = r->generation == s_generation;
  pthread_mutex_unlock(&s_lock);
  return live;
}

static void complete(struct request *r, const char *file, const char *language, int rc) {
  lock_callbacks();
  if (r->complete && still_live(r)) r->complete(file, language, rc, r->user_data);
  pthread_mutex_unlock(&s_callback_lock);
}

/* Serves one language the server holds; returns 0 when the server lacks it. */
static int serve_language(struct request *r, const char *root, const char *language) {
  char *dir = path_of(root, language, ""), *meta_path = path_of(dir, "metadata", ".json");
  char *metadata = read_file(meta_path, NULL), *strings_path, *strings, *file;
  size_t size = 0;
  int wanted;
  free(meta_path);
  if (!metadata) {
    free(dir);
    return 0;
  }
  say(LOG_INFO, "remote assets: %s metadata %s", language, metadata);
  lock_callbacks();
  wanted = r->info == NULL || (still_live(r) && r->info(language, metadata, r->user_data));
  pthread_mutex_unlock(&s_callback_lock);
  free(metadata);
  if (!wanted) {
    complete(r, "", language, RC_NO_DOWNLOAD_NEEDED);
    free(dir);
    return 1;
  }
  file = path_of(r->writable_path, language, ".json");
  strings_path = path_of(dir, "strings", ".json");
  strings = read_file(strings_path, &size);
  if (!strings) {
    say(LOG_ERROR, "remote assets: %s has no strings file %s", language, strings_path);
    complete(r, "", language, RC_RESOURCE_NOT_FOUND);
  } else if (!make_dirs(r->writable_path) || !write_file(file, strings, size)) {
    say(LOG_ERROR, "remote assets: could not write %s (%s)", file, strerror(errno));
    complete(r, "", language, RC_INTERNAL);
  } else {
    say(LOG_INFO, "remote assets: downloaded %s to %s", language, file);
    complete(r, file, language, RC_OK);
  }
  free(strings);
  free(strings_path);
  free(file);
  free(dir);
  return 1;
}

static void *run_request(void *arg) {
  struct request *r = arg;
  const char *first = r->size > 0 ? r->languages[0] : "";
  struct stat st;
  int i, served = 0;
  if (!r->server) {
    say(LOG_ERROR, "remote assets: a request before Initialize");
    complete(r, "", first, RC_INTERNAL);
  } else if (strncmp(r->server, "file://", 7) != 0 || stat(r->server + 7, &st) != 0 || !S_ISDIR(st.st_mode)) {
    say(LOG_ERROR, "remote assets: could not resolve host of %s", r->server);
    complete(r, "", first, RC_COULD_NOT_RESOLVE_HOST);
  } else {
    for (i = 0; i < r->size && !served; i++) served = serve_language(r, r->server + 7, r->languages[i]);
    if (!served) {
      say(LOG_INFO, "remote assets: %s not on the server %s", first, r->server);
      complete(r, "", first, RC_RESOURCE_NOT_FOUND);
    }
  }
  for (i = 0; i < r->size; i++) free(r->languages[i]);
  free(r->languages);
  free(r->writable_path);
  free(r->server);
  free(r);
  return NULL;
}

void bribevel_ra_SetLogFunction(log_function fn) {
  s_log = fn;
}

void bribevel_ra_Initialize(const char *project_name, long long build_number, const char *server_url) {
  pthread_mutex_lock(&s_lock);
  free(s_project);
  free(s_server);
  s_project = dup_or_null(project_name);
  s_server = dup_or_null(server_url);
  s_build_number = build_number;
  pthread_mutex_unlock(&s_lock);
  say(LOG_INFO, "remote assets: project %s, build %lld, server %s", project_name ? project_name : "", build_number,
      server_url ? server_url : "");
}

void bribevel_ra_Terminate(void) {
  lock_callbacks();
  pthread_mutex_lock(&s_lock);
  s_generation++;
  free(s_project);
  free(s_server);
  s_project = s_server = NULL;
  pthread_mutex_unlock(&s_lock);
  pthread_mutex_unlock(&s_callback_lock);
}

void bribevel_ra_AddLocalizationRequest(const char *writable_path, const char **languages, int size,
                                        complete_callback complete_cb, info_callback info, void *user_data) {
  struct request *r = calloc(1, sizeof *r);
  pthread_t thread;
  pthread_attr_t attr;
  int i;
  r->writable_path = strdup(writable_path ? writable_path : "");
  r->size = size > 0 ? size : 0;
  r->languages = calloc(r->size + 1, sizeof *r->languages);
  for (i = 0; i < r->size; i++) r->languages[i] = strdup(languages[i] ? languages[i] : "");
  r->complete = complete_cb;
  r->info = info;
  r->user_data = user_data;
  pthread_mutex_lock(&s_lock);
  r->server = dup_or_null(s_server);
  r->generation = s_generation;
  pthread_mutex_unlock(&s_lock);
  pthread_attr_init(&attr);
  pthread_attr_setdetachstate(&attr, PTHREAD_CREATE_DETACHED);
  if (pthread_create(&thread, &attr, run_request, r) != 0) run_request(r);
  pthread_attr_destroy(&attr);
}
