/* The coordinate-system structs of RasterTransAddin's GeoDatum.cs and CoorSystemsEX.cs (Pack = 1),
   as the stand-ins titobmp.dll and ImageCrop.dll take and return them. */
#pragma pack(push, 1)
typedef struct { int Ellipse; double a; double f; } GeoDatum;
typedef struct
{
    GeoDatum Datum;
    int nCoorSys;
    int nCenterLongitude;
    int nBeltID;
    float fYOffSet;
} CoorSystemsEX;
typedef struct
{
    GeoDatum Datum;
    int nCoorSys;
    float fCenterLongitude;
    double fYOffSet, fXOffSet;
    float fStandard_Parallel_1, fStandard_Parallel_2, fLatitude_Of_Origin;
    double fRev1, fRev2, fRev3, fRev4;
    int nRev1, nRev2, nRev3, nRev4;
} CoorSystemsEX1;
#pragma pack(pop)
