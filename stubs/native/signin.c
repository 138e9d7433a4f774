/* Stand-in of the sign-in plugin's native side: the functions FBCommon, FBRequest, FBShare and FBMessenger import
   from "__Internal". No network and no dialogs: it keeps the logged-in state and the debug mode, answers each request
   at once through the callback registered with _set_msg_callback (the keys of FBCommon, the response types of FB),
   and reports each call on standard output (in debug mode each reply too). src/Game.csproj builds it into
   lib__Internal.so beside the program. Setting: SIGNIN_MESSENGER_INSTALLED (0, no or false: Messenger is not
   installed), default installed.
   Marshalling: strings arrive as UTF-8 and byte arrays pinned, both valid only during the call (nothing here keeps
   them); a C# bool is a 4-byte int; the strings handed to the callback stay ours, the runtime copies them. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*msg_callback)(const char *key, const char *type, const char *message);

static msg_callback callback;
static int logged, debug_mode;

static void report(const char *format, ...)
{
	va_list args;
	va_start(args, format);
	printf("[signin] ");
	vprintf(format, args);
	printf("\n");
	fflush(stdout);
	va_end(args);
}

static void reply(const char *key, const char *type, const char *message)
{
	if (debug_mode)
		report("reply %s %s: %s", key, type, message);
	if (callback)
		callback(key, type, message);
}

/* A request that needs a session: reported, then answered with what was asked, or an error when nobody is logged in. */
static void request(const char *call, const char *key, const char *format, ...)
{
	va_list args;
	va_start(args, format);
	int length = vsnprintf(NULL, 0, format, args);
	va_end(args);
	char *asked = malloc(length + 32);
	va_start(args, format);
	vsnprintf(asked, length + 1, format, args);
	va_end(args);
	report("%s %s", call, asked);
	if (logged)
		reply(key, "ResponseTypeSuccess", asked);
	else
	{
		memmove(asked + 15, asked, length + 1);
		memcpy(asked, "not logged in: ", 15);
		reply(key, "ResponseTypeError", asked);
	}
	free(asked);
}

static const char *s(const char *text) { return text ? text : ""; }

int _IsLogged(void)
{
	report("_IsLogged %d", logged);
	return logged;
}

void _Login(const char *mode)
{
	logged = 1;
	report("_Login %s", s(mode));
	reply("OnLogin", "ResponseTypeSuccess", s(mode));
}

void _Logout(void)
{
	logged = 0;
	report("_Logout");
	reply("OnLogout", "ResponseTypeSuccess", "");
}

void _SetDebugMode(int debugMode)
{
	debug_mode = debugMode;
	report("_SetDebugMode %d", debugMode);
}

void _PopUpWindow(const char *title, const char *message, int mode)
{
	report("_PopUpWindow %s: %s (mode %d)", s(title), s(message), mode);
}

void _set_msg_callback(msg_callback cb)
{
	callback = cb;
	report("_set_msg_callback");
}

void _GraphRequest(const char *graphPath, const char *param, const char *method)
{
	request("_GraphRequest", "OnGraphRequest", "%s %s %s", s(method), s(graphPath), s(param));
}

void _GameRequest(const char *title, const char *message)
{
	request("_GameRequest", "OnGameRequest", "%s: %s", s(title), s(message));
}

void _AppInvite(const char *url, const char *previewImageUrl)
{
	request("_AppInvite", "OnAppInvite", "%s %s", s(url), s(previewImageUrl));
}

void _SharePostWithImage(const char *title, const unsigned char *imageBytes, int32_t imageLength)
{
	request("_SharePostWithImage", "OnShare", "%s, %d bytes", s(title), imageBytes ? imageLength : 0);
}

void _SharePostWithImageURL(const char *url, const char *title, const char *imageUrl, const char *descrp)
{
	request("_SharePostWithImageURL", "OnShare", "%s: %s %s %s", s(title), s(url), s(imageUrl), s(descrp));
}

void _ShareAPIWithImageURL(const char *url, const char *title, const char *imageUrl, const char *descrp)
{
	request("_ShareAPIWithImageURL", "OnShare", "%s: %s %s %s", s(title), s(url), s(imageUrl), s(descrp));
}

int _MessengerIsAvailable(void)
{
	const char *setting = getenv("SIGNIN_MESSENGER_INSTALLED");
	int available = !setting || !(strcmp(setting, "0") == 0 || strcmp(setting, "no") == 0 || strcmp(setting, "false") == 0);
	report("_MessengerIsAvailable %d", available);
	return available;
}

void _MessengerShareLink(const char *url, const char *title, const char *imageUrl, const char *descrp)
{
	request("_MessengerShareLink", "OnMessenger", "%s: %s %s %s", s(title), s(url), s(imageUrl), s(descrp));
}

void _MessengerSharePhoto(const unsigned char *imageBytes, uint32_t imageLength)
{
	request("_MessengerSharePhoto", "OnMessenger", "%u bytes", imageBytes ? imageLength : 0);
}
