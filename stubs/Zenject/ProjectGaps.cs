// Project classes that no file of the project holds: the game calls ExecutionOrderInstaller.BindPriority and
// implements IPostInitializable, both in namespace Zenject, so they are written here next to the Zenject stand-in.
// BindPriority sets the execution order of a class's Initialize/PostInitialize/Tick/Dispose (lower runs first);
// IPostInitializable.PostInitialize runs after every IInitializable.Initialize of the same context.
namespace Zenject
{
    public static class ExecutionOrderInstaller
    {
        public static void BindPriority<T>(DiContainer container, int priority)
        {
            container.BindExecutionOrder<T>(priority);
        }
    }

    public interface IPostInitializable
    {
        void PostInitialize();
    }
}
