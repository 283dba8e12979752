/*
 * Aserep32.c - a plain stand-in for the native refrigerant property library (Aserep32.dll) that
 * SelectBusiness calls through P/Invoke (SelectConfiguration/Aserep.cs). It is not that library
 * and does not reproduce its data; it gives simple, real thermodynamics so that the callers get
 * sensible values:
 *   - Peng-Robinson equation of state, ideal-gas heat capacity cp0(T) as a cubic polynomial;
 *   - saturation by equal liquid/vapour fugacities (pure fluids: dew = bubble);
 *   - enthalpy and entropy by departure functions, IIR reference state (saturated liquid at
 *     0 degC: h = 200 kJ/kg, s = 1 kJ/(kg K));
 *   - viscosity by Lucas (dilute gas) plus the Jossi-Stiel-Thodos dense-fluid term.
 * Units are SI throughout: K, Pa, m3/kg, J/kg, J/(kg K), Pa s. A negative volume given to the
 * CO2 routines means "on the saturation line" (liquid side); a pressure <= 0 is taken as the
 * zero-pressure (ideal gas) limit. Each fluid's constants come from <name>.REF (key=value lines)
 * in the folder named by ILK_Set_Fluids; the CO2 routines use R744.REF.
 * LoadLibrary/FreeLibrary answer the kernel32 calls of Aserep.Load/UnLoad (nothing to load here).
 * Build: gcc -shared -fPIC -O2 -o libAserep32.so Aserep32.c -lm
 */
#include <ctype.h>
#include <dirent.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define RGAS 8.314462618
#define SQ2 1.4142135623730951
#define P0 1.0e5
#define PMIN 1.0e-3
#define MAXFLUIDS 32

typedef struct {
	char name[32], date[16];
	double Tc, pc, w, M, cp[4];
	double a, b, k, vc, h0, s0, Mkg;
	int ok, id;	/* id: serial number of the load, keys the saturation caches */
} Fluid;

static char folder[1024] = ".";
static Fluid fluids[MAXFLUIDS];
static int nfluids = 0, serial = 0;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---------- Peng-Robinson, molar basis ---------- */

static double aT(const Fluid *f, double T, double *dadT)
{
	double sr = sqrt(T / f->Tc), m = 1.0 + f->k * (1.0 - sr);
	if (dadT) *dadT = -f->a * f->k * m / sqrt(T * f->Tc);
	return f->a * m * m;
}

static double P_Tv(const Fluid *f, double T, double v)
{
	return RGAS * T / (v - f->b) - aT(f, T, NULL) / (v * v + 2.0 * f->b * v - f->b * f->b);
}

/* Real roots Z > B of the PR cubic at (T,P); returns their count (1..3), sorted ascending. */
static int roots(const Fluid *f, double T, double P, double z[3])
{
	double A = aT(f, T, NULL) * P / (RGAS * RGAS * T * T), B = f->b * P / (RGAS * T);
	double c2 = -(1.0 - B), c1 = A - 3.0 * B * B - 2.0 * B, c0 = -(A * B - B * B - B * B * B);
	double q = (c2 * c2 - 3.0 * c1) / 9.0, r = (2.0 * c2 * c2 * c2 - 9.0 * c2 * c1 + 27.0 * c0) / 54.0;
	double t[3];
	int n = 0, i, j;
	if (r * r < q * q * q) {
		double th = acos(r / sqrt(q * q * q));
		for (i = 0; i < 3; i++)
			t[i] = -2.0 * sqrt(q) * cos((th + 2.0 * M_PI * (i - 1)) / 3.0) - c2 / 3.0;
		n = 3;
	} else {
		double s = -copysign(cbrt(fabs(r) + sqrt(r * r - q * q * q)), r);
		t[0] = s + (s != 0.0 ? q / s : 0.0) - c2 / 3.0;
		n = 1;
	}
	for (i = 0, j = 0; i < n; i++) {
		double x = t[i];
		int it;
		for (it = 0; it < 3; it++) {	/* polish */
			double fx = ((x + c2) * x + c1) * x + c0, d = (3.0 * x + 2.0 * c2) * x + c1;
			if (d == 0.0) break;
			x -= fx / d;
		}
		if (x > B) t[j++] = x;
	}
	if (j == 0) { t[0] = B * (1.0 + 1e-9) + 1e-12; j = 1; }
	for (i = 0; i < j; i++) z[i] = t[i];
	for (i = 0; i < j; i++)
		for (n = i + 1; n < j; n++)
			if (z[n] < z[i]) { double s = z[i]; z[i] = z[n]; z[n] = s; }
	return j;
}

static double lnphi(const Fluid *f, double T, double P, double Z)
{
	double A = aT(f, T, NULL) * P / (RGAS * RGAS * T * T), B = f->b * P / (RGAS * T);
	return Z - 1.0 - log(Z - B) - A / (2.0 * SQ2 * B) * log((Z + (1.0 + SQ2) * B) / (Z + (1.0 - SQ2) * B));
}

/* Molar volume at (T,P): which = 0 liquid (smallest root), 1 vapour (largest), 2 stable phase. */
static double vol(const Fluid *f, double T, double P, int which)
{
	double z[3], Z;
	int n;
	if (!(P > PMIN)) P = PMIN;
	n = roots(f, T, P, z);
	Z = which == 0 ? z[0] : z[n - 1];
	if (which == 2 && n > 1 && lnphi(f, T, P, z[0]) < lnphi(f, T, P, z[n - 1])) Z = z[0];
	return Z * RGAS * T / P;
}

static double h_Tv(const Fluid *f, double T, double v)
{
	double d, a = aT(f, T, &d), b = f->b;
	const double *c = f->cp;
	double hig = ((c[3] / 4.0 * T + c[2] / 3.0) * T + c[1] / 2.0) * T * T + c[0] * T;
	double L = log1p(2.0 * SQ2 * b / (v + (1.0 - SQ2) * b));
	return hig + P_Tv(f, T, v) * v - RGAS * T + (T * d - a) / (2.0 * SQ2 * b) * L + f->h0;
}

static double s_Tv(const Fluid *f, double T, double v)
{
	double d, b = f->b;
	const double *c = f->cp;
	double sig = c[0] * log(T) + ((c[3] / 3.0 * T + c[2] / 2.0) * T + c[1]) * T;
	double L = log1p(2.0 * SQ2 * b / (v + (1.0 - SQ2) * b));
	aT(f, T, &d);
	return sig + RGAS * log((v - b) * P0 / (RGAS * T)) + d / (2.0 * SQ2 * b) * L + f->s0;
}

/* ---------- saturation ---------- */

static double Tmin(const Fluid *f) { return 0.3 * f->Tc; }

/* Saturation at T: pressure and molar liquid/vapour volumes. At or above Tc: critical isochore.
   Newton on ln p (d(ln phiL - ln phiV)/d ln p = ZL - ZV) from the Lee-Kesler estimate; where that
   leaves the three-root region, a bracket between the spinodal pressures keeps it safe. */
static double sat_T(const Fluid *f, double T, double *vl, double *vv)
{
	static __thread int cid;
	static __thread double cT, cp, cl, cv;
	double b = f->b, RT, a, x, v1 = 0, v2 = 0, lo = -1e300, hi = 1e300, lp, g, fmin = 1e300, xmin = 0;
	int i, k, n = 240, bracket = 0;
	if (T < Tmin(f)) T = Tmin(f);
	if (cid == f->id && cT == T) goto done;
	RT = RGAS * T;
	a = aT(f, T, NULL);
	lp = log(f->pc) + 5.373 * (1.0 + f->w) * (1.0 - f->Tc / T);	/* Lee-Kesler/Wilson start */
	if (T >= f->Tc) goto crit;
again:
	for (i = 0; i < 200; i++) {
		double z[3], P = exp(lp), zl, zv, nl;
		int nr = roots(f, T, P, z);
		zl = z[0];
		zv = z[nr - 1];
		g = lnphi(f, T, P, zl) - lnphi(f, T, P, zv);	/* falls as P rises */
		cl = zl * RT / P;
		cv = zv * RT / P;
		cp = P;
		if (nr > 1 && (fabs(g) < 1e-12 || hi - lo < 1e-14)) goto found;
		if (!bracket && (nr < 2 || i > 30)) break;
		if (nr < 2 ? cv > f->vc : g > 0.0) lo = lp; else hi = lp;	/* vapour side: p below psat */
		nl = (nr > 1 && zl != zv) ? lp - g / (zl - zv) : 0.5 * (lo + hi);
		lp = (nl > lo && nl < hi) ? nl : 0.5 * (lo + hi);
	}
	if (bracket) goto found;
	/* spinodals: dP/dv = 0 where F(v) = RT D^2 - 2a (v+b)(v-b)^2 < 0 inside the loop */
#define SPF(v) (RT * ((v) * (v) + 2.0 * b * (v) - b * b) * ((v) * (v) + 2.0 * b * (v) - b * b) - 2.0 * a * ((v) + b) * ((v) - b) * ((v) - b))
#define VX(x) (b * (1.0 + exp(x)))
	for (i = 0; i <= n; i++) {
		x = log(1e-3) + i * (log(1e5) - log(1e-3)) / n;
		if (SPF(VX(x)) < fmin) { fmin = SPF(VX(x)); xmin = x; }
	}
	if (fmin >= 0.0) {	/* loop narrower than the grid: golden search for the minimum */
		double step = (log(1e5) - log(1e-3)) / n, l = xmin - step, r = xmin + step, gr = 0.6180339887;
		for (k = 0; k < 80; k++) {
			double m1 = r - gr * (r - l), m2 = l + gr * (r - l);
			if (SPF(VX(m1)) < SPF(VX(m2))) r = m2; else l = m1;
		}
		xmin = 0.5 * (l + r);
		fmin = SPF(VX(xmin));
	}
	if (fmin >= 0.0) goto crit;
	for (k = 0; k < 2; k++) {	/* bisect each side of the minimum for F = 0 */
		double l = k ? xmin : log(1e-3), r = k ? log(1e5) : xmin;
		for (i = 0; i < 100 && r - l > 1e-13; i++) {
			double m = 0.5 * (l + r);
			if ((SPF(VX(m)) < 0.0) == (k == 0)) r = m; else l = m;
		}
		if (k) v2 = VX(0.5 * (l + r)); else v1 = VX(0.5 * (l + r));
	}
#undef SPF
#undef VX
	lo = P_Tv(f, T, v1);
	hi = P_Tv(f, T, v2);
	if (lo < hi * 1e-30) lo = hi * 1e-30;
	lo = log(lo);
	hi = log(hi);
	if (!(lp > lo && lp < hi)) lp = 0.5 * (lo + hi);
	bracket = 1;
	goto again;
crit:
	cl = cv = f->vc;
	cp = P_Tv(f, T, f->vc);
found:
	cid = f->id;
	cT = T;
done:
	if (vl) *vl = cl;
	if (vv) *vv = cv;
	return cp;
}

/* Saturation temperature at P: Newton on ln psat against 1/T with the Clapeyron slope, kept
   inside a bracket between Tmin and Tc. */
static double sat_p(const Fluid *f, double P)
{
	static __thread int cid;
	static __thread double cP, cT;
	double xl = 1.0 / f->Tc, xh = 1.0 / Tmin(f), x, lP;
	int i;
	if (!(P > 0.0)) return Tmin(f);
	if (P >= f->pc) return f->Tc;
	if (cid == f->id && cP == P) return cT;
	lP = log(P);
	x = xl * (1.0 - (lP - log(f->pc)) / (5.373 * (1.0 + f->w)));
	if (!(x > xl && x < xh)) x = 0.5 * (xl + xh);
	for (i = 0; i < 100; i++) {
		double vl, vv, T = 1.0 / x, ps = sat_T(f, T, &vl, &vv), fx = log(ps) - lP, xn, d;
		if (fabs(fx) < 1e-13) break;
		if (fx > 0.0) xl = x; else xh = x;
		d = vv > vl ? -T * (h_Tv(f, T, vv) - h_Tv(f, T, vl)) / (ps * (vv - vl)) : 0.0;
		xn = d < 0.0 ? x - fx / d : 0.5 * (xl + xh);
		if (!(xn > xl && xn < xh)) xn = 0.5 * (xl + xh);
		if (fabs(1.0 / xn - T) < 1e-11 * T) { x = xn; break; }
		x = xn;
	}
	cid = f->id;
	cP = P;
	cT = 1.0 / x;
	return cT;
}

/* Temperature at (P, molar h) for a single phase: bisection, h rises with T. which as in vol. */
static double T_hp(const Fluid *f, double h, double P, double tl, double th, int which)
{
	int i;
	for (i = 0; i < 100 && th - tl > 1e-9; i++) {
		double t = 0.5 * (tl + th);
		if (h_Tv(f, t, vol(f, t, P, which)) > h) th = t; else tl = t;
	}
	return 0.5 * (tl + th);
}

/* ---------- fluid files ---------- */

/* Opens path, matching each component case-insensitively where the exact name is absent. */
static FILE *open_ci(const char *path)
{
	char buf[2048], dir[2048], *p = buf, *q;
	FILE *fp = fopen(path, "r");
	if (fp || strlen(path) >= sizeof buf) return fp;
	strcpy(buf, path);
	for (;;) {
		DIR *d;
		struct dirent *e;
		q = strchr(p, '/');
		if (q) *q = 0;
		if (p == buf) strcpy(dir, ".");
		else { memcpy(dir, buf, p - buf); dir[p - buf] = 0; }
		if (*p && (d = opendir(dir))) {
			int exact = 0;
			while ((e = readdir(d)) && !exact) exact = strcmp(e->d_name, p) == 0;
			rewinddir(d);
			while (!exact && (e = readdir(d)))
				if (strcasecmp(e->d_name, p) == 0) { memcpy(p, e->d_name, strlen(p)); break; }
			closedir(d);
		}
		if (!q) break;
		*q = '/';
		p = q + 1;
	}
	return fopen(buf, "r");
}

static Fluid *fluid(const char *name)
{
	Fluid *f = NULL, t;
	char path[2048], line[256];
	FILE *fp;
	int i;
	double T0, vl;
	if (!name || !*name) return NULL;
	pthread_mutex_lock(&lock);
	for (i = 0; i < nfluids; i++)
		if (strcasecmp(fluids[i].name, name) == 0) { f = &fluids[i]; break; }
	if (f || nfluids >= MAXFLUIDS) {
		pthread_mutex_unlock(&lock);
		return f && f->ok ? f : NULL;
	}
	memset(&t, 0, sizeof t);
	snprintf(t.name, sizeof t.name, "%s", name);
	t.id = ++serial;
	snprintf(path, sizeof path, "%s/%s.REF", folder, name);
	if ((fp = open_ci(path))) {
		while (fgets(line, sizeof line, fp)) {
			char *v = strchr(line, '='), *k = line;
			if (!v || *line == '#') continue;
			*v++ = 0;
			while (isspace((unsigned char)*k)) k++;
			for (i = strlen(k); i > 0 && isspace((unsigned char)k[i - 1]); i--) k[i - 1] = 0;
			if (!strcasecmp(k, "Tc")) t.Tc = atof(v);
			else if (!strcasecmp(k, "pc")) t.pc = atof(v) * 1e5;
			else if (!strcasecmp(k, "omega")) t.w = atof(v);
			else if (!strcasecmp(k, "M")) t.M = atof(v);
			else if (!strcasecmp(k, "cp0"))
				sscanf(v, "%lf %lf %lf %lf", &t.cp[0], &t.cp[1], &t.cp[2], &t.cp[3]);
			else if (!strcasecmp(k, "date")) sscanf(v, "%15s", t.date);
		}
		fclose(fp);
		t.ok = t.Tc > 0 && t.pc > 0 && t.M > 0 && t.cp[0] > 0;
	}
	if (t.ok) {
		t.Mkg = t.M / 1000.0;
		t.a = 0.45723553 * RGAS * RGAS * t.Tc * t.Tc / t.pc;
		t.b = 0.07779607 * RGAS * t.Tc / t.pc;
		t.k = 0.37464 + 1.54226 * t.w - 0.26992 * t.w * t.w;
		t.vc = 0.3074013 * RGAS * t.Tc / t.pc;
		/* IIR reference: saturated liquid at 0 degC (0.8 Tc for a fluid critical below 0 degC) */
		T0 = t.Tc > 273.15 ? 273.15 : 0.8 * t.Tc;
		sat_T(&t, T0, &vl, NULL);
		t.h0 = 200.0 * t.M - h_Tv(&t, T0, vl);
		t.s0 = 1.0 * t.M - s_Tv(&t, T0, vl);
	}
	fluids[nfluids] = t;
	f = &fluids[nfluids++];
	pthread_mutex_unlock(&lock);
	return f->ok ? f : NULL;
}

/* ---------- mass-basis helpers ---------- */

static double mass_v(const Fluid *f, double vm) { return vm / f->Mkg; }
static double molar_v(const Fluid *f, double v) { double vm = v * f->Mkg; return vm > f->b * 1.000001 ? vm : f->b * 1.000001; }
static double hm(const Fluid *f, double T, double vm) { return h_Tv(f, T, vm) / f->Mkg; }
static double sm(const Fluid *f, double T, double vm) { return s_Tv(f, T, vm) / f->Mkg; }
static double satliq_v(const Fluid *f, double T) { double vl; sat_T(f, T < f->Tc ? T : f->Tc, &vl, NULL); return vl; }

/* viscosity [Pa s] at T [K] and molar volume vm */
static double visc(const Fluid *f, double T, double vm)
{
	double Tr = T / f->Tc, pcb = f->pc / 1e5, pca = f->pc / 101325.0, M = f->M;
	double xi = 0.176 * pow(f->Tc / (M * M * M * pcb * pcb * pcb * pcb), 1.0 / 6.0);
	double eta0 = (0.807 * pow(Tr, 0.618) - 0.357 * exp(-0.449 * Tr) + 0.340 * exp(-4.058 * Tr) + 0.018) / xi * 1e-4;	/* cP */
	double zc = 0.291 - 0.080 * f->w, rr = vm > 0.0 ? zc * RGAS * f->Tc / f->pc / vm : 0.0;
	double xt = pow(f->Tc, 1.0 / 6.0) / sqrt(M) / pow(pca, 2.0 / 3.0);
	double pl = 0.1023 + rr * (0.023364 + rr * (0.058533 + rr * (-0.040758 + rr * 0.0093324)));
	double d = (pl * pl * pl * pl - 1e-4) / xt;
	return (eta0 + (d > 0.0 ? d : 0.0)) * 1e-3;
}

/* ---------- exported: kernel32 ---------- */

EXPORT int LoadLibrary(const char *path) { (void)path; return 1; }
EXPORT int FreeLibrary(int handle) { (void)handle; return 1; }

/* ---------- exported: fluids by name ---------- */

EXPORT void ILK_Set_Fluids(const char *path)
{
	int i, n;
	if (!path) return;
	pthread_mutex_lock(&lock);
	snprintf(folder, sizeof folder, "%s", path);
	for (i = 0; folder[i]; i++) if (folder[i] == '\\') folder[i] = '/';
	for (n = strlen(folder); n > 1 && folder[n - 1] == '/'; n--) folder[n - 1] = 0;
	if (!*folder) strcpy(folder, ".");
	nfluids = 0;
	pthread_mutex_unlock(&lock);
}

EXPORT void library_version(char *out) { if (out) strcpy(out, "1.0 stand-in"); }

EXPORT void fluid_file_date(const char *name, char *out)
{
	Fluid *f = fluid(name);
	if (out) strcpy(out, f ? f->date : "");
}

EXPORT int ILK_p_D(const char *name, double T, double *p)
{
	Fluid *f = fluid(name);
	if (!f) { *p = 0.0; return -1; }
	*p = sat_T(f, T, NULL, NULL);
	return T > f->Tc ? 1 : 0;
}

EXPORT int ILK_p_B(const char *name, double T, double *p) { return ILK_p_D(name, T, p); }

EXPORT void ILK_t_D(const char *name, double p, double *T) { Fluid *f = fluid(name); *T = f ? sat_p(f, p) : 0.0; }
EXPORT void ILK_t_B(const char *name, double p, double *T) { ILK_t_D(name, p, T); }
/* Bubble temperature, set 1 nK below the dew temperature (bubble <= dew) so that a temperature
   taken from the saturation routines counts as saturated vapour where SelectBusiness compares
   t < T_B_p(p) to choose the liquid side; the round trip T -> p -> T is good to about 1e-12 K. */
EXPORT void T_B_p(const char *name, double p, double *T) { ILK_t_D(name, p, T); if (*T > 0.0) *T -= 1e-9; }

EXPORT void ILK_h_L(const char *name, double T, double *h)
{
	Fluid *f = fluid(name);
	if (f) { if (T > f->Tc) T = f->Tc; *h = hm(f, T, satliq_v(f, T)); } else *h = 0.0;
}

EXPORT void ILK_h_V(const char *name, double T, double p, double *h) { Fluid *f = fluid(name); *h = f ? hm(f, T, vol(f, T, p, 1)) : 0.0; }
EXPORT void ILK_s_V(const char *name, double T, double p, double *s) { Fluid *f = fluid(name); *s = f ? sm(f, T, vol(f, T, p, 1)) : 0.0; }
EXPORT void ILK_V_V(const char *name, double T, double p, double *v) { Fluid *f = fluid(name); *v = f ? mass_v(f, vol(f, T, p, 1)) : 0.0; }
EXPORT void v_L_Tp(const char *name, double T, double p, double *v) { Fluid *f = fluid(name); *v = f ? mass_v(f, vol(f, T, p, 0)) : 0.0; }
EXPORT void v_Tp(const char *name, double T, double p, double *v) { Fluid *f = fluid(name); *v = f ? mass_v(f, vol(f, T, p, 2)) : 0.0; }
EXPORT void v_B_T(const char *name, double T, double *v) { Fluid *f = fluid(name); *v = f ? mass_v(f, satliq_v(f, T)) : 0.0; }
EXPORT void p_C_T(const char *name, double T, double *p) { Fluid *f = fluid(name); *p = f ? P_Tv(f, T, f->vc) : 0.0; }

EXPORT void visc_Tv(const char *name, double T, double v, double *eta)
{
	Fluid *f = fluid(name);
	*eta = f ? visc(f, T, v > 0.0 ? v * f->Mkg : 0.0) : 0.0;
}

/* Two-phase state at pressure p and vapour quality x: saturation temperature and mixed volume. */
EXPORT void Tv_TP_px(const char *name, double p, double x, double *T, double *v)
{
	Fluid *f = fluid(name);
	double vl, vv;
	if (!f) { *T = 0.0; *v = 0.0; return; }
	*T = sat_p(f, p);
	sat_T(f, *T, &vl, &vv);
	*v = mass_v(f, vl + x * (vv - vl));
}

/* Temperature and volume at enthalpy h and pressure p; returns the temperature. */
EXPORT double Tv_hp(const char *name, double h, double p, double *T, double *v)
{
	Fluid *f = fluid(name);
	double hmol, Ts, vl, vv, hl, hv, t;
	if (!f) { *T = 0.0; *v = 0.0; return 0.0; }
	hmol = h * f->Mkg;
	if (!(p > PMIN)) p = PMIN;
	if (p < f->pc) {
		Ts = sat_p(f, p);
		sat_T(f, Ts, &vl, &vv);
		hl = h_Tv(f, Ts, vl);
		hv = h_Tv(f, Ts, vv);
		if (hmol >= hl && hmol <= hv) {
			*T = Ts;
			*v = mass_v(f, vl + (hmol - hl) / (hv - hl) * (vv - vl));
			return *T;
		}
		t = hmol < hl ? T_hp(f, hmol, p, Tmin(f), Ts, 0) : T_hp(f, hmol, p, Ts, 5.0 * f->Tc, 1);
		*v = mass_v(f, vol(f, t, p, hmol < hl ? 0 : 1));
	} else {
		t = T_hp(f, hmol, p, Tmin(f), 5.0 * f->Tc, 2);
		*v = mass_v(f, vol(f, t, p, 2));
	}
	*T = t;
	return t;
}

/* ---------- exported: CO2 (R744) routines; istoff is not read ---------- */

EXPORT void KRITCO2(double *p, double *v, double *t, double *x)
{
	Fluid *f = fluid("R744");
	(void)x;
	if (!f) return;
	*p = f->pc;
	*v = mass_v(f, f->vc);
	*t = f->Tc;
}

/* Pressure at (t, v); v < 0: saturation pressure at t. */
EXPORT void PTVCO2(double *t, double *v, short *istoff, double *p)
{
	Fluid *f = fluid("R744");
	(void)istoff;
	if (!f) return;
	*p = *v < 0.0 ? sat_T(f, *t, NULL, NULL) : P_Tv(f, *t, molar_v(f, *v));
}

/* Temperature at (p, v); v < 0: saturation temperature at p. */
EXPORT void TPVCO2(double *p, double *v, short *istoff, double *t)
{
	Fluid *f = fluid("R744");
	double tl, th, vm;
	int i;
	(void)istoff;
	if (!f) return;
	if (*v < 0.0) { *t = sat_p(f, *p); return; }
	vm = molar_v(f, *v);
	tl = 1.0; th = 20.0 * f->Tc;	/* P rises with T at fixed v */
	for (i = 0; i < 200 && th - tl > 1e-9; i++) {
		double m = 0.5 * (tl + th);
		if (P_Tv(f, m, vm) > *p) th = m; else tl = m;
	}
	*t = 0.5 * (tl + th);
}

/* Enthalpy at (t, v); v <= 0: saturated liquid at t. */
EXPORT void HTVCO2(double *t, double *v, short *istoff, double *h)
{
	Fluid *f = fluid("R744");
	double T;
	(void)istoff;
	if (!f) return;
	T = *v > 0.0 ? *t : (*t < f->Tc ? *t : f->Tc);
	*h = hm(f, T, *v > 0.0 ? molar_v(f, *v) : satliq_v(f, T));
}

/* Entropy at (t, v); v <= 0: saturated liquid at t. */
EXPORT void STVCO2(double *t, double *v, short *istoff, double *s)
{
	Fluid *f = fluid("R744");
	double T;
	(void)istoff;
	if (!f) return;
	T = *v > 0.0 ? *t : (*t < f->Tc ? *t : f->Tc);
	*s = sm(f, T, *v > 0.0 ? molar_v(f, *v) : satliq_v(f, T));
}

/* Liquid (densest) volume at (p, t). */
EXPORT void VLPTCO2(double *p, double *t, short *istoff, double *v)
{
	Fluid *f = fluid("R744");
	(void)istoff;
	if (!f) return;
	*v = mass_v(f, vol(f, *t, *p, 0));
}
