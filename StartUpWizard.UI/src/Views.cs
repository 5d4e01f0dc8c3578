/*
 * Each static property returns, on every read, the resource whose key equals the property's own
 * name, looked up through one shared ResourceManager; nothing is cached in this class, so a text
 * read after CurrentUICulture changes comes in the new culture, and a failed lookup gives an empty
 * string instead of an exception.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.UI.Resources
{
  using System.Globalization;
  using System.Resources;

  /// <summary>
  /// The texts of the wizard's views, read from the resources named
  /// "Dalnolio.AntiVirus.Business.StartUpWizard.UI.Resources.Views" (and their satellite
  /// assemblies) in the current UI culture. A missing resource gives an empty string.
  /// </summary>
  public static class Views
  {
    #region Private Fields

    /// <summary>
    /// The base name comes from typeof(Views).FullName, so renaming or moving this class changes
    /// which embedded resources are searched and makes every property return an empty string.
    /// </summary>
    private static readonly ResourceManager _resourceManager =
      new ResourceManager(typeof(Views).FullName, typeof(Views).Assembly);

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// Each property passes its own name through nameof, and the lookup is case-sensitive, so
    /// renaming a property without renaming its resource key makes it return an empty string.
    /// </summary>
    public static string MiiAffectedServersText => GetString(nameof(MiiAffectedServersText));

    public static string ReminderBtnCancel => GetString(nameof(ReminderBtnCancel));

    /// <summary>
    /// Looked up under exactly this spelling, so the resource key must be spelled the same way.
    /// </summary>
    public static string RemindetBtnNext => GetString(nameof(RemindetBtnNext));

    public static string StepActivationAdminBtnCancel => GetString(nameof(StepActivationAdminBtnCancel));

    public static string StepActivationAdminBtnNext => GetString(nameof(StepActivationAdminBtnNext));

    public static string StepEndBtnCancel => GetString(nameof(StepEndBtnCancel));

    public static string StepLaterCancel => GetString(nameof(StepLaterCancel));

    public static string btnBack => GetString(nameof(btnBack));

    public static string btnCancel => GetString(nameof(btnCancel));

    public static string btnNext => GetString(nameof(btnNext));

    public static string btnStep2Cancel => GetString(nameof(btnStep2Cancel));

    public static string btnStep2Next => GetString(nameof(btnStep2Next));

    public static string btnStep3Cancel => GetString(nameof(btnStep3Cancel));

    public static string btnStep3Next => GetString(nameof(btnStep3Next));

    public static string errorLogin => GetString(nameof(errorLogin));

    public static string errorLoginNoAdmin => GetString(nameof(errorLoginNoAdmin));

    public static string errorLoginServer => GetString(nameof(errorLoginServer));

    public static string errorSelectedAuthModeNotSet => GetString(nameof(errorSelectedAuthModeNotSet));

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Reads CurrentUICulture at each call, and ResourceManager falls back through parent cultures
    /// to the neutral resources; a key found nowhere yields null, which becomes an empty string.
    /// </summary>
    private static string GetString(string name)
    {
      try
      {
        // A resource whose value is not a string makes GetString throw InvalidOperationException,
        // which is not caught here.
        return _resourceManager.GetString(name, CultureInfo.CurrentUICulture) ?? string.Empty;
      }
      catch (MissingManifestResourceException)
      {
        // Raised when no resource set is found for the culture or any fallback, so a caller then
        // gets an empty string as it would for an unknown key.
        return string.Empty;
      }
    }

    #endregion Private Methods
  }
}
