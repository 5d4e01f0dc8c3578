namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The engines that scan mail. The numbers follow the engine bits of the mail options.
    /// </summary>
    public enum ClientParamEMailOptionsEnginesType
    {
        VDF1 = 0,
        VDF2 = 1,
        Both = 2,
        BothOptimized = 3,
        CloseGap = 4,
    }
}
