/*
 * Declares a generic HTTP request contract. Its GET, POST, PUT and DELETE calls take a URI and an
 * auth mode and return a typed result. Settable properties hold error and pagination information
 * alongside them.
 */
using Jalvoria.Core.Models;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.RequestProvider
{
    public interface IRequestProvider
    {
        Task<TResult> GetAsync<TResult>(string uri, HttpRequestAuthType requestAuthType = HttpRequestAuthType.TokenBased);
        Task<TResult> PostAsync<TResult>(string uri, TResult data, HttpRequestAuthType requestAuthType = HttpRequestAuthType.TokenBased);
        /// <summary>
        /// Unlike the single-type overloads, this POST overload and the raw-string one below
        /// default to NonTokendBased rather than TokenBased.
        /// </summary>
        Task<TResult> PostAsync<TResult, TParam>(string uri, TParam data, HttpRequestAuthType requestAuthType = HttpRequestAuthType.NonTokendBased);
        Task<TResult> PostAsync<TResult>(string uri, string data, HttpRequestAuthType requestAuthType = HttpRequestAuthType.NonTokendBased);
        Task<TResult> PutAsync<TResult>(string uri, TResult data, HttpRequestAuthType requestAuthType = HttpRequestAuthType.TokenBased);
        Task<TResult> PutAsync<TResult, TParam>(string uri, TParam data, HttpRequestAuthType requestType = HttpRequestAuthType.TokenBased);
        Task DeleteAsync(string uri, HttpRequestAuthType requestAuthType = HttpRequestAuthType.TokenBased);
        bool HasError { get; set; }
        CustomError Error { get; set; }
        bool HasPagination { get; set; }
        Pagination PaginationInfo { get; set; }
    }
}
