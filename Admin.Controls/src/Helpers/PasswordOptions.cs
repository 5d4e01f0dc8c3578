using System;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    /// <summary>
    /// How the password dialog behaves: whether a password must be entered, and whether leaving it
    /// empty asks to confirm removing the password protection.
    /// </summary>
    [Flags]
    public enum PasswordOptions
    {
        None = 0,
        PasswordMustEntered = 1,
        ShowMsgRemovePasswordprotection = 2
    }
}
