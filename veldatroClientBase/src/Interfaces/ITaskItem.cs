/*
 * Item with an integer Id, which TaskRunService uses to run each fetched task.
 */
namespace veldatroClientBase.Interfaces
{
    public interface ITaskItem
    {
        int Id { get; }
    }
}
