#!/usr/bin/env python3
"""Writes the plain product data set (the .DWM files and dayNight.dat) into CUSTOMER/.

Invented models only. Layouts follow SelectReader.cs: little-endian records, strings padded
with NUL, row 0 of a versioned file holds the data version at the byte noted per file.
Polynomials are the 10-term form C0 + C1*t0 + C2*tc + C3*t0^2 + C4*t0*tc + C5*tc^2 + C6*t0^3
+ C7*tc*t0^2 + C8*t0*tc^2 + C9*tc^3, built here from a rated value and its slopes:
  X(t0, tc) = Xr * (1 + a*d0 + b*dc + c*d0^2 + d*d0*dc + e*dc^2),  d0 = t0 - t0r, dc = tc - tcr.
valid_data 2 (t0, tc in degC; capacity and power in W, current in A) for subcritical models,
valid_data 6 (t0 in degC, tc = gas cooler pressure in bar abs; mass flow kg/s, power W) for the
transcritical (comp_typ 10) ones. Variable-speed models carry zero base arrays and method-2
speed terms in rpmdata.DWM, so X(speed) = speed / 50 * X.
Run: python3 make_data.py   (rewrites every file in CUSTOMER/; .REF files are left alone)
"""
import os
import struct

LEVEL, VERSION = 990, 45974
OUT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "CUSTOMER")


def s(text, n):
	b = text.encode("latin-1")
	assert len(b) <= n, text
	return b + b"\0" * (n - len(b))


def rec(fmt, *values):
	return struct.pack("<" + fmt, *values)


def version_row(length, at, fmt="f"):
	row = bytearray(length)
	struct.pack_into("<" + fmt, row, at, VERSION)
	return bytes(row)


def poly(xr, t0r, tcr, a, b, c=0.0, d=0.0, e=0.0, scale=1.0):
	"""Expands the rated form above into the 10 coefficients (cubic terms stay 0)."""
	k = xr * scale
	c0 = k * (1 - a * t0r - b * tcr + c * t0r * t0r + d * t0r * tcr + e * tcr * tcr)
	c1 = k * (a - 2 * c * t0r - d * tcr)
	c2 = k * (b - d * t0r - 2 * e * tcr)
	return [c0, c1, c2, k * c, k * d, k * e, 0.0, 0.0, 0.0, 0.0]


# --- tables -------------------------------------------------------------------------------
# refrigerants: id, name, isentropic exponent, glide code, safety class, GWP, sort order
REFRIGERANTS = [(1, "R134a", 1.12, "N", "A1", 1430, 2), (2, "R744", 1.30, "N", "A1", 1, 1)]
# families: id, name, kind (C compressor, U unit, V component), value (tens = set, units = category)
FAMILIES = [
	(10, "ZB R134a scroll", "C", 1),
	(69, "ZO R744 LT scroll", "C", 1),
	(70, "R744 transcritical scroll", "C", 1),
	(81, "ZOD R744 LT variable speed scroll", "C", 1),
	(11, "R134a indoor condensing units", "U", 1),
	(1, "R134a thermostatic expansion valves", "V", 1),
]
# envelope types: id, name, control code, gas temperature is SGR, superheat limit K, subcooling
ENVELOPE_TYPES = [
	(1, "K superheat", 1, 0, 30.0, 0.0),
	(2, "K superheat, pressure envelope", 15, 0, 30.0, 0.0),
	(3, "K superheat, variable speed", 12, 0, 30.0, 0.0),
]
# power supplies: id, name, phases, voltage, frequency
POWER_SUPPLIES = [(100, "380-420V/3/50Hz", 3, 400, 50)]
# motor codes: id, code, description, 50 Hz value, 60 Hz value, factor, pole pairs, synchronous
MOTOR_CODES = [
	(1, "T4A", "380-420V/3/50Hz", "400", "460", 1.0, 1, 0),
	(2, "V4A", "380-420V/3 inverter", "400", "460", 1.0, 1, 0),
]
# envelopes (min line, max line), points (cond or pressure, evap) by rising first value; the
# transcritical ones reach +10 °C evaporating, where a parallel compressor runs (receiver saturation)
ENVELOPES = {
	"LT": ([(-20, -50), (15, -50)], [(-20, -20), (15, -20)]),
	"TL": ([(40, -20), (120, -20)], [(40, 10), (120, 10)]),
	"MT": ([(20, -25), (65, -25)], [(20, 12.5), (50, 12.5), (65, 5)]),
}
# slopes per 1 K (t0) and per 1 K or 1 bar (tc): capacity or mass flow, power
SLOPES = {
	"LT": dict(q=(0.045, -0.012, 0.0005, -0.0004, -0.0001), p=(0.006, 0.022, 0.0, 0.0002, 0.0001)),
	"TL": dict(q=(0.035, -0.004, 0.0003, 0.0, 0.0), p=(0.008, 0.011, 0.0, 0.0, 0.00002)),
	"MT": dict(q=(0.038, -0.014, 0.0004, -0.0002, -0.00005), p=(0.010, 0.020, 0.0, 0.0001, 0.0001)),
}
RATED = {"LT": (-35.0, -5.0), "TL": (-10.0, 90.0), "MT": (-10.0, 45.0)}
# models: id, name, family, refrigerant, app range, kind, disp m3/h, Q (W, or kg/s for TL),
# P (W), I (A), motor code, speed range (Hz) for variable speed
MODELS = [
	(1, "ZO-X034", 69, 2, 1, "LT", 2.0, 3400, 1000, 2.0, 1, None),
	(2, "ZO-X050", 69, 2, 1, "LT", 2.9, 5000, 1450, 2.8, 1, None),
	(3, "ZO-X068", 69, 2, 1, "LT", 3.9, 6800, 1950, 3.7, 1, None),
	(4, "ZOD-X060", 81, 2, 1, "LT", 3.5, 6000, 1700, 3.3, 2, (25, 70)),
	(5, "MTC-X150", 70, 2, 2, "TL", 7.1, 0.104, 8700, 15.3, 1, None),
	(6, "MTC-X200", 70, 2, 2, "TL", 9.5, 0.138, 11500, 20.0, 1, None),
	(7, "MTCD-X200", 70, 2, 2, "TL", 9.5, 0.138, 11500, 20.0, 2, (25, 70)),
	(8, "ZB-X045", 10, 1, 2, "MT", 14.5, 4500, 2000, 4.0, 1, None),
	(9, "ZB-X090", 10, 1, 2, "MT", 29.0, 9000, 3900, 7.5, 1, None),
]
# standard rating condition (comp5 stdCond) of the R134a models: 2 = EN 12900 at 10 K superheat,
# no subcooling, their rated point; the others carry none (0)
STD_COND = {8: 2, 9: 2}
# drawings: id, file, checksum, extension, kind (c/u/v), sub kind (2D/3D/PR); comp5 links model 2
DRAWINGS = [(1, "ZO-X050_2D", "0" * 40, "pdf", "c", "2D")]
# condensing units: id, name, family, compressor id, motor code, rate kW/K, fan kW, max pressure bar g
# (SEPR status 2: medium temperature ErP unit)
UNITS = [(1, "UB-X045", 11, 8, 1, 0.5, 0.15, 27.0)]
# condensing units with a SEPR status (1 LT, 2 MT, 3 both): the fields above + status
SEPR_UNITS = [(2, "UB-X090", 11, 9, 1, 1.0, 0.3, 27.0, 2)]
# components: id, name, orifice, family, refrigerant, nominal kW, kp factor, kv
COMPONENTS = [(1, "TX-X1", "01", 1, 1, 3.5, 1.0, 0.1)]
# expansion valve correction tables (alcokorr5): table id (the component's index), refrigerant,
# category (T thermal), one row per liquid temperature, lowest evaporating temperature, factors per
# 5 K of evaporating temperature from there
CORRECTIONS = [(1, 1, "T", range(10, 65, 5), -40.0, [1.0] * 11)]
# technical data: header25 (id, keyed by C = product id, kind M/E/A), compTech5 and condTech5 rows
# (product id, header, text, value), access5 rows (product id, header, component, type, standard)
TECH_HEADERS = [(1, "C", "M"), (2, "C", "E"), (3, "C", "A")]
# (the text is the value as shown, e.g. oil charge 1.0 l, locked rotor current 21 A, receiver 4.0 l)
COMP_TECH = [(2, 1, "1.0", 1.0), (2, 2, "21", 21.0)]
COND_TECH = [(1, 1, "4.0", 4.0)]
ACCESSORIES = [(2, 3, 1, "R", "I")]
# bill of materials: product id, class (C/U/V), category, part number, description
BOM = [(2, "C", 0, "100-0001", "Mounting kit"), (1, "V", 1, "200-0001", "Valve body")]
# day/night climate records: name, tag, 12 monthly temperatures, day hours, night hours
_HOURS = [d * 12 for d in (31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31)]
DAY_NIGHT = [
	("Central Europe", 1, [0, 1, 5, 9, 14, 17, 19, 19, 15, 10, 5, 1], _HOURS, _HOURS),
	("Southern Europe", 2, [10, 11, 13, 15, 19, 23, 26, 26, 23, 19, 14, 11], _HOURS, _HOURS),
]


# --- files --------------------------------------------------------------------------------
def header5():
	rows = [rec("h35sBBf3sHH", LEVEL, b"", 0, 0, VERSION, b"", 0, 0)]
	for rid, name, isen, glide, cls, gwp, order in REFRIGERANTS:
		rows.append(rec("H35sccf3sHH", rid, s(name, 35), b"R", glide.encode(), isen, s(cls, 3), gwp, order))
	for fid, name, kind, value in FAMILIES:
		rows.append(rec("H35sccf3sHH", fid, s(name, 35), b"C", kind.encode(), value, b"", 0, 0))
	return rows


def envtype5():
	rows = [version_row(89, 81)]
	for eid, name, control, sgr, gas, sub in ENVELOPE_TYPES:
		rows.append(rec("75sHhhff", s(name, 75), eid, sgr, control, gas, sub))
	for pid, name, phases, volts, freq in POWER_SUPPLIES:
		rows.append(rec("75sHhhff", s(name, 75), pid, 0, freq, volts, phases))
	return rows


def motcod5():
	rows = [version_row(83, 75)]
	for mid, code, desc, v50, v60, factor, pairs, sync in MOTOR_CODES:
		rows.append(rec("H3s25s15s15s15sfHH", mid, s(code, 3), s(desc, 25), s(v50, 15), s(v60, 15), b"", factor, pairs, 1 if sync else 0))
	return rows


def comp5():
	rows = [version_row(269, 67)]
	for mid, name, fam, ref, app, kind, disp, q, p, i, motor, vs in MODELS:
		motors = bytes([motor]) + bytes(19)
		rows.append(rec("HH30sxhhh20sHHHfffHHHHH40sHB35s100sBB",
			mid, mid, s(name, 30), fam, ref, POWER_SUPPLIES[0][0], motors,
			mid, 0, 0, 1.0, 1.0, 1.0, 0, 0, 1 if mid == 2 else 0, 0, 0, b"", app, STD_COND.get(mid, 0), b"", b"", 1, 0))
	return rows


def coefficients(kind, q, p, i, speed):
	t0r, tcr = RATED[kind]
	sq, sp = SLOPES[kind]["q"], SLOPES[kind]["p"]
	scale = 1.0 / 50 if speed else 1.0
	cap = poly(q, t0r, tcr, *sq, scale=scale)
	pel = poly(p, t0r, tcr, *sp, scale=scale)
	# current follows power: 45 % fixed part, 55 % in proportion
	ip = (0.55 * sp[0], 0.55 * sp[1], 0.55 * sp[2], 0.55 * sp[3], 0.55 * sp[4])
	cur = poly(i, t0r, tcr, *ip, scale=scale)
	if kind == "TL":
		# valid_data 6: mass flow polynomial; the capacity array gives an intermediate
		# saturation temperature that only non-EVI sanity checks read
		return [10.0] + [0.0] * 9 if not speed else [0.0] * 10, pel, cur, cap
	return cap, pel, cur, [0.0] * 10


def crate5():
	rows = [version_row(642, 4, "d")]
	for mid, name, fam, ref, app, kind, disp, q, p, i, motor, vs in MODELS:
		cap, pel, cur, mf = coefficients(kind, q, p, i, False)
		if vs:
			cap, pel, cur, mf = [0.0] * 10, [0.0] * 10, [0.0] * 10, [0.0] * 10
			if kind == "TL":
				cap = [10.0] + [0.0] * 9
		tl = kind == "TL"
		d = disp / 3600.0
		body = rec("Hh9dBhfB", mid, 0, d, d, 0, 140.0, 0, 0, 0, 0, 0, 10 if tl else 2, 512 if vs else 0, 0.0, 6 if tl else 2)
		for arr in (cap, pel, cur, mf, [0.0] * 10, [0.0] * 10):
			body += rec("10d", *arr)
		env = {"LT": 3 if vs else 1, "TL": 3 if vs else 2, "MT": 1}[kind]
		body += rec("6hHhffhh6H6sfddfd", 0 if tl else 2, 1, 0, 0, 0, 0, vs[1] if vs else 0, 1, 10.0, 0.0, 50, 0,
			env, 0, 0, 0, 0, 0, b"", 1.0, 0.0, 0.0, 0.0, 0.0)
		rows.append(body)
	return rows


def rpmdata():
	rows = [bytes(324)]
	for mid, name, fam, ref, app, kind, disp, q, p, i, motor, vs in MODELS:
		if vs:
			cap, pel, cur, mf = coefficients(kind, q, p, i, True)
			rows.append(rec("Hh40d", mid, 2, *(cap + pel + mf + cur)))
	return rows


def envdata5():
	rows = [version_row(15, 5)]
	for mid, name, fam, ref, app, kind, disp, q, p, i, motor, vs in MODELS:
		lo, hi = ENVELOPES[kind]
		span = vs[0] if vs else 0
		for line, points in ((0, lo), (1, hi)):
			for x, y in points:
				rows.append(rec("HBhffH", mid, 0, line, x, y, span))
	return rows


def day_night():
	return [rec("B25si12f12i12i", len(name), s(name, 25), tag, *(temps + days + nights))
		for name, tag, temps, days, nights in DAY_NIGHT]


def draw6():
	return [bytes(83)] + [rec("H35s40s3s1s2s", i, s(f, 35), s(c, 40), s(e, 3), s(k, 1), s(sk, 2)) for i, f, c, e, k, sk in DRAWINGS]


def cond5():
	return [version_row(267, 52)] + [rec("H25sxhH20sffHHHH40sxxBfH35sBcBf100sBHfB",
		uid, s(name, 25), fam, comp, bytes([motor]) + bytes(19), rate, fan, uid, 0, 0, 0, b"", 0, pmax, 0, b"",
		sepr, b"D", 0, 0.0, b"", 1, 0, 0.0, 0)
		for uid, name, fam, comp, motor, rate, fan, pmax, sepr in [u + (2,) for u in UNITS] + SEPR_UNITS]


def obbemex_mod():
	return [version_row(259, 60)] + [rec("HH25s25shhhffhhh40s35s100sBBBBfBB",
		cid, cid, s(name, 25), s(orifice, 25), fam, ref, cid, nominal, kp, 0, 0, 0, b"", b"", b"", 1, 1, 0, 1, kv, 1, 1)
		for cid, name, orifice, fam, ref, nominal, kp, kv in COMPONENTS]


def alcokorr5():
	return [version_row(261, 5)] + [rec("hhcff31d", i, ref, c.encode(), liq, evap, *(f + [0.0] * (31 - len(f))))
		for i, ref, c, liqs, evap, f in CORRECTIONS for liq in liqs]


def tech(length, text):
	return lambda rows: [version_row(length, length - 4)] + [rec("HH%dsf" % text, i, h, s(t, text), v) for i, h, t, v in rows]


def version_only(length, at):
	return lambda: [version_row(length, at)]


def empty():
	return []


FILES = {
	"header5.DWM": header5, "envtype5.DWM": envtype5, "motcod5.DWM": motcod5, "Draw6.DWM": draw6,
	"comp5.DWM": comp5, "crate5.DWM": crate5, "rpmdata.DWM": rpmdata, "envdata5.DWM": envdata5,
	"condmod.DWM": empty, "ctrlset.DWM": empty, "condSysCh.DWM": empty,
	"cond5.DWM": cond5, "alcokorr5.DWM": alcokorr5, "obbemexMod.DWM": obbemex_mod,
	"header25.DWM": lambda: [bytes(4)] + [rec("Hcc", i, t.encode(), k.encode()) for i, t, k in TECH_HEADERS],
	"compTech5.DWM": lambda: tech(73, 65)(COMP_TECH), "condTech5.DWM": lambda: tech(43, 35)(COND_TECH),
	"access5.DWM": lambda: [bytes(8)] + [rec("HHHcc", i, h, r, t.encode(), d.encode()) for i, h, r, t, d in ACCESSORIES],
	"alcotech.DWM": version_only(133, 129),
	"bomdata.DWM": lambda: [rec("HcB10s50sii", i, c.encode(), k, s(n, 10), s(d, 50), 0, 0) for i, c, k, n, d in BOM],
	"dayNight.dat": day_night, "alcoadafit.DWM": empty,
}
SIZES = {"header5.DWM": 50, "envtype5.DWM": 89, "motcod5.DWM": 83, "comp5.DWM": 269, "crate5.DWM": 642,
	"rpmdata.DWM": 324, "envdata5.DWM": 15, "dayNight.dat": 174, "Draw6.DWM": 83, "cond5.DWM": 267,
	"obbemexMod.DWM": 259, "header25.DWM": 4, "compTech5.DWM": 73, "condTech5.DWM": 43, "access5.DWM": 8,
	"bomdata.DWM": 72}

if __name__ == "__main__":
	os.makedirs(OUT, exist_ok=True)
	for file, make in FILES.items():
		rows = make()
		for row in rows:
			assert len(row) == SIZES.get(file, len(row)), (file, len(row))
		with open(os.path.join(OUT, file), "wb") as f:
			f.write(b"".join(rows))
