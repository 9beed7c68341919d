// Stands in for the Scalar server: the SOAP web service at /scalar.asmx, the REST routes api/token and
// api/exceptions that Common's BaseServiceAPI and Logging call, and the portal's help document (wwwroot).
// dotnet run --project stubs/ScalarService -- --urls http://127.0.0.1:5080 --data FILE --out DIR
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using RalviNia.Pda.Sidekick.Core.Service;
using ScalarService;
using SoapCore;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Logging.SetMinimumLevel(LogLevel.Warning);

var store = new ScalarStore(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "sample-data.json"),
                            builder.Configuration["out"] ?? Path.Combine(Path.GetTempPath(), "scalar-service"));
builder.Services.AddSingleton(store);
builder.Services.AddSingleton<IScalar, ScalarWebService>();
builder.Services.AddSoapCore();

var app = builder.Build();
var tokens = new ConcurrentDictionary<string, ScalarUser>();

app.UseStaticFiles(new StaticFileOptions { OnPrepareResponse = file => store.Log("portal", "", file.File.Name) });
((IEndpointRouteBuilder) app).UseSoapEndpoint<IScalar>("/scalar.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);

app.MapPost("/api/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var user = store.FindUser(form["username"], form["password"]);
    store.Log("api/token", form["username"], user == null ? "refused" : "accepted");
    if (user == null)
    {
        return Results.BadRequest(new { error = "invalid_grant" });
    }

    var token = Guid.NewGuid().ToString("N");
    tokens[token] = user;
    return Results.Json(new { access_token = token, token_type = "bearer", expires_in = 86400 });
});

app.MapPost("/api/exceptions", async (HttpRequest request) =>
{
    var token = request.Headers.Authorization.ToString().Split(' ')[^1];
    if (!tokens.TryGetValue(token, out var user))
    {
        store.Log("api/exceptions", "", "refused: no valid token");
        return Results.Unauthorized();
    }

    var body = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync());
    store.Log("api/exceptions", user.Username, body is JsonArray list ? $"{list.Count} exceptions" : "1 exception");
    store.Keep("exceptions", new { UserId = user.Id, Exceptions = body });
    return Results.Json(true);
});

app.Run();
