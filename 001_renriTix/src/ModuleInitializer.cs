/// <summary>
/// The static constructor runs StartupRuntime.RuntimeInitializer.Initialize once, before this class
/// is first used.
/// </summary>
internal sealed class ModuleInitializer
{
    static ModuleInitializer()
    {
		StartupRuntime.RuntimeInitializer.Initialize();
    }
}
