/*
 * Declares an attribute for properties that carries two read-only options, a MergeList flag and an
 * UndefPath string. The parameterless constructor leaves them false and null.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    #region ComparePropertiesAttribute

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ComparePropertiesAttribute : Attribute
    {
        public bool MergeList { get; private set; }

        public string UndefPath { get; private set; }

        public ComparePropertiesAttribute() { }

        /// <summary>
        /// UndefPath is optional, so [CompareProperties(true)] sets only MergeList.
        /// </summary>
        public ComparePropertiesAttribute(bool mergeList, string undefPath = "")
        {
            MergeList = mergeList;
            UndefPath = undefPath;
        }
    }

    #endregion
}
