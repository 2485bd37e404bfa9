# Stand-in for the Locanto site: serves search list pages of ad links and ad pages (name and phone)
# from its own few ads, on 127.0.0.1. Usage: python3 stubs/site.py PORT
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

ADS = {  # id: (category, title, name, phone)
    "1001": ("autos", "VW Golf", "Anna Berger", "+43 664 1234567"),
    "1002": ("autos", "Audi A4", "Ben Huber", "0664 7654321"),
    "1003": ("autos", "Opel Corsa", "Carla Wolf", "01 5046789"),
    "1004": ("autos", "Fiat Punto", "David Moser", ""),
    "1005": ("autos", "Ford Focus", "Eva Bauer", "0676 1112233"),
    "2001": ("jobs", "Koch gesucht", "Franz Gruber", "0699 4445566"),
}
PER_PAGE = 3


class Site(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        path = url.path.strip("/").split("/")
        query = {k: v[0].lower() for k, v in parse_qs(url.query).items()}
        if path[0] == "q":
            page = int(path[1]) if len(path) > 1 else 1
            hits = [(i, ad) for i, ad in ADS.items() if query.get("query", "") in (ad[0] + " " + ad[1]).lower()
                    and query.get("category", "") in ("", ad[0])][(page - 1) * PER_PAGE:page * PER_PAGE]
            body = "".join(f'<a href="/ID_{i}/{ad[1].replace(" ", "-")}.html">{ad[1]}</a>\n' for i, ad in hits)
        elif path[0][3:] in ADS and path[0].startswith("ID_"):
            ad = ADS[path[0][3:]]
            body = f"<h1>{ad[2]}</h1>\n<p>{ad[1]}</p>\n" + (f'<a href="tel:{ad[3]}">{ad[3]}</a>\n' if ad[3] else "")
        else:
            return self.send_error(404)
        data = f"<html><body>\n{body}</body></html>\n".encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Site).serve_forever()
