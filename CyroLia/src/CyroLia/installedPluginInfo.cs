namespace CyroLia
{
    /// <summary>
    /// One plugin recorded in installed.xml: its name, version and the plugin file it unpacked.
    /// </summary>
    public class installedPluginInfo
    {
        public string pluginName = "";
        public string version = "";
        public string kantarisFileName = "";
    }
}
