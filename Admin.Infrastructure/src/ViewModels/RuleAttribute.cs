/*
 * Lets a view model declare rules as attributes on properties and back them with delegates.
 * RuleAttribute itself always reports valid. ValidationManager instead looks up a ValidateRule
 * registered under the property name, or under property@name when the attribute has a Name, and
 * runs it. Error text comes from a static method named Get on the resource type's base class,
 * called with the resource path.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  /// <summary>
  /// Allows a rule to inherit from ValidationAttribute
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
  public sealed class RuleAttribute : ValidationAttribute
  {
    public string Name { get; private set; }

    public RuleAttribute()
    {
    }
    /// <summary>
    /// Create rule attribute
    /// </summary>
    public RuleAttribute(string name)
    {
      this.Name = name;
    }

    /// <summary>
    /// Strongly Type Ressource
    /// </summary>
    public RuleAttribute(System.Type t, string ressourcePath)
    {
      // Get is looked up on the base type of t, not on t itself, and is invoked with a null
      // target, so it must be static. If the base type has no such method, ErrorMessage stays
      // unset.
      var propertystaticgetter = t.BaseType.GetMethod("Get",
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
      this.ErrorMessageResourceType = t;
      this.ErrorMessageResourceName = ressourcePath;
      if ((propertystaticgetter != null))
      {
        this.ErrorMessage = propertystaticgetter.Invoke(null, new object[] { ressourcePath })
                    as string;
      }
    }

    /// <summary>
    /// Strongly Type Ressource
    /// </summary>
    public RuleAttribute(System.Type t, string ressourcePath, string name)
    {
      var propertystaticgetter = t.BaseType.GetMethod("Get",
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
      this.Name = name;
      this.ErrorMessageResourceType = t;
      this.ErrorMessageResourceName = ressourcePath;
      if ((propertystaticgetter != null))
      {
        this.ErrorMessage = propertystaticgetter.Invoke(null, new object[] { ressourcePath })
                    as string;
      }
    }

    /// <summary>
    /// Always true, so a RuleAttribute with no registered rule never fails. The real check is the
    /// delegate that ValidationManager finds.
    /// </summary>
    public override bool IsValid(object value)
    {
      return true;
    }
    public override string FormatErrorMessage(string name)
    {
      // Resolves the message again at format time through the same Get lookup and ignores name.
      // With no resource type or no Get method, the result is empty even when ErrorMessage was
      // set.
      if (ErrorMessageResourceType != null &&
              ErrorMessageResourceName != null)
      {
        var propertystaticgetter = ErrorMessageResourceType.BaseType.GetMethod("Get",
              BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        if (propertystaticgetter != null)
        {
          return propertystaticgetter.Invoke(null,
              new object[] { ErrorMessageResourceName })
              as string;
        }
      }
      return string.Empty;
    }

  }

  /// <summary>
  /// Use To validate Rule
  /// </summary>
  public class ValidateRule : IValidateRule
  {
    private readonly System.Func<bool> _ruleDelegate;
    /// <summary>
    /// When set, the name selects which named RuleAttribute on the property this rule answers.
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// Create a rule
    /// </summary>
    /// <param name="ruleDelegate">Rule</param>
    public ValidateRule(System.Func<bool> ruleDelegate)
    {
      this._ruleDelegate = ruleDelegate;
    }

    /// <summary>
    /// Create a rule
    /// </summary>
    /// <param name="name">Rule Name</param>
    /// <param name="ruleDelegate">Rule</param>
    public ValidateRule(string name, System.Func<bool> ruleDelegate)
    {
      this.Name = name;
      this._ruleDelegate = ruleDelegate;
    }

    public bool Validate()
    {
      // Runs the delegate on each call, so the result reflects the view model's current state.
      return this._ruleDelegate.Invoke();
    }
  }
}
