// Stand-in for the market's web service, which is not part of this project and can't be had.
// It answers the app's form POSTs to /ShoppersAppWebserviceVer2.0/webservice.asmx/<Method> from
// the sample market in market.json, whatever the request's host, so the app reaches it through
// the http_proxy setting. Listens on http://127.0.0.1:5080 unless --urls says otherwise.
using System.Text.Json.Nodes;

public static class WebService
{
    /// <summary>
    /// The methods that answer only the rows whose field matches a posted value: the list they
    /// read, the posted key and the row's field.
    /// </summary>
    static readonly Dictionary<string, (string List, string Key, string Field)> Keyed = new()
    {
        ["GetProductDetails"] = ("GetProductDetails", "ProCategoryId", "CategoryID"),
        ["GetMoreDetails"] = ("GetMoreDetails", "VenBoothNo", "BoothNo"),
        ["GetOfferdescription"] = ("GetOfferdescription", "SequenceId", "sequenceID"),
        ["GetoffersDetails"] = ("Getoffers", "offerseqid", "offersequenceid"),
        ["GetEventdetails"] = ("GetEvents", "EventId", "EventId"),
        ["GetMarketSpecailsDetails"] = ("GetmarketSpecails", "specailid", "Marketspecialid"),
        ["GetcustomMenuDetails"] = ("GetcustomMenu", "customitemseqid", "customSeqId"),
        ["GetcustomMenuDetails2"] = ("GetcustomMenu2", "customitemseqid", "customSeqId"),
    };

    public static void Main(string[] args)
    {
        Start(args).WaitForShutdown();
    }

    /// <summary>Builds and starts the service; args as on the command line (--urls).</summary>
    public static WebApplication Start(params string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var market = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "market.json")));
        var shoppers = new JsonArray();

        app.MapPost("/ShoppersAppWebserviceVer2.0/webservice.asmx/{method}", async (string method, HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (form["StrCustomerID"] != (string)market["CustomerID"] || form["StrCustomerPwd"] != (string)market["CustomerPwd"])
            {
                return Results.Text("Invalid Entry");
            }
            IEnumerable<JsonNode> rows;
            if (method == "Logincredentials")
            {
                string email = form["Stremailid"], phone = form["Strphonenumber"];
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(phone))
                {
                    return Results.Text("Please Enter Email Id and Password");
                }
                var shopper = new JsonObject { ["Stremailid"] = email, ["Strphonenumber"] = phone };
                lock (shoppers)
                {
                    shoppers.Add(shopper);
                }
                rows = new[] { shopper };
            }
            else if (Keyed.TryGetValue(method, out var keyed))
            {
                rows = market[keyed.List].AsArray().Where(row => (string)row[keyed.Field] == form[keyed.Key]);
            }
            else if (market[method] is JsonArray all)
            {
                rows = all;
            }
            else
            {
                return Results.NotFound();
            }
            var table = new JsonArray(rows.Select(row => row.DeepClone()).ToArray());
            return table.Count == 0 ? Results.Text("") : Results.Text(new JsonObject { ["Table"] = table }.ToJsonString(), "application/json");
        });
        app.Start();
        return app;
    }
}
