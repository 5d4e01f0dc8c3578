/*
 * Turns an AutoPatch value into the localized label for it by looking up a fixed resource key
 * through ResHelper. The conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Converters
{
  public class AutoModeToLocalizedStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The "as AutoPatch?" cast gives null for anything that is not a boxed AutoPatch, including
      // null itself, so such input falls through to the null return.
      var  autoPatch = value as AutoPatch?;
      if(autoPatch.HasValue)
      {
        switch(autoPatch.Value)
        {

          case AutoPatch.AutoDeploy:
            return ResHelper<Res>.Get("SettingsView.lblDeployAutomatically");
          case AutoPatch.AutoDetect:
            return ResHelper<Res>.Get("SettingsView.lblDetectAutomatically");
          case AutoPatch.Disabled:
            return ResHelper<Res>.Get("SettingsView.lblNoAutoPatch");
        }
      }
      // Reached for input that is not an AutoPatch and for any enum value outside the three
      // handled cases.
      return null;
    }
    

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only the display direction is supported, so binding back throws.
      throw new NotSupportedException();
    }
  }
}
