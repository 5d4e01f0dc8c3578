/*
 * Supplies either the title text or the glyph for a reports-area module, chosen by a converter
 * parameter of "text" or "image" in any letter case. The Reports title comes from module resources
 * and the Logs title from controls resources.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Business.Admin.Controls.Helpers;
    using Infrastructure.Modules;
    using Resources;
    using ReportsModule = Infrastructure.Modules.ReportsModule;


    public class ModuleToContentConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is ReportsModule)
            {
                // When the value is a ReportsModule, the parameter must not be null, because
                // ToString is called on it directly.
                bool isText = parameter.ToString().Equals("text", StringComparison.OrdinalIgnoreCase);
                bool isImage = parameter.ToString().Equals("image", StringComparison.OrdinalIgnoreCase);

                // Any other parameter string, and any module without a case, falls through to the
                // null return.
                if (isText || isImage)
                    switch ((ReportsModule)value)
                    {
                        case ReportsModule.Reports: return isText ?
                                ResHelper<Res>.Get("ReportsView.Title") : Application.Current.FindResource("Vellenia-Glyph-Securitycenter");
                        case ReportsModule.Logs: return isText ?
                                  ResHelper<Controls.Resources.Res>.Get("LogsView.Title") : Application.Current.FindResource("Vellenia-Glyph-Protocol_Log");
                    }
            }

            return null;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Unlike the other converters here, ConvertBack returns null instead of throwing.
            return null;
        }
    }
}
