/*
 * Holds only two names: Parent is 0 and Child is 1.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxplssupersedemap
    {
        Parent,
        Child
    }
}
