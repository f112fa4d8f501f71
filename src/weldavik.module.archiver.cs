namespace weldavik.module.archiver
{
    /// <summary>
    /// The archiver module as the host sees it.
    /// </summary>
    internal interface ArchiverModuleInterface
    {
    }

    /// <summary>
    /// The managed archiver module that the bridge hands to the host.
    /// </summary>
    internal class ArchiverModule : ArchiverModuleInterface
    {
    }
}
