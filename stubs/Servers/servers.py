#!/usr/bin/env python3
"""Stand-ins, on 127.0.0.1, for the outside servers the program calls (unreachable here):
  /eric/...      the vendor's tax relay (Konstanten.EricAdresse): POST /abschluss checks a submission
                 and answers with a protocol or the error; GET /finanzaemter the tax-office list
                 (from Utilities/src/ElsterFinanzaemter.cs); GET /stnr the 13-digit ELSTER tax number
  /ecb/...       the ECB exchange-rate REST service (SDMX-JSON from kurse.csv)
  /update/...    the update server: /version (version.txt) and the setup file
  /plz/...       the postcode list download (plz.csv)
  /lizenz        the licence server: refuses every registration
Usage: servers.py [port]   (0 or none: a free port). Prints the export lines that point the program
at it (CALRIRO_*_URL), then serves until killed."""
import base64, csv, datetime, hashlib, json, os, re, subprocess, sys, tempfile
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

HIER = os.path.dirname(os.path.abspath(__file__))
FA_DATEI = os.path.join(HIER, "..", "..", "Utilities", "src", "ElsterFinanzaemter.cs")
# first digits of the 4-digit office number -> Land (ELSTER's unified tax number: office + 0 + district + number + check digit)
LAENDER = {"10": "Saarland", "11": "Berlin", "21": "Schleswig-Holstein", "22": "Hamburg", "23": "Niedersachsen",
           "24": "Bremen", "26": "Hessen", "27": "Rheinland-Pfalz", "28": "Baden-Württemberg", "30": "Brandenburg",
           "31": "Sachsen-Anhalt", "32": "Sachsen", "40": "Mecklenburg-Vorpommern", "41": "Thüringen",
           "5": "Nordrhein-Westfalen", "9": "Bayern"}


def finanzaemter():
    text = open(FA_DATEI, encoding="utf-8-sig").read()
    return [(int(nr), int(plz4), name) for nr, plz4, name in re.findall(r'new Finanzamt\((\d+), (\d+), "([^"]*)"\)', text)]


def land(fanr):
    s = "%04d" % fanr
    return LAENDER.get(s[:2]) or LAENDER.get(s[:1])


def elster_stnr(stnr, fanr):
    """13 digits FFFF0BBBUUUUP (NRW FFFF0BBBBUUUP) from the Land's own form and the office number."""
    if fanr not in {f[0] for f in finanzaemter()}:
        return None
    teile = re.split(r"[/ ]", stnr.strip())
    if land(fanr) == "Baden-Württemberg" and len(teile) == 2 and len(teile[0]) == 5:  # FFBBB/UUUUP
        teile = [teile[0][:2], teile[0][2:], teile[1]]
    if land(fanr) == "Rheinland-Pfalz" and len(teile) == 4:  # FF/BBB/UUUU/P
        teile = [teile[0], teile[1], teile[2] + teile[3]]
    if len(teile) != 3 or not all(t.isdigit() for t in teile) or not teile[0].endswith(str(fanr)[-2:]):
        return None
    nrw = land(fanr) == "Nordrhein-Westfalen"
    if (len(teile[1]), len(teile[2])) != ((4, 4) if nrw else (3, 5)):
        return None
    return "%04d0%s%s" % (fanr, teile[1], teile[2])


def kurse(waehrung, von, bis, letzte):
    with open(os.path.join(HIER, "kurse.csv"), encoding="utf-8") as f:
        rows = [(r["datum"], float(r["kurs"])) for r in csv.DictReader(f) if r["waehrung"] == waehrung]
    rows = sorted(r for r in rows if (not von or r[0] >= von) and (not bis or r[0] <= bis))
    return rows[-letzte:] if letzte else rows


def ecb(pfad, q):
    # /service/data/EXR/D.{to}.{from}.SP00.A
    m = re.fullmatch(r"/service/data/EXR/D\.(\w+)\.EUR\.SP00\.A", pfad)
    if not m:
        return 404, "text/plain", b"No results found."
    von = q.get("startPeriod", [""])[0]
    bis = q.get("endPeriod", [""])[0]
    bis = bis + "-31" if len(bis) == 7 else bis
    obs = kurse(m.group(1), von, bis, int(q.get("lastNObservations", ["0"])[0]))
    if not obs:
        return 404, "text/plain", b"No results found."
    werte = [{"id": d, "name": d, "start": d + "T00:00:00.000+01:00", "end": d + "T23:59:59.999+01:00"} for d, _ in obs]
    antwort = {"header": {"id": hashlib.md5(pfad.encode()).hexdigest(), "test": False,
                          "prepared": datetime.datetime.now().isoformat()},
               "dataSets": [{"action": "Replace", "series": {"0:0:0:0:0": {
                   "observations": {str(i): [k] for i, (_, k) in enumerate(obs)}}}}],
               "structure": {"dimensions": {"observation": [
                   {"id": "TIME_PERIOD", "name": "Time period or range", "role": "time", "values": werte}]}}}
    return 200, "application/json", json.dumps(antwort).encode()


def pdf(zeilen):
    """One A4 page of text lines (Helvetica, WinAnsi)."""
    def esc(s):
        return s.replace("\\", "\\\\").replace("(", "\\(").replace(")", "\\)")
    inhalt = "BT /F1 10 Tf 50 800 Td 14 TL " + " ".join("(%s) '" % esc(z) for z in zeilen) + " ET"
    inhalt = inhalt.encode("cp1252", "replace")
    objekte = [b"<< /Type /Catalog /Pages 2 0 R >>", b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
               b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
               b"<< /Length %d >>\nstream\n" % len(inhalt) + inhalt + b"\nendstream",
               b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"]
    out, lagen = bytearray(b"%PDF-1.4\n"), []
    for i, o in enumerate(objekte, 1):
        lagen.append(len(out))
        out += b"%d 0 obj\n" % i + o + b"\nendobj\n"
    xref = len(out)
    out += b"xref\n0 %d\n0000000000 65535 f \n" % (len(objekte) + 1) + b"".join(b"%010d 00000 n \n" % p for p in lagen)
    out += b"trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (len(objekte) + 1, xref)
    return bytes(out)


def fehler(code, text):
    xml = "<EricBearbeiteVorgang><FehlerRegelpruefung><Text>%s</Text></FehlerRegelpruefung></EricBearbeiteVorgang>" % text
    return {"rueckgabeStr": code, "rueckgabeXml": xml, "pdf": "", "fehlertext": text, "serverAntwortXml": xml}


def abschluss(s):
    """Checks a submission as the relay does before it hands it to ERiC; answers with the protocol."""
    s = {k.lower(): v for k, v in s.items()}
    art = s.get("datenart") or ""
    if not re.fullmatch(r"UStVA|ZM|Bilanz_\d+\.\d+", art):
        return fehler("ERIC_GLOBAL_UNGUELTIGE_DATENART", "Unbekannte Datenart: %s" % art)
    try:
        daten = base64.b64decode(s.get("daten") or "", validate=True).decode("utf-8")
    except ValueError:
        return fehler("ERIC_GLOBAL_UNGUELTIGER_PARAMETER", "Daten sind nicht Base64-kodiert.")
    if not isinstance(s.get("testmerker"), bool):
        return fehler("ERIC_GLOBAL_UNGUELTIGER_PARAMETER", "Testmerker fehlt.")
    if art == "ZM":  # the recapitulative statement goes as the BZSt's CSV: a header line, then country;VAT ID;amount;kind
        zeilen = [z for z in daten.splitlines() if z.strip()]
        if len(zeilen) < 2 or not all(re.match(r'^[A-Z]{2};"?[A-Z0-9]+"?;-?\d+;[LSD]?;?$', z) for z in zeilen[1:]):
            return fehler("ERIC_GLOBAL_PRUEF_FEHLER", "Die Zeilen der ZM haben nicht das Format Land;USt-IdNr.;Betrag;Art.")
        inhalt = ["%s  %s  %s EUR  %s" % tuple(z.split(";")[:4]) for z in zeilen[1:]]
        stnr = s.get("stnr") or ""
    else:
        try:
            wurzel = ET.fromstring(daten)
        except ET.ParseError as e:
            return fehler("ERIC_GLOBAL_XML_FEHLER", "Die Daten sind kein gültiges XML: %s" % e)
        felder = [(e.tag.split("}")[-1].split(".")[-1], (e.text or "").strip()) for e in wurzel.iter()]
        stnr = next((t for n, t in felder if n in ("Steuernummer", "ST13")), "")
        inhalt = ["%s: %s" % (n, t) for n, t in felder if re.fullmatch(r"Kz\d\d|Jahr|Zeitraum", n)] or \
                 ["%s Werte" % sum(1 for n, t in felder if re.fullmatch(r"-?\d+(\.\d+)?", t))]
    if not s.get("stnr") or not (art == "ZM" or re.fullmatch(r"\d{13}", stnr)):
        return fehler("ERIC_GLOBAL_STEUERNUMMER_UNGUELTIG", "Steuernummer fehlt oder ist nicht 13-stellig.")
    amt = re.split(r"[/ ]", stnr)[0][-3:] if art == "ZM" else stnr[1:4]
    if amt == "198" and not s["testmerker"]:  # x198: the Länder's test tax offices
        return fehler("ERIC_GLOBAL_TESTMERKER_UNGUELTIG", "Die Test-Steuernummer darf nur mit Testmerker gesendet werden.")
    if not s.get("zertifikat") or not s.get("zertifikatpin"):
        return fehler("ERIC_CRYPT_E_NO_SIG_ENC_KEY", "Zertifikat oder PIN fehlt.")
    with tempfile.NamedTemporaryFile(suffix=".pfx") as f:
        f.write(base64.b64decode(s["zertifikat"]))
        f.flush()
        ok = subprocess.run(["openssl", "pkcs12", "-in", f.name, "-noout", "-passin", "pass:" + s["zertifikatpin"]],
                            capture_output=True).returncode == 0
    if not ok:
        return fehler("ERIC_CRYPT_E_PIN_WRONG", "Das Zertifikat lässt sich mit dieser PIN nicht öffnen.")
    jetzt = datetime.datetime.now().strftime("%Y%m%d%H%M%S")
    ticket = hashlib.sha1((jetzt + daten).encode()).hexdigest()[:24]
    test = "700000004" if s["testmerker"] else ""
    kopf = "<TransferHeader><DatenArt>%s</DatenArt><TransferTicket>%s</TransferTicket><Testmerker>%s</Testmerker>" \
           "<EingangsDatum>%s</EingangsDatum></TransferHeader>" % (art, ticket, test, jetzt)
    protokoll = ["Übertragungsprotokoll %s%s" % (art, " (Testfall)" if test else ""), "Steuernummer: " + stnr,
                 "Wirtschaftsjahr: %s" % s.get("wj"), "Transferticket: " + ticket, "Eingang: " + jetzt, ""] + inhalt
    return {"rueckgabeStr": "ok", "rueckgabeXml": "<EricBearbeiteVorgang>%s</EricBearbeiteVorgang>" % kopf,
            "pdf": base64.b64encode(pdf(protokoll)).decode(), "fehlertext": "",
            "serverAntwortXml": "<Elster>%s</Elster>" % kopf}


class Handler(BaseHTTPRequestHandler):
    def antworten(self, status, typ, daten):
        self.send_response(status)
        self.send_header("Content-Type", typ)
        self.send_header("Content-Length", str(len(daten)))
        self.end_headers()
        self.wfile.write(daten)

    def do_GET(self):
        url = urlparse(self.path)
        q = parse_qs(url.query)
        teil, _, rest = url.path.lstrip("/").partition("/")
        if teil == "ecb":
            return self.antworten(*ecb("/" + rest, q))
        if teil == "eric" and rest == "finanzaemter":
            liste = [{"Name": n, "BuFaNr": nr, "Adressen": [{"Ort": n, "PLZ": plz4 * 10, "Typ": 0}],
                      "Hauptstelle": {"BuFaNr": str(nr), "Name": n}} for nr, plz4, n in finanzaemter()]
            return self.antworten(200, "application/json", json.dumps(liste).encode())
        if teil == "eric" and rest == "stnr":
            fanr = q.get("fanr", ["0"])[0]
            nr = elster_stnr(q.get("stnr", [""])[0], int(fanr) if fanr.isdigit() else 0)
            return self.antworten(200 if nr else 404, "text/plain", (nr or "Steuernummer unbekannt").encode())
        if teil == "update" and rest == "version":
            return self.antworten(200, "text/plain", open(os.path.join(HIER, "version.txt"), "rb").read().strip())
        if teil == "update" and rest.endswith("Setup.exe"):  # the setup of the version above
            version = open(os.path.join(HIER, "version.txt")).read().strip()
            return self.antworten(200, "application/octet-stream", ("%s %s\n" % (rest, version)).encode() * 2000)
        if teil == "plz":
            return self.antworten(200, "text/csv", open(os.path.join(HIER, "plz.csv"), "rb").read())
        if teil == "lizenz":
            return self.antworten(200, "text/plain", b"abgelehnt")
        self.antworten(404, "text/plain", b"unbekannt")

    def do_POST(self):
        if self.path.rstrip("/") != "/eric/abschluss":
            return self.antworten(404, "text/plain", b"unbekannt")
        try:
            s = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        except ValueError:
            return self.antworten(400, "text/plain", b"kein JSON")
        self.antworten(200, "application/json", json.dumps(abschluss(s)).encode())


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
    basis = "http://127.0.0.1:%d" % server.server_address[1]
    for name, pfad in (("ERIC", "/eric"), ("ECB", "/ecb"), ("UPDATE", "/update"), ("PLZ", "/plz/zuordnung_plz_ort.csv"), ("LIZENZ", "")):
        print("export CALRIRO_%s_URL=%s%s" % (name, basis, pfad))
    sys.stdout.flush()
    server.serve_forever()
