// Stands in for casting to another screen; the app's CastButton only holds it.
using RadioTvModel.Interfaces;

namespace RadioTvModel.Stubs
{
    public class CastService : ICastService
    {
    }
}
