/*
 * Required-field validation attribute that sets its error message through a public Get method on
 * the base type of the given type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
    public class LocalizableRequiredAttribute : RequiredAttribute
    {
        public LocalizableRequiredAttribute(Type t, string ressourcePath)
        {
            // GetMethod throws AmbiguousMatchException if several public Get overloads exist; if
            // no Get is found, the default message is kept.
            var methodInfo = t.BaseType.GetMethod("Get", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);

            if (methodInfo != null)
            {
                ErrorMessage = methodInfo.Invoke(null, new object[] { ressourcePath }) as string;
            }
        }
    }
}
