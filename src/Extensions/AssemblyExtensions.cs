using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	internal static class AssemblyExtensions
	{
		/// <summary>
		/// The assembly's types, less those that cannot be loaded (for example because an
		/// assembly they depend on is missing), so a scan by reflection still finds the others.
		/// </summary>
		public static IEnumerable<Type> GetLoadableTypes(this Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				return ex.Types.Where(t => t != null);
			}
		}
	}
}
