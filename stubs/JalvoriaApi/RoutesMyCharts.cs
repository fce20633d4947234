// Stands in for the app's back end: the my-charts route: the chart categories of seed.json.
namespace JalvoriaApi
{
    public static class RoutesMyCharts
    {
        public static void MapMyChartsRoutes(this WebApplication app)
        {
            app.MapGroup("/api/v1/mycharts").Authed().MapGet("/categories/all", (ApiStore store) => store.List("chartCategories"));
        }
    }
}
