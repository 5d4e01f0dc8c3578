namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The processor architecture of a client's system; Unknown when the client sent none. Callers
    /// name some members by more than one name; those names share one value.
    /// </summary>
    public enum OsArchitecture
    {
        Unknown = 0,
        Common = Unknown,
        OS32Bit = 1,
        x86 = OS32Bit,
        OS64Bit = 2,
        X64 = OS64Bit,
        AMD64 = OS64Bit,
    }
}
