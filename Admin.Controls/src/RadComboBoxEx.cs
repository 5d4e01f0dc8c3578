/*
 * A Telerik combo box that reports Backspace as handled without passing it on. Every other key
 * goes to the base handling.
 */
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class RadComboBoxEx : RadComboBox
    {
        protected override bool HandleKeyDown(Key systemKey, int platformKeyCode)
        {
            return systemKey == Key.Back || base.HandleKeyDown(systemKey, platformKeyCode);
        }
    }
}
