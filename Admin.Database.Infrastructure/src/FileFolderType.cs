namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The kind of an entry found when browsing a client or a backup. The numbers from File to
    /// USBDrive are those the client reports. Callers name some members by more than one name;
    /// those names share one value.
    /// </summary>
    public enum FileFolderType
    {
        Undef = -1,
        File = 0,
        Directory = 1,
        Folder = Directory,
        HarddiskDrive = 2,
        Harddisk = HarddiskDrive,
        FloppyDrive = 3,
        CdromDrive = 4,
        CdRom = CdromDrive,
        USBDrive = 5,
        Network = 6,
        Child = 7,
        ChildFolders = 8,
    }
}
