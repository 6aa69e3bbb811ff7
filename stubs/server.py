#!/usr/bin/env python3
"""Stand-in for SolraRix's four web services and its sign-in/billing, on 127.0.0.1 (Python 3 stdlib):
  /peltevo/api/v1    sign-in, unit catalogue, per-account kvstore, test-only calls (Program.PeltevoApi)
  /devicehub/api/v1  the account's saved headsets (Program.DeviceHubApi)
  /lessons/api       one lesson plan's units and students (Program.LessonsApi)
  /lessons-api/api   teachers, students, lesson plans, progress (Program.LessonsDataApi)
State is a copy of the JSON files in data/ beside this script, kept in memory and never written back.
Every account is unsubscribed; only POST /peltevo/api/v1/__test/account changes that, and
POST /peltevo/api/v1/__test/reset reloads the data files.
Usage: server.py [port]  (or env SOLRARIX_PORT, default 8700); env SOLRARIX_INSTALL_ROOT (default
/tmp/solrarix-programs/) replaces "{INSTALL_ROOT}" in the catalogue's InstallPath values."""
import json
import os
import re
import secrets
import sys
import threading
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
INSTALL_ROOT = os.path.join(os.environ.get("SOLRARIX_INSTALL_ROOT", "/tmp/solrarix-programs/"), "")
PUBLIC = ["UserID", "Name", "RegisterDate", "IsSubbed", "ExpirationDate", "MaxMachines", "FirstName", "LastName",
          "Company", "Email", "Recurring", "Trial", "PastTrial", "Type"]
OK = {"status": "ok"}
lock = threading.Lock()
state = {}
sessions = {}  # token -> (kind "nexus" or "user", username); kept across a reset


def load():
    state.clear()
    for name in ["accounts", "units", "kvstore", "devices", "lessonplans", "relationships", "progress"]:
        with open(os.path.join(DATA, name + ".json")) as f:
            state[name] = json.load(f)
    for unit in state["units"]:
        for build in unit["builds"]:
            if "InstallPath" in build:
                build["InstallPath"] = build["InstallPath"].replace("{INSTALL_ROOT}", INSTALL_ROOT)


class Fail(Exception):
    def __init__(self, code, message):
        Exception.__init__(self, message)
        self.code = code


def account(key, value):
    for acc in state["accounts"]:
        if acc[key] == value:
            return acc
    raise Fail(404, "No such account")


def public(acc):
    return {k: acc[k] for k in PUBLIC}


def plan(plan_id):
    for p in state["lessonplans"]:
        if str(p["ID"]) == plan_id:
            return p
    raise Fail(404, "No such lesson plan")


def plan_info(p):
    return {"ID": p["ID"], "Name": p["Name"], "TeacherID": p["TeacherID"]}


def own_plan(me, plan_id):
    p = plan(plan_id)
    if p["TeacherID"] != me["UserID"]:
        raise Fail(403, "Not your lesson plan")
    return p


def unit_id(form):
    uid = int(form.get("unit", "-1"))
    if not 0 <= uid < len(state["units"]):
        raise Fail(400, "No such unit")
    return uid


def drop_progress(**match):
    state["progress"] = [n for n in state["progress"] if any(n[k] != v for k, v in match.items())]


def peltevo(method, path, form, me):
    if method == "GET" and path == "/units":
        return state["units"]
    m = re.fullmatch(r"/kvstore/([^/]+)", path)
    if m:
        store = state["kvstore"].setdefault(me["username"], {})
        if method == "GET":
            return {"value": store.get(m.group(1), "[]")}
        if method == "POST":
            store[m.group(1)] = form.get("value", "")
            return OK
    raise Fail(404, "Not found")


def devicehub(method, path, form, me):
    devices = state["devices"].setdefault(me["username"], [])
    if method == "GET" and path == "/devices":
        return devices
    if method == "POST" and path == "/devices/register":
        fields = {k: form.get(k, "") for k in ["name", "make", "model", "type", "serial"]}
        same = [d for d in devices if d["serial"] == fields["serial"]]
        if same:
            same[0].update(fields)
        else:
            ids = [int(d["id"]) for ds in state["devices"].values() for d in ds]
            same = [dict(fields, id=str(max(ids + [0]) + 1))]
            devices.append(same[0])
        return {"id": same[0]["id"]}
    if method == "POST" and path in ("/devices/remove", "/devices/change-name"):
        found = [d for d in devices if d["id"] == form.get("id")]
        if not found:
            raise Fail(404, "No such device")
        if path == "/devices/remove":
            devices.remove(found[0])
        else:
            found[0]["name"] = form.get("name", "")
        return OK
    raise Fail(404, "Not found")


def lessons(method, path, form, me):
    m = re.fullmatch(r"/lessonplans/([^/]+)/(units|students)(?:/(add|remove|reorder))?", path)
    if not m:
        raise Fail(404, "Not found")
    plan_id, what, action = m.groups()
    if action is None and method == "GET":
        p = plan(plan_id)
        if me["UserID"] != p["TeacherID"] and me["UserID"] not in p["students"]:
            raise Fail(403, "Not your lesson plan")
        if what == "units":
            return [{"UnitID": u, "Name": state["units"][u]["Name"]} for u in p["units"]]
        return [public(account("UserID", s)) for s in p["students"]]
    if method != "POST" or action is None:
        raise Fail(404, "Not found")
    p = own_plan(me, plan_id)
    if what == "units":
        uid = unit_id(form)
        if action == "add":
            if uid in p["units"]:
                raise Fail(409, "The unit is already in the lesson plan")
            p["units"].insert(int(form.get("placement", len(p["units"]))), uid)
        elif action == "remove":
            if uid not in p["units"]:
                raise Fail(404, "The unit is not in the lesson plan")
            p["units"].remove(uid)
            drop_progress(PlanID=p["ID"], UnitID=uid)
        else:
            old, new = int(form.get("placement_old", -1)), int(form.get("placement_new", -1))
            if not (0 <= old < len(p["units"]) and 0 <= new < len(p["units"]) and p["units"][old] == uid):
                raise Fail(409, "Placement does not match the lesson plan")
            p["units"][old], p["units"][new] = p["units"][new], p["units"][old]
        return OK
    if action == "reorder":
        raise Fail(404, "Not found")
    sid = form.get("student", "")
    if action == "add":
        if {"TeacherID": me["UserID"], "StudentID": sid} not in state["relationships"]:
            raise Fail(403, "Not your student")
        if sid in p["students"]:
            raise Fail(409, "The student is already on the lesson plan")
        p["students"].append(sid)
    else:
        if sid not in p["students"]:
            raise Fail(404, "The student is not on the lesson plan")
        p["students"].remove(sid)
        drop_progress(PlanID=p["ID"], StudentID=sid)
    return OK


def lessons_data(method, path, form, me):
    mine = me["UserID"]
    m = re.fullmatch(r"/relationships/(?:(teacher)/([^/]+)/students|(student)/([^/]+)/teachers)(?:/([^/]+))?", path)
    if m:
        role, uid, other = m.group(1) or m.group(3), m.group(2) or m.group(4), m.group(5)
        if uid != mine:
            raise Fail(403, "Not your account")
        mate = "StudentID" if role == "teacher" else "TeacherID"
        links = [r for r in state["relationships"] if r[role.capitalize() + "ID"] == uid]
        if method == "GET" and other is None:
            return [public(account("UserID", r[mate])) for r in links]
        if method == "DELETE" and role == "teacher" and other is not None:
            link = {"TeacherID": uid, "StudentID": other}
            if link not in state["relationships"]:
                raise Fail(404, "No such student")
            state["relationships"].remove(link)
            for p in state["lessonplans"]:
                if p["TeacherID"] == uid and other in p["students"]:
                    p["students"].remove(other)
                    drop_progress(PlanID=p["ID"], StudentID=other)
            return OK
        raise Fail(404, "Not found")
    m = re.fullmatch(r"/lessonplans/(teacher|student)/([^/]+)", path)
    if m and method == "GET":
        role, uid = m.groups()
        if uid != mine:
            raise Fail(403, "Not your account")
        key = (lambda p: p["TeacherID"] == uid) if role == "teacher" else (lambda p: uid in p["students"])
        return [plan_info(p) for p in state["lessonplans"] if key(p)]
    if method == "POST" and path == "/lessonplans/create":
        if me["Type"] != "Teacher" or form.get("teacher") != mine:
            raise Fail(403, "Only the teacher may create a lesson plan")
        new_id = max([p["ID"] for p in state["lessonplans"]] + [0]) + 1
        state["lessonplans"].append({"ID": new_id, "Name": form.get("name", ""), "TeacherID": mine,
                                     "units": [], "students": []})
        return {"id": new_id}
    m = re.fullmatch(r"/lessonplans/([^/]+)", path)
    if m and method == "DELETE":
        p = own_plan(me, m.group(1))
        state["lessonplans"].remove(p)
        drop_progress(PlanID=p["ID"])
        return OK
    m = re.fullmatch(r"/lessonplans/([^/]+)/student/([^/]+)/status", path)
    if m and method == "GET":
        p, sid = plan(m.group(1)), m.group(2)
        if mine not in (p["TeacherID"], sid) or sid not in p["students"]:
            raise Fail(403, "Not your lesson plan")
        done = {n["UnitID"]: n["Complete"] for n in state["progress"] if n["PlanID"] == p["ID"] and n["StudentID"] == sid}
        # One node per unit of the plan, in the plan's order (the client copies them by position).
        return [{"UnitID": u, "Complete": done.get(u, False)} for u in p["units"]]
    m = re.fullmatch(r"/lessonplans/([^/]+)/students/status", path)
    if m and method == "POST":
        p, sid, uid = plan(m.group(1)), form.get("student", ""), unit_id(form)
        if mine not in (p["TeacherID"], sid) or sid not in p["students"]:
            raise Fail(403, "Not your lesson plan")
        if uid not in p["units"] or form.get("action") not in ("create", "update"):
            raise Fail(400, "The unit is not in the lesson plan")
        drop_progress(PlanID=p["ID"], StudentID=sid, UnitID=uid)
        state["progress"].append({"PlanID": p["ID"], "StudentID": sid, "UnitID": uid,
                                  "Complete": form.get("complete", "").lower() == "true"})
        return OK
    raise Fail(404, "Not found")


def test_call(method, path, form, me):
    if method == "POST" and path == "/__test/reset":
        load()
        return OK
    if method == "POST" and path == "/__test/account":
        acc = account("username", form.get("username"))
        for k, v in form.items():
            if k in PUBLIC and k not in ("UserID", "Type"):
                acc[k] = v.lower() == "true" if isinstance(acc[k], bool) else int(v) if isinstance(acc[k], int) else v
        return public(acc)
    raise Fail(404, "Not found")


def sign_in(form):
    acc = [a for a in state["accounts"] if a["username"] == form.get("username") and a["password"] == form.get("password")]
    if not acc:
        raise Fail(401, "Invalid user name or password")
    tokens = {}
    for kind in ["nexus", "user"]:
        tokens[kind] = secrets.token_hex(16)
        sessions[tokens[kind]] = (kind, acc[0]["username"])
    return {"nexusToken": tokens["nexus"], "userToken": tokens["user"], "account": public(acc[0])}


# prefix -> (handler, kind of token it takes)
SERVICES = [("/peltevo/api/v1", peltevo, "nexus"), ("/devicehub/api/v1", devicehub, "nexus"),
            ("/lessons/api", lessons, "user"), ("/lessons-api/api", lessons_data, "user")]


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # answers "Expect: 100-continue" at once

    def handle_any(self):
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8", "replace")
        path = re.sub("/+", "/", urllib.parse.urlsplit(self.path).path)  # UpdateDeviceJson sends "v1//devices"
        form = dict(urllib.parse.parse_qsl(raw, keep_blank_values=True))
        try:
            with lock:
                if path == "/peltevo/api/v1/auth/login" and self.command == "POST":
                    return self.reply(200, sign_in(form))
                if path.startswith("/peltevo/api/v1/__test/"):
                    return self.reply(200, test_call(self.command, path[len("/peltevo/api/v1"):], form, None))
                for prefix, handler, kind in SERVICES:
                    if path.startswith(prefix + "/"):
                        auth = self.headers.get("Authorization", "")
                        session = sessions.get(auth[len("Bearer "):]) if auth.startswith("Bearer ") else None
                        if session is None or session[0] != kind:
                            raise Fail(401, "Unauthorized")
                        me = account("username", session[1])
                        return self.reply(200, handler(self.command, path[len(prefix):], form, me))
                raise Fail(404, "Not found")
        except Fail as e:
            self.reply(e.code, {"message": str(e)})
        except (ValueError, KeyError) as e:
            self.reply(400, {"message": "Bad request: %s" % e})

    do_GET = do_POST = do_DELETE = do_PUT = handle_any

    def reply(self, code, body):
        data = (body if isinstance(body, str) else json.dumps(body, separators=(",", ":"))).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    load()
    port = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("SOLRARIX_PORT", "8700"))
    print("SolraRix service stand-in on http://127.0.0.1:%d/" % port, flush=True)
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
