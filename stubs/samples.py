#!/usr/bin/env python3
"""Makes the sample files that stand in for SolraRix's blob storage content, as OUT/<container>/<blob>,
from the catalogue data/units.json (seed.js then uploads them to Azurite):
  pcfiles      each PC build's setup program: unitprog/standin.c built with gcc with the build's
               SetupExe, PlayExe, InstallPath ("{INSTALL_ROOT}" = env SOLRARIX_INSTALL_ROOT, default
               /tmp/solrarix-programs/) and Password baked in
  mobilefiles  each APK: a zip holding a text AndroidManifest.xml with package="<PackageName>"
  lessonplans, assessments  small text PDFs;  images  PNG pictures
Setup programs and APKs are padded to FileSize * 1000 bytes, as Downloader's progress math expects.
Usage: samples.py OUT"""
import json
import os
import struct
import subprocess
import sys
import zipfile
import zlib

HERE = os.path.dirname(os.path.abspath(__file__))
INSTALL_ROOT = os.path.join(os.environ.get("SOLRARIX_INSTALL_ROOT", "/tmp/solrarix-programs/"), "")
MANIFEST = """<?xml version="1.0" encoding="utf-8"?>
<manifest xmlns:android="http://schemas.android.com/apk/res/android" package="%s">
  <application android:label="%s">
    <activity android:name="%s"/>
  </application>
</manifest>
"""


def pad(path, size):
    have = os.path.getsize(path)
    if have > size:
        sys.exit("%s is %d bytes, more than FileSize * 1000 = %d" % (path, have, size))
    with open(path, "ab") as f:
        f.write(b"\0" * (size - have))


def setup_program(build, path):
    flags = {"SETUP_EXE": build["SetupExe"], "PLAY_EXE": build["PlayExe"], "PASSWORD": build["Password"],
             "INSTALL_DIR": build["InstallPath"].replace("{INSTALL_ROOT}", INSTALL_ROOT)}
    subprocess.check_call(["gcc", "-Os", "-s", "-o", path, os.path.join(HERE, "unitprog", "standin.c")]
                          + ["-D%s=%s" % (k, json.dumps(v)) for k, v in flags.items()])
    pad(path, build["FileSize"] * 1000)


def apk(unit, build, path):
    activity = "com.unity3d.player.UnityPlayer" + ("NativeActivityPico" if build["Platform"] == "Pico" else "Activity")
    manifest = MANIFEST % (build["PackageName"], unit["Name"], activity)

    def write(filler):
        with zipfile.ZipFile(path, "w", zipfile.ZIP_STORED) as z:
            z.writestr("AndroidManifest.xml", manifest)
            z.writestr("assets/filler.bin", b"\0" * filler)
    write(0)
    filler = build["FileSize"] * 1000 - os.path.getsize(path)
    if filler < 0:
        sys.exit("%s: FileSize too small" % path)
    write(filler)


def pdf(title, lines, path):
    text = "BT /F1 18 Tf 72 720 Td (%s) Tj /F1 12 Tf" % title
    for line in lines:
        text += " 0 -24 Td (%s) Tj" % line
    text += " ET"
    objects = ["<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
               "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R"
               " /Resources << /Font << /F1 5 0 R >> >> >>",
               "<< /Length %d >>\nstream\n%s\nendstream" % (len(text), text),
               "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"]
    out, offsets = "%PDF-1.4\n", []
    for i, body in enumerate(objects, 1):
        offsets.append(len(out))
        out += "%d 0 obj\n%s\nendobj\n" % (i, body)
    xref = len(out)
    out += "xref\n0 %d\n0000000000 65535 f \n" % (len(objects) + 1)
    out += "".join("%010d 00000 n \n" % o for o in offsets)
    out += "trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (len(objects) + 1, xref)
    with open(path, "w") as f:
        f.write(out)


def png(seed, path, width=160, height=120):
    r0, g0, b0 = (seed * 97) % 256, (seed * 57 + 80) % 256, (seed * 31 + 160) % 256
    rows = b"".join(b"\0" + bytes(v for x in range(width) for v in
                                  ((r0 + x) % 256, (g0 + y) % 256, b0 if (x // 20 + y // 20) % 2 else 255 - b0))
                    for y in range(height))

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    with open(path, "wb") as f:
        f.write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
                + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))


def main(out):
    with open(os.path.join(HERE, "data", "units.json")) as f:
        units = json.load(f)
    for container in ["pcfiles", "mobilefiles", "lessonplans", "assessments", "images"]:
        os.makedirs(os.path.join(out, container), exist_ok=True)
    for unit in units:
        for build in unit["builds"]:
            if build["Platform"] == "PC":
                setup_program(build, os.path.join(out, "pcfiles", build["SetupExe"]))
            else:
                apk(unit, build, os.path.join(out, "mobilefiles", build["ApkFile"]))
        if unit["LessonPlan"]:
            pdf(unit["Name"] + " - Lesson Plan", ["Objective: explore the unit in VR.", "Duration: " + unit["Runtime"]],
                os.path.join(out, "lessonplans", unit["LessonPlan"]))
        if unit["Assessment"]:
            pdf(unit["Name"] + " - Assessment", ["1. Name three things you saw.", "2. Explain one of them."],
                os.path.join(out, "assessments", unit["Assessment"]))
        for image in unit["images"]:
            png(unit["UnitID"] + 1, os.path.join(out, "images", image["File"]))


if __name__ == "__main__":
    main(sys.argv[1])
