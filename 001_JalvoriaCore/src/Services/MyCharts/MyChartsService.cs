/*
 * Fetches every chart category from the MyCharts endpoint with token-based auth, then mirrors the
 * request provider's HasError and Error onto the inherited BaseService state.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.MyCharts
{
    public class MyChartsService : BaseService, IMyChartsService
    {
        private readonly IRequestProvider _requestProvider;

        public MyChartsService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<List<Category>> GetCategories()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.MyChartsEndpointBase + $"/categories/all";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<List<Category>>(fullUri, HttpRequestAuthType.TokenBased);

            // These are set after the await, so they hold this request's outcome only until the
            // next call on this service.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }
    }
}
