// Stand-in server for the outside services MiviVel calls, for tests and tries: the broker (Broker*.cs, data in
// market.json) and the relay / licence / version / chat services (ServiceStubs.cs).
// Start: dotnet run --project stubs [--urls http://127.0.0.1:PORT] [--market path/to/market.json]
// (or MIVIVEL_STUB_MARKET=path); default http://127.0.0.1:18080 and the market.json copied next to the program.
var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:18080");
var app = builder.Build();
app.UseWebSockets();
Stubs.Broker.Map(app, app.Configuration["market"] ?? Environment.GetEnvironmentVariable("MIVIVEL_STUB_MARKET"));
Stubs.ServiceStubs.Map(app);
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("stubs listening on " + string.Join(", ", app.Urls)));
app.Run();
