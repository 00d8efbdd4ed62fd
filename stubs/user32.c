/* Stand-in for Windows' user32.dll, which Mono has not: main.FlashWindow calls FlashWindowEx before
   every line that a chat or channel window writes. The build makes it libuser32.so beside the
   program, where Mono looks for "user32.dll". It flashes nothing and returns 0. */
int FlashWindowEx(void *pfwi)
{
	return 0;
}
