#!/usr/bin/env python3
# Stands in for the back office (https://backoffice.example) that ExcelConnect talks to:
#   POST /api/v1/token        JSON {"OrganizationNumber", "Secret"} -> {"Token"}; 401 for any other pair
#   POST /api/v1/upload-logs  multipart fileName, application, file with "Authorization: Bearer <token>";
#                             stores the file as FOLDER/uploads/<application>/<fileName>
#   GET  /manual/<name>       serves FOLDER/manual/<name> (the program's manual)
# Usage: backoffice.py PORT FOLDER ORGNUMBER SECRET   (listens on 127.0.0.1)
import email.parser
import email.policy
import json
import os
import sys
import uuid
from http.server import BaseHTTPRequestHandler, HTTPServer

port, folder, org_number, secret = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]
tokens = set()


class Handler(BaseHTTPRequestHandler):
    def reply(self, status, body=b"", content_type="application/json"):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if self.path == "/api/v1/token":
            request = json.loads(body)
            if request.get("OrganizationNumber") != org_number or request.get("Secret", "").lower() != secret.lower():
                return self.reply(401)
            token = uuid.uuid4().hex
            tokens.add(token)
            return self.reply(200, json.dumps({"Token": token}).encode())
        if self.path == "/api/v1/upload-logs":
            if self.headers.get("Authorization", "").removeprefix("Bearer ") not in tokens:
                return self.reply(401)
            form = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
                b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n" + body)
            fields = {p.get_param("name", header="content-disposition"): p.get_payload(decode=True) for p in form.iter_parts()}
            target = os.path.join(folder, "uploads", os.path.basename(fields["application"].decode()))
            os.makedirs(target, exist_ok=True)
            with open(os.path.join(target, os.path.basename(fields["fileName"].decode())), "wb") as f:
                f.write(fields["file"])
            return self.reply(200)
        self.reply(404)

    def do_GET(self):
        path = os.path.join(folder, "manual", os.path.basename(self.path))
        if not self.path.startswith("/manual/") or not os.path.isfile(path):
            return self.reply(404)
        with open(path, "rb") as f:
            self.reply(200, f.read(), "application/octet-stream")


HTTPServer(("127.0.0.1", port), Handler).serve_forever()
