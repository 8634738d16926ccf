/* Stand-in for the maker's native image reader titobmp.dll (outside code that can't be had), with
   the one function that RasterTransAddin's TransHelper declares (Cdecl). It does no work: no
   package here reads the maker's image formats, so GetRasterCoor reads no coordinate system and
   answers an all-zero CoorSystemsEX1.
   Built for the program's 32-bit process with Debian's MinGW-w64:
     i686-w64-mingw32-gcc -shared -s -O2 -static-libgcc -o titobmp.dll titobmp.c
   CoorSystemsEX1 (104 bytes, packed) is returned through a hidden pointer that the caller passes
   first and pops, as the .NET Framework expects of a 32-bit Cdecl function. */
#include <string.h>

#include "CoorSystems.h"

__declspec(dllexport) CoorSystemsEX1 __cdecl GetRasterCoor(char *szFile)
{
    CoorSystemsEX1 coor;
    (void)szFile;
    memset(&coor, 0, sizeof coor);
    return coor;
}
