/*
 * Declares entry points into the native Aserep32.dll through P/Invoke and lets the caller load and
 * release that library from a chosen folder. Load passes the folder plus the file name to the
 * Windows LoadLibrary function and returns the module handle, which UnLoad passes to FreeLibrary.
 * Most native functions hand back their results through ref parameters or a StringBuilder rather
 * than a return value.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SelectConfiguration
{
    public static class Aserep
    {
        /// <summary>
        /// A bare file name, resolved on the first call to any declared function; Windows normally
        /// reuses a module of this name already loaded by Load.
        /// </summary>
        private const String LIBRARY_NAME = @"Aserep32.dll";

        /// <summary>
        /// Module handles are marshalled as Int32, matching the int that Load returns and UnLoad
        /// takes.
        /// </summary>
        [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpModuleName);
        [DllImport("KERNEL32.DLL", CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 FreeLibrary(Int32 libraryPointer);

        /// <summary>
        /// Strings go to the native side as ANSI, explicitly through LPStr here and by the
        /// DllImport default on the other declarations.
        /// </summary>
        [DllImport(LIBRARY_NAME)]
        internal static extern int ILK_p_D([MarshalAs(UnmanagedType.LPStr)] string Refr, double T, ref double pD);
        [DllImport(LIBRARY_NAME)]
        internal static extern int ILK_p_B([MarshalAs(UnmanagedType.LPStr)] string Refr, double T, ref double pB);
        [DllImport(LIBRARY_NAME)]
        internal static extern void ILK_h_L(string Refr, double T, ref double hB);
        [DllImport(LIBRARY_NAME)]
        internal static extern void ILK_h_V(string Refr, double T, double P, ref double vD);
        [DllImport(LIBRARY_NAME)]
        internal static extern void ILK_t_D(string Refr, double p, ref double T);
        [DllImport(LIBRARY_NAME)]
        internal static extern void ILK_V_V(string Refr, double T, double p, ref double v);
        [DllImport(LIBRARY_NAME)]
        internal static extern void ILK_s_V(string Refr, double T, double p, ref double s);
        [DllImport(LIBRARY_NAME)]
        internal static extern void ILK_t_B(string Refr, double p, ref double T);
        [DllImport(LIBRARY_NAME)]
        internal static extern void ILK_Set_Fluids(string path);

        /// <summary>
        /// Every argument is passed by ref, so the native side receives pointers even for inputs,
        /// and the short flags travel as 16-bit values.
        /// </summary>
        [DllImport(LIBRARY_NAME)]
        internal static extern void PTVCO2(ref double t, ref double v, ref short istoff, ref double p);
        [DllImport(LIBRARY_NAME)]
        internal static extern void TPVCO2(ref double p, ref double v, ref short istoff, ref double t);
        [DllImport(LIBRARY_NAME)]
        internal static extern void HTVCO2(ref double t, ref double v, ref short istoff, ref double h);
        [DllImport(LIBRARY_NAME)]
        internal static extern void STVCO2(ref double t, ref double v, ref short istoff, ref double s);
        [DllImport(LIBRARY_NAME)]
        internal static extern void KRITCO2(ref double p, ref double v, ref double t, ref double x);
        [DllImport(LIBRARY_NAME)]
        internal static extern void VLPTCO2(ref double p, ref double t, ref short istoff, ref double v);

        /// <summary>
        /// The native code writes text into the StringBuilder's buffer, so the caller must give it
        /// enough capacity before the call.
        /// </summary>
        [DllImport(LIBRARY_NAME)]
        internal static extern void fluid_file_date(string Refr, StringBuilder output);
        [DllImport(LIBRARY_NAME)]
        internal static extern void library_version(StringBuilder output);

        [DllImport(LIBRARY_NAME)]
        internal static extern void p_C_T(string Refr, double T, ref double p);
        [DllImport(LIBRARY_NAME)]
        internal static extern void v_L_Tp(string Refr, double T, double p, ref double v);
        [DllImport(LIBRARY_NAME)]
        internal static extern void v_Tp(string Refr, double T, double p, ref double v);
        [DllImport(LIBRARY_NAME)]
        internal static extern void T_B_p(string Refr, double p, ref double T);
        [DllImport(LIBRARY_NAME)]
        internal static extern void v_B_T(string Refr, double T, ref double v);
        [DllImport(LIBRARY_NAME)]
        internal static extern void visc_Tv(string Refr, double T, double v, ref double viscosity);
        [DllImport(LIBRARY_NAME)]
        internal static extern void Tv_TP_px(string Refr, double p, double x, ref double T, ref double v);
        /// <summary>
        /// Returns a double in addition to filling T and v.
        /// </summary>
        [DllImport(LIBRARY_NAME)]
        internal static extern double Tv_hp(string Refr, double h, double p, ref double T, ref double v);

        public static int Load(string path2Library)
        {
            // Appends a backslash and the file name, so path2Library is expected to be a folder
            // path.
            path2Library = path2Library + @"\Aserep32.dll";
            // LoadLibrary returns zero when loading fails, and that value is passed back to the
            // caller unchecked.
            int libHandle = LoadLibrary(path2Library);
            return libHandle;
        }

        public static void UnLoad(int libHandle)
        {
            // Each FreeLibrary call lowers the module's load count by one, matching one earlier
            // Load of the same handle.
            FreeLibrary(libHandle);
        }
    }
}
