/* Stand-in for the maker's native image cropper ImageCrop.dll (outside code that can't be had),
   with the one function that RasterTransAddin's TransHelper declares (Cdecl). It does no work: no
   package here crops the maker's image formats, so CurRaster writes nothing and answers 0 (false).
   Built for the program's 32-bit process with Debian's MinGW-w64:
     i686-w64-mingw32-gcc -shared -s -O2 -static-libgcc -o ImageCrop.dll ImageCrop.c */

#include "../titobmp/CoorSystems.h"

__declspec(dllexport) int __cdecl CurRaster(char *szSourFileName, CoorSystemsEX1 SourCoorDef,
    CoorSystemsEX OutCoorDef, int nTileW, int nTileH, char *szOutPutFolder)
{
    (void)szSourFileName; (void)SourCoorDef; (void)OutCoorDef;
    (void)nTileW; (void)nTileH; (void)szOutPutFolder;
    return 0;
}
