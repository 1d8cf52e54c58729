/*
 * Flattens the hierarchical document information held by DocumentInfoService into one
 * case-insensitive name-to-value map. Load resets the map and hands the XML to the service. It
 * then walks the service's collections depth first, building slash-separated service paths and
 * dot-separated variable names along the way.
 */
using System.Collections.Generic;
using System.Linq;
using galvato.MicrosoftOfficeAddin.Services;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	public class FlattenedVariableList
	{
		/// <summary>
		/// Keys compare with invariant-culture ignore-case, so "Author" and "author" are the same
		/// entry.
		/// </summary>
		private readonly Dictionary<string, string> _variables = new Dictionary<string, string>(System.StringComparer.InvariantCultureIgnoreCase);

		public void Clear()
		{
			_variables.Clear();
		}

		public string GetVariable(string name)
		{
			if (_variables.ContainsKey(name)) {
				return _variables[name];
			}
			return null;
		}

		public IReadOnlyDictionary<string, string> GetVariables()
		{
			return _variables;
		}

		public bool Load(string documentInfo)
		{
			Clear();
			// The map is already cleared before this check, so a blank string leaves it empty and
			// returns false.
			if (string.IsNullOrWhiteSpace(documentInfo)) {
				return false;
			}
			var service = new DocumentInfoService();
			if (service.SetXml(documentInfo)) {
				ProcessPath(service, null);
				return true;
			}
			return false;
		}

		private void ProcessPath(DocumentInfoService service, string path)
		{
			var collections = service.GetCollectionNames(path);

			// Collection names that occur more than once at the same level get a counter starting
			// at 1; for collections A, B, A the paths become "A[1]", "B", "A[2]".
			var duplicateNumbering = collections
				.GroupBy(name => name)
				.Where(groupResult => groupResult.Count() > 1)
				.ToDictionary(grouping => grouping.Key, grouping => 1);

			foreach (var name in collections) {
				var cname = name;
				if (duplicateNumbering.ContainsKey(name)) {
					cname += string.Format("[{0}]", duplicateNumbering[name]++);
				}
				var currentPath = string.IsNullOrWhiteSpace(path) ? cname : path + "/" + cname;
				ProcessPath(service, currentPath);
			}

			foreach (var name in service.GetVariableNames(path)) {
				// At the root a variable "Title" keeps its plain name. Under "A[1]" it is stored
				// as "A[1].Title" but read from the service at "A[1]/Title".
				var variableName = string.IsNullOrWhiteSpace(path) ? name : path + "." + name;
				var servicePath = string.IsNullOrWhiteSpace(path) ? name : path + "/" + name;

				// The first value stored for a name is kept and later duplicates are skipped.
				// Child collections are processed first, so their variables are added before those
				// of the parent level.
				if (!_variables.ContainsKey(variableName)) {
					_variables.Add(variableName, service.GetVariable(servicePath));
				}
			}
		}
	}
}
