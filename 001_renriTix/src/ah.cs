internal sealed class ModuleInitializer
{
    static ModuleInitializer()
    {
		SG9KiyIbtdgGDf12qr.z2jc63fLkugS1X8Q9N.TrhALsn43();
    }
}
