// Stand-in for the game's web servers: the version server, the music server, the scores server and
// the licence servers (which always refuse). Not the real ones. The game reaches it through the
// standard http_proxy setting, so requests are told apart by their path alone.
//
//   dotnet run --project stubs/Server -- [--port 8787] [--root stubs/Server/data] [--secret YOUR_SECRET_KEY]
using System.Security.Cryptography;
using System.Text;

string root = Path.Combine(AppContext.BaseDirectory, "../../../data"), secret = "YOUR_SECRET_KEY";
int port = 8787;
for (int i = 0; i < args.Length - 1; i += 2)
{
	if (args[i] == "--port") port = int.Parse(args[i + 1]);
	if (args[i] == "--root") root = args[i + 1];
	if (args[i] == "--secret") secret = args[i + 1];
}
root = Path.GetFullPath(root);
string scores = Path.Combine(root, "scores.txt");
var scoresLock = new object();

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();

string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
bool Signed(HttpRequest r) => r.Query["hash"] == Md5("" + r.Query["name"] + r.Query["score"] + secret);

// Scores: one "name<TAB>score" line each; a score is added only when signed with the secret.
app.MapGet("/Gems/addscore.php", (HttpRequest r) =>
{
	if (!Signed(r) || !int.TryParse(r.Query["score"], out int score)) return Results.BadRequest();
	lock (scoresLock) File.AppendAllText(scores, $"{r.Query["name"]}\t{score}\n");
	return Results.Text("");
});

app.MapGet("/Gems/display.php", () =>
{
	string[] lines;
	lock (scoresLock) lines = File.Exists(scores) ? File.ReadAllLines(scores) : Array.Empty<string>();
	var best = lines.Select(l => l.Split('\t')).Where(p => p.Length == 2)
		.OrderByDescending(p => int.Parse(p[1])).Take(100).Select((p, i) => $"{i + 1}. {p[0]} {p[1]}");
	return Results.Text(string.Join("\n", best));
});

app.MapGet("/Gems/addwinner.php", (HttpRequest r) =>
{
	if (!Signed(r)) return Results.BadRequest();
	lock (scoresLock) File.AppendAllText(Path.Combine(root, "winners.txt"), $"{r.Query["email"]}\t{r.Query["name"]}\t{r.Query["score"]}\n");
	return Results.Text("");
});

// The licence servers refuse whatever they are sent: an empty answer is "not registered".
app.Map("/Gems/register/{page}", (string page) => Results.Text(""));

// Everything else is a file of the folder, by the request's path.
app.MapGet("/{**path}", (HttpContext c) =>
{
	string file = Path.GetFullPath(Path.Combine(root, c.Request.Path.Value.TrimStart('/')));
	return file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file) ? Results.File(file, "application/octet-stream") : Results.NotFound();
});

app.Start();
Console.WriteLine($"serving {root} on 127.0.0.1:{port}");
app.WaitForShutdown();
