/*
 * Parent is 0 and Child is 1, the same values as in ColumnPpxplssupersedemap.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxplssupersedeuidmap
    {
        Parent,
        Child
    }
}
