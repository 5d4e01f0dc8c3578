/*
 * Holds one SaveLastModuleMenu flag, taken from the constructor argument and still settable
 * afterwards.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ReloadMainMenuEvent
    {
        public bool SaveLastModuleMenu { get; set; }

        public ReloadMainMenuEvent(bool save)
        {
            SaveLastModuleMenu = save;
        }
    }
}
