namespace RadioTvModel.Interfaces
{
    /// <summary>
    /// Casting to another screen; CastButton holds one.
    /// </summary>
    public interface ICastService
    {
    }
}
