#!/usr/bin/env python3
"""Stand-in for the maker's update feed and news servers, which can't be reached here. It is not
the real service: it serves two plain files that a maintainer edits, from the folder beside it
(or the folder given):

  GET /update.xml  the <UpdateInfo> document UpdateChecker (BrinoTra.Main) reads: version, date, comments,
                   url of the download page. At this program's version the Help menu answers
                   "No Updates Were Found"; a higher version is offered as an update.
  GET /news.xml    the news document NewsChecker (BrinoTra.Types) reads: <News DateTime="..."> elements,
                   newest first, each holding the news text (HTML).

Start: python3 stubs/UpdateFeed/feed_service.py [port] [folder]
       (default port 8751, which the UpdateFeedUrl setting of BrinoTra.Main points at; the news is read
       from http://127.0.0.1:8751/news.xml once MELRIREXNewsUrl.txt in the machine-wide data
       folder names it).
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FILES = ("update.xml", "news.xml")


class Handler(BaseHTTPRequestHandler):
    folder = os.path.dirname(os.path.abspath(__file__))

    def do_GET(self):
        name = self.path.split("?")[0].lstrip("/")
        path = os.path.join(self.folder, name)
        if name not in FILES or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as feed:
            data = feed.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8751
    if len(sys.argv) > 2:
        Handler.folder = sys.argv[2]
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    server.serve_forever()


if __name__ == "__main__":
    main()
