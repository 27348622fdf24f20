#!/usr/bin/env python3
"""Stand-in for the preset server: serves a folder (preset_list.json, samples/NAME.wav) over HTTP.

The app reaches it through the standard proxy setting, http_proxy=http://127.0.0.1:PORT, so the
request line holds the whole URL; only its path is used. What the folder lacks gets 404.
Usage: python3 stubs/preset_server.py FOLDER [PORT]   (PORT 0 takes a free port; the port is printed)
"""
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = urllib.parse.urlsplit(self.path).path
        file = os.path.realpath(os.path.join(ROOT, path.lstrip("/")))
        if not file.startswith(ROOT + os.sep) or not os.path.isfile(file):
            self.send_error(404)
            return
        with open(file, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ROOT = os.path.realpath(sys.argv[1])
server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 8080), Handler)
print("serving", ROOT, "on port", server.server_address[1], flush=True)
server.serve_forever()
