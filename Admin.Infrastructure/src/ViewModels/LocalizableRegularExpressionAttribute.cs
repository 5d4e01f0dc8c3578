/*
 * Regular expression validation attribute that sets its error message from a public Get method on
 * the base type of the given type, called with the resource path.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
    public class LocalizableRegularExpressionAttribute : RegularExpressionAttribute
    {
        public LocalizableRegularExpressionAttribute(Type t, string ressourcePath, string pattern)
            : base(pattern)
        {
            // The null target passed to Invoke requires Get to be static; if no Get is found, the
            // default message stays, and a non-string result leaves ErrorMessage null.
            var methodInfo = t.BaseType.GetMethod("Get", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            if (methodInfo != null)
            {
                ErrorMessage = methodInfo.Invoke(null, new object[] { ressourcePath }) as string;
            }
        }
    }
}
