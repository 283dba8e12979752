/*
 * Wraps a native thermodynamic property library in a per-refrigerant object that takes
 * temperatures in °C and pressures in bar. Each call converts them to K and Pa, and results come
 * back with pressures in bar and enthalpy and entropy divided by 1000. CO2 ("R744") follows its
 * own code paths: these use the CO2 entry points and a private volume routine, apply fixed values
 * below -56 °C or 5.2 bar, and check against critical values read once at construction; other
 * refrigerants go straight to the name-keyed entry points. The property methods report failure
 * through the shared ref_error flag, and most also OR it into cumerror. The secant solvers for
 * discharge temperature and for temperature from enthalpy check ref_error after each property
 * call. Further helpers convert between mid temperatures and dew or bubble pressures, and compute
 * flow correction factors, isentropic power, Reynolds number and flash-tank vapour quality.
 */
namespace SelectBusiness.SelectObjects
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    ///     Stores metadata about a refrigerant; handles type conversions
    ///     between kernel model and UI.
    /// </summary>
    public class Refrigerant
    {
        #region constants

        /// <summary>
        /// PPASCAL converts between bar and Pa (1 bar = 100000 Pa), KELVIN converts °C to K, and
        /// KILO turns library J/kg values into kJ/kg.
        /// </summary>
        private const int PPASCAL = 100000;
        private const double KELVIN = 273.15;
        private const double KILO = 1000.0;
        /// <summary>
        /// Epsilon is the convergence tolerance of the secant solvers and MaxIter the cap in the
        /// enthalpy solvers; SlopeDiff is the offset of the second start point in p1_disotrop.
        /// </summary>
        private const double Epsilon = 1e-05;
        private const int MaxIter = 100;
        private const double SlopeDiff = 0.1;
        /// <summary>
        /// EQFOUR and PI are used only in the Reynolds-number formula.
        /// </summary>
        private const double EQFOUR = 4.0;
        private const double PI = Math.PI;

        #endregion constants

        #region pinvoke

        /// <summary>
        /// Entry points that take a refrigerant name work in K and Pa and hand their result back
        /// through the ref argument.
        /// </summary>
        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_p_D")]
        private static extern int ILK_p_D([MarshalAs(UnmanagedType.LPStr)] string Refr, double T, ref double pD);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_p_B")]
        private static extern int ILK_p_B([MarshalAs(UnmanagedType.LPStr)] string Refr, double T, ref double pB);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_h_L")]
        private static extern void ILK_h_L(string Refr, double T, ref double hB);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_h_V")]
        private static extern void ILK_h_V(string Refr, double T, double P, ref double vD);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_t_D")]
        private static extern void ILK_t_D(string Refr, double p, ref double T);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_V_V")]
        private static extern void ILK_V_V(string Refr, double T, double p, ref double v);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_s_V")]
        private static extern void ILK_s_V(string Refr, double T, double p, ref double s);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_t_B")]
        private static extern void ILK_t_B(string Refr, double p, ref double T);

        [DllImport(LIBRARY_NAME, EntryPoint = "Tv_hp")]
        private static extern double Tv_hp(string Refr, double h, double p, ref double T, ref double v);

        [DllImport(LIBRARY_NAME, EntryPoint = "ILK_Set_Fluids")]
        private static extern void ILK_Set_Fluids(string path);

        /// <summary>
        /// The CO2 entry points take no refrigerant name and pass every argument by reference; per
        /// the note in setCriticalValues they work in SI units.
        /// </summary>
        [DllImport(LIBRARY_NAME, EntryPoint = "PTVCO2")]
        private static extern void PTVCO2(ref double t, ref double v, ref short istoff, ref double p);

        [DllImport(LIBRARY_NAME, EntryPoint = "TPVCO2")]
        private static extern void TPVCO2(ref double p, ref double v, ref short istoff, ref double t);

        [DllImport(LIBRARY_NAME, EntryPoint = "HTVCO2")]
        private static extern void HTVCO2(ref double t, ref double v, ref short istoff, ref double h);

        [DllImport(LIBRARY_NAME, EntryPoint = "STVCO2")]
        private static extern void STVCO2(ref double t, ref double v, ref short istoff, ref double s);

        [DllImport(LIBRARY_NAME, EntryPoint = "CPCO2")]
        private static extern void CPCO2(ref double t, ref double v, ref short istoff, ref double c);

        [DllImport(LIBRARY_NAME, EntryPoint = "CVCO2")]
        private static extern void CVCO2(ref double t, ref double v, ref short istoff, ref double c);

        [DllImport(LIBRARY_NAME, EntryPoint = "TVPSCO2")]
        private static extern void TVPSCO2(ref double p, ref double h, ref short istoff, ref double t, ref double v);

        [DllImport(LIBRARY_NAME, EntryPoint = "TVPHCO2")]
        private static extern void TVPHCO2(ref double p, ref double h, ref short istoff, ref double t, ref double v);

        [DllImport(LIBRARY_NAME, EntryPoint = "KRITCO2")]
        private static extern void KRITCO2(ref double p, ref double v, ref double t, ref double x);

        [DllImport(LIBRARY_NAME, EntryPoint = "VLPTCO2")]
        private static extern void VLPTCO2(ref double p, ref double t, ref short istoff, ref double v);

        /// <summary>
        /// fluid_file_date fills Revision in the second constructor; library_version fills
        /// libVersion in initialise.
        /// </summary>
        [DllImport(LIBRARY_NAME, EntryPoint = "fluid_file_date")]
        private static extern void fluid_file_date(string Refr, StringBuilder output);

        [DllImport(LIBRARY_NAME, EntryPoint = "fluid_file_gui_version")]
        private static extern void fluid_file_gui_version(string Refr, StringBuilder output);

        /// Return the library version info to a string
        /// output: buffer to return the string
        [DllImport(LIBRARY_NAME, EntryPoint = "library_info")]
        private static extern void library_info([MarshalAs(UnmanagedType.VBByRefStr)] ref string output);

        [DllImport(LIBRARY_NAME, EntryPoint = "library_version")]
        private static extern void library_version(StringBuilder output);

        /// <summary>
        /// p_C_T, v_L_Tp, v_Tp, T_B_p and v_B_T are called only from VPTCO2; visc_Tv is called only
        /// from the private wrapper of the same name.
        /// </summary>
        [DllImport(LIBRARY_NAME, EntryPoint = "p_C_T")]
        private static extern void p_C_T(string Refr, double T, ref double p);

        [DllImport(LIBRARY_NAME, EntryPoint = "v_L_Tp")]
        private static extern void v_L_Tp(string Refr, double T, double p, ref double v);

        [DllImport(LIBRARY_NAME, EntryPoint = "v_Tp")]
        private static extern void v_Tp(string Refr, double T, double p, ref double v);

        [DllImport(LIBRARY_NAME, EntryPoint = "T_B_p")]
        private static extern void T_B_p(string Refr, double p, ref double T);

        [DllImport(LIBRARY_NAME, EntryPoint = "v_B_T")]
        private static extern void v_B_T(string Refr, double T, ref double v);

        [DllImport(LIBRARY_NAME, EntryPoint = "visc_Tv")]
        private static extern void visc_Tv(string Refr, double T, double v, ref double viscosity);

        #endregion pinvoke

        private const string LIBRARY_NAME = "Aserep32.dll";
        #region fields

        /// <summary>
        /// name is the key for every name-based library call and is compared with "R744" and
        /// "R455A".
        /// </summary>
        public string name;
        public int index;
        public char glide;
        public double dnisen;
        /// <summary>
        /// cumerror is only ever OR-ed with ref_error and never cleared in this class, so it
        /// records any failure since construction; ref_error reports recent calls, but the non-CO2
        /// branches only set it and never clear it.
        /// </summary>
        public bool cumerror;
        public bool ref_error;
        /// <summary>
        /// Held in °C, bar and the volume unit KRITCO2 returns; they are filled only for CO2 and
        /// stay 0 for every other refrigerant.
        /// </summary>
        public double critPress = 0.0;
        public double critTemp = 0.0;
        public double critVol = 0.0;

        public bool isCO2;
        public string classification;
        public int GWP;

        public int refOrder;

        /// <summary>
        /// Static, so one value serves all instances; written only by initialise.
        /// </summary>
        private static string libVersion;

        #endregion fields

        #region constructors

        /// <summary>
        /// isCO2 must be set before setCriticalValues, which relies on it. This overload leaves
        /// Revision null and SortOrder at -1.
        /// </summary>
        public Refrigerant(string aName, double isen_value, int anID, char aGlide)
        {
            this.name = aName;
            this.dnisen = isen_value;
            this.index = anID;
            this.glide = aGlide;
            isCO2 = this.name.Equals("R744");
            setCriticalValues();
            SortOrder = -1;
        }

        /// <summary>
        /// Any exception, such as a failing native call, is swallowed, so fields not yet assigned
        /// keep their defaults; Revision receives the library's file date text for this name.
        /// </summary>
        public Refrigerant(string aName, double isen_value, int anID, char aGlide, int sortOrder)
        {
            try
            {
                this.name = aName;
                this.dnisen = isen_value;
                this.index = anID;
                this.glide = aGlide;
                isCO2 = this.name.Equals("R744");
                setCriticalValues();
                this.SortOrder = sortOrder;
                StringBuilder sb = new StringBuilder();
                fluid_file_date(this.name, sb);
                this.Revision = sb.ToString();
            }
            catch (System.Exception)
            {
            }
        }
        #endregion constructors

        #region methods

        /// <summary>
        /// Passes the fluids path to the library, then reads the library version into the static
        /// libVersion; a failure leaves libVersion unchanged and is not reported.
        /// </summary>
        public static void initialise(string path) {
            try { ILK_Set_Fluids(path);
                StringBuilder sb = new StringBuilder();
                library_version(sb);
                libVersion = sb.ToString();
            } catch (Exception) { }
        }

        /// <summary>
        /// Gives a specific volume for the state (p in Pa, t in K) by choosing among the name-based
        /// liquid, gas and bubble-line volume calls.
        /// </summary>
        private void VPTCO2(ref double p, ref double t, ref short istoff, ref double v) {
            double tl = -1;
            double pcrit = -1;

            p_C_T(name, t, ref pcrit);

            // p is in Pa while critPress is in bar, hence the scaling. Above the critical
            // pressure, liquid volume is taken when p also exceeds the pressure p_C_T gives at t;
            // otherwise gas volume is taken 0.001 K above t.
            if (p > this.critPress * PPASCAL) {
              if (p>pcrit) {
                  v_L_Tp(name, t, p, ref v);
              } else {
                  v_Tp(name, t + 0.001, p, ref v);
              }
              
            } else {
                // Below the critical pressure tl is the bubble temperature at p. A colder t takes
                // liquid volume 0.001 K below t, or the bubble-line volume when p is not positive;
                // t at or above tl takes gas volume 0.001 K above t.
                T_B_p(name, p, ref tl);

                if (t < tl) {
                  if (p <= 0) {
                    v_B_T(name, tl - 0.001, ref v);
                  } else {
                    v_L_Tp(name, t -  0.001, p, ref v);
                  }
                } else {
                  v_Tp(name, t + 0.001, p, ref v);
                }
            }
            if (p < 0) { // no data from library for gas pressure=0, therefore use value for a pressure in the millipascal range
              if (t < this.critTemp + KELVIN) {
                    v_Tp(name, t, -1, ref v);
              } else {
                   v = this.critVol;
              }
            }
            // A NaN from any branch falls back to the critical volume.
            if (Double.IsNaN(v)) {
                v = this.critVol;
            }
        }

        /// <summary>
        /// True only for the name "R455A".
        /// </summary>
        public bool useDewForGlide {
            get { return name.Equals("R455A"); }
        }

        public string Revision { get; }

        /// <summary>
        /// Both read the static libVersion, which is null until initialise succeeds, so LibVersion
        /// is then only its fixed prefix.
        /// </summary>
        public string LibVersion { get { return "ASEREP, Version " + libVersion; } }
        public string LibVersionNumber { get { return libVersion; } }
        public int SortOrder { get; set; }
        public bool DataAvailable { get; set; }

        private void setCriticalValues() {
            // Only CO2 gets critical values, converted from K and Pa so they compare directly with
            // °C and bar arguments.
            if (isCO2) {
                double x = 0.0;
                //  Note - the function KRITCO2 and associated functions work in SI units.
                //    i.e. Pa, m3/kg, K. So the values have to be converted between ASER and SI units.
                KRITCO2(ref critPress, ref critVol, ref critTemp, ref x);
                // Example: 300 K becomes 26.85 °C, and 5000000 Pa becomes 50 bar.
                critTemp = critTemp - KELVIN;
                critPress = critPress / PPASCAL;
            }

        }

        /// <summary>
        /// p1_p_D computes the dew point pressure corresponding to temperature t.
        /// </summary>
        /// <param name="t"> temperature desired </param>
        /// <returns></returns>
        public double p1_p_D(double t) {
            // ref_error is reset only in the CO2 branch.
            double temp = 0.0;
            if (isCO2) {
                ref_error = false;
                // Above the critical temperature there is no dew pressure, so 0 is returned with
                // ref_error set.
                if (t > critTemp) {
                    ref_error = true;
                    temp = 0.0;
                }
                else // the solver doesn't solve for -56 degC, so a fixed value is used below it.
                if (t<-56.0) {
                    // The fixed 5.2 bar mirrors the fixed -56 °C that p1_t_D returns below 5.2
                    // bar.
                    temp = 5.2;
                  } else {
                  try {
                    // temp is seeded with 1.0 before the call. Example: t = -10 °C is passed as
                    // 263.15 K, and a result of 2650000 Pa returns 26.5 bar.
                    temp = 1.0;
                    double tk = t;
                    tk = tk + KELVIN;
                    double v = -1.0;
                    short istoff = 99;
                    PTVCO2(ref tk, ref v, ref istoff, ref temp);
                    temp /= PPASCAL;
                  } catch (System.Exception) {
                      ref_error = true;
                      temp = 0.0;
                  }
                }
            } else {
                try {
                  // An exception sets ref_error and returns temp as it stands.
                  ILK_p_D(name, t + KELVIN, ref temp);
                  temp /= PPASCAL;
                } catch (System.Exception) {
                    ref_error = true;
                }
            }
            // cumerror latches any failure from this call.
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// p1_p_B computes the bubble point pressure corresponding to temperature t.
        /// </summary>
        /// <param name="t"> temperature desired </param>
        /// <returns></returns>
        public double p1_p_B(double t) {
            // For CO2 the bubble pressure is the dew pressure, including its fallbacks and
            // ref_error handling.
            double temp = 0.0;
            if (isCO2) {
                temp = p1_p_D(t); // no difference between dew and bubble lines for pure CO2
            } else {
                try {
                    ILK_p_B(name, t + KELVIN, ref temp);
                    temp /= PPASCAL;
                } catch (Exception) {
                    ref_error = true;
                }
            }
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// p1_t_D computes the dew point temperature corresponding to pressure p.
        /// </summary>
        /// <param name="p"> pressure desired </param>
        /// <returns></returns>
        public double p1_t_D(double p) {
            double temp = 0.0;

            if (isCO2) {
                ref_error = false;
                // Above the critical pressure the result is critTemp + 0.01 with ref_error set, a
                // number just past the critical point rather than 0.
                if (p > critPress) {
                    ref_error = true;
                    temp = critTemp + 0.01;
                } else if (p<5.2) {
                    // The fixed -56 °C mirrors the 5.2 bar cutoff in p1_p_D.
                    temp = -56.0;
                } else {
                    try {
                    temp = 1.0;
                    double pf = p;
                    // Example: 26.5 bar is passed as 2650000 Pa, and the result in K is shifted
                    // back to °C.
                    pf = pf * PPASCAL;
                    double v = -1.0;
                    short istoff = 99;
                    TPVCO2(ref pf, ref v, ref istoff, ref temp);
                    temp -= KELVIN;
                } catch (Exception) {
                    ref_error = true;
                    temp = 0.0;
                }
                }

            } else {
                try {
                    // Non-CO2 dew temperature: bar becomes Pa going in, and K becomes °C coming
                    // out.
                    ILK_t_D(name, p * PPASCAL, ref temp);
                    temp -= KELVIN;
                } catch (Exception) {
                    ref_error = true;
                }
            }
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// p1_t_B computes the bubble point temperature corresponding to pressure p.
        /// </summary>
        /// <param name="p"> pressure desired </param>
        /// <returns></returns>
        public double p1_t_B(double p) {
            double temp = 0.0;

            if (isCO2) {
                temp = p1_t_D(p); // no difference between dew and bubble lines for pure CO2
            } else {
                try {
                    // Bubble temperature for non-CO2 refrigerants, with the same conversions as
                    // p1_t_D.
                    ILK_t_B(name, p * PPASCAL, ref temp);
                    temp -= KELVIN;
                } catch (Exception) {
                    ref_error = true;
                }
            }
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// p1_h_L computes specific enthalpy for the liquid state corresponding to temperature t and pressure p.
        /// </summary>
        /// <param name="t"> - temperature desired </param>
        /// <param name="p"> - pressure desired </param>
        /// <returns></returns>
        public double p1_h_L(double t, double p) {
            double temp = 0.0;

            if (isCO2) {
                ref_error = false;
                try {
                    temp = 1.0;
                    double tf = t + KELVIN;
                    double pf = p * PPASCAL;
                    short istoff = 99;

                    double v = 0;
                    bool beyondCritPt = false;
                    // Below the critical pressure, a t more than 0.01 K below the dew temperature
                    // gets a liquid volume from VLPTCO2, while any warmer t passes v = -1 to
                    // HTVCO2. At or above the critical pressure VLPTCO2 is always used. Example:
                    // with dew at -5 °C, t = -10 takes VLPTCO2 and t = -5.005 takes v = -1.
                    if (p < critPress) {
                        double pDew = p1_t_D(p);
                        beyondCritPt = t > pDew - 0.01;
                    }
                    if (beyondCritPt) {
                        v = -1;
                    } else {
                        VLPTCO2(ref pf, ref tf, ref istoff, ref v);
                    }
                    // HTVCO2 returns J/kg from temperature in K and volume, scaled here to kJ/kg.
                    HTVCO2(ref tf, ref v, ref istoff, ref temp);
                    temp /= KILO;
                } catch (Exception) {
                    ref_error = true;
                    temp = 0.0;
                }

            } else {
                try {
                    // Non-CO2 liquid enthalpy depends on temperature only; p is not passed.
                    ILK_h_L(name, t + KELVIN, ref temp);
                    temp /= KILO;
                } catch (Exception) {
                    ref_error = true;
                }
            }
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// p1_h_V computes specific enthalpy for the gas state corresponding to temperature t and pressure p.
        /// </summary>
        /// <param name="t"> - temperature desired </param>
        /// <param name="p"> - pressure desired </param>
        /// <returns></returns>
        public double p1_h_V(double t, double p)
        {
            double temp = 0.0;

            if (isCO2) {
                ref_error = false;
                try {
                    temp = 1.0;
                    // Below the critical pressure t is raised to at least 0.0025 K above the dew
                    // temperature, so gas enthalpy is never taken below the dew line; only this
                    // call's copy of t changes. Example: with dew at 0 °C, t = -3 is evaluated at
                    // 0.0025.
                    if (p<critPress) {
                        double pdew = p1_t_D(p) + 0.0025;
                        if (t<pdew) {
                            t = pdew;
                        }
                    }
                    double pf = p * PPASCAL;
                    double tf = t + KELVIN;
                    double v = 0.0;
                    short istoff = 99;
                    // The volume from VPTCO2 at the adjusted state feeds HTVCO2.
                    VPTCO2(ref pf, ref tf, ref istoff, ref v);
                    HTVCO2(ref tf, ref v, ref istoff, ref temp);
                    temp /= KILO;
                } catch (Exception) {
                    ref_error = true;
                    temp = 0.0;
                }
            } else {
                try {
                    // Non-CO2 gas enthalpy takes both T in K and p in Pa.
                    ILK_h_V(name, t + KELVIN, p * PPASCAL, ref temp);
                    temp /= KILO;
                } catch (Exception) {
                    ref_error = true;
                }
            }
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// p1_v_V returns the specific volume for the gas state corresponding to temperature t and pressure p.
        /// </summary>
        /// <param name="t"> - temperature desired </param>
        /// <param name="p"> - pressure desired </param>
        /// <returns></returns>
        public double p1_v_V(double t, double p) {
            double temp = 0.0;

            if (isCO2) {
                ref_error = false;
                try {
                    temp = 1.0;
                    double pf = p * PPASCAL;
                    double tf = t + KELVIN;
                    short istoff = 99;
                    // The volume is returned without unit scaling in both branches.
                    VPTCO2(ref pf, ref tf, ref istoff, ref temp);
                } catch (Exception) {
                    ref_error = true;
                    temp = 0.0;
                }
            } else {
                try {
                    ILK_V_V(name, t + KELVIN, p * PPASCAL, ref temp);
                } catch (Exception) {
                    ref_error = true;
                }
            }
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// Isentropic power 100·k/(k−1)·ps·vflow·((pd/ps)^((k−1)/k) − 1) with k = isen. A
        /// non-positive isen is replaced by 1.06, and isen of exactly 1 or ps of 0 give 0 rather
        /// than dividing by zero. Example: isen 1.5, ps 2, pd 8 and vflow 0.01 give
        /// 300·2·0.01·(4^(1/3) − 1) ≈ 3.52.
        /// </summary>
        public double p1_isen(double vflow, double ps, double pd, double isen) {
            if (isen <= 0.0) {
                isen = 1.06;
            }
            double isenpower;
            if ((!isen.Equals(1.0)) && (!ps.Equals(0.0))) {
                double tempbar = 100.0 * isen / (isen - 1.0);
                double tempqr = (isen - 1) / isen;
                isenpower = tempbar * ps * vflow * (Math.Pow(pd / ps, tempqr) - 1.0);
            } else {
                isenpower = 0.0;
            }
            return isenpower;
        }

        /// <summary>
        /// Gas entropy in kJ/kg·K at (t, p); CO2 takes the volume from VPTCO2 and then STVCO2. This
        /// method neither clears ref_error nor updates cumerror, so callers read ref_error
        /// directly.
        /// </summary>
        public double p1_s_V(double t, double p) {
            double temp = 0.0;

            if (isCO2) {
                try {
                    temp = 1.0;
                    double bartopascal = p * PPASCAL;
                    double tempfterm = t + KELVIN;
                    short itest = 99;
                    double volterm = 0.0;
                    VPTCO2(ref bartopascal, ref tempfterm, ref itest, ref volterm);
                    STVCO2(ref tempfterm, ref volterm, ref itest, ref temp);
                    temp /= KILO;
                } catch (Exception) {
                    ref_error = true;
                    temp = 0.0;
                }
            } else {
                try {
                    ILK_s_V(name, t + KELVIN, p * PPASCAL, ref temp);
                    temp /= KILO;
                } catch (Exception) {
                    ref_error = true;
                }
            }
            return temp;
        }
        
        public override string ToString()
        {
            return name;
        }

        public double flowcf(double rgtemp, double agtemp, double vol, double g)
        {
            // k bounds both corrections: eta is kept between vol and vol/(1+Δt·k), and the final
            // factor between 1 and 1+Δt·k, where Δt is the temperature minus 25.
            double k = 0.015;  //	default = 0.015
            if (vol > 1) {//	Limit eta volumetric
                vol = 1;
            }
            // Coefficients of the cubic eta·(1+Δt·a) + eta²·Δt·b + eta³·Δt·c, with b and c scaled
            // by g and g².
            double a = 0.0186;
            double b = -0.03673 * g;
            double c = 0.018368 * g * g;
            double eta = vol;
            double temp, tt, t2, t3, upper, lower;
            // At a rating temperature of exactly 25 the cubic reduces to eta = vol, so the solve
            // is skipped. Otherwise Newton's method solves cubic = vol for eta, starting at vol;
            // tt = 0 makes the first pass run, and the loop stops once a step is under 0.0001.
            if (rgtemp != 25) {//	Iteration for eta at the rating temperature
                temp = rgtemp - 25;
                tt = 0;
                while (Math.Abs(eta - tt) > 0.0001) {
                    tt = eta;
                    t2 = tt * tt;
                    t3 = tt * t2;
                    eta = tt - (tt * (1 + temp * a) + t2 * temp * b + t3 * temp * c - vol) / (1 + temp * a + 2 * tt * temp * b + 3 * t2 * temp * c);
                }
                // Example: vol 0.8 and rgtemp 35 give limit 0.8/1.15 ≈ 0.696, so eta is clamped
                // into [0.696, 0.8].
                double limit = vol / (1 + temp * k);
                upper = vol;
                lower = vol;
                if (limit > upper) {
                    upper = limit;
                } else {
                    lower = limit;
                }
                if (eta > upper) {
                    eta = upper;
                } else if (eta <= lower) {
                    eta = lower;
                }
            }
            // The factor at agtemp uses the same a, b, c terms with eta and eta², is clamped to
            // [1, 1+Δt·k], and the result is cf·eta/vol. Example: agtemp 25 makes cf 1, and with
            // rgtemp 25 as well the method returns 1.
            tt = eta;
            t2 = tt * tt;
            temp = agtemp - 25;
            double cf = 1 + temp * a + tt * temp * b + t2 * temp * c;
            double bound = 1 + temp * k;
            upper = 1;
            lower = 1;
            if (bound >= upper) {
                upper = bound;
            } else {
                lower = bound;
            }
            if (cf > upper) {//	Limit correction factor
                cf = upper;
            } else if (cf < lower) {
                cf = lower;
            }
            return cf * tt / vol;
        }

        /// <summary>
        /// Variant with unscaled constants: the input efficiency times g_factor, clamped to [0.1,
        /// 1.14], is the target vol. Newton's method solves the same cubic at t1_in to a 0.001
        /// step, and the correction at t1_out is applied without clamping.
        /// </summary>
        public double flowcf2(double eta_vol_in, double g_factor, double t1_in, double t1_out)
        {
            if (eta_vol_in > 1) {//	Limit eta volumetric
                eta_vol_in = 1;
            }
            double g = g_factor;
            double t2 = 0;
            double t3 = 0;
            double vol = eta_vol_in * g;
            //	Correction to source term v_multiplier
            if (vol > 1.14) {
                vol = 1.14;
            }
            else if (vol < 0.1) {
                vol = 0.1;
            }                

            double a = 0.0186;//	Model constant R744
            double b = -0.03673;//	Model constant R744
            double c = 0.018368;//	Model constant R744
            double temp = t1_in - 25;//	Iteration for actual eta
            var vTest = vol;
            double tt =0;
            double gg = 0.001;
            // pp starts above gg so the loop runs at least once. Example: t1_in 25 zeroes every
            // temperature term, so the first step returns vol itself and the loop stops.
            double pp = 1.1;
            // Use GARDAVAN model for cooler
            while (pp>gg){
                tt = vTest;
                t2 = tt * tt;
                t3 = t2 * tt;
                vTest = tt - (tt * (1 + temp * a) + t2 * temp * b + t3 * temp * c - vol) / (1 + temp * a + 2 * tt * temp * b + 3 * t2 * temp * c);
                pp = Math.Abs(vTest - tt);
            }
            tt = vTest;
            t2 = tt * tt;

            temp = t1_out - 25;
            // With t1_in and t1_out both 25 this returns vol/vol = 1.
            return (1 + (a + b * tt + c * t2) * temp) * tt / vol;

        }

        /// <summary>
        /// Secant search for the temperature at pv2 whose gas entropy matches the entropy at (tv1,
        /// pv1); it returns that temperature and gives the entropy there through s2c. The start
        /// points are t1 and t1 + SlopeDiff, where t1 is the dew temperature at pv2, or tliq for
        /// CO2 when pv2 is above the critical pressure.
        /// </summary>
        public double p1_disotrop(double tv1, double tliq, double pv1, double pv2, out double s2c) {
            int max_iter = 100;
            double t2c;
            // This local shadows the field and gathers this.ref_error after each p1_s_V call, so
            // an earlier failure carries into the loop.
            bool ref_error = false;
            double difference = 0.0;
            double entropy_to_set = 0;
            double t1;
            double tday;
            double temp;
			bool underCritPressure = false;

            if(isCO2) {
				underCritPressure = pv2 > critPress;
			}

			if(underCritPressure)
				t1 = tliq;
            else
                t1 = p1_t_D(pv2);

            ref_error = ref_error || this.ref_error;
            t2c = t1;				// saturation temperature at discharge pressure
            entropy_to_set = p1_s_V(tv1, pv1);					// entropy at discharge pipe conditions.
            ref_error = ref_error || this.ref_error;

            double s3c = p1_s_V(t1, pv2);						// Entropy at discharge pressure (s3c), tsat(dp)
            ref_error = ref_error || this.ref_error;

            tday = t1 + SlopeDiff;
            double s5c = p1_s_V(tday, pv2);						// Entropy at discharge pressure, (s5c), tsat(dp + dT)
            ref_error = ref_error || this.ref_error;

            int iteration_count = 0;
            difference = Math.Abs(entropy_to_set - s5c);		// Difference between entropies to iterate
            double disisen = 0;
            // If the second start point already matches within Epsilon the loop is skipped. Each
            // pass is a secant step through (t2c, s3c) and (tday, s5c), then shifts the pair.
            while (difference > Epsilon && iteration_count < max_iter) {
                // Equal entropies would divide by zero, so s3c is nudged by 1.0.
                if (s3c == s5c) { 
                    s3c = s3c + 1.0;
                }
                disisen = t2c - (s3c - entropy_to_set) * (t2c - tday) / (s3c - s5c);
                tday = t2c;
                s5c = s3c;
                t2c = disisen;
                s3c = p1_s_V(disisen, pv2);
                ref_error = ref_error || this.ref_error;
                // After a failed property call s3c is set to the target, so the loop ends with
                // disisen back at the previous estimate.
                if (ref_error) {
                    s3c = entropy_to_set;
                    disisen = tday;
                }
                iteration_count = iteration_count + 1;
                difference = Math.Abs(entropy_to_set - s3c);
            }
            // On convergence the entropy at the result is recomputed into s2c. After max_iter
            // passes the field ref_error is set, and 0 is returned with s2c at 0.
            if (iteration_count < max_iter) {
                if (iteration_count > 0) {
                    difference = disisen;
                } else {
                    // If the second start point already matched within Epsilon, it is returned.
                    difference = tday;
                }
                temp = p1_s_V(difference, pv2);
                s2c = temp;
                return difference;
            } else {
                this.ref_error = true;
                s2c = 0;
                return 0;
            }

        }
        /// <summary>
        /// Secant search at pressure p for the temperature whose gas enthalpy equals h. It starts
        /// from the dew temperature, or from tLiq for CO2 above the critical pressure, and from a
        /// point 0.1 above it.
        /// </summary>
        public double p1_dfentha(double p, double tLiq, double h) {
//  Wrapper for fdeltae;  calculates the difference between the value of /psi/ 
//  found from the  properties of the refrigerant at the given pressure and 
//  temperature /t2/ and /h/.                                          
//                                                                     
//  input value                                                       
//       /  p      /	press	   [bar] 
//       /  h      /  enthalpie [kj/kg]
//
//  local variables
//       /  tsat   /  saturation temperature
//       /  f2     /	psi(t2-epsilon)
//       /  f3     /	psi(t2)
//       /  t_min  /	tt  

			bool underCritPressure;
			underCritPressure = false;
			double t1,t2,f2,f3,tmin;

			if(isCO2) {
				underCritPressure = p > critPress;
			}
			if(underCritPressure)
				t1 = tLiq;
			else
				t1 = p1_t_D(p);

			t2 = t1;
			f3 = p1_h_V(t2+0.05, p);

            // A failed property call ends the search early and returns the point just tried.
            if( this.ref_error)
				return t1;
			tmin = t1 + 0.1;
			f2 = p1_h_V(tmin, p);
			if(this.ref_error)
				return tmin;

			int iter = 0;
			// Convergence is first tested at tmin, so if that point already matches h the loop is
			// skipped and tmin is returned.
			double diff = Math.Abs(h - f2 );
			double disotrop = 0;
			while ((diff > Epsilon) && (iter < MaxIter)) {
				// Equal enthalpies at both points would divide by zero, so ref_error is set and
				// the current estimate is returned, which is 0 on the first pass.
				if (f3 != f2) {
					disotrop = t2 - (f3 - h) * (t2 - tmin) / (f3 - f2);
				}else {
					ref_error = true;
					return disotrop;
				}
				tmin = t2;
				f2 = f3;
				t2 = disotrop;
				f3 = p1_h_V(disotrop, p);
				if (ref_error)
					return disotrop;
				iter = iter + 1;
				diff = Math.Abs(h - f3 );
            }

			// Reaching MaxIter sets ref_error and returns the start temperature t1.
			if (iter < MaxIter) {
				if (iter > 0)
					diff = disotrop;
				else
					diff = tmin;
				return diff;
			}else
			{
				ref_error = true;
				return t1;
			}

        }


        /// <summary>
        /// The same secant scheme on the liquid side: it starts at the bubble temperature and 0.1
        /// below it and matches liquid enthalpy to h. Non-convergence returns 0 with ref_error set.
        /// </summary>
        public double p1_t_liqH(double p, double h) {
//  Wrapper for fdeltae;  calculates the temperature corresponding to refrigerant
//  at pressure /p/ and on enthalpy /h/.
//                                                                     
//  input value                                                       
//       /  p      /	pressure [bar] 
//       /  h      /  enthalpy [kj/kg]
//
//  local variables
//       /  tsat   /  saturation temperature
//       /  f2     /	psi(t2-epsilon)
//       /  f3     /	psi(t2)
//       /  t_min  /	tt  

			double t1,t2,f2,f3,tmin;

			t1 = p1_t_B(p);
			t2 = t1;
			f3 = p1_h_L(t1,p);

			if (ref_error)
				return t1;

			tmin = t1 - 0.10;
			f2 = p1_h_L(tmin, p);
			if (ref_error)
				return tmin;
			int iter = 0;
			double diff = Math.Abs(h - f2 );
			double disotrop=0;
			while ((diff > Epsilon) && (iter < MaxIter)) {
				if (f3 != f2) {
					disotrop = t2 - ( f3 - h)*( t2 - tmin ) / ( f3 - f2);
				}else {
					ref_error = true;
					return disotrop;
				}
				tmin = t2;
				f2 = f3;
				t2 = disotrop;
				f3 = p1_h_L(disotrop, p);
				if (ref_error == true)
					return disotrop;
				iter = iter + 1;
				diff = Math.Abs(h - f3 );
            }

			if (iter < MaxIter) {
				if (iter > 0)
					diff = disotrop;
				else
					diff = tmin;
				return diff;
			}else
			{
				ref_error = true;
				return 0.0;
			}
        }
        /// <summary>
        /// Gas-side counterpart that always starts at the dew temperature and 0.1 above it, with no
        /// supercritical start point as in p1_dfentha; non-convergence returns 0.
        /// </summary>
        public double p1_t_vH(double p, double h) {
//  Wrapper for fdeltae;  calculates the temperature corresponding to refrigerant
//  at pressure /p/ and on enthalpy /h/.
//                                                                     
//  input value                                                       
//       /  p      /	pressure [bar] 
//       /  h      /  enthalpy [kj/kg]
//
//  local variables
//       /  tsat   /  saturation temperature
//       /  f2     /	psi(t2-epsilon)
//       /  f3     /	psi(t2)
//       /  t_min  /	tt  

			double t1,t2,f2,f3,tmin;


			t1 = p1_t_D(p);
			t2 = t1;
			f3 = p1_h_V(t1,p);
			if (ref_error)
				return t1;
			tmin = t1 + 0.10;
			f2 = p1_h_V(tmin, p);
			if (ref_error)
				return tmin;

			int iter = 0;
			double diff = Math.Abs(h - f2 );
			double disotrop=0;
			while ((diff > Epsilon) && (iter < MaxIter)) {
				if (f3 != f2) {
					disotrop = t2 - ( f3 - h)*( t2 - tmin ) / ( f3 - f2);
				}else {
					ref_error = true;
					return disotrop;
				}
				tmin = t2;
				f2 = f3;
				t2 = disotrop;
				f3 = p1_h_V(disotrop, p);
				if (ref_error == true)
					return disotrop;
				iter = iter + 1;
				diff = Math.Abs(h - f3 );
            }

			if (iter < MaxIter) {
				if (iter > 0)
					diff = disotrop;
				else
					diff = tmin;
				return diff;
			}else
			{
				ref_error = true;
				return 0.0;
			}

		}

        /// <summary>
        /// Solves the discharge temperature at pv2 with the entropy of (sgr, pv1), then returns the
        /// gas enthalpy rise from (sgr, pv1) to that point, times mf.
        /// </summary>
        public double isen_power(double sgr, double liqT, double pv1, double pv2, double mf) //	Calculate isentropic power
        {
			double sgr2;
			sgr2 = p1_s_V(sgr,pv1);
			var tdis = p1_disotrop(sgr,liqT, pv1, pv2, out sgr2);
			double h2s = p1_h_V(tdis, pv2);
			double h1 = p1_h_V(sgr,pv1);
			return (h2s-h1)*mf;
	}



    //	p1_t_pH computes the temperature for the single refrigerant corresponding
    //	to enthalpy h and pressure p.
    //
    //	h   - enthalpy [kJ/kg]
    //	p   - pressure [bar]
    //	t   - (output) absolute temperature [C]
        public double p1_t_pH(double p, double h) {
            double t = 0.0;
            double v = 0.0, tF = 0.0;

            try {
                // Tv_hp takes h in J/kg and p in Pa and returns the temperature in K through tF,
                // shifted here to °C. On an exception the message goes to the console, ref_error
                // is set and 0 is returned.
                t = Tv_hp(name, h * KILO, p * PPASCAL, ref tF, ref v);
                t = tF - KELVIN;
            } catch (Exception ex) {
                Console.WriteLine(ex.Message);
                ref_error = true;
            }
            cumerror = cumerror || ref_error;
            return t;
        }

        public void getPressFromMid(double tevap, double tcond, double subcool, out double pevap, out double pcond) {
            double peval = p1_p_D(tcond);
            double pcondl = p1_p_B(tcond);
            // The condenser pressure is the mean of the dew and bubble pressures at the mid
            // temperature; for example, 10 and 9.6 bar give 9.8 bar.
            pcond = (pcondl + peval) / 2.0;
            double hsubcool, tcondl;
            tcondl = p1_t_B(pcond);
            // hsubcool is the liquid enthalpy subcool degrees below the bubble temperature at that
            // pressure.
            hsubcool = p1_h_L(tcondl - subcool, pcond);
            // Evaporator: peval1 and pevap2 are the dew and bubble pressures at tevap. hevp is the
            // enthalpy span from bubble liquid, taken at the bubble temperature of the dew
            // pressure, to vapour at tevap.
            double peval1 = p1_p_D(tevap);
            double pevap2 = p1_p_B(tevap);
            double tevap2 = p1_t_B(peval1);
			double hevap = p1_h_L(tevap2, peval1);
            double hsuperh = p1_h_V(tevap, peval1);
            double hevp = hsuperh - hevap;
            double xcond = (hsuperh - hsubcool)/2.0;
            // pevap moves from the dew pressure towards the bubble pressure by xcond/hevp. With no
            // glide pevap2 equals peval1, so the result is the dew pressure whatever the
            // enthalpies.
            pevap = peval1 + (pevap2 - peval1) * xcond / hevp;
        }

        /// <summary>
        /// Inverse of getPressFromMid: the condenser mid temperature is the mean of the bubble and
        /// dew temperatures at pcond, so 38 and 42 °C give 40 °C.
        /// </summary>
        public void getMidFromPress(double pevap, double pcond, double subcool, out double tevap, out double tcond) {
            double tcondl, tcondd;
            tcondl = p1_t_B(pcond);
            tcondd = p1_t_D(pcond);
            tcond = (tcondl + tcondd) / 2.0;
            double hsubcool, tevapd;
            hsubcool = p1_h_L(tcondl - subcool, pcond);
            double tevap2 = p1_t_D(pevap);
            double tevap1 = p1_t_B(pevap);
            double hevap = p1_h_L(tevap1, pevap);
            double hsuperh = p1_h_V(tevap2, pevap);
            double hvevp = hsubcool - hevap;
            double xcond = (hsuperh - hsubcool)/2.0;
            // tevap lies between the bubble and dew temperatures with weight (hvevp +
            // xcond)/(hvevp + 2·xcond). For example, hvevp 50 and xcond 100 give 150/250 = 0.6,
            // which is 60% of the way from bubble to dew.
            tevap = tevap1 + (tevap2 - tevap1) * (hvevp + xcond) / (hvevp + 2.0 * xcond);

        }

        /// <summary>
        /// Condenser-only overload: the mean of the dew and bubble pressures at tcond.
        /// </summary>
        public void getPressFromMid(double tcond, out double pcond) {
            double peval = p1_p_D(tcond);
            double pcondl = p1_p_B(tcond);
            pcond = (pcondl + peval) / 2.0;
        }

        /// <summary>
        /// Condenser-only overload: the mean of the bubble and dew temperatures at pcond.
        /// </summary>
        public void getMidFromPress(double pcond, out double tcond) {
            double tcondl, tcondd;
            tcondl = p1_t_B(pcond);
            tcondd = p1_t_D(pcond);
            tcond = (tcondl + tcondd) / 2.0;
        }
        /// <summary>
        /// Based on the mid temperatures, provide us with the MT condenser
        /// Dew temperature so that we can know the treshold for air driven
        /// Superheater
        /// </summary>
        /// <param name="condMidTemp"></param>
        /// <returns></returns>
        public double DewTempFromMidTemp(double condMidTemp)
        {
            double condpress;
            // The mid temperature becomes the mean pressure, and the dew temperature is read at
            // that pressure.
            getPressFromMid(condMidTemp, out condpress);
            return p1_t_D(condpress);
        }

        /// <summary>
        /// Returns the dew temperature at the evaporator pressure derived from both mid
        /// temperatures; the condenser pressure is computed but not returned.
        /// </summary>
        public double DewTempFromMidTemp(double evapMidTemp, double condMidTemp, double subCooling)
        {
            double evappress;
            double condpress;
            getPressFromMid(evapMidTemp, condMidTemp, subCooling, out evappress, out condpress);
            return p1_t_D(evappress);
        }

/// <summary>
/// Converts both dew temperatures to dew pressures and returns only the evaporator mid temperature
/// from getMidFromPress.
/// </summary>
public double MidTempFromDewTemp(double evapDewTemp, double condDewTemp, double subcool) {
            double evapPress = p1_p_D(evapDewTemp);
            double divPress = p1_p_D(condDewTemp);
            double evapMidTemp;
            double condMidTemp;
            getMidFromPress(evapPress, divPress, subcool, out evapMidTemp, out condMidTemp);
            return evapMidTemp;
        } 

        /// <summary>
        /// Overload resolution reaches the extern because its first argument is the name string; t
        /// goes in as K, and v is passed unscaled.
        /// </summary>
        private double visc_Tv(double t, double v) {
            double temp = 0.0;
            try {
                visc_Tv(name, t + KELVIN, v, ref temp);
            } catch (Exception) {
                ref_error = true;
            }
            cumerror = cumerror || ref_error;
            return temp;
        }

        /// <summary>
        /// For CO2 only, returns the ratio of the enthalpy change to the entropy change between the
        /// two temperatures at one pressure, shifted to °C; other refrigerants get NaN. Example: 30
        /// kJ/kg over 0.1 kJ/kg·K gives 300 K, or 26.85 °C. Equal entropies make the division yield
        /// infinity or NaN.
        /// </summary>
        public double getTemperatureThermodynamicIsobaric(double pressure, double inputTemperature, double outputTemperature)
        {
            if(isCO2) {
                double hi = p1_h(inputTemperature, pressure);
                double ho = p1_h(outputTemperature, pressure);
                double si = p1_s_V(inputTemperature, pressure);
                double so = p1_s_V(outputTemperature, pressure);
                return ((hi - ho) / (si - so)) - KELVIN;
            }
            return Double.NaN;
        }

        /// <summary>
        /// Gas enthalpy for CO2 above its critical temperature or pressure; liquid enthalpy
        /// otherwise, including for every other refrigerant.
        /// </summary>
        private double p1_h(double temperature, double pressure) {
            if(isCO2 && (temperature > critTemp || pressure > critPress)) {
				return p1_h_V(temperature, pressure);
            }
            return p1_h_L(temperature, pressure);
        }

        /// <summary>
        /// Reynolds number 4·ṁ/(π·D·μ) for D = 0.010 m, with viscosity taken from the gas volume at
        /// (thm, dischPressure).
        /// </summary>
        public double getReynoldsNumber(double dischMassflow, double dischPressure, double thm) {
            double vMix = p1_v_V(thm, dischPressure);
            double visc = visc_Tv(thm, vMix);
            /*
             *  Convert mass flow to kg/s, viscosity is assumed to be Pa/s
             *  Use a pipe diameter of 10 mm
             */
			return ((dischMassflow / KILO)  / visc) * EQFOUR / PI / 0.010;
		}

		/// <summary>
		/// Vapour quality by the lever rule (h26 − h14)/(hgas − h14). h26 is the enthalpy at tgco
		/// just above pv2, h14 the reference at tFT, and hgas the value at tFT + delta on the dew
		/// pressure. Example: 300, 200 and 400 give 0.5.
		/// </summary>
		public double computeVapourQualityInFlashTank( double tgco, double pv2, double tFT) {
            double delta = 0.0001;
			double h26, h14, hgas, change;

			if (tgco >= critTemp) {
				h26 = p1_h_V(tgco, pv2 + delta);
			} else {
				h26 = p1_h_L(tgco, pv2 + delta);
			}
			if (tFT >= critTemp) {
				// In the CO2 paths the -1 pressure falls below 5.2 bar, so p1_t_D maps it to -56
				// °C, and VPTCO2 handles negative pressure in its own branch.
				h14 = p1_h_V(tFT, -1.0);
			} else {
				h14 = p1_h_L(tFT, -1.0);
			}
				change = p1_p_D(tFT);

			if (tFT + delta < critTemp) {
				hgas = p1_h_V(tFT + delta, change);
			} else {
				hgas = p1_h_L(tFT + delta, change);
			}

                return (h26 - h14) / (hgas - h14);
		}

    #endregion methods

    }
}
