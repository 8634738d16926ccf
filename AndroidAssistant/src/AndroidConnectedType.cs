namespace AndroidAssistant
{
    /// <summary>
    /// How the tablet is reached. MTP goes through the tablet library (PcAdrdCommHelper's device
    /// calls, '/' paths); Removable is a drive whose files are read directly. ConnAnotherAdrd and
    /// ConnAssettools are the names other add-ins use for the same two ways.
    /// </summary>
    public enum AndroidConnectedType
    {
        MTP = 0,
        Removable = 1,
        ConnAnotherAdrd = MTP,
        ConnAssettools = Removable
    }

    /// <summary>
    /// 平板连接状态
    /// </summary>
    public enum AndroidConnectedStatus
    {
        DisConnected = 0,
        Connected = 1
    }

    public delegate void AndroidConnectedHandler(object sender, AndroidConnectedArgs e);

    public delegate void AndroidLinkHandler(object sender, AndroidLinkArgs e);
}
