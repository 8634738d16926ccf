/* Stand-in for the maker's native data converter TELSAVELDataTrans.dll (outside code that can't be
   had), with only the function that a job reaches: GeoTransToPro, which RasterTransAddin's
   DataTransClass declares (Cdecl) and 新建图幅数据 calls for the map-sheet extent. The converter's
   other functions are not exported.
   GeoTransToPro does the real work: the Gauss-Krueger forward projection (transverse Mercator,
   scale 1, no false easting or northing; Krueger's series in the third flattening n, to n^6) of
   the CGCS2000 ellipsoid (a = 6378137, 1/f = 298.257222101, as DBFile\VectorData.prj).
   In: x = latitude, y = longitude, lag0 = central meridian, in degrees. Out: x = easting,
   y = northing, in metres. Any other coorsysType than CGCS2000 gives (0, 0).
   Built for the program's 32-bit process with Debian's MinGW-w64:
     i686-w64-mingw32-gcc -shared -s -O2 -static-libgcc -o TELSAVELDataTrans.dll TELSAVELDataTrans.c
   GEOPOINT (16 bytes) is returned through a hidden pointer that the caller passes first and pops,
   as the .NET Framework expects of a 32-bit Cdecl function. */
#include <math.h>

typedef struct { double x; double y; } GEOPOINT;

#define CGCS2000Ellip 134217728

__declspec(dllexport) GEOPOINT __cdecl GeoTransToPro(int coorsysType, int lag0, GEOPOINT origProPoint)
{
    GEOPOINT result = { 0, 0 };
    const double deg = M_PI / 180.0;
    double a = 6378137.0, f = 1.0 / 298.257222101;
    double n, e, A, alpha[6], phi, lam, t, xi0, eta0, xi, eta;
    int j;
    if (coorsysType != CGCS2000Ellip)
        return result;
    n = f / (2 - f);
    e = sqrt(f * (2 - f));
    A = a / (1 + n) * (1 + n * n / 4 + pow(n, 4) / 64 + pow(n, 6) / 256);
    alpha[0] = n / 2 - 2 * n * n / 3 + 5 * pow(n, 3) / 16 + 41 * pow(n, 4) / 180
               - 127 * pow(n, 5) / 288 + 7891 * pow(n, 6) / 37800;
    alpha[1] = 13 * n * n / 48 - 3 * pow(n, 3) / 5 + 557 * pow(n, 4) / 1440
               + 281 * pow(n, 5) / 630 - 1983433 * pow(n, 6) / 1935360;
    alpha[2] = 61 * pow(n, 3) / 240 - 103 * pow(n, 4) / 140 + 15061 * pow(n, 5) / 26880
               + 167603 * pow(n, 6) / 181440;
    alpha[3] = 49561 * pow(n, 4) / 161280 - 179 * pow(n, 5) / 168 + 6601661 * pow(n, 6) / 7257600;
    alpha[4] = 34729 * pow(n, 5) / 80640 - 3418889 * pow(n, 6) / 1995840;
    alpha[5] = 212378941 * pow(n, 6) / 319334400;
    phi = origProPoint.x * deg;
    lam = (origProPoint.y - lag0) * deg;
    /* conformal latitude, then the sphere's transverse Mercator, then Krueger's series */
    t = sinh(atanh(sin(phi)) - e * atanh(e * sin(phi)));
    xi0 = atan2(t, cos(lam));
    eta0 = atanh(sin(lam) / sqrt(1 + t * t));
    xi = xi0;
    eta = eta0;
    for (j = 1; j <= 6; j++)
    {
        xi += alpha[j - 1] * sin(2 * j * xi0) * cosh(2 * j * eta0);
        eta += alpha[j - 1] * cos(2 * j * xi0) * sinh(2 * j * eta0);
    }
    result.x = A * eta;
    result.y = A * xi;
    return result;
}
