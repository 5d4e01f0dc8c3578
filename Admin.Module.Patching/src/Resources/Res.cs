using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Resources
{
    /// <summary>
    /// Typed resource class
    /// </summary>
    /// <seealso cref="Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper{T}"/>
    public sealed class Res : ResHelper<Res>
    {
        /// <summary>
        /// Initializes a new instance of the typed resource class
        /// </summary>
        public Res() : base()
        {

        }
    }
}
