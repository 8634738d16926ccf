/* Stand-in for the maker's native registration check RegisterCheck.dll (outside code that can't be
   had), with the two functions that EngineBase.Encryption.GetRegistUserCodeClass declares (Cdecl).
   It always refuses: both answer 0, which the default bool marshalling reads as false. No key, file,
   setting or argument makes either answer otherwise.
   Built for the program's process, 32-bit (StartupApp prefers 32-bit: its Jet 4.0 step needs it),
   with Debian's MinGW-w64:
     i686-w64-mingw32-gcc -shared -s -O2 -static-libgcc -o RegisterCheck.dll RegisterCheck.c */

__declspec(dllexport) int __cdecl CheckPass(void)
{
    return 0;
}

__declspec(dllexport) int __cdecl WritePass(unsigned char *szBuffer)
{
    (void)szBuffer;
    return 0;
}
