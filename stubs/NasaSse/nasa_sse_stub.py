#!/usr/bin/env python3
"""Stand-in for the NASA Surface meteorology and Solar Energy (SSE) service, which can't be
reached here. It computes, from the requested coordinates, the monthly averages that
BrinoTra.Types.NasaWeather.NasaWeather.GetData asks for; nothing is measured or canned.

Request:  GET /sse?lat=<deg>&lon=<deg>&param=<NasaDataType name>
Answer:   text/plain, '#' header lines, a column line, then one line
          "lat lon jan ... dec ann" (kWh/m^2/day, deg C or m/s).

Model: clear-sky beam (Meinel) and diffuse (Liu & Jordan) irradiance integrated over the
mid-month day at the latitude, mixed with an overcast sky by a clear-sky fraction that follows
the subtropical dry belt and the season; temperature and wind from latitude and season.

Start: python3 stubs/NasaSse/nasa_sse_stub.py [port]   (default 8731, the NasaSseUrl setting)
"""
import math
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

MID_DAYS = [17, 47, 75, 105, 135, 162, 198, 228, 258, 288, 318, 344]
PARAMS = {
    "DirectNormalRadiation": "kWh/m^2/day",
    "DiffuseRadiation": "kWh/m^2/day",
    "MaxTemperature": "C",
    "MinTemperature": "C",
    "WindSpeed": "m/s",
}


def season(lat, day, peak_nh):
    """cos of the day's distance from the hemisphere's peak day: 1 at the peak, -1 half a year off."""
    peak = peak_nh if lat >= 0 else peak_nh + 182.5
    return math.cos(2 * math.pi * (day - peak) / 365.0)


def clear_fraction(lat, day):
    """Share of clear sky: high in the subtropical dry belt, higher in summer away from the tropics."""
    a = abs(lat)
    s = 0.35 + 0.35 * math.exp(-((a - 30.0) / 14.0) ** 2)
    s += 0.15 * min(a, 60.0) / 60.0 * season(lat, day, 172)
    return min(0.9, max(0.1, s))


def daily_radiation(lat, day):
    """Daily direct normal and diffuse horizontal irradiation (kWh/m^2) for the day of year."""
    phi = math.radians(lat)
    decl = math.radians(23.45 * math.sin(2 * math.pi * (284 + day) / 365.0))
    i0 = 1367.0 * (1 + 0.033 * math.cos(2 * math.pi * day / 365.0))
    s = clear_fraction(lat, day)
    step = 5.0 / 60.0  # hours
    dni = dhi = 0.0
    t = step / 2
    while t < 24:
        omega = math.radians(15.0 * (t - 12.0))
        cosz = math.sin(phi) * math.sin(decl) + math.cos(phi) * math.cos(decl) * math.cos(omega)
        if cosz > 0:
            zen = math.degrees(math.acos(cosz))
            air_mass = 1.0 / (cosz + 0.50572 * (96.07995 - zen) ** -1.6364)
            beam = i0 * 0.7 ** (air_mass ** 0.678)
            clear_diffuse = i0 * cosz * (0.271 - 0.294 * beam / i0)
            overcast_diffuse = 0.25 * i0 * cosz
            dni += s * beam * step
            dhi += (s * clear_diffuse + (1 - s) * overcast_diffuse) * step
        t += step
    return dni / 1000.0, dhi / 1000.0


def series(param, lat):
    months = []
    for day in MID_DAYS:
        if param in ("DirectNormalRadiation", "DiffuseRadiation"):
            dni, dhi = daily_radiation(lat, day)
            months.append(dni if param == "DirectNormalRadiation" else dhi)
        elif param in ("MaxTemperature", "MinTemperature"):
            a = abs(lat)
            mean = 27.0 - 0.6 * max(0.0, a - 15.0) + 0.25 * a * season(lat, day, 200)
            half_range = (5.0 + 10.0 * clear_fraction(lat, day)) / 2
            months.append(mean + half_range if param == "MaxTemperature" else mean - half_range)
        else:
            s2 = math.sin(math.radians(lat)) ** 2
            months.append(3.0 + 2.5 * s2 - 0.5 * s2 * season(lat, day, 172))
    return months


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        query = parse_qs(url.query)
        try:
            lat = float(query["lat"][0])
            lon = float(query["lon"][0])
            param = query["param"][0]
            if url.path != "/sse" or param not in PARAMS or not -90 <= lat <= 90 or not -180 <= lon <= 180:
                raise ValueError(self.path)
        except (KeyError, ValueError):
            self.send_error(400, "expected /sse?lat=&lon=&param=" + "|".join(PARAMS))
            return
        months = series(param, lat)
        lines = [
            "# Stand-in for NASA Surface meteorology and Solar Energy: computed monthly averages",
            "# Parameter: %s (%s)" % (param, PARAMS[param]),
            "Lat Lon Jan Feb Mar Apr May Jun Jul Aug Sep Oct Nov Dec Ann",
            " ".join(["%.2f" % lat, "%.2f" % lon] + ["%.2f" % v for v in months] + ["%.2f" % (sum(months) / 12)]),
        ]
        body = ("\n".join(lines) + "\n").encode("ascii")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=us-ascii")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8731
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    server.serve_forever()
