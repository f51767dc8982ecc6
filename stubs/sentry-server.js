// Stand-in for a Sentry server: prints each gzip-compressed envelope posted to it and answers 200.
const zlib = require("zlib");
require("http").createServer((req, res) => {
	const chunks = [];
	req.on("data", c => chunks.push(c)).on("end", () => {
		console.log(zlib.gunzipSync(Buffer.concat(chunks)).toString());
		res.end();
	});
}).listen(8000, "127.0.0.1");
