#!/usr/bin/env python3
"""Stand-in for the notebook cloud service that the uploader talks to (RestControle.cs).

A small HTTP server on 127.0.0.1 that serves, by POST, the routes the uploader sends and answers
as it parses them: {"status":{"returnCode":0,"returnMessage":""},"result":{...}}.
Accounts come from the command line; each has one drawer and one binder. Tags and uploaded
notebooks (every part's bytes as sent, plus manifest.json) are kept under the data folder.

  python3 stubs/cloud/server.py --port 8650 --data DIR --account MAIL:PASSWORD:COURSEID[:STORAGEBYTES]

courseId[5] 'P' is a Plus account, 'N' a Basic one. --port 0 picks a free port; the first line
printed is "listening on http://127.0.0.1:PORT".
"""
import argparse
import hashlib
import json
import os
import secrets
import sys
import threading
import time
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

API = "/front/api/v1/"
MAX_NOTEBOOKS = 20000
MAX_TAGS = 1000
DEFAULT_STORAGE = 1073741824

RC_PARAM = 1001
RC_AUTH = 2001
RC_NONE_DRAWER = 2103
RC_NONE_BINDER = 2104
RC_NUM_LIMIT = 2204
RC_STORAGE = 2206


class ApiError(Exception):
    def __init__(self, http_status, return_code, message):
        super().__init__(message)
        self.http_status = http_status
        self.return_code = return_code


class Account:
    def __init__(self, number, mail, password, course_id, storage_size, data_dir):
        self.user_id = number
        self.mail = mail
        self.pwd_hash = hashlib.sha256(password.encode("utf-8")).hexdigest()
        self.course_id = course_id
        self.storage_size = storage_size
        self.drawer_id = 100 + number
        self.binder_id = 200 + number
        self.folder = os.path.join(data_dir, str(number))
        self.tags_file = os.path.join(self.folder, "tags.json")
        os.makedirs(os.path.join(self.folder, "notebooks"), exist_ok=True)
        self.tags = {}
        if os.path.exists(self.tags_file):
            with open(self.tags_file, encoding="utf-8") as f:
                self.tags = json.load(f)

    def notebook_dirs(self):
        root = os.path.join(self.folder, "notebooks")
        return [os.path.join(root, name) for name in os.listdir(root)]

    def storage_usage(self):
        used = 0
        for notebook in self.notebook_dirs():
            for name in os.listdir(notebook):
                if name != "manifest.json":
                    used += os.path.getsize(os.path.join(notebook, name))
        return used


class Cloud:
    def __init__(self, accounts, data_dir):
        self.lock = threading.Lock()
        self.sessions = {}
        self.accounts = {}
        for number, spec in enumerate(accounts, start=1):
            parts = spec.split(":")
            if len(parts) not in (3, 4):
                raise SystemExit("--account takes MAIL:PASSWORD:COURSEID[:STORAGEBYTES]: " + spec)
            storage = int(parts[3]) if len(parts) == 4 else DEFAULT_STORAGE
            self.accounts[parts[0]] = Account(number, parts[0], parts[1], parts[2], storage, data_dir)

    def user(self, params):
        key = require(params, "authKey")
        account = self.sessions.get(key)
        if account is None:
            raise ApiError(403, RC_AUTH, "invalid authKey")
        return account

    def auth(self, params):
        mail = require(params, "mailaddress")
        pwd = require(params, "pwd")
        require(params, "apltype")
        account = self.accounts.get(mail)
        if account is None or account.pwd_hash != pwd:
            raise ApiError(403, RC_AUTH, "mail address or password is wrong")
        key = secrets.token_hex(16)
        self.sessions[key] = account
        return {"authkey": key, "userId": account.user_id}

    def logout(self, params):
        self.user(params)
        del self.sessions[params["authKey"]]
        return {}

    def user_info(self, params):
        account = self.user(params)
        return {
            "userId": account.user_id, "userName": account.mail.split("@")[0],
            "mailaddress": account.mail, "courseId": account.course_id,
            "courseName": "Plus" if account.course_id[5:6] == "P" else "Basic",
            "status": 1, "storageUsage": account.storage_usage(), "storageSize": account.storage_size,
            "lastLoginDate": time.strftime("%Y/%m/%d %H:%M:%S"),
        }

    def drawer_list(self, params):
        account = self.user(params)
        return {"storageUsage": account.storage_usage(), "drawer": [{
            "drawerId": account.drawer_id, "drawerTitle": "Drawer", "permission": 1, "sharedFlg": 0,
            "binderCount": 1, "createDate": "", "updateDate": ""}]}

    def binder_list(self, params):
        account = self.user(params)
        check_drawer(account, require(params, "drawerId"))
        return {"drawerId": account.drawer_id, "binder": [{
            "binderId": account.binder_id, "binderTitle": "Binder", "createDate": "", "updateDate": "",
            "notebookCount": len(account.notebook_dirs()), "totalPageNum": 0}]}

    def tag_regist(self, params):
        account = self.user(params)
        text = require(params, "tagText")
        if text not in account.tags:
            if len(account.tags) >= MAX_TAGS:
                raise ApiError(200, RC_NUM_LIMIT, "too many tags")
            account.tags[text] = 1000 * account.user_id + len(account.tags) + 1
            with open(account.tags_file, "w", encoding="utf-8") as f:
                json.dump(account.tags, f, ensure_ascii=False)
        return {"tagId": account.tags[text]}

    def notebook_regist(self, params, files):
        account = self.user(params)
        check_drawer(account, require(params, "drawerId"))
        if require(params, "binderId") != str(account.binder_id):
            raise ApiError(404, RC_NONE_BINDER, "no such binder")
        title = require(params, "notebookTitle")
        page_count = int(require(params, "pageCount"))
        tag_count = int(require(params, "tagCount"))
        tags = [int(require(params, "tagId[%d]" % i)) for i in range(tag_count)]
        unknown = set(tags) - set(account.tags.values())
        if unknown:
            raise ApiError(404, 2108, "no such tag: %s" % sorted(unknown))

        pages, attachments = [], []
        for page in range(page_count):
            count = int(require(params, "attachementCount[%d]" % page))
            for index in range(len(attachments), len(attachments) + count):
                part = files.get("attachementFile[%d]" % index)
                attachments.append({
                    "page": page, "file": part and part[0],
                    "fileType": params.get("fileType[%d]" % index, ""),
                    "timeStamp": params.get("timeStamp[%d]" % index, ""),
                    "exifPhotoDate": params.get("exifPhotoDate[%d]" % index, ""),
                })
            writing = files.get("writingText[%d]" % page)
            pages.append({"pageNo": require(params, "pageNo[%d]" % page), "attachmentCount": count,
                          "writingText": writing and writing[0],
                          "writingFileType": params.get("writingFileType[%d]" % page, "")})

        if len(account.notebook_dirs()) >= MAX_NOTEBOOKS:
            raise ApiError(200, RC_NUM_LIMIT, "too many notebooks")
        size = sum(len(data) for _, data in files.values())
        if account.storage_usage() + size > account.storage_size:
            raise ApiError(200, RC_STORAGE, "storage is full")

        notebook_id = account.user_id * 100000 + len(account.notebook_dirs()) + 1
        folder = os.path.join(account.folder, "notebooks", str(notebook_id))
        os.makedirs(folder)
        for name, data in files.values():
            with open(os.path.join(folder, name), "wb") as f:
                f.write(data)
        manifest = {"notebookId": notebook_id, "title": title, "drawerId": account.drawer_id,
                    "binderId": account.binder_id, "pages": pages, "attachments": attachments,
                    "tagIds": tags, "thumbnail": files["thumbnail"][0] if "thumbnail" in files else None}
        with open(os.path.join(folder, "manifest.json"), "w", encoding="utf-8") as f:
            json.dump(manifest, f, ensure_ascii=False, indent=1)
        return {"notebookId": notebook_id}


def require(params, name):
    if name not in params:
        raise ApiError(400, RC_PARAM, "missing parameter: " + name)
    return params[name]


def check_drawer(account, drawer_id):
    if drawer_id != str(account.drawer_id):
        raise ApiError(404, RC_NONE_DRAWER, "no such drawer")


def parse_multipart(body, boundary):
    """Returns (fields, files); files maps a field name to (file name, bytes)."""
    fields, files = {}, {}
    for chunk in body.split(b"--" + boundary)[1:]:
        if chunk.startswith(b"--"):
            break
        head, _, data = chunk[2:].partition(b"\r\n\r\n")
        data = data[:-2] if data.endswith(b"\r\n") else data
        disposition = {}
        for line in head.decode("utf-8").split("\r\n"):
            if line.lower().startswith("content-disposition:"):
                for item in line.split(";")[1:]:
                    key, _, value = item.strip().partition("=")
                    disposition[key] = value.strip('"')
        name = disposition.get("name")
        if "filename" in disposition:
            files[name] = (os.path.basename(urllib.parse.unquote(disposition["filename"])), data)
        elif name is not None:
            fields[name] = data.decode("utf-8")
    return fields, files


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    disable_nagle_algorithm = True
    cloud = None

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        content_type = self.headers.get("Content-Type", "")
        files = {}
        if content_type.startswith("multipart/form-data"):
            boundary = content_type.split("boundary=", 1)[1].strip().encode("ascii")
            params, files = parse_multipart(body, boundary)
        else:
            params = {k: v[0] for k, v in urllib.parse.parse_qs(body.decode("utf-8"), keep_blank_values=True).items()}

        routes = {
            "authentication/auth/": self.cloud.auth,
            "authentication/logout/": self.cloud.logout,
            "accountuser/userInfo/": self.cloud.user_info,
            "drawer/list/": self.cloud.drawer_list,
            "binder/list/": self.cloud.binder_list,
            "tag/regist/": self.cloud.tag_regist,
        }
        route = self.path[len(API):] if self.path.startswith(API) else None
        try:
            with self.cloud.lock:
                if route == "notebook/regist/":
                    result = self.cloud.notebook_regist(params, files)
                elif route in routes:
                    result = routes[route](params)
                else:
                    raise ApiError(404, 2102, "no such route: " + self.path)
            self.reply(200, 0, "", result)
        except ApiError as e:
            self.reply(e.http_status, e.return_code, str(e), None)
        except (ValueError, KeyError) as e:
            self.reply(400, RC_PARAM, "bad parameter: %s" % e, None)

    def reply(self, http_status, return_code, message, result):
        answer = {"status": {"returnCode": return_code, "returnMessage": message}}
        if result is not None:
            answer["result"] = result
        data = json.dumps(answer, ensure_ascii=False).encode("utf-8")
        self.send_response(http_status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        sys.stderr.write("cloud: %s\n" % (format % args))


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8650)
    parser.add_argument("--data", required=True, help="folder for tags and uploaded notebooks")
    parser.add_argument("--account", action="append", required=True,
                        help="MAIL:PASSWORD:COURSEID[:STORAGEBYTES]")
    args = parser.parse_args()
    Handler.cloud = Cloud(args.account, args.data)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("listening on http://127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
