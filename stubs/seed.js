// Seed step for the blob storage stand-in (Azurite): makes the sample files with samples.py, creates
// the containers SolraRix reads (pcfiles, mobilefiles, lessonplans, assessments, images) and uploads
// OUT/<container>/<blob> into them, then lists what each container holds.
// Usage: node seed.js [OUT]  (default /tmp/solrarix-seed); env SOLRARIX_BLOB_PORT (default 10000).
const { BlobServiceClient, StorageSharedKeyCredential } = require("@azure/storage-blob");
const { execFileSync } = require("child_process");
const fs = require("fs");
const path = require("path");

const account = "devstoreaccount1";
const key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
const url = `http://127.0.0.1:${process.env.SOLRARIX_BLOB_PORT || 10000}/${account}`;
const out = process.argv[2] || "/tmp/solrarix-seed";
const containers = ["pcfiles", "mobilefiles", "lessonplans", "assessments", "images"];

async function main() {
  execFileSync("python3", [path.join(__dirname, "samples.py"), out], { stdio: "inherit" });
  const service = new BlobServiceClient(url, new StorageSharedKeyCredential(account, key));
  for (const name of containers) {
    const container = service.getContainerClient(name);
    await container.createIfNotExists();
    for (const file of fs.readdirSync(path.join(out, name))) {
      await container.getBlockBlobClient(file).uploadFile(path.join(out, name, file));
    }
    const listed = [];
    for await (const blob of container.listBlobsFlat()) {
      listed.push(`${blob.name} (${blob.properties.contentLength})`);
    }
    console.log(`${name}: ${listed.join(", ")}`);
  }
}

main().catch((err) => {
  console.error("seed failed:", err.message);
  process.exit(1);
});
