global using PdnTask = PaintDotNet.Threading.Tasks.Task; // the names in IIterativeTask and IterativeTask
global using PdnTaskManager = PaintDotNet.Threading.Tasks.TaskManager;
global using TaskManagerState = PaintDotNet.Threading.Tasks.PdnTaskManagerState; // the names in Task, TaskManager and UITask
global using TaskState = PaintDotNet.Threading.Tasks.PdnTaskState;
