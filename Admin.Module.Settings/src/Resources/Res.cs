/*
 * Adds nothing itself; everything it offers comes from ResHelper<Res>, parameterised with its own
 * type.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources
{
    public sealed class Res : ResHelper<Res>
    {
        public Res()
        {
        }
    }
}
