/*
 * Reply envelope from the server. The non-generic Response carries an untyped object Result.
 */
namespace RadioTvModel.Models
{
    /// <summary>
    /// The server's reply envelope.
    /// </summary>
    public class Response<T>
    {
        public bool IsSucces { get; set; }

        public string Message { get; set; }

        public T Result { get; set; }
    }

    public class Response : Response<object>
    {
    }
}
