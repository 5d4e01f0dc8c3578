/*
 * Names one pane as a PaneType and fixes it at construction.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class HidePaneEvent
    {
        public PaneType Pane { get; private set; }

        public HidePaneEvent(PaneType pane)
        {
            Pane = pane;
        }
    }
}
