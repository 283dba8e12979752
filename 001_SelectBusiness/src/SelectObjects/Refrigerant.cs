using SelectConfiguration;
using System;
using System.Linq;
using System.Text;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Property lookups for one named refrigerant through the Aserep library. Public methods take
    /// °C and bar absolute and convert to the library's kelvin and pascal. Enthalpy and entropy
    /// come back divided by 1000. CO2 (R744) goes through separate CO2 routines. Failures are not
    /// thrown: they set ref_error, most methods also fold it into cumerror, and a fallback value is
    /// returned.
    /// </summary>
    public class Refrigerant
    {
        /// <summary>
        /// Name of this refrigerant. e.g. 'R404A'
        /// </summary>
        public string name;

        /// <summary>
        /// Internal ID of this refrigerant used in Select programs.
        /// </summary>
        public int index;

        /// <summary>
        /// The glide code for this refrigerant.
        /// </summary>
        public char glide;

        /// <summary>
        /// The isentropic value for this refrigerant, analagous to the gamma value for ideal gas compressors.
        /// </summary>
        public double dnisen;

        /// <summary>
        /// Set to true if an error was encountered with this ref.
        /// </summary>
        public bool cumerror;

        /// <summary>
        /// Set to true if an error was encountered with this ref.
        /// </summary>
        public bool ref_error;

        /// <summary>
        /// Critical pressure in bara.
        /// </summary>
        public double critPress;

        /// <summary>
        /// Critical temperature in degrees C
        /// </summary>
        public double critTemp;

        /// <summary>
        /// Critical specific volume in m^3 / kg 
        /// </summary>
        public double critVol;

        /// <summary>
        /// Set to true if this is a CO2 refrigerant (R744).
        /// </summary>
        public bool isCO2;

        /// <summary>
        /// Something to do with ODP
        /// </summary>
        public string classification;

        /// <summary>
        /// Global Warming Potential.  Presumably relative to CO2 in some way.
        /// </summary>
        public int GWP;

        /// <summary>
        /// The order this refrigerant should be displayed in a list (when sorting by this sort code)
        /// </summary>
        public int refOrder;

        #region local and conversion constants
        /// <summary>
        /// Used both ways: bar = Pa / 100000. Several methods write the same factor as 1E5.
        /// </summary>
        private const int PPASCAL = 100000;   // Pascal to bar
        private const double KELVIN = 273.15; // .. and between C and K temperature scales
        private const double KILO = 1000;     // Joules to kJ
        #endregion

        /// <summary>
        /// Shared by all instances and written only by initialise. Until then it is null, so
        /// LibVersion ends with nothing after "Version ".
        /// </summary>
        private static string libVersion = null;


        public Refrigerant(string aName, double isen_value, int anID, char aGlide)
        {
            name = aName;
            this.dnisen = isen_value;
            this.index = anID;
            this.glide = aGlide;
            // Exact, case-sensitive match on the name. It must be set before setCriticalValues,
            // which reads it. This constructor leaves Revision null.
            this.isCO2 = this.name.Equals("R744");
            setCriticalValues();
            this.SortOrder = -1;
        }

        public Refrigerant(string aName, double isen_value, int anID, char aGlide, int sortOrder)
        {
            // Any exception is swallowed, including one from a null aName or from the library
            // call. Fields assigned before the failure keep their values and Revision stays null.
            try
            {
                name = aName;
                this.dnisen = isen_value;
                this.index = anID;
                this.glide = aGlide;
                this.isCO2 = this.name.Equals("R744");
                setCriticalValues();
                this.SortOrder = sortOrder;
                StringBuilder revision = new StringBuilder();
                Aserep.fluid_file_date(this.name, revision);
                this.Revision = revision.ToString();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Loads fluid data from path and caches the library version in the shared field. Failures
        /// are swallowed and leave libVersion as it was.
        /// </summary>
        public static void initialise(string path)
        {
            try
            {
                Aserep.ILK_Set_Fluids(path);
                StringBuilder libVer = new StringBuilder();
                Aserep.library_version(libVer);
                libVersion = libVer.ToString();
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Works in pascal and kelvin, unlike the public methods. A negative p means no pressure is
        /// given: the block after the phase choice then replaces v with a lookup at pressure -1
        /// below the critical temperature, or with critVol above it. The ±0.001 K offsets keep each
        /// lookup on the side of the phase boundary the branch has chosen. A NaN result also
        /// becomes critVol. istoff is accepted but not read.
        /// </summary>
        private void VPTCO2(ref double p, ref double t, ref short istoff, ref double v)
        {

            double etaq = -1, pcrit = -1;
            Aserep.p_C_T(name, t, ref pcrit);
            // critPress is in bar, so it is scaled to Pa before comparing with p.
            if (p > this.critPress * PPASCAL)
            {
                if (p > pcrit) //top of nike
                {
                    //a bit too far from critical point
                    Aserep.v_L_Tp(this.name, t, p, ref v);
                }
                else
                {
                    Aserep.v_Tp(this.name, t + 0.001, p, ref v);
                }
            }
            else
            {
                Aserep.T_B_p(this.name, p, ref etaq);

                if (t < etaq)
                {
                    // Only p equal to zero keeps this result; negative p is overwritten below.
                    if (p <= 0) //dome of nike
                    {
                        Aserep.v_B_T(this.name, etaq - 0.001, ref v);
                    }
                    else
                    {
                        Aserep.v_L_Tp(this.name, t - 0.001, p, ref v);
                    }
                }
                else
                {
                    Aserep.v_Tp(this.name, t + 0.001, p, ref v);
                }
            }
            if (p < 0)
            {
                // The literal 273.15 equals KELVIN; t is already in kelvin here.
                if (t < this.critTemp + 273.15)
                {
                    Aserep.v_Tp(this.name, t, -1, ref v);
                }
                else
                {
                    v = critVol;
                }
            }
            if (double.IsNaN(v)) { v = critVol; }
        }
        /// <summary>
        /// Set to true if a special dewpoint should be used for glide calculations.
        /// </summary>
        public bool useDewForGlide
        {
            get
            {
                return this.name.Equals("R455A");
            }
        }

        public string Revision { get; }

        public string LibVersion
        {
            get
            {
                return "ASEREP, Version " + libVersion;
            }
        }

        public string LibVersionNumber
        {
            get
            {
                return libVersion;
            }
        }

        public int SortOrder { get; set; }

        public bool DataAvailable { get; set; }
       

        /// <summary>
        /// Only CO2 gets critical values. For every other fluid critPress, critTemp and critVol
        /// stay 0, so comparisons against them elsewhere only mean something for CO2. The library
        /// returns kelvin and pascal; critVol is kept as returned.
        /// </summary>
        private void setCriticalValues()
        {
            if (this.isCO2)
            {
                double dummy = 0;
                Aserep.KRITCO2(ref this.critPress, ref this.critVol, ref this.critTemp, ref dummy);
                this.critTemp -= KELVIN;
                this.critPress = this.critPress / PPASCAL;
            }
        }

        // Should match functions in select4rack.dll

        /// <summary>
        /// Returns the pressure (bar abs) of a dew line for this refrigerant. t - temp in C.
        /// For CO2, a temperature above the critical temperature (about 31 deg C) is a
        /// supercritical condition: ref_error is set and 0 is returned.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public double p1_p_D(double t)
        {
            double p = 0.0;
            // For CO2 the temperature is clamped. Below -56 °C a fixed 5.2 bar is returned,
            // matching the 5.2 bar / -56 °C clamp in p1_t_D. Above critTemp the result is 0 with
            // ref_error set.
            if (this.isCO2)
            {
                // ref_error is cleared only on CO2 paths. For other fluids nothing in this class
                // clears it, so one failure stays visible to every later check until a caller
                // resets it.
                this.ref_error = false;
                if (t > this.critTemp)
                {
                    this.ref_error = true;
                    p = 0.0;
                }
                else
                {
                    if (t < -56.0)
                    {
                        p = 5.2;
                    }
                    else
                    {
                        try
                        {
                            p = 1;
                            double tt = t + 273.15;
                            double v = -1;
                            short istoff = 99;
                            Aserep.PTVCO2(ref tt, ref v, ref istoff, ref p);
                            p = p / 1E5;

                        }
                        catch (Exception aerr)
                        {
                            this.ref_error = true;
                            p = 0.0;
                        }
                    }
                }
            }
            else
            {
                try
                {
                    Aserep.ILK_p_D(this.name, (t + KELVIN), ref p);
                    p = p / PPASCAL;
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            // cumerror only accumulates; nothing in this class resets it.
            this.cumerror = this.cumerror || this.ref_error;
            return p;
        }

        /// <summary>
        /// returns the pressure (bar abs) at the bubble line temperature t, degrees C
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public double p1_p_B(double t)
        {
            double p = 0.0;
            if (this.isCO2)
            {
                // CO2 uses the dew-line result for both lines, so p1_p_B and p1_p_D agree for it.
                p = p1_p_D(t);
            }
            else
            {
                try
                {
                    Aserep.ILK_p_B(this.name, (t + KELVIN), ref p);
                    p = p / PPASCAL;
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            this.cumerror = this.cumerror || this.ref_error;
            return p;
        }

        /// <summary>
        /// returns dew line saturation temperature (degrees C) above pressure p (bara).
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_t_D(double p)
        {
            double t = 0.0;
            if (this.isCO2)
            {
                this.ref_error = false;
                // Above critical pressure the result is critTemp + 0.01 with ref_error set, so a
                // caller reading only the value gets a temperature just above critical.
                if (p > this.critPress)
                {
                    this.ref_error = true;
                    t = this.critTemp + 0.01;
                }
                else
                {
                    // Pairs with the -56 °C / 5.2 bar clamp in p1_p_D.
                    if (p < 5.2)
                    {
                        t = -56.00;
                    }
                    else
                    {
                        try
                        {
                            t = 1;
                            double pp = p * 1E5;
                            double v = -1;
                            short istoff = 99;
                            Aserep.TPVCO2(ref pp, ref v, ref istoff, ref t);
                            t = t - KELVIN;

                        }
                        catch (Exception aerr)
                        {
                            this.ref_error = true;
                            t = 0.00;
                        }
                    }
                }
            }
            else
            {
                try
                {
                    Aserep.ILK_t_D(this.name, p * 1E5, ref t);
                    t = t - KELVIN;
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            this.cumerror = this.cumerror || this.ref_error;
            return t;
        }

        /// <summary>
        /// Returns the temperature corresponding to pressure, p (bara) at the bubble line
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_t_B(double p)
        {
            double t = 0.0;
            if (this.isCO2)
            {
                // Same as p1_t_D for CO2, including its clamps and error flag.
                t = p1_t_D(p); //becasue this NEVER  gets used outside of critical point!
            }
            else
            {
                try
                {
                    Aserep.ILK_t_B(this.name, p * 1E5, ref t);
                    t = t - KELVIN;
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            this.cumerror = this.cumerror || this.ref_error;
            return t;
        }

        /// <summary>
        /// Returns the enthalpy in kJ / kg of the liquid phase of this refrigerant at temperature t (C) and pressure p (bara)
        /// </summary>
        /// <param name="t"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_h_L(double t, double p)
        {
            double h = 0.0;
            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    h = 1;
                    double tt = t + KELVIN;
                    double pp = p * 1E5;
                    short istoff = 99;
                    bool runVlpt = false;
                    double v = 0;
                    // Below critical pressure, a t no more than 0.01 K under the dew temperature
                    // counts as at or above saturation, and HTVCO2 gets v = -1 instead of a liquid
                    // volume. Above critical pressure VLPTCO2 always supplies v.
                    if (p < this.critPress)
                    {
                        double tSat = p1_t_D(p);
                        runVlpt = t > (tSat - 0.01);
                    }
                    if (runVlpt)
                    {
                        v = -1;
                    }
                    else
                    {
                        Aserep.VLPTCO2(ref pp, ref tt, ref istoff, ref v);
                    }
                    Aserep.HTVCO2(ref tt, ref v, ref istoff, ref h);
                    h = h / KILO;

                }
                catch (Exception aerr)
                {
                    this.ref_error = true;
                    h = 0.00;
                }
            }
            else
            {
                try
                {
                    // Only temperature is passed for non-CO2 fluids; p has no effect on the
                    // result.
                    Aserep.ILK_h_L(this.name, t + KELVIN, ref h);
                    h = h / KILO;
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            this.cumerror = this.cumerror || this.ref_error;
            return h;
        }

        /// <summary>
        /// returns the enthalpy in kJ/kg of the vapour phase of this refrigerant r for temperature t (C) and pressure p (bara)
        /// </summary>
        /// <param name="t"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_h_V(double t, double p)
        {
            double h = 0.0;
            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    h = 1;
                    // Below critical pressure t is raised to at least 0.0025 K above the dew
                    // temperature at p, keeping the state on the vapour side. For example, a dew
                    // temperature of -10 °C and t = -12 gives t = -9.9975. t is a value parameter,
                    // so the caller's value is unchanged.
                    if (p < this.critPress)
                    {
                        double tLimit = this.p1_t_D(p) + 0.0025;
                        if (t < tLimit)
                        {
                            t = tLimit;
                        }
                    }
                    double pp = p * 1E5;
                    double tt = t + KELVIN;
                    double v = 0;
                    short istoff = 99;
                    VPTCO2(ref pp, ref tt, ref istoff, ref v);
                    Aserep.HTVCO2(ref tt, ref v, ref istoff, ref h);
                    h = h / KILO;

                }
                catch (Exception aerr)
                {
                    this.ref_error = true;
                    h = 0.00;
                }
            }
            else
            {
                try
                {
                    Aserep.ILK_h_V(this.name, t + KELVIN, p * 1E5, ref h);
                    h = h / KILO;
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            this.cumerror = this.cumerror || this.ref_error;
            return h;
        }

        /// <summary>
        /// returns the specific volume of the vapour phase of this refrigerant r for temperature t (C) and pressure p (bara)
        /// </summary>
        /// <param name="t"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_v_V(double t, double p)
        {
            double v = 0.0;
            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    v = 1;
                    double pp = p * 1E5;
                    double tt = t + KELVIN;
                    short istoff = 99;
                    // All three volume methods use VPTCO2 for CO2, so for that fluid the phase
                    // named in the method does not change the result.
                    VPTCO2(ref pp, ref tt, ref istoff, ref v);

                }
                catch (Exception aerr)
                {
                    this.ref_error = true;
                    v = 0.00;
                }
            }
            else
            {
                try
                {
                    Aserep.ILK_V_V(this.name, t + KELVIN, p * 1E5, ref v);
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            this.cumerror = this.cumerror || this.ref_error;
            return v;
        }

        /// <summary>
        /// returns the specific volume of this refrigerant ar  t (C) and p (bara)
        /// </summary>
        /// <param name="t"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_v(double t, double p)
        {
            double v = 0.0;
            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    v = 1;
                    double pp = p * 1E5;
                    double tt = t + KELVIN;
                    short istoff = 99;
                    VPTCO2(ref pp, ref tt, ref istoff, ref v);

                }
                catch (Exception aerr)
                {
                    this.ref_error = true;
                    v = 0.00;
                }
            }
            else
            {
                try
                {
                    double dummy = t + KELVIN;
                    // The argument 0 is passed as given. dummy is passed by reference and its
                    // returned value is not read. An infinite volume falls back to the liquid
                    // volume at t and p.
                    Aserep.Tv_TP_px(this.name, p * 1E5, 0, ref dummy, ref v);
                    if (double.IsInfinity(v))
                    {
                        Aserep.v_L_Tp(this.name, t + KELVIN, p * 1E5, ref v);
                    }
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
                // cumerror is updated only in this branch, so a CO2 failure here sets ref_error
                // alone.
                this.cumerror = this.cumerror || this.ref_error;
            }
            return v;
        }

        /// <summary>
        /// returns the specific volume of the liquid phase of this refrigerant r for temperature t (C) and pressure p (bara)
        /// </summary>
        /// <param name="t"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_v_L(double t, double p)
        {
            double v = 0.0;
            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    v = 1;
                    double pp = p * 1E5;
                    double tt = t + KELVIN;
                    short istoff = 99;
                    VPTCO2(ref pp, ref tt, ref istoff, ref v);

                }
                catch (Exception aerr)
                {
                    this.ref_error = true;
                    v = 0.00;
                }
            }
            else
            {
                try
                {
                    Aserep.v_L_Tp(this.name, t + KELVIN, p * 1E5, ref v);
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            this.cumerror = this.cumerror || this.ref_error;
            return v;
        }

        /// <summary>
        /// Emulates the pl_s2c function in select4rack.dll - something to do with the power required for isentropic expansion between liquid pressure and intermediate pressure
        /// </summary>
        /// <param name="vflow"></param>
        /// <param name="ps"></param>
        /// <param name="pd"></param>
        /// <param name="isen"></param>
        /// <returns></returns>
        public double p1_isen(double vflow, double ps, double pd, double isen)
        {
            double isen_eff = 0.0;
            // The exponent is the caller's isen, not dnisen; zero or negative uses 1.06. The
            // method computes 100·k/(k-1)·ps·vflow·((pd/ps)^((k-1)/k) - 1); with ps in bar and
            // vflow in m³, the 100 turns bar·m³ into kJ. For example, k = 1.06, ps = 2, pd = 10,
            // vflow = 0.01 gives 1766.67·2·0.01·0.0954 ≈ 3.37.
            if (isen <= 0)
            {
                isen = 1.06;
            }
            // k = 1 or ps = 0 would divide by zero, so both return 0.
            if (((isen != 1.0) && (ps != 0)))
            {
                double f1 = 100 * isen / (isen - 1);
                double f2 = (isen - 1) / isen;
                isen_eff = f1 * ps * vflow * (Math.Pow(pd / ps, f2) - 1);
            }
            else
            {
                isen_eff = 0.0;
            }
            return isen_eff;
        }

        /// <summary>
        /// returns the entropy in kJ/kg for this refrigerant r at temperature t (C) and pressure p(bara)
        /// </summary>
        /// <param name="t"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public double p1_s_V(double t, double p)
        {
            double s = 0.0;
            if (this.isCO2)
            {
                // Neither branch clears ref_error or updates cumerror, so a flag left by an
                // earlier call still reads true after a successful lookup here.
                try
                {
                    s = 1;
                    double pp = p * 1E5;
                    double tt = t + KELVIN;
                    short istoff = 99;
                    double v = 0;
                    VPTCO2(ref pp, ref tt, ref istoff, ref v);
                    Aserep.STVCO2(ref tt, ref v, ref istoff, ref s);
                    s = s / KILO;
                }
                catch (Exception aerr)
                {
                    this.ref_error = true;
                    s = 0.00;
                }
            }
            else
            {
                try
                {
                    Aserep.ILK_s_V(this.name, t + KELVIN, p * 1E5, ref s);
                    s = s / KILO;
                }
                catch (Exception ex)
                {
                    this.ref_error = true;
                }
            }
            return s;
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Solves z·(1 + dT·b1) + z²·dT·b2 + z³·dT·b3 = vol by Newton iteration at rgtemp and
        /// clamps z. It then re-evaluates the same polynomial at agtemp and returns it scaled by
        /// z/vol. b2 and b3 scale with g and g². The loop has no iteration cap; it stops when a
        /// step is under 0.0001. Example: rgtemp = 25 skips the solve (z = vol = 0.8); agtemp = 35
        /// and g = 1 give 1 + 0.186 - 0.2938 + 0.1176 = 1.0097, inside [1, 1.15], so the result is
        /// 1.0097.
        /// </summary>
        public double flowcf(double rgtemp, double agtemp, double vol, double g)
        {
            double dT;                  /* temperature correction                  */
            double g0 = 1.0;            /* initial curve fit                       */
            double gtol = 0.015;

            double a, a1, a2, a3, a4;
            if (vol > 1.0) vol = 1.0;

            //    initial guess, calculated from linear fit.
            double b1 = 0.0186;         // for R404A
            double b2 = -0.03673 * g;
            double b3 = 0.018368 * g * g;

            double z0 = vol;
            if (rgtemp != 25.0)
            {
                dT = rgtemp - 25.0;
                double z1 = 0.0;
                while (Math.Abs(z0 - z1) > 0.0001)
                {
                    z1 = z0;
                    a1 = z1 * z1;
                    a2 = z1 * a1;
                    z0 = z1 - (a3 = (z1 * (1.0 + dT * b1) + a1 * dT * b2 + a2 * dT * b3 - vol)) / ((1.0 + dT * b1 + 2.0 * z1 * dT * b2 + 3.0 * a1 * dT * b3));
                }

                //    check for gemoetry limits. only hard limits.
                g0 = vol / (1.0 + dT * gtol);
                // z is held between vol and vol/(1 + dT·0.015), whichever order those fall in.
                a1 = vol;
                a2 = vol;
                if (g0 > a1) a1 = g0;
                else a2 = g0;
                if (z0 > a1) z0 = a1;
                else if (z0 <= a2) z0 = a2;
            }

            a1 = z0;
            a2 = a1 * a1;
            dT = agtemp - 25.0;
            a = 1.0 + dT * b1 + a1 * dT * b2 + a2 * dT * b3;

            //    check for gemoetry limits. only hard limits.
            g0 = 1.0 + dT * gtol;
            // The result is held between 1 and 1 + dT·0.015, in either order; dT = 10 allows 1 to
            // 1.15.
            a3 = 1.0;
            a4 = 1.0;
            if (g0 >= a3) a3 = g0;
            else a4 = g0;
            if (a > a3) a = a3;
            else if (a < a4) a = a4;

            a = a * a1 / vol;
            return a;

        }

        /// <summary>
        /// Same cubic as flowcf with b2 and b3 unscaled. D = eta_vol_in·g_factor, clamped to [0.1,
        /// 1.14], is solved for z at t1_in, then evaluated at t1_out and returned relative to D;
        /// the result is not clamped. tol1 starts at 1.1 so the loop runs at least once, and there
        /// is no iteration cap. With t1_in = 25 the first step gives z = D exactly. D = 0.8 and
        /// t1_out = 35 then give (1 + 0.0009715·10)·0.8/0.8 = 1.0097.
        /// </summary>
        public double flowcf2(double eta_vol_in, double g_factor, double t1_in, double t1_out)
        {
            double a1;
            double a2;
            double a3;
            double dT;
            double z0;
            double tol;
            double b1;
            double b2;
            double b3;
            double flow_cf;

            if (eta_vol_in > 1.0) eta_vol_in = 1.0;
            a1 = g_factor;
            a2 = 0.0;
            a3 = 0.0;
            double D = eta_vol_in * a1;
            if (D > 1.14) D = 1.14;
            else if (D < 0.1) D = 0.1;
            //    initial guess, calculated from linear fit.
            b1 = 0.0186;
            b2 = -0.03673;
            b3 = 0.018368;
            dT = t1_in - 25.0;
            z0 = D;
            double z1 = 0.0;
            tol = 0.001;
            double tol1 = 1.1;
            while (tol1 > tol)
            {
                z1 = z0;
                a2 = z1 * z1;
                a3 = a2 * z1;
                z0 = z1 - (z1 * (1.0 + dT * b1) + a2 * dT * b2 + a3 * dT * b3 - D) / (1.0 + dT * b1 + 2.0 * z1 * dT * b2 + 3.0 * a2 * dT * b3);
                tol1 = Math.Abs(z0 - z1);
            }
            z1 = z0;
            a2 = z1 * z1;
            b1 = 0.0186;
            b2 = -0.03673;
            b3 = 0.018368;
            dT = t1_out - 25.0;
            flow_cf = (1.0 + (b1 + b2 * z1 + b3 * a2) * dT) * z1 / D;
            return flow_cf;
        }

        /// <summary>
        /// Calculate data needed to calculate the power consumption of isentropic expansion of sgr (kJ/kg)
        /// liqT is condenser temperature,
        /// pv1 is the evaporator pressure,
        /// pv2 is the pressure the gas is compressed to,
        /// s2c receives the entropy at the returned temperature and pressure pv2.
        /// </summary>
        /// <param name="tv1"></param>
        /// <param name="tliq"></param>
        /// <param name="pv1"></param>
        /// <param name="pv2"></param>
        /// <param name="s2c"></param>
        /// <returns></returns>
        public double p1_disotrop(double tv1, double tliq, double pv1, double pv2, out double s2c)
        {
            // Secant search for the temperature at pv2 whose vapour entropy equals s2, the entropy
            // at (tv1, pv1). That is the isentropic discharge temperature. It takes at most 100
            // steps; on exhaustion ref_error is set, s2c = 0 and 0 is returned. For CO2 above
            // critical pressure the start point is tliq instead of the dew temperature.
            int nr = 100;
            bool error = false;
            bool useCondTemp = false;

            // Pressure condition, pv2:
            //- for CO2, if pressure is higher than crit press: assume the tSat = liquidCondTemp for this pressure
            // - otherwise use p1_t_D to get the temperature
            double tSat;
            if (this.isCO2)
            {
                useCondTemp = pv2 > this.critPress;
            }

            if (useCondTemp)
            {
                tSat = tliq;
            }
            else
            {
                tSat = this.p1_t_D(pv2);
            }
            error = error || this.ref_error;
            // Set up main calc variables:
            // t2=tSat of the pv2 - tSat= tg2o
            // s2 = specific entropy for saturated vapour at pressure p1 (evap) 
            // s2c = specific entropy for saturated vapour at pressure p2 (cond)
            // temp_1 = tg2o + 0.1,
            // s2c_1 = specific entropy for saturated vapour at pressure p2 (cond) at temperature tg2o + 0.1
            double t2 = tSat;
            double s2 = this.p1_s_V(tv1, pv1);
            error = error || this.ref_error;
            double s2cTemp = this.p1_s_V(tSat, pv2);
            error = error || this.ref_error;
            double temp_1 = tSat + 0.1;
            double s2c_1 = this.p1_s_V(temp_1, pv2);
            error = error || this.ref_error;

            int cnt = 0;

            // Iterative calc of the s2c, 
            double f = Math.Abs(s2 - s2c_1);
            double temp_2 = 0.0;
            while ((f > 0.00001) && (cnt < nr))
            {
                // Equal entropies would divide by zero in the secant step; the +1 forces a nonzero
                // difference.
                if (s2cTemp == s2c_1)
                {
                    s2cTemp++;
                }
                temp_2 = t2 - (s2cTemp - s2) * (t2 - temp_1) / (s2cTemp - s2c_1);
                temp_1 = t2;
                s2c_1 = s2cTemp;
                t2 = temp_2;
                s2cTemp = this.p1_s_V(temp_2, pv2);
                error = error || this.ref_error;
                // error is sticky. After any lookup failure, s2cTemp = s2 makes f zero, so the
                // loop ends and the previous temperature is returned.
                if (error)
                {
                    s2cTemp = s2;
                    temp_2 = temp_1;
                }
                cnt++;
                f = Math.Abs(s2 - s2cTemp);
            }

            if (cnt < nr)
            {
                if (cnt > 0)
                {
                    f = temp_2;
                }
                else
                {
                    f = temp_1;
                }
                // s2c is recomputed at the returned temperature rather than taken from the loop.
                s2c = this.p1_s_V(f, pv2);
                return f;
            }
            else
            {
                this.ref_error = true;
                s2c = 0.0;
                return 0.0;
            }
        }

        /// <summary>
        /// Provides a specific enthalpy lookup function for this refrigerant.
        /// Finds the dew line at a pressure of p (in bara), subcooled to the temperature of tLiq,
        /// and tests the specific enthalpy between that temperature and tLiq + 0.1C until an exit condition is met.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="tLiq"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        public double p1_dfentha(double p, double tLiq, double h)
        {
            // Secant search for the temperature at p whose vapour enthalpy is h. It starts near
            // the dew temperature, or at tLiq for CO2 above critical pressure. Any lookup failure
            // returns the current temperature with ref_error set. 100 steps without convergence
            // sets ref_error and returns the start temperature tt3.
            double tt3;
            bool localUseCondTemp = false;
            if (this.isCO2)
            {
                localUseCondTemp = p > this.critPress;
            }
            if (localUseCondTemp)
            {
                tt3 = tLiq;
            }
            else
            {
                tt3 = this.p1_t_D(p);
            }
            double t2 = tt3;
            double h2 = this.p1_h_V(tt3 + 0.05, p);
            if (this.ref_error)
            {
                return tt3;
            }
            double temp_1 = tt3 + 0.1;
            double h1 = this.p1_h_V(temp_1, p);
            if (this.ref_error)
            {
                return temp_1;
            }
            int cnt = 0;
            double f = Math.Abs(h - h1);
            double temp_2 = 0.0;
            while ((f > 0.00001) && (cnt < 100))
            {
                // Equal enthalpies would divide by zero, so ref_error is set and temp_2 is
                // returned; it is still 0.0 on the first pass.
                if (h2 != h1)
                {
                    temp_2 = t2 - (h2 - h) * (t2 - temp_1) / (h2 - h1);
                }
                else
                {
                    this.ref_error = true;
                    return temp_2;
                }
                temp_1 = t2;
                h1 = h2;
                t2 = temp_2;
                h2 = this.p1_h_V(temp_2, p);
                if (this.ref_error)
                {
                    return temp_2;
                }
                cnt++;
                f = Math.Abs(h - h2);
            }
            if (cnt < 100)
            {
                if (cnt > 0)
                {
                    f = temp_2;
                }
                else
                {
                    f = temp_1;
                }
                return f;
            }
            else
            {
                this.ref_error = true;
                return tt3;
            }
        }

        /// <summary>
        /// returns the temperature for which the enthalpy of the liquid phase of refrigerant r is h at pressure p < pCrit
        /// </summary>
        /// <param name="p"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        public double p1_t_liqH(double p, double h)
        {
            // Same secant scheme on liquid enthalpy, starting at the bubble temperature and 0.1 K
            // below it. For non-CO2 fluids p1_h_L ignores p, so p only fixes the start point.
            // Non-convergence returns 0 with ref_error set.
            double t2 = this.p1_t_B(p);
            double temp_1 = t2;
            double h1 = this.p1_h_L(t2, p);
            if (this.ref_error)
            {
                return t2;
            }
            double temp_0 = t2 - 0.1;
            double h0 = this.p1_h_L(temp_0, p);
            if (this.ref_error)
            {
                return temp_0;
            }
            int cnt = 0;
            double f = Math.Abs(h - h0);
            double temp_n = 0.0;
            while ((f > 0.00001) && (cnt < 100))
            {
                if (h1 != h0)
                {
                    temp_n = temp_1 - (h1 - h) * (temp_1 - temp_0) / (h1 - h0);
                }
                else
                {
                    this.ref_error = true;
                    return temp_n;
                }
                temp_0 = temp_1;
                h0 = h1;
                temp_1 = temp_n;
                h1 = this.p1_h_L(temp_n, p);
                if (this.ref_error)
                {
                    return temp_n;
                }
                cnt++;
                f = Math.Abs(h - h1);
            }

            if (cnt < 100)
            {
                if (cnt > 0)
                {
                    f = temp_n;
                }
                else
                {
                    f = temp_0;
                }
                return f;
            }
            else
            {
                this.ref_error = true;
                return 0.0;
            }
        }

        /// <summary>
        /// returns the temperature for which the enthalpy of the vapour phase of refrigerant r is h at pressure p < pCrit
        /// </summary>
        /// <param name="p"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        public double p1_t_vH(double p, double h)
        {
            // Same scheme on vapour enthalpy, starting at the dew temperature and 0.1 K above it.
            // Non-convergence returns 0 with ref_error set.
            double t2 = this.p1_t_D(p);
            double temp_1 = t2;
            double h1 = this.p1_h_V(t2, p);
            if (this.ref_error)
            {
                return t2;
            }
            double temp_0 = t2 + 0.1;
            double h0 = this.p1_h_V(temp_0, p);
            if (this.ref_error)
            {
                return temp_0;
            }
            int cnt = 0;
            double f = Math.Abs(h - h0);
            double temp_n = 0.0;
            while ((f > 0.00001) && (cnt < 100))
            {
                if (h1 != h0)
                {
                    temp_n = temp_1 - (h1 - h) * (temp_1 - temp_0) / (h1 - h0);
                }
                else
                {
                    this.ref_error = true;
                    return temp_n;
                }
                temp_0 = temp_1;
                h0 = h1;
                temp_1 = temp_n;
                h1 = this.p1_h_V(temp_n, p);
                if (this.ref_error)
                {
                    return temp_n;
                }
                cnt++;
                f = Math.Abs(h - h1);
            }

            if (cnt < 100)
            {
                if (cnt > 0)
                {
                    f = temp_n;
                }
                else
                {
                    f = temp_0;
                }
                return f;
            }
            else
            {
                this.ref_error = true;
                return 0.0;
            }
        }

        /// <summary>
        /// Returns (enthalpy at the isentropic temperature and pv2, minus enthalpy at sgr and pv1)
        /// times mf. When p1_disotrop does not converge, it returns 0 as the discharge temperature
        /// and sets ref_error instead of throwing. Callers have to check ref_error.
        /// </summary>
        public double isen_power(double sgr, double liqT, double pv1, double pv2, double mf)
        {
            double sgr2;
            double lg2;
            double lg1;
            sgr2 = this.p1_s_V(sgr, pv1);                                   // s evaluated at evaporator saturation temp
            double gg2 = this.p1_disotrop(sgr, liqT, pv1, pv2, out sgr2);
            lg2 = this.p1_h_V(gg2, pv2);                                    // enthalpy at isentropic temperature
            lg1 = this.p1_h_V(sgr, pv1);
            return (lg2 - lg1) * mf;
        }


        /// <summary>
        /// uses aserep to compute the temperature of saturated liquid at absolute pressure p[0] (bar)
        /// having enthalpy h[0] (k/kg).
        ///   
        /// </summary>
        /// <param name="p"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        public double p1_t_pH(double p, double h)
        {
            double dum = 0;
            double dum2 = 0;
            double temperature = 0;
            try
            {
                // The temperature used is the one written to dum, in kelvin; h goes in as J/kg and
                // p as Pa. On exception the message goes to the console and 0 is returned.
                temperature = Aserep.Tv_hp(this.name, h * KILO, p * 1E5, ref dum, ref dum2);
                temperature = dum - KELVIN;

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                this.ref_error = true;
            }
            this.cumerror = this.cumerror || this.ref_error;
            return temperature;
        }

        /// <summary>
        /// Convert from the midTemp method for closed systmes vs. the lookup method for open systems
        /// </summary>
        /// <param name="tevap"></param>
        /// <param name="tcond"></param>
        /// <param name="subcool"></param>
        /// <param name="pevap"></param>
        /// <param name="pcond"></param>
        public void getPressFromMid(double tevap, double tcond, double subcool, out double pevap, out double pcond)
        {
            // pcond is the mean of the dew and bubble pressures at tcond; 10 and 12 bar give 11.
            // The evaporating pressure lies between the dew (p1) and bubble (p2) pressures at
            // tevap. It sits at fraction (h2 - hcond)/2 over (h2 - h1) from the dew side: the
            // point whose enthalpy is midway between the subcooled liquid hcond and the vapour h2.
            // For example, h2 = 400, hcond = 250, h1 = 200 give 0.375, and p1 = 3, p2 = 3.4 then
            // give 3.15 bar.
            double p1 = this.p1_p_D(tcond);
            double p2 = this.p1_p_B(tcond);
            pcond = (p2 + p1) / 2;
            double h1, h2, hcond;
            // subcool is taken below the bubble temperature at the mean condensing pressure.
            double tliq = this.p1_t_B(pcond) - subcool;

            hcond = p1_h_L(tliq, pcond);

            p1 = this.p1_p_D(tevap);
            p2 = this.p1_p_B(tevap);
            double tsat = this.p1_t_B(p1);
            h1 = this.p1_h_L(tsat, p1);
            h2 = this.p1_h_V(tevap, p1);
            double hevap = h2 - h1;
            double h = (h2 - hcond) / 2;
            pevap = p1 + (p2 - p1) * h / hevap;
        }

        /// <summary>
        /// Convert from the midTemp method for closed systmes vs. the lookup method for open systems
        /// </summary>
        /// <param name="pevap"></param>
        /// <param name="pcond"></param>
        /// <param name="tcond"></param>
        /// <param name="tevap"></param>
        public void getMidFromPress(double pevap, double pcond, double subcool, out double tevap, out double tcond)
        {
            // Counterpart on temperatures: tcond is the mean of the bubble and dew temperatures at
            // pcond. p1 and p2 below hold the dew and bubble temperatures at pevap, not pressures.
            // tevap lies at fraction (hevap + dt)/(hevap + 2·dt) = ((h2 + hcond)/2 - h1)/(h2 - h1)
            // from the bubble side, the same midway-enthalpy point. For example, h1 = 200, hcond =
            // 250, h2 = 400 give 125/200 = 0.625; bubble -12 and dew -8 then give -9.5 °C.
            double tc2, p1, p2, tliq, tc1;
            tc2 = this.p1_t_B(pcond);
            tc1 = this.p1_t_D(pcond);
            tcond = (tc2 + tc1) / 2;
            double hcond, h1, h2, hevap;
            double dt;

            tliq = tc2 - subcool;
            hcond = this.p1_h_L(tliq, pcond);

            p1 = this.p1_t_D(pevap);
            p2 = this.p1_t_B(pevap);
            h1 = this.p1_h_L(p2, pevap);
            h2 = this.p1_h_V(p1, pevap);

            hevap = hcond - h1;
            dt = (h2 - hcond) / 2;
            tevap = p2 + (p1 - p2) * (hevap + dt) / (hevap + 2 * dt);
        }

        // as above with zero subcooling
        public void getPressFromMid(double tcond, out double pcond)
        {
            double p1 = this.p1_p_D(tcond);
            double p2 = this.p1_p_B(tcond);
            pcond = (p2 + p1) / 2;
        }

        // as above, with zero subcooling
        public void getMidFromPress(double pcond, out double tcond)
        {
            double tc2, th1;
            tc2 = this.p1_t_B(pcond);
            th1 = this.p1_t_D(pcond);
            tcond = (tc2 + th1) / 2;
        }

        /// <summary>
        /// Mid condensing temperature → mean pressure → dew temperature at that pressure.
        /// </summary>
        public double DewTempFromMidTemp(double condMidTemp)
        {
            double pcond;
            this.getPressFromMid(condMidTemp, out pcond);
            return this.p1_t_D(pcond);
        }


        public double DewTempFromMidTemp(double evapMidTemp, double condMidTemp, double subCooling)
        {
            // Evaporating mid → pressure via the subcooled getPressFromMid → dew temperature at
            // pevap. The condensing values only feed hcond.
            double pcond, pevap;
            this.getPressFromMid(evapMidTemp, condMidTemp, subCooling, out pevap, out pcond);
            return this.p1_t_D(pevap);
        }


        /// <summary>
        /// Only the evaporating mid temperature is returned. condDewTemp affects it through hcond,
        /// and tCond is discarded.
        /// </summary>
        public double MidTempFromDewTemp(double evapDewTemp, double condDewTemp, double subcool)
        {
            double pEvap = this.p1_p_D(evapDewTemp);
            double pCond = this.p1_p_D(condDewTemp);
            double tEvap, tCond;

            this.getMidFromPress(pEvap, pCond, subcool, out tEvap, out tCond);
            return tEvap;
        }


        /// <summary>
        /// t is in °C and v is passed unchanged. Returns 0 on failure with ref_error set.
        /// </summary>
        private double visc_Tv(double t, double v)
        {
            double vCent = 0;
            // from Select6, select1.cpp line 3218
            try
            {
                Aserep.visc_Tv(name, t + KELVIN, v, ref vCent);
            }
            catch (Exception ex)
            {
                this.ref_error = true;
            }
            this.cumerror = this.cumerror || this.ref_error;
            return vCent;
        }

        /// <summary>
        /// Based on Select7 function in g_methods
        /// </summary>
        /// <param name="pressure"></param>
        /// <param name="inputTemperature">in °C</param>
        /// <param name="outputTemperature">in °C</param>
        /// <returns></returns>
        public double getTemperatureThermodynamicIsobaric(double pressure, double inputTemperature, double outputTemperature)
        {
            // At constant pressure dh = T·ds, so Δh/Δs is the mean temperature in kelvin over the
            // step, and KELVIN turns it into °C. For example, Δh = 150 kJ/kg over Δs = 0.5
            // kJ/(kg·K) gives 300 K, which is 26.85 °C. Equal input and output temperatures give
            // 0/0, which is NaN. Non-CO2 fluids always get NaN.
            if (!isCO2) return Double.NaN;
            double h1 = p1_h(inputTemperature, pressure);
            double h2 = p1_h(outputTemperature, pressure);
            double s1 = p1_s_V(inputTemperature, pressure);
            double s2 = p1_s_V(outputTemperature, pressure);
            return ((h1 - h2) / (s1 - s2)) - KELVIN;
        }


        private double p1_h(double temperature, double pressure)
        {
            double result;
            // Uses the vapour routine above critical temperature or pressure and the liquid
            // routine otherwise. The shown caller only reaches it for CO2.
            if (isCO2 && (temperature > critTemp || pressure > critPress))
            {
                result = p1_h_V(temperature, pressure);
            }
            else
            {
                result = p1_h_L(temperature, pressure);
            }
            return result;
        }

        public double getReynoldsNumber(double dischMassflow, double dischPressure, double thm)
        {
            // from Select7, based upon the building of a dummy refrigerant state based upon the heat rejection parameters
            double z = p1_v_V(thm, dischPressure);
            double eta = visc_Tv(thm, z);
            // Evaluates 4·m/(π·d·eta) with m = dischMassflow / 1000 and d fixed at 0.01. eta is
            // the viscosity at thm and the vapour volume there.
            return (dischMassflow / KILO / eta * 4 / Math.PI / 0.01);
        }

        public double computeVapourQualityInFlashTank(double tgco, double pv2, double tFT)
        {
            // from Select7, g_method 
            double dev_p = 0.0001;    // deviation in pressure [bar]
            double fhGC = 0.0, fhFT = 0.0, fhFT_liq = 0.0;

            double t_gas_cooler = tgco;
            // Pressure is nudged 0.0001 bar above pv2.
            double p = pv2 + dev_p;

            // critTemp is only set for CO2. For other fluids it is 0, so any temperature at or
            // above 0 °C takes the vapour routine.
            if (t_gas_cooler >= this.critTemp)
            {
                fhGC = this.p1_h_V(t_gas_cooler, p);  //in kJ/kg
            }
            else
            {
                fhGC = this.p1_h_L(t_gas_cooler, p);  //in kJ/kg
            }

            if (tFT >= this.critTemp)
            {
                // Pressure -1 sends the CO2 routines into the negative-pressure branches of
                // VPTCO2.
                fhFT = this.p1_h_V(tFT, -1);  //in kJ/kg
            }
            else
            {
                fhFT = this.p1_h_L(tFT, -1);  //in kJ/kg
            }

            double t1t = tFT + 0.0001;
            double press = this.p1_p_D(tFT);
            if (tFT + 0.0001 < this.critTemp)
            {
                // Below critical temperature, fhFT_liq holds the vapour enthalpy at the dew
                // pressure, and fhFT holds the liquid one.
                fhFT_liq = this.p1_h_V(t1t, press); //in kJ/kg
            }
            else
            {
                fhFT_liq = this.p1_h_L(t1t, press);
            }

            // Quality = (hGC - hL)/(hV - hL); hGC = 300, hL = 200, hV = 430 give 100/230 ≈ 0.435.
            double vaporQuality = (fhGC - fhFT) / (fhFT_liq - fhFT);
            return vaporQuality;
        }

        /// <summary>
        /// Lookup grid: presVals[i][j] belongs to condTemps[i] and ambs[j], five rows by six
        /// columns.
        /// </summary>
        private double[] ambs = { 0.0, 10.0, 20.0, 30.0, 40.0, 44.0 };
        private double[] condTemps = { -20.0, -15.0, -10.0, -5.0, 0.0 };
        private double[][] presVals = { new[] { 32.0, 36.0, 41.0, 45.0, 51.0, 58.5 },
                                        new[] { 35.0, 39.0, 45.0, 50.0, 57.0, 58.5 },
                                        new[] { 38.0, 43.0, 49.0, 54.0, 58.0, 58.5 },
                                        new[] { 41.0, 46.0, 53.0, 57.0, 58.0, 58.5 },
                                        new[] { 43.0, 50.0, 57.0, 60.0, 58.0, 58.5 }
                                      };
        public double getFlashTankPressure(double condensingTemp, double ambientTemp)
        {
            // Applies to CO2 only, with condensing temperature in [-20, 0] and ambient in [0, 44],
            // bounds inclusive. Anything else gives NaN.
            if (this.isCO2 && (condensingTemp >= -20.0 && condensingTemp <= 0.0) && (ambientTemp >= 0 && ambientTemp <= 44))
            {
                return ToolBox.interpolateXY(ambientTemp, condensingTemp, condTemps, ambs, presVals);
            }
            else
            {
                return Double.NaN;
            }
        }


        private enum PHASE { Unkown, Liquid, TwoPhase, Vapour, DewLine, BubbleLine, CriticalIsochore };
    }
}
