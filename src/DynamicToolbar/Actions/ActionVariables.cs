/*
 * Holds a named set of variable definitions read from XML and turns them into a "Variables"
 * sub-collection on demand. LoadXml replaces both stored sets: the built-in names, whose values
 * are fetched later through a caller-supplied function, and the custom name/value pairs, which are
 * kept as fixed strings. GetVariablesAsCollection reads whatever the last LoadXml stored; before
 * any load it returns a collection whose "Variables" child is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using galvato.MicrosoftOfficeAddin.Services;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions
{
  public class ActionVariables
  {
    /// <summary>
    /// Only names are kept here; the values are looked up on each call to GetVariablesAsCollection,
    /// so they can change between calls.
    /// </summary>
    private List<string> _builtInVariables = new List<string>();
    /// <summary>
    /// Keys ignore case, so "Title" and "title" name the same custom variable.
    /// </summary>
    private Dictionary<string, string> _customVariables = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

    public ActionVariables(string name)
    {
      if (string.IsNullOrWhiteSpace(name))
      {
        throw new ArgumentNullException(nameof(name));
      }

      Name = name;
    }

    public string Name { get; set; }

    public Collection GetVariablesAsCollection(Func<string, object> getBuiltInVariableFunc)
    {
      var result = new Collection();
      var variables = result.AddCollection("Variables");

      // A null function skips every built-in name, so only custom variables are added.
      if (getBuiltInVariableFunc != null)
      {
        foreach (var varName in _builtInVariables)
        {
          var value = getBuiltInVariableFunc(varName);
          // A built-in whose lookup returns null is left out rather than added with a null value.
          if (value != null)
          {
            variables.Add(varName, value);
          }
        }
      }

      // Custom variables are added after the built-in ones.
      foreach (var keyValue in _customVariables)
      {
        variables.Add(keyValue.Key, keyValue.Value);
      }

      return result;
    }

    public void LoadXml(XmlElement xmlElement)
    {
      _builtInVariables.Clear();
      // The XPath predicate skips builtin elements without a name attribute. Distinct ignores case
      // and keeps the first spelling, so "Date" then "date" yields one entry, "Date".
      _builtInVariables.AddRange(xmlElement.SelectNodes("builtin[@name]").OfType<XmlElement>().Select(n => n.GetAttribute("name")).Distinct(StringComparer.InvariantCultureIgnoreCase));
      _customVariables.Clear();

      foreach (var node in xmlElement.SelectNodes("custom[@name and @value]").OfType<XmlElement>())
      {
        // The indexer overwrites, so when two custom elements share a name (in any case), the
        // value of the later one is kept.
        _customVariables[node.GetAttribute("name")] = node.GetAttribute("value");
      }
    }
  }
}
