namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// The automatic patch mode, made of the EnableAutoDetect and EnableAutoDeploy flags.
    /// </summary>
    public enum AutoPatch
    {
        Disabled,
        AutoDetect,
        AutoDeploy
    }
}
