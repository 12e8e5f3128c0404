/*
 * Lists four HTTP request methods, numbered implicitly from GET at 0 to DELETE at 3.
 */
namespace NorbeVio.Dal.Service
{
    public enum Method { GET, POST, PATCH, DELETE }
}
