// The task manager and its tasks name their states TaskManagerState and TaskState; the enums stand
// as PdnTaskManagerState and PdnTaskState (the iterative tasks' name). One enum each, two names.
global using TaskManagerState = PaintDotNet.Threading.Tasks.PdnTaskManagerState;
global using TaskState = PaintDotNet.Threading.Tasks.PdnTaskState;
