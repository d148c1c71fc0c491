/// <summary>
/// Its static constructor calls b.ib.fna once, before ModuleStartup's first use.
/// </summary>
internal class ModuleStartup {
    static ModuleStartup() {
        b.ib.fna();
    }
}
