/*
 * Chooses the answer format; the default value 0 is Uncompressed.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    [Serializable]
    public enum AnswerFormatType
    {
        Uncompressed = 0,
        ZipCompressed = 1
    }
}
