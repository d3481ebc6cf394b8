/*
 * The contract for starting and stopping recording; each returns an async bool, and a settable
 * recording flag goes with them.
 */
using System.Threading.Tasks;

namespace RadioTvModel.Interfaces
{
    public interface IRecorderService
    {
        public Task<bool> StartRecording();
        public Task<bool> StopRecording();

        public bool IsRecording { get; set; }
    }
}
