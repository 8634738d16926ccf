/*
 * Provides native data-conversion entry points for the add-in, plus two add-in tree conditions
 * that read the shared DbPath.Config. The condition evaluators answer ICSharpCode.Core condition
 * checks from the current project path and mark value. DataTransClass declares cdecl imports that
 * convert between spreadsheet, database, shape and RYG files and between projected and geographic
 * points. The file conversions report progress through a FunctionProcessDelegate, and
 * FunctionProcess is the managed callback that tracks start and finish on the workbench thread.
 * RygHandleLib imports two functions from a second native library.
 */
using System;
using System.Windows;
using ICSharpCode.Core;
using EngineBase.Services.Log;
using EngineBase.GUI;

using System.Runtime.InteropServices;
using Condition = ICSharpCode.Core.Condition;

namespace RasterTransAddin
{
    public class hasSetProjectPathConditionEvaluator : IConditionEvaluator
    {
        /// <summary>
        /// Returns true only when ProjectPath holds at least one character; string inequality tells
        /// null and "" apart, so both checks are needed.
        /// </summary>
        public bool IsValid(object caller, Condition condition)
        {
            bool result = EngineBase.Services.DbPath.Config.ProjectPath != "" && EngineBase.Services.DbPath.Config.ProjectPath != null;
            return result;
        }
    }

    public class hasSetTransRasterConditionEvaluator : IConditionEvaluator
    {

        /// <summary>
        /// True only when Config.Mark is exactly 1; any other value, including 0, makes the
        /// condition fail.
        /// </summary>
        public bool IsValid(object caller, Condition condition)
        {
            bool result = EngineBase.Services.DbPath.Config.Mark == 1;
            return result;
        }
    }

    public class DataTransClass
    {
        private static bool _transTaskFinished = false;
        private static bool _transTaskStarted = false;

        /// <summary>
        /// Progress callback signature shared by the file conversions. The runtime hands the native
        /// side a function pointer that stays valid only while the managed delegate instance is
        /// reachable.
        /// </summary>
        public delegate void FunctionProcessDelegate(string message, int pre);
        /// <summary>
        /// The relative library path is resolved when the first call loads it, from the declaring
        /// assembly's folder (AddIns\RasterTransAddin\, so the program folder's Extern\) or else
        /// from the process working directory. LPStr marshals paths in the system ANSI code page.
        /// </summary>
        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool TransXlsTabToDB([MarshalAs(UnmanagedType.LPStr)]String szXlsFile, [MarshalAs(UnmanagedType.LPStr)]string szDBFile, [MarshalAs(UnmanagedType.LPStr)]String szTabName,FunctionProcessDelegate fp);

        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool TransRYGToShp([MarshalAs(UnmanagedType.LPStr)] string pszRYGFile, [MarshalAs(UnmanagedType.LPStr)] string pszShpFile, FunctionProcessDelegate fp);
        
        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool TransDBToExl([MarshalAs(UnmanagedType.LPStr)] String pszDBFile, [MarshalAs(UnmanagedType.LPStr)] string pszXlsFile, FunctionProcessDelegate fp);
        
        /// <summary>
        /// GEOPOINT is passed and returned by value; coorsysType and lag0 go through as plain
        /// 32-bit ints.
        /// </summary>
        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern GEOPOINT PointTransToGeo(int coorsysType, int lag0, GEOPOINT origProPoint);

        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern GEOPOINT GeoTransToPro(int coorsysType, int lag0, GEOPOINT origProPoint);

        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool TransDBToMdb([MarshalAs(UnmanagedType.LPStr)] String pszDBFile, [MarshalAs(UnmanagedType.LPStr)] string pszMdbFile, FunctionProcessDelegate fp);

        /// <summary>
        /// CoorSystemsEX is marshalled as its underlying integer value.
        /// </summary>
        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool TransShpToRYG([MarshalAs(UnmanagedType.LPStr)] string pszShpFile,
                                                [MarshalAs(UnmanagedType.LPStr)] string pszRYGFile,
                                                CoorSystemsEX irettype,
                                                FunctionProcessDelegate fp);

        /// <summary>
        /// Both TransXlsTabToDB overloads resolve the same exported name; the C# overload chosen
        /// only decides whether irettype is pushed as a pointer-sized value before fp.
        /// </summary>
        [DllImport(@"..\..\Extern\TELSAVELDataTrans.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool TransXlsTabToDB([MarshalAs(UnmanagedType.LPStr)] String szXlsFile, 
                                                [MarshalAs(UnmanagedType.LPStr)] string szDBFile,
                                                [MarshalAs(UnmanagedType.LPStr)] String szTabName,
                                                IntPtr irettype,
                                                FunctionProcessDelegate fp);

        public static string TransTaskName { get; set; }

        /// <summary>
        /// Callback handed to the native conversions as fp. It ignores message and moves the state
        /// change onto the workbench thread through SafeThreadCall, so the two flags are only
        /// written on that thread.
        /// </summary>
        public static void FunctionProcess(string message, int pre)
        {
            WorkbenchSingleton.SafeThreadCall(delegate
            {
                // A report of 0 marks the start; the guard keeps repeated 0 reports from changing
                // anything once started.
                if (pre == 0)
                {
                    if (!_transTaskStarted)
                    {
                        _transTaskFinished = false;
                        _transTaskStarted = true;
                    }
                }

                // Any value from 98 up counts as finished, so 98, 99 and 100 each set finished and
                // clear started. Later reports above 97 change nothing until a new 0 arrives.
                if (pre > 97)
                {
                    if (!_transTaskFinished)
                    {
                        _transTaskFinished = true;
                        _transTaskStarted = false;
                    }
                }
            });
        }
    }

    /// <summary>
    /// Imports from a second native library. The explicit LPStr on each string parameter overrides
    /// CharSet.Unicode, so the paths are still passed as ANSI.
    /// </summary>
    class RygHandleLib
    {
        /// <summary>
        /// rygidPtr is passed as a raw address that must stay valid for the whole call; n goes
        /// through unchanged, and the int result is returned as is.
        /// </summary>
        [DllImport("..\\..\\Extern\\f2xUnion\\f2xUnion.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int DeleteF2xSub([MarshalAs(UnmanagedType.LPStr)] string szSrc, IntPtr rygidPtr, int n);

        [DllImport("..\\..\\Extern\\f2xUnion\\f2xUnion.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int Getf2xunion([MarshalAs(UnmanagedType.LPStr)] string szSrc, [MarshalAs(UnmanagedType.LPStr)] string szDest);
    }
}
