// The task files name the same four types in two ways. Task.cs, TaskManager.cs, their extensions and
// UITask.cs say Task, TaskManager, TaskState and TaskManagerState; IIterativeTask.cs and
// IterativeTask.cs say PdnTask and PdnTaskManager, and the state enums are declared as PdnTaskState
// and PdnTaskManagerState. Each type stands once; these aliases give it its other name.
global using PdnTask = PaintDotNet.Threading.Tasks.Task;
global using PdnTaskManager = PaintDotNet.Threading.Tasks.TaskManager;
global using TaskManagerState = PaintDotNet.Threading.Tasks.PdnTaskManagerState;
global using TaskState = PaintDotNet.Threading.Tasks.PdnTaskState;
