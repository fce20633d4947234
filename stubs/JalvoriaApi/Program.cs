// Stands in for the app's back end: the program that runs it on its own.
// dotnet run --project stubs/JalvoriaApi -- --port 5123 [--seed path/to/seed.json]
namespace JalvoriaApi
{
    internal static class Program
    {
        static async Task Main(string[] args)
        {
            var port = 5123;
            string seed = null;
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--seed")
                {
                    seed = args[i + 1];
                }
            }
            var app = await JalvoriaApiServer.StartAsync(port, seed);
            Api.Log($"listening on {JalvoriaApiServer.BaseAddress} (study {JalvoriaApiServer.Store.Study.Id}); Ctrl+C stops");
            await app.WaitForShutdownAsync();
        }
    }
}
