/*
 * COM-visible list of SelectionInfo items that internal code fills through Add and AddRange.
 * Callers read Count and fetch items by zero-based index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	[ComVisible(true)]
	public class SelectionCollection
	{
		#region Properties

		public int Count => _list.Count;

		#endregion

		#region Interop Methods

		public SelectionInfo Selection(int index)
		{
			// An index at or past the end returns null instead of throwing.
			if (index >= _list.Count) {
				return null;
			}
			return _list[index];
		}

		#endregion

		#region Internal Methods

		internal void Add(SelectionInfo value)
		{
			_list.Add(value);
		}

		internal void AddRange(IEnumerable<SelectionInfo> values)
		{
			_list.AddRange(values);
		}

		#endregion

		#region Private Members

		private readonly List<SelectionInfo> _list = new List<SelectionInfo>();

		#endregion
	}
}
