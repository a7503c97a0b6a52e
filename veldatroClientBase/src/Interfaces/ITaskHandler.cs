/*
 * Handles one task type by id; VerbindungService dispatches matching messages here.
 */
using System.Threading.Tasks;

namespace veldatroClientBase.Interfaces
{
    public interface ITaskHandler
    {
        string TaskTyp { get; }
        Task HandleTaskAsync(int id);
    }
}
