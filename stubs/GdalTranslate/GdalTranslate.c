/* Stand-in for the maker's native raster converter GdalTranslate.dll (outside code that can't be
   had), with the one function that RasterTransAddin's TransHelper declares (Cdecl). It does no
   work: gdal_translate converts nothing and answers 1 (non-zero), which the callers report as
   数据转换不正确.
   Built for the program's 32-bit process with Debian's MinGW-w64:
     i686-w64-mingw32-gcc -shared -s -O2 -static-libgcc -o GdalTranslate.dll GdalTranslate.c */

__declspec(dllexport) int __cdecl gdal_translate(char *szSrcPath, char *szDestName)
{
    (void)szSrcPath; (void)szDestName;
    return 1;
}
