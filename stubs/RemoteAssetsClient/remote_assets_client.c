/* Stand-in for the game's native remote assets client (libremote_assets_client): plain, it reaches
   no server. A localization request completes at once, for its first language, with
   CouldNotResolveHost (3), so the game keeps the strings it ships with. The host builds it
   (host/Host.csproj) beside the program. */
typedef void (*log_function)(int level, const char *msg);
typedef void (*complete_callback)(const char *file, const char *language, int rc, void *user_data);
typedef int (*info_callback)(const char *language, const char *json_metadata, void *user_data);

static log_function s_log;

void bribevel_ra_SetLogFunction(log_function fn) {
  s_log = fn;
}

void bribevel_ra_Initialize(const char *project_name, long long build_number, const char *server_url) {
  if (s_log) s_log(0, "remote assets: no server here");
}

void bribevel_ra_Terminate(void) {
}

void bribevel_ra_AddLocalizationRequest(const char *writable_path, const char **languages, int size,
                                        complete_callback complete, info_callback info, void *user_data) {
  /* The caller frees its request after one completion: exactly one call. */
  if (complete) complete("", size > 0 ? languages[0] : "", 3, user_data);
}
